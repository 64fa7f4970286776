/*
 * Compares a catalogue of available products with the cells held, matching them by name and
 * version. Each GetReport overload turns its input into a name-to-version dictionary and calls
 * BuildStats. BuildStats walks the catalogue once and gives each cell a ProductUpdateState in a
 * ReportData. It also records pending updates, cancellations, replacements, version mismatches and
 * required media. After construction the report only reads that ReportData.
 */
using Zalvedor.Core.Enc.Structures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvedor.Core.Enc.Exchange
{
    public class UpdateStatusReport
    {
        private ReportData stats;

        private readonly DateTime catalogueDate;

        internal UpdateStatusReport(DateTime catalogueDate, ReportData stats)
        {
            this.catalogueDate=catalogueDate;
            this.stats=stats;
        }

        public DateTime CatalogueDate => catalogueDate;
        /// <summary>
        /// A mismatched cell is also counted as Unknown, so it is counted twice, which is harmless
        /// for a zero test. Ignored, UpToDate and NotInCatalogue cells do not block a full update.
        /// </summary>
        public bool IsFullyUpdated => NumberRequiringUpdate+NumberCancelled+NumberMismatchedVersions+NumberCannotBeUpdated+NumberUnknown==0;
        public int NumberIgnored => stats.CountInState(ProductUpdateState.Ignored);
        public int NumberUpToDate => stats.CountInState(ProductUpdateState.UpToDate);
        public int NumberNotInCatalogue => stats.CountInState(ProductUpdateState.NotAvailable);
        public int NumberRequiringUpdate => stats.CountInState(ProductUpdateState.OutOfDate);
        public int NumberCannotBeUpdated => stats.CountInState(ProductUpdateState.CannotBeUpdated);
        public int NumberUnknown => stats.CountInState(ProductUpdateState.Unknown);
        public IReadOnlyCollection<(string, string[])> CancelledCellReplacements => stats.cancelledReplacements;
        /// <summary>
        /// A cell that was neither in the catalogue nor held reports Unknown instead of throwing.
        /// </summary>
        public ProductUpdateState GetUpdateState(string cell) => stats.updateStates.TryGetValue(cell, out var state) ? state : ProductUpdateState.Unknown;
        /// <summary>
        /// Builds new CellUpdateWish values lazily on each enumeration.
        /// </summary>
        public IEnumerable<CellUpdateWish>AvailableUpdates => stats.updateWishes.Select(x => new CellUpdateWish(x.Key, x.Value));
        public IEnumerable<MediaLocation>RequiredMedia => stats.requiredMedia;
        public int NumberMismatchedVersions => stats.mismatchedVersionCells.Count;

        public int NumberCancelled => CancelledCells.Count;
        public IReadOnlyCollection<string> CancelledCells => stats.cancelledCells;

        public static UpdateStatusReport GetReport(ProductsTxt productsTxt, IEnumerable<CellIdentity> holding,
            Func<ProductsTxtRecord, bool> wantCell) =>
            	GetReport(productsTxt.Date, productsTxt.EncRecords.Concat(productsTxt.EcsRecords), holding, wantCell);
        public static UpdateStatusReport GetReport<T>(DateTime catalogueDate, IEnumerable<T> availableProducts,
            IDictionary<string, CellVersion> holding, Func<T, bool> wantCell) where T : IAvailableProduct => new UpdateStatusReport(catalogueDate, 
            BuildStats(availableProducts, holding, wantCell));

        public static UpdateStatusReport GetReport<T>(DateTime catalogueDate, IEnumerable<T> availableProducts,
            IEnumerable<CellIdentity> holding, Func<T, bool> wantCell) where T : IAvailableProduct => 
            	GetReport<T>(catalogueDate, availableProducts, ListToDict(holding), wantCell);

        /// <summary>
        /// ToDictionary throws if two held cells share a Name, so holding must list each cell once.
        /// </summary>
        private static IDictionary<string, CellVersion> ListToDict(IEnumerable<CellIdentity> gather) => gather.ToDictionary(x => x.Name, x => x.Version);

        private static ReportData BuildStats<T>(
            IEnumerable<T> availableProducts, IDictionary<string, CellVersion> holding, Func<T, bool> wantCell)
                where T : IAvailableProduct
        {
            ReportData stats = new ReportData();

            // Each catalogue entry ends in one of these cases: unheld and unwanted, held but
            // unwanted, cancelled, held newer than the latest, up to date, or needing an update.
            foreach (T onCat in availableProducts)
            {
                string cellName = onCat.GetCellName();
                // An unheld cell leaves haveVer at default(CellVersion) and is processed further
                // only if it is wanted.
                if (!holding.TryGetValue(cellName, out var haveVer))
                {
                    if (!wantCell(onCat))
                    {
                        stats.SetState(cellName, ProductUpdateState.Ignored);
                        continue;
                    }
                }
                else if (!wantCell(onCat))
                {
                    stats.SetState(cellName, ProductUpdateState.CannotBeUpdated);
                    continue;
                }

                CellVersion baseVer = onCat.GetBaseVersion(), latVer = onCat.GetLatestVersion();
                // A latest edition number of 0 marks a cancelled cell. Its replacement names are
                // kept whether or not the cell is held.
                if (latVer.EditionNumber==0)
                {
                    var repl = onCat.GetCancelledCellReplacements().ToArray();
                    if (repl.Length>0)
                        stats.cancelledReplacements.Add((cellName, repl));
                    // A cancelled cell that is unheld, or held at edition 0, is Ignored. Otherwise
                    // it goes into cancelledCells without a state, so the loop at the end gives it
                    // NotAvailable.
                    if (haveVer.EditionNumber==0)
                        stats.SetState(cellName, ProductUpdateState.Ignored);
                    else
                        stats.cancelledCells.Add(cellName);
                    continue;
                }
                else if (haveVer>latVer)
                {
                    if (!haveVer.IndicatesWithdrawal)
                    {
                        stats.mismatchedVersionCells.Add(onCat.GetCellName());
                        stats.SetState(cellName, ProductUpdateState.Unknown);
                        continue;
                    }
                }

                if (haveVer==latVer)
                    stats.SetState(cellName, ProductUpdateState.UpToDate);
                else
                {
                    // The update starts from the catalogue's base when that base is newer than the
                    // held version. Otherwise it starts from FileVersion.Update of the held
                    // edition number.
                    var updateVer=baseVer> haveVer ? FileVersion.Base(baseVer) : FileVersion.Update(haveVer.EditionNumber);
                    var fromMedia = onCat.GetLocation();
                    if (!fromMedia.IsEmpty)
                        stats.requiredMedia.Add(fromMedia);
                    // Indexing instead of Add lets a later catalogue entry for the same cell
                    // overwrite an earlier wish.
                    stats.updateWishes[cellName]=new UpdateWish(haveVer, updateVer, latVer, fromMedia);
                    stats.SetState(cellName, ProductUpdateState.OutOfDate);
                }
            }
            // Held cells the catalogue never named, and held cancelled cells, become NotAvailable.
            // This step must run after the loop so it sees every state set there.
            foreach (var haveCell in holding.Keys)
                if (!stats.updateStates.ContainsKey(haveCell))
                    stats.SetState(haveCell, ProductUpdateState.NotAvailable);

            return stats;
        }

        internal class ReportData
        {
            internal readonly List<(string, string[])> cancelledReplacements = new List<(string, string[])>();
            internal Dictionary<string, ProductUpdateState> updateStates = new Dictionary<string, ProductUpdateState>();
            internal Dictionary<string, UpdateWish> updateWishes = new Dictionary<string, UpdateWish>();
            /// <summary>
            /// The array is indexed by enum value, so every ProductUpdateState must lie in 0 to 5,
            /// or SetState and CountInState throw.
            /// </summary>
            internal int[] stateCounts = new int[6];
            internal Dictionary<ProductUpdateState, HashSet<string>> cellsByState = new Dictionary<ProductUpdateState, HashSet<string>>();
            internal List<string> mismatchedVersionCells = new List<string>();
            internal List<string> cancelledCells = new List<string>();
            internal HashSet<MediaLocation> requiredMedia = new HashSet<MediaLocation>();

            public int CountInState(ProductUpdateState state) => stateCounts[(int)state];

            public IEnumerable<string> CellsInState(ProductUpdateState state)
            {
                if (!cellsByState.TryGetValue(state, out var data))
                    return Enumerable.Empty<string>();
                return data;
            }

            /// <summary>
            /// Each call increments the count even if the cell already has a state. A cell listed
            /// twice is therefore counted twice and can sit in two state sets, while updateStates
            /// keeps only the last state.
            /// </summary>
            internal void SetState(string cell, ProductUpdateState state)
            {
                updateStates[cell]=state;
                stateCounts[(int)state]++;
                if (!cellsByState.TryGetValue(state, out HashSet<string> data))
                    cellsByState[state]=data=new HashSet<string>(StringComparer.Ordinal);
                data.Add(cell);
            }
        }
    }
}
