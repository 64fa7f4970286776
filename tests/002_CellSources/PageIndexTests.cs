using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using App.CellSources;
using AutoUpdater;
using Lanbezo.Core.Domain;
using Xunit;

namespace Tests
{
    public sealed class PageIndexTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "pi_" + Guid.NewGuid().ToString("N"));

        public PageIndexTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static XElement Edition(string edition, string update)
        {
            Configuration names = Configuration.Current;
            return new XElement(names.EditionTag,
                new XElement(names.UpdateNumberTag, update),
                new XElement(names.EditionCodeTag, edition),
                new XElement(names.StatusTag, "1"),
                new XElement(names.DateTag, "2024-03-01T00:00:00Z"));
        }

        private string WriteIndex(params XElement[] charts)
        {
            Configuration names = Configuration.Current;
            string path = Path.Combine(folder, "Cache.xml");
            new XDocument(new XElement(names.CatalogRootName,
                new XElement(names.LastUpdatedTag, "2024-01-02T03:04:05Z"),
                new XElement(names.LastRegeneratedTag, "2024-01-01T00:00:00Z"),
                new XElement(names.ChartListTag, charts))).Save(path);
            return path;
        }

        private static XElement Chart(string code, string country, params XElement[] editions)
        {
            Configuration names = Configuration.Current;
            return new XElement(names.ChartEntryTag,
                code == null ? null : new XElement(names.CodeTag, code),
                new XElement(names.CountryCodeTag, country),
                new XElement(names.EditionListTag, editions));
        }

        [Fact]
        public void Open_ReadsChartsAndValidEditions()
        {
            string path = WriteIndex(
                Chart("GB100001", "GB", Edition("3", "2"), Edition("3", "x"), Edition("2", "0")),
                Chart(null, "FR", Edition("1", "0")));

            PageIndex index = PageIndex.Open(path);

            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc), index.LastUpdated);
            CacheDirectory cell = Assert.Single(index.GetEntries());
            Assert.Equal("GB", cell.CountryCode);
            Assert.Equal(new[] { "2.0", "3.2" }, cell.Items.Select(i => i.VersionNumber.ToString()));
            Assert.Equal(new DateTime(2024, 3, 1, 0, 0, 0, DateTimeKind.Utc), cell.Items.Last().IssueDate);
            Assert.True(index.HasMatch(new Criteria("GB100001"), new EditionNumber(3, 2)));
            Assert.False(index.HasMatch(new Criteria("GB100001"), new EditionNumber(3, 3)));
            Assert.False(index.HasMatch(new Criteria("FR000001"), new EditionNumber(1, 0)));
        }

        [Fact]
        public void Open_GivesAnEmptyIndexBeforeTheFileIsWritten()
        {
            PageIndex index = PageIndex.Open(Path.Combine(folder, "Cache.xml"));

            Assert.Empty(index.GetEntries());
        }

        [Fact]
        public void Open_RefusesAFileThatIsNoCacheIndex()
        {
            string path = Path.Combine(folder, "Other.xml");
            new XDocument(new XElement("Other")).Save(path);

            Assert.Throws<ArgumentException>(() => PageIndex.Open(path));
        }

        [Fact]
        public void Refresh_WritesIndexThatOpensAgain()
        {
            PageIndex index = PageIndex.Open(WriteIndex(Chart("US5CA01M", "US"), Chart("GB100001", "GB")));
            string saved = Path.Combine(folder, "Saved.xml");

            index.Refresh(saved);
            PageIndex reopened = PageIndex.Open(saved);

            Assert.Equal(new[] { "GB100001", "US5CA01M" }, reopened.GetEntries().Select(e => e.CellCode).OrderBy(c => c));
            Assert.Equal("US", reopened.GetEntry("US5CA01M").CountryCode);
            Assert.True(reopened.LastUpdated > new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc));
        }

        [Fact]
        public async System.Threading.Tasks.Task LoadFileAsync_ReadsTheIndexWithoutWritingIt()
        {
            string path = WriteIndex(Chart("GB100001", "GB", Edition("3", "2")));
            PageIndex index = PageIndex.Create(folder);

            await index.LoadFileAsync(path);

            Assert.Equal("GB", Assert.Single(index.GetEntries()).CountryCode);
            Assert.Equal("GB100001", Assert.Single(PageIndex.Open(path).GetEntries()).CellCode);
        }

        [Fact]
        public void CacheDirectory_KeepsOneEntryPerVersionAndOnlyNewestEdition()
        {
            var directory = new CacheDirectory("AB1234");
            directory.AddItem(new CacheEntry { VersionNumber = new EditionNumber(1, 0) });
            directory.AddItem(new CacheEntry { VersionNumber = new EditionNumber(2, 3) });
            directory.AddItem(new CacheEntry { VersionNumber = new EditionNumber(2, 0) });
            directory.AddItem(new CacheEntry { VersionNumber = new EditionNumber(2, 3) });

            directory.KeepLatestEdition();

            Assert.Equal(new[] { "2.0", "2.3" }, directory.Items.Select(i => i.VersionNumber.ToString()));
            Assert.Equal(Path.Combine("AB", "AB1234", "2", "3"), ((CacheEntry)directory.Items.Last()).FullPath);
        }
    }
}
