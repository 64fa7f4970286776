/*
 * Builds an UpdateSummary from sections of cells, include and exclude rules, entry filters and
 * item providers, all registered through chained calls that ignore null arguments. BuildLayout
 * gathers the cells that the include rules resolve from every section and keeps the matched ones
 * as remote. It then removes excluded cells and collapses same-named duplicates. Next it splits
 * the remote cells into retained cells and new ones. For each cell it walks the samples newest
 * first against the revisions the providers hold, and adds the missing versions in ascending
 * order. The registration lists persist, so repeated BuildLayout calls see every earlier
 * registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    public sealed partial class ReportBuilder
    {
        /// <summary>
        /// The parameterless constructor sets this from constant 576, and the other constructor
        /// from its argument; when true, BuildLayout runs FlagLowerBandsForCoveredUpperBands on the
        /// remote set.
        /// </summary>
        private readonly bool deselectCoveredLowerBands;
        /// <summary>
        /// Backs ProviderCellChooser and stays null until it is set; BuildLayout then throws when
        /// two remote cells share a name.
        /// </summary>
        private MetricAggregator poviderCellChooser;

        public ReportBuilder()
        {
            cells = new List<CellFactory>();
            sets = new List<Rule>();
            selectedSets = new List<Rule>();
            services = new List<IItemCollection>();
            cellChoosers = new List<IEntryFilter>();
            deselectCoveredLowerBands = Constants.Get(576) != 0;
        }

        private readonly List<CellFactory> cells = new List<CellFactory>();
        private readonly List<Rule> sets = new List<Rule>();
        private readonly List<Rule> selectedSets = new List<Rule>();
        private readonly List<IItemCollection> services = new List<IItemCollection>();
        private readonly List<IEntryFilter> cellChoosers = new List<IEntryFilter>();

        /// <summary>
        /// Field initializers still create the five empty lists, so this builder works like the
        /// parameterless one and differs only in the flag.
        /// </summary>
        public ReportBuilder(bool deselectLowerBand)
        {
            deselectCoveredLowerBands = deselectLowerBand;
        }

        /// <summary>
        /// Each registration method below silently ignores null and returns this so calls can be
        /// chained.
        /// </summary>
        public ReportBuilder AddSection(CellFactory newCatalog)
        {
            if (newCatalog != null) cells.Add(newCatalog);
            return this;
        }

        public MetricAggregator ProviderCellChooser
        {
            get => poviderCellChooser;
            set => poviderCellChooser = value;
        }

        /// <summary>
        /// Wraps the predicate in a PredicateRule and registers it as an include rule.
        /// </summary>
        public ReportBuilder Include(Predicate<IMetric> predicate)
        {
            Include(new PredicateRule(predicate));
            return this;
        }

        public ReportBuilder Include(Rule newService)
        {
            if (newService != null) sets.Add(newService);
            return this;
        }

        public ReportBuilder Exclude(Rule newRule)
        {
            if (newRule != null) selectedSets.Add(newRule);
            return this;
        }

        public ReportBuilder AddRule(IEntryFilter newChooser)
        {
            if (newChooser != null) cellChoosers.Add(newChooser);
            return this;
        }

        public ReportBuilder AddProvider(IItemCollection newProvider)
        {
            if (newProvider != null) services.Add(newProvider);
            return this;
        }

        /// <summary>
        /// Yields the include rules, or a single Rule.WhenUndefined() when none were added, so
        /// BuildLayout still resolves cells from every section.
        /// </summary>
        private IEnumerable<Rule> ListedServices
        {
            get
            {
                if (sets.Count == 0)
                {
                    List<Rule> serviceProviders = new List<Rule>();
                    serviceProviders.Add(Rule.WhenUndefined());
                    return serviceProviders;
                }

                return sets;
            }
        }

        /// <summary>
        /// Yields the exclude rules, or a single rule whose Matches is always false when none were
        /// added.
        /// </summary>
        private IEnumerable<Rule> ListedCellChoosers
        {
            get
            {
                if (selectedSets.Count == 0)
                {
                    List<Rule> serviceProviders = new List<Rule>();
                    serviceProviders.Add(new PredicateRule(x => false));
                    return serviceProviders;
                }

                return selectedSets;
            }
        }

        public UpdateSummary BuildLayout()
        {
            UpdateSummary rv = new UpdateSummary();
            ItemSet localCells = new ItemSet();

            ItemSet remoteCells = new ItemSet();
            // Each include rule resolves items from all sections. Everything resolved joins
            // localCells, but only cells the rule also matches join remoteCells, so here
            // remoteCells is a subset of localCells.
            foreach (var serviceProvider in ListedServices)
            {
                var catalogGroup = new ItemSet(cells.SelectMany(x => serviceProvider.Resolve(x.Items)));
                localCells = ItemSet.UnionAll(new[] {localCells, catalogGroup});
                var mapCellsSelected = new ItemSet(catalogGroup.Where(serviceProvider.Matches));
                remoteCells = ItemSet.UnionAll(new[] {remoteCells, mapCellsSelected});
            }

            // With no exclude rules, a match-nothing rule stands in and removes no gathered
            // cells from the remote set.
            foreach (var cellChooser in ListedCellChoosers)
            {
                // Exclusion resolves items the same way inclusion does; a cell leaves the remote
                // set only when the exclude rule both resolves and matches it.
                var excludedCells = new ItemSet(new ItemSet(cells.SelectMany(x => cellChooser.Resolve(x.Items)))
                    .Where(cellChooser.Matches));
                remoteCells = remoteCells.Except(excludedCells);
            }

            // Same-named duplicates are collapsed before the provider and retention checks, which
            // look cells up by name.
            GroupChangedAssets(remoteCells);
            var downloadedCells = new ItemSet(remoteCells.Where(HasProviderPrimary));
            // Retained cells are drawn from every gathered local cell, including excluded ones;
            // the intersection below limits them to the remote set.
            var converedCells = new ItemSet(localCells.Where(IsRetainedCell));

            // Runs before the split, so cells removed here fall into neither downloadCells nor
            // newCells; downloadedCells is passed as the targets.
            if (deselectCoveredLowerBands) FlagLowerBandsForCoveredUpperBands(remoteCells, downloadedCells);

            // Example: remote {A,B,C} and retained {B,C,D} give downloadCells {B,C} and newCells
            // {A}, and suppressed cells then leave newCells.
            ItemSet downloadCells = ItemSet.IntersectAll(new[] {remoteCells, converedCells});
            ItemSet newCells = remoteCells.Except(converedCells);
            RemoveSuppressedCells(newCells);

            List<IPolicyVersion> asNewAndUpdated = new List<IPolicyVersion>();
            AddToDownloadAssets(asNewAndUpdated, downloadCells);
            rv.UpdatedVersions = asNewAndUpdated;

            // Up-to-date cells are those with a provider primary, plus every cell that has at
            // least one version to download.
            ItemSet localCellSet = new ItemSet(downloadedCells);
            localCellSet.UnionWith(rv.UpdatedVersions.Select(x => x.Cell));
            rv.UpToDateCells = localCellSet;
            // Holds the new cells left after suppressed ones were removed; their missing versions
            // go to UpdatedUnlicensedVersions.
            rv.MissingLicenses = newCells.ToArray();

            List<IPolicyVersion> remoteCellsList = new List<IPolicyVersion>();
            AddToDownloadAssets(remoteCellsList, newCells);
            rv.UpdatedUnlicensedVersions = remoteCellsList;

            var fclGroup = rv.UpdatedVersions.GroupBy(x => x.Cell);
            // Groups the versions by cell in list order; the Select is deferred and runs over the
            // finished UpdatedVersions list when it is enumerated.
            rv.CellsRequiringUpdate = fclGroup.Select(x => new MetricGroup(x.Key, x));

            return rv;
        }

        private void FlagLowerBandsForCoveredUpperBands(ItemSet remote, ItemSet converedCells)
        {
            // The context carries the targets and this builder into IsCoveredLowerBand; ToList
            // snapshots the matches so removals do not change the sequence being enumerated.
            DedupeContext context = new DedupeContext();
            context.Targets = converedCells;
            context.Owner = this;
            foreach (var portrayalCatalog in remote.Where(context.IsCoveredLowerBand).ToList())
            {
                remote.Remove(portrayalCatalog);
            }
        }

        /// <summary>
        /// Edits the caller's set in place; the ToList snapshot keeps removals off the live
        /// enumeration.
        /// </summary>
        private void RemoveSuppressedCells(ItemSet newCells)
        {
            foreach (var ptnCell in newCells.Where(IsSuppressedCell).ToList())
            {
                newCells.Remove(ptnCell);
            }
        }

        /// <summary>
        /// Decides which local cells count as retained; BuildLayout intersects these with the
        /// remote set.
        /// </summary>
        private bool IsRetainedCell(IMetric cell)
        {
            // A cell not marked Suppressed is retained only when some added chooser accepts it;
            // with no choosers added, no such cell is retained.
            if (!cell.Suppressed)
                return cellChoosers.Any(x => x.Matches(cell));
            // A Suppressed cell's retention is decided by a constant alone, not by the choosers.
            return Constants.Get(568) != 0;
        }

        /// <summary>
        /// True when any provider's holding for the cell's name has a primary; with no providers it
        /// is false.
        /// </summary>
        private bool HasProviderPrimary(IMetric cell) =>
            services.Any(x => x.Find(cell.Name).HasPrimary);

        /// <summary>
        /// For each cell, pools the revisions from every provider's holding for its name into one
        /// sorted set and takes the maximum of their primaries. It then hands both to
        /// AddCellRevisions, which appends to the shared list.
        /// </summary>
        private void AddToDownloadAssets(IList<IPolicyVersion> asDownloaded, IEnumerable<IMetric> cellSet)
        {
            Revision latest = default(Revision);
            foreach (IMetric asNew in cellSet)
            {
                SortedSet<Revision> knownRevisions = new SortedSet<Revision>();
                // Called before each cell, ahead of taking the maximum over that cell's providers.
                RevisionResetter.Reset(ref latest);
                foreach (IItemCollection service in services)
                {
                    HoldingGroup holding = service.Find(asNew.Name);
                    foreach (Revision member in holding.Members)
                    {
                        knownRevisions.Add(member);
                    }

                    latest = Revision.Max(latest, holding.Primary);
                }

                AddCellRevisions(asNew, latest, knownRevisions, asDownloaded);
            }
        }

        private void AddCellRevisions(IMetric cell, Revision latest, SortedSet<Revision> knownRevisions,
            IList<IPolicyVersion> asDownloaded)
        {
            IReadOnlyList<IPolicyVersion> versions = cell.Samples;
            // Sorting ascending and then reversing yields the versions newest first.
            IEnumerable<IPolicyVersion> newestFirst = versions.OrderBy(x => x.VersionNumber).Reverse();
            List<IPolicyVersion> pending = new List<IPolicyVersion>();
            // Stops at a version that IsAtLeast relates to latest, skips a known non-base version,
            // stops at a known base, and stops after adding an unknown base. Example: versions 5,
            // 4, 3 (base), 2, with 4 known and no early stop, give pending 5, 3, which is reversed
            // to 3, 5.
            foreach (IPolicyVersion version in newestFirst)
            {
                if (ReferenceEqualityHelper.IsAtLeast(version.VersionNumber, latest)) break;

                if (knownRevisions.Contains(version.VersionNumber))
                {
                    if (!version.IsBase) continue;
                    break;
                }

                pending.Add(version);
                if (version.IsBase) break;
            }

            // Reversal restores ascending version order in the output.
            pending.Reverse();
            foreach (IPolicyVersion version in pending)
            {
                asDownloaded.Add(version);
            }
        }

        private void GroupChangedAssets(ItemSet remoteCells)
        {
            // When several remote cells share a name, the chooser picks an anchor from the group.
            // Constant 5004 decides whether the anchor itself or all the other cells are removed.
            foreach (var fcg in remoteCells.GroupBy(x => x.Name))
            {
                if (fcg.Count() > 1)
                {
                    if (ProviderCellChooser == null)
                        throw new NotSupportedException(string.Format("ObjectThrow<NotSupportedException>(Format{0}",
                            fcg.Count(), fcg.Key));
                    IMetric anchor = ProviderCellChooser.Aggregate(fcg);
                    foreach (var dsbNew in fcg.Where(x => Equals(x, anchor) == (Constants.Get(5004) != 0)))
                    {
                        remoteCells.Remove(dsbNew);
                    }
                }
            }
        }

        private static bool IsSuppressedCell(IMetric cell)
        {
            // A cell marked Suppressed is judged by its last sample; any other cell by a constant.
            if (cell.Suppressed) return MetricExtensions.LastSampleSuppressed(cell);
            return Constants.Get(4984) != 0;
        }

        private sealed partial class DedupeContext
        {
            /// <summary>
            /// Set by FlagLowerBandsForCoveredUpperBands before the context's predicate is used.
            /// </summary>
            public ItemSet Targets;
            public ReportBuilder Owner;
        }
    }
}
