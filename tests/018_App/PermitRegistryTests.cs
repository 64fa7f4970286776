using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App;
using Xunit;

namespace Tests
{
    public class PermitRegistryTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "be018_" + Guid.NewGuid().ToString("N"));
        private static readonly DateTime Today = new DateTime(2020, 6, 15, 12, 0, 0);

        public PermitRegistryTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static string Permission(string cell, string expiry, string region, string timestamp) =>
            "<permission><permitString>" + cell + expiry + "0123456789ABCDEF0123456789ABCDEF0123456789ABCDEF</permitString>"
            + "<udiProd>" + region + "</udiProd><timestamp>" + timestamp + "</timestamp></permission>";

        private PermitRegistry Load(string content)
        {
            string path = Path.Combine(folder, "permits.substrings");
            File.WriteAllText(Path.Combine(folder, "permits.xml"), content);
            return new PermitRegistry(path, Today);
        }

        private PermitRegistry Sample() => Load("<xnps>"
            + Permission("GB100002", "20201231", "ext_base", "2020-03-01T08:17:39.080Z")
            + Permission("GB100001", "20200615", "ext_base", "2020-05-01T00:00:00.000Z")
            + Permission("GB100009", "20200614", "ext_base", "2020-06-01T00:00:00.000Z")
            + Permission("X1234567", "20210101", "ext_base", "2020-01-01T00:00:00.000Z")
            + "</xnps>");

        private sealed class Provider : IMetricProvider
        {
            public Guid Id { get; set; }
        }

        private sealed class Metric : IMetric
        {
            public IMetricProvider Provider { get; set; }
            public string Name { get; set; }
            public string Title => Name;
            public long? Scale => null;
            public string Unit => null;
            public bool Suppressed => false;
            public string Tags => null;
            public IReadOnlyList<IPolicyVersion> Samples => new IPolicyVersion[0];
            public MetricExtent Extent => null;
        }

        private static IMetric Cell(string name, Guid provider) => new Metric { Name = name, Provider = new Provider { Id = provider } };

        [Fact]
        public void Load_DropsPermitsExpiredBeforeTheDateAndSortsByCell()
        {
            PermitRegistry registry = Sample();

            // A permit stays valid through its whole last day; the one that ended the day before
            // is gone.
            Assert.Equal(new[] { "GB100001", "GB100002", "X1234567" }, registry.Permits.Select(p => p.Number));
            Assert.Equal(new DateTime(2020, 6, 15, 23, 59, 59), registry.Permits[0].IssueDate);
            Assert.False(registry.HasNumber("GB100009"));
            Assert.Equal(new[] { "X1234567" }, registry.PermitsAsOf(new DateTimeOffset(new DateTime(2020, 12, 31, 23, 59, 59))).Select(p => p.Number));
        }

        [Fact]
        public void GetLatestExpiry_IgnoresExpiredPermits()
        {
            Assert.Equal(new DateTime(2020, 5, 1, 0, 0, 0), Sample().GetLatestExpiry());
            Assert.Null(Load("<xnps/>").GetLatestExpiry());
        }

        [Fact]
        public void IsPermitted_StandardCellNamesNeedTheQuinaryProvider()
        {
            PermitRegistry registry = Sample();

            Assert.True(registry.IsPermitted(Cell("GB100001", KnownFormats.QuinaryId)));
            Assert.False(registry.IsPermitted(Cell("GB100009", KnownFormats.QuinaryId)));
            Assert.False(registry.IsPermitted(Cell("GB100001", KnownFormats.TertiaryId)));
        }

        [Fact]
        public void IsPermitted_OtherNamesNeedTheRegionOfTheirProvider()
        {
            PermitRegistry registry = Sample();

            Assert.True(registry.IsPermitted(Cell("X1234567", KnownFormats.TertiaryId)));
            Assert.False(registry.IsPermitted(Cell("X1234567", KnownFormats.PrimaryId)));
            Assert.True(registry.HasPermitWithKey("X1234567", KnownFormats.TertiaryId));
            Assert.False(registry.HasPermitWithKey("X1234567", KnownFormats.QuinaryId));
            Assert.True(registry.HasPermitWithKey("GB100002", KnownFormats.QuinaryId));
            Assert.False(registry.HasPermitWithKey("GB100002", KnownFormats.TertiaryId));
        }

        [Fact]
        public void GetPermitName_GivesThePermitStringOrEmpty()
        {
            PermitRegistry registry = Sample();

            Assert.StartsWith("GB10000220201231", registry.GetPermitName("GB100002"));
            Assert.Equal(string.Empty, registry.GetPermitName("GB100009"));
        }

        [Fact]
        public void MissingFile_GivesAnEmptyRegistry()
        {
            var registry = new PermitRegistry(Path.Combine(folder, "none.substrings"), Today);

            Assert.Empty(registry.Permits);
            Assert.False(registry.HasPermitKey(KnownFormats.TertiaryId));
        }

        [Fact]
        public void WrongRootOrBrokenXml_IsRejectedAsInvalidFile()
        {
            Assert.Throws<FileLoadException>(() => Load("<other/>"));
            Assert.Throws<FileLoadException>(() => Load("<xnps>"));
        }
    }
}
