using System.Collections.Generic;
using System.Linq;

namespace App
{
    /// <summary>The held cells and editions, read from the reconciliation.</summary>
    public sealed partial class CatalogueSyncService : IEditionLookup
    {
        /// <summary>The latest version the reconciliation lists for a held cell.</summary>
        public HeldEdition Lookup(string cellName)
        {
            ReconciliationSet set = Reconciliation;
            IMetric cell = set == null ? null : set.Summary.UpToDateCells.Concat(set.Summary.CellsRequiringUpdate).FirstOrDefault(item => item.Name == cellName);
            IPolicyVersion version = cell == null ? null : cell.Samples.LastOrDefault();
            return new HeldEdition(version == null ? null : new EditionNumber(version.VersionNumber.Major, version.VersionNumber.Minor));
        }

        /// <summary>The names of the held cells.</summary>
        public IEnumerable<string> GetExistingCells(string dataSetVersion)
        {
            ReconciliationSet set = Reconciliation;
            return set == null ? Enumerable.Empty<string>() : set.HeldEntries.Select(entry => entry.Key).ToList();
        }

        /// <summary>The names of the cells the permits license.</summary>
        public IEnumerable<string> GetLicensedCells(string dataSetVersion)
        {
            ReconciliationSet set = Reconciliation;
            return set == null ? Enumerable.Empty<string>() : set.LicensedEntries.Select(entry => entry.Key).Concat(set.HeldEntries.Select(entry => entry.Key)).Distinct().ToList();
        }
    }
}
