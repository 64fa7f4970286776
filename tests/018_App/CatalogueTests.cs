using System;
using System.IO;
using System.Linq;
using System.Text;
using App;
using Xunit;
using Zalvedor.Core.Geo;

namespace Tests
{
    public class CatalogueTests
    {
        private static string Entry(string name, string extent, params string[] editions) =>
            "<Provider><name>" + name + "</name><title>" + name + " title</title><scale>22000</scale>"
            + "<unitOfMeasure>m</unitOfMeasure><suppressed>false</suppressed><tags>GB</tags>" + extent
            + "<editions>" + string.Concat(editions) + "</editions></Provider>";

        private static string Edition(int edition, int update, bool isBase, params string[] permits) =>
            "<edition><editionNumber>" + edition + "</editionNumber><updateNumber>" + update + "</updateNumber>"
            + "<isBase>" + isBase.ToString().ToLowerInvariant() + "</isBase><isWithdrawal>false</isWithdrawal>"
            + string.Concat(permits) + "<issueDate>2020-01-05T10:00:00</issueDate></edition>";

        private static string Permits(string val, long bin) => "<permits><val>" + val + "</val><bin>" + bin + "</bin></permits>";

        private static string Area(params (double lat, double lon)[] points) =>
            "<area>" + string.Concat(points.Select(p => FormattableString.Invariant($"<point lat=\"{p.lat}\" lon=\"{p.lon}\"/>"))) + "</area>";

        private static readonly string Catalogue =
            "<Catalog><Updated>2020-01-06T00:00:00Z</Updated><WeekNumber>2020/2</WeekNumber>"
            + Entry("GB100001", "<extent>" + Area((50, -2), (51, -2), (51, -1), (50, -1)) + "</extent>",
                Edition(3, 0, true, Permits("BIN", 1200)), Edition(3, 1, false, Permits("BIN", 300), Permits("ASC", 40)))
            + Entry("GB200002", "<extent>" + Area((10, 10), (11, 10), (11, 11), (10, 11)) + "</extent>", Edition(1, 0, true))
            + "</Catalog>";

        [Fact]
        public void LoadFromString_ReadsHeaderEntriesAndEditions()
        {
            CellFactory catalogue = CellFactory.LoadFromString(Catalogue);

            Assert.Equal(2020, catalogue.WeekNumber.Year);
            Assert.Equal(2, catalogue.WeekNumber.Week);
            Assert.Equal(new DateTime(2020, 1, 6, 0, 0, 0, DateTimeKind.Utc), catalogue.UpdateDate.ToUniversalTime());
            Assert.Equal(new[] { "GB100001", "GB200002" }, catalogue.ItemList.Select(x => x.Name));

            IMetric cell = catalogue.FindItem("GB100001");
            Assert.Equal("GB100001 title", cell.Title);
            Assert.Equal(22000L, cell.Scale);
            Assert.False(cell.Suppressed);
            Assert.Equal(2, cell.Samples.Count);

            IPolicyVersion update = cell.Samples[1];
            Assert.Same(cell, update.Cell);
            Assert.Equal(new Revision(3, 1), update.VersionNumber);
            Assert.False(update.IsBase);
            Assert.Equal(new[] { "BIN", "ASC" }, update.Entries.Select(e => e.Name));
            Assert.Equal(new[] { 300L, 40L }, update.Entries.Select(e => e.Size));
            Assert.Equal(new DateTime(2020, 1, 5, 10, 0, 0, DateTimeKind.Utc), update.IssueDate.Value.ToUniversalTime());
            Assert.Null(update.ApplicationDate);

            Assert.Null(catalogue.FindItem("XX999999"));
        }

        [Fact]
        public void LoadFromString_RepeatedEntryNameFails()
        {
            string xml = "<Catalog>" + Entry("GB100001", "", Edition(1, 0, true)) + Entry("GB100001", "", Edition(2, 0, true)) + "</Catalog>";

            Assert.Throws<ArgumentException>(() => CellFactory.LoadFromString(xml));
        }

        [Fact]
        public void Items_QueryReturnsOnlyEntriesMeetingTheArea()
        {
            CellFactory catalogue = CellFactory.LoadFromString(Catalogue);
            var area = new CylRect(50.5, 50.2, -1.5, -1.8, AngleUnits.Degs);

            Assert.Equal(new[] { "GB100001" }, catalogue.Items.Query(area).Select(x => x.Name));
            Assert.Equal(2, catalogue.Items.Count());
        }

        [Fact]
        public void FileCache_EntriesCarryTheKindTheCatalogueIsStoredUnder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "be018_" + Guid.NewGuid().ToString("N"));
            try
            {
                var cache = new FileCache(folder);
                cache.Save(KnownFormats.QuinaryId, new MemoryStream(Encoding.UTF8.GetBytes(Catalogue)));

                Assert.Equal(KnownFormats.QuinaryId, cache.Get(KnownFormats.QuinaryId).FindItem("GB100001").Provider.Id);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
