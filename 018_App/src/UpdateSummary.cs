/*
 * Collects the outcome of an update pass as policy versions, metrics and metric groups, combines
 * several such outcomes, and builds a PackageCollection report from the updated versions. Merge
 * flattens each list across the inputs, and CreateReport and AllMissingLicenses read the stored
 * lists.
 */
using App.Checksums;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    public sealed class UpdateSummary
    {
        public UpdateSummary()
        {
            // Every list starts empty, so readers never meet null on a fresh instance.
            UpdatedVersions = new IPolicyVersion[0];
            UpdatedUnlicensedVersions = new IPolicyVersion[0];
            CellsRequiringUpdate = new MetricGroup[0];
            MissingLicenses = new IMetric[0];
            UpToDateCells = new IMetric[0];
        }

        /// <summary>
        /// UpToDateCells is not combined here and keeps the constructor's empty array; an empty
        /// input gives empty lists.
        /// </summary>
        public static UpdateSummary Merge(IEnumerable<UpdateSummary> allSettings) {
            var settings = new UpdateSummary();
            settings.UpdatedVersions = allSettings.SelectMany(s => s.UpdatedVersions).Distinct().ToList();
            settings.UpdatedUnlicensedVersions = allSettings.SelectMany(s => s.UpdatedUnlicensedVersions).Distinct().ToList();
            settings.MissingLicenses = allSettings.SelectMany(s => s.MissingLicenses).Distinct().ToList();
            // Groups are de-duplicated by their Metric rather than by the group itself.
            settings.CellsRequiringUpdate = SequenceExtensions.DistinctBy(allSettings.SelectMany(s => s.CellsRequiringUpdate), c => c.Metric).ToList();

            return settings;
        }

        public IEnumerable<IPolicyVersion> UpdatedVersions { get; internal set; }
        public IEnumerable<IPolicyVersion> UpdatedUnlicensedVersions { get; internal set; }
        public IEnumerable<IMetric> MissingLicenses { get; internal set; }
        public IEnumerable<MetricGroup> CellsRequiringUpdate { get; internal set; }
        public IEnumerable<IMetric> UpToDateCells { get; internal set; }

        public PackageCollection CreateReport(bool includeOutdatedCellPermits = false)
        {
            return CreateReport(null, includeOutdatedCellPermits);
        }

        public PackageCollection CreateReport(IPermitFormatter unlicensedOptions, bool includeOutdatedCellPermits = false)
        {
            // With the flag set, unlicensed versions follow the updated ones in the report.
            var allPermits = includeOutdatedCellPermits ? UpdatedVersions.Concat(UpdatedUnlicensedVersions) : UpdatedVersions;
            // A null formatter selects the constructor overload without formatting options.
            if (unlicensedOptions == null)
            {
                return new PackageCollection(allPermits);
            }
            else
            {
                return new PackageCollection(allPermits, unlicensedOptions);
            }

        }

        public IEnumerable<IMetric> AllMissingLicenses
        {
            get
            {
                var missingCells = MissingLicenses;
                // Distinct works only within this part, so the same cell can still appear in more
                // than one of the three parts.
                var newlyLicensedCells = UpdatedVersions.Select(v => v.Cell).Distinct();
                var upToDateCells = UpToDateCells;

                return missingCells.Concat(newlyLicensedCells).Concat(upToDateCells);
            }
        }
    }
}
