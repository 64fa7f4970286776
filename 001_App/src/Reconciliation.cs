using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace App
{
    /// <summary>
    /// The catalogue set against the permits and the held cells: 018's <see cref="UpdateSummary"/>
    /// (built by <see cref="ReportBuilder"/>) under the names the view models read. Held entries are
    /// the summary's up-to-date cells (held cells and cells with licensed versions to fetch),
    /// available entries the cells that are in the catalogue without a licence, licensed entries
    /// the cells whose new versions are licensed, and records the versions still to fetch.
    /// </summary>
    public sealed class ReconciliationSet
    {
        private readonly UpdateSummary summary;

        public ReconciliationSet(UpdateSummary summary)
        {
            this.summary = summary ?? new UpdateSummary();
        }

        public UpdateSummary Summary
        {
            get { return summary; }
        }

        public IEnumerable<HeldEntry> HeldEntries
        {
            get { return summary.UpToDateCells.Select(cell => new HeldEntry(cell)); }
        }

        public IEnumerable<CatalogEntry> AvailableEntries
        {
            get { return summary.MissingLicenses.Select(cell => new CatalogEntry(cell)); }
        }

        public IEnumerable<CatalogEntry> LicensedEntries
        {
            get { return summary.UpdatedVersions.Select(version => version.Cell).Distinct().Select(cell => new CatalogEntry(cell)); }
        }

        /// <summary>The catalogue entries of the primary format, as chart coverage.</summary>
        public IEnumerable<CatalogueEntry> Charts
        {
            get { return summary.AllMissingLicenses.Where(cell => !IsSupplement(cell)).Select(CatalogueEntries.FromMetric); }
        }

        /// <summary>The entries of the other formats.</summary>
        public IEnumerable<CatalogueEntry> Supplements
        {
            get { return summary.AllMissingLicenses.Where(IsSupplement).Select(CatalogueEntries.FromMetric); }
        }

        /// <summary>Cells made of several versions shown as one coverage.</summary>
        public IEnumerable<OverlayDefinition> Overlays
        {
            get { return summary.CellsRequiringUpdate.Where(group => group.Samples.Count > 1).Select(group => new OverlayDefinition(group)); }
        }

        /// <summary>The versions to fetch: the licensed new and updated versions.</summary>
        public IEnumerable<Record> Records
        {
            get { return summary.UpdatedVersions.Select(CatalogueEntries.ToRecord); }
        }

        /// <summary>The versions to fetch, licensed or not.</summary>
        public IEnumerable<Record> PendingRecords
        {
            get { return summary.UpdatedVersions.Concat(summary.UpdatedUnlicensedVersions).Select(CatalogueEntries.ToRecord); }
        }

        /// <summary>
        /// The update state of the cells inside the region: held cells count as done, cells still to
        /// update as not done. With <paramref name="licensedOnly"/> the unlicensed cells are left out.
        /// </summary>
        public ItemFilter GetProgress(FeatureShape region, bool licensedOnly)
        {
            IEnumerable<IMetric> done = summary.UpToDateCells;
            IEnumerable<IMetric> pending = summary.UpdatedVersions.Select(version => version.Cell);
            if (!licensedOnly)
                pending = pending.Concat(summary.UpdatedUnlicensedVersions.Select(version => version.Cell));

            CylRect area = region == null ? CylRect.Empty : region.Geometry;
            Func<IMetric, bool> inside = cell => area.IsEmpty || cell.Extent == null || cell.Extent.Bounds.Intersects(area);

            return new ItemFilter(done.Where(inside).Select(cell => new FilterItem(cell.Name, 0, 1.0))
                .Concat(pending.Distinct().Where(inside).Select(cell => new FilterItem(cell.Name, 0, 0.0))));
        }

        private static bool IsSupplement(IMetric cell)
        {
            return cell.Provider != null && cell.Provider.Id != KnownFormats.PrimaryId;
        }
    }

    /// <summary>A held cell: its name, title and the versions held.</summary>
    public sealed class HeldEntry
    {
        public HeldEntry(IMetric cell)
        {
            Key = cell.Name;
            Title = cell.Title;
            Records = CatalogueEntries.FromMetric(cell).Records;
        }

        public string Key { get; private set; }

        public string Title { get; private set; }

        public List<Record> Records { get; private set; }
    }

    /// <summary>A catalogue cell: its name, title and the versions the catalogue lists.</summary>
    public sealed class CatalogEntry
    {
        public CatalogEntry(IMetric cell)
        {
            Key = cell.Name;
            Title = cell.Title;
            Records = CatalogueEntries.FromMetric(cell).Records;
        }

        public string Key { get; private set; }

        public string Title { get; private set; }

        public List<Record> Records { get; private set; }
    }

    /// <summary>A cell shown as one overlay over its versions' coverage.</summary>
    public sealed class OverlayDefinition
    {
        public OverlayDefinition(IMetric cell)
        {
            CatalogueEntry entry = CatalogueEntries.FromMetric(cell);
            Key = entry.Key;
            Records = entry.Records;
            Outline = entry;
        }

        public string Key { get; private set; }

        public CatalogueEntry Outline { get; private set; }

        public List<Record> Records { get; private set; }
    }

    /// <summary>018's catalogue cells as the program's catalogue entries and records.</summary>
    internal static class CatalogueEntries
    {
        public static CatalogueEntry FromMetric(IMetric cell)
        {
            var entry = new CatalogueEntry(cell.Name, cell.Title);
            entry.Metric = cell;
            entry.Shape = ToShape(cell);
            foreach (IPolicyVersion version in cell.Samples)
                entry.Records.Add(new Record(entry, new Chart(cell.Name), version.VersionNumber.Major));
            return entry;
        }

        public static Record ToRecord(IPolicyVersion version)
        {
            var entry = new CatalogueEntry(version.Cell.Name, version.Cell.Title);
            entry.Metric = version.Cell;
            entry.Shape = ToShape(version.Cell);
            var record = new Record(entry, new Chart(version.Cell.Name), version.VersionNumber.Major);
            entry.Records.Add(record);
            return record;
        }

        /// <summary>The cell's coverage: one ring per area of its extent.</summary>
        private static CoverageShape ToShape(IMetric cell)
        {
            if (cell.Extent == null)
                return new CoverageShape();
            return new CoverageShape(cell.Extent.Areas.Select(area => new CoverageRing(area.Points)));
        }
    }

    /// <summary>How the held cells are chosen among the providers (AppInfo.ReconciliationLevel).</summary>
    public enum ReconciliationMode
    {
        Default
    }

    /// <summary>
    /// Builds the reconciliation: 018's <see cref="ReportBuilder"/>, fed with the catalogues, the
    /// permitted catalogue items and the include/exclude filters.
    /// </summary>
    public sealed class ReconciliationBuilder
    {
        private readonly ReportBuilder builder;

        public ReconciliationBuilder(bool deselectLowerBand)
        {
            builder = new ReportBuilder(deselectLowerBand);
        }

        public ReconciliationMode Mode { get; private set; }

        public ReconciliationBuilder WithSource(CellFactory source)
        {
            builder.AddSection(source);
            return this;
        }

        public ReconciliationBuilder WithMode(ReconciliationMode mode)
        {
            Mode = mode;
            return this;
        }

        /// <summary>A permitted catalogue item: the permit registry of its catalogue licenses cells.</summary>
        public ReconciliationBuilder WithCatalogue(CatalogueItem catalogue)
        {
            IEntryFilter permits = CatalogueItemFactory.GetPermits(catalogue);
            if (permits != null)
                builder.AddRule(permits);
            return this;
        }

        public ReconciliationBuilder Include(Rule filter)
        {
            builder.Include(filter);
            return this;
        }

        public ReconciliationBuilder Exclude(Rule filter)
        {
            builder.Exclude(filter);
            return this;
        }

        public ReconciliationSet Build()
        {
            return new ReconciliationSet(builder.BuildLayout());
        }
    }

    /// <summary>
    /// A catalogue item made from a permit found in the permit store; the permits it carries stay
    /// with the item for the reconciliation.
    /// </summary>
    internal static class CatalogueItemFactory
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<CatalogueItem, IEntryFilter> permits =
            new System.Runtime.CompilerServices.ConditionalWeakTable<CatalogueItem, IEntryFilter>();

        public static CatalogueItem Create(Guid catalogueId, ResourceQuery query)
        {
            var item = new CatalogueItem();
            item.Name = query.Name;
            item.Description = KnownFormats.GetKindName(catalogueId);
            permits.AddOrUpdate(item, query.Registry);
            return item;
        }

        public static IEntryFilter GetPermits(CatalogueItem item)
        {
            IEntryFilter filter;
            return item != null && permits.TryGetValue(item, out filter) ? filter : null;
        }
    }

    /// <summary>The reconciliation filters: 018's <see cref="Rule"/>s.</summary>
    internal static class ChartFilter
    {
        public static Rule Combine(params Rule[] filters)
        {
            return Rule.Any(filters);
        }

        public static Rule FromCode(string code)
        {
            return Rule.Named(code);
        }

        public static Rule FromPart(ShapePart part)
        {
            return Rule.FromSource(new Cell(new[] { new SPoint(part.Location) }));
        }
    }

    /// <summary>The answer of the application-version check.</summary>
    public sealed class SaveOutcome
    {
        public Version Version { get; set; }

        public string Title { get; set; }

        public string Notes { get; set; }

        public string Link { get; set; }

        public string FileName { get; set; }

        public long FileSize { get; set; }

        public string CheckSum { get; set; }
    }
}
