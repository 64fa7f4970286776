using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Zalvedor.Core.Enc;
using Zalvedor.Core.Enc.Iso8211;
using Zalvedor.Core.Enc.Structures;
using Zalvedor.Core.Geo;
using static Tests.S57Cells;

namespace Tests
{
    public sealed class CellTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "cell_" + Guid.NewGuid().ToString("N"));

        public CellTests() => Directory.CreateDirectory(root);

        public void Dispose() => Directory.Delete(root, true);

        private static readonly Name Vi1 = new Name(RecordType.VI, 1);
        private static readonly Name Vi2 = new Name(RecordType.VI, 2);
        private static readonly Name Fe1 = new Name(RecordType.FE, 1);
        private static readonly Name Fe2 = new Name(RecordType.FE, 2);

        /// <summary>
        /// Update 1: buoy renamed, isolated node 1 moved to 50.5N, node 2 and a second buoy on it
        /// inserted.
        /// </summary>
        private static byte[] Update1() => NewFile()
            .Record(1, Dsid("GB100001.001", 1, 1, true))
            .Record(2, Frid(1, 1, 17, 2, 3), Attf((116, "Buoy B")))
            .Record(3, Vrid(VI, 1, 2, 3), Sgcc(3, 1, 1), Sg2d((505000000, -10000000)))
            .Record(4, Vrid(VI, 2, 1, 1), Sg2d((500000000, -15000000)))
            .Record(5, Frid(2, 1, 17, 1, 1), Foid(1003), Attf((116, "Buoy C")), Fspt(VI, 2))
            .ToArray();

        /// <summary>
        /// Update 2: the second buoy and its node deleted.
        /// </summary>
        private static byte[] Update2() => NewFile()
            .Record(1, Dsid("GB100001.002", 1, 2, true))
            .Record(2, Frid(2, 1, 17, 2, 2))
            .Record(3, Vrid(VI, 2, 2, 2))
            .ToArray();

        private static SPoint PointOf(ICell cell, Name name) => cell.GetVector(name).Coordinates.AsSPoint();

        [Fact]
        public void Base_cell_loads_records_and_identity()
        {
            var cell = Cell.Load(new MemoryStream(BaseCell()));

            Assert.Equal("GB100001", cell.Identity.Name);
            Assert.Equal(new CellVersion(1, 0), cell.Identity.Version);
            Assert.Equal("ENC", cell.ProductSpecification.ShortName);
            Assert.Equal(1, cell.FeatureCount);
            Assert.Equal(1, cell.IsolatedVectorCount);
            Assert.Equal(22000, cell.CompilationScale);
            Assert.Equal(5, cell.IntendedUsage.Code);
            Assert.Equal(SPoint.FromDegs(50, -1), PointOf(cell, Vi1));
            var buoy = cell.GetFeature(Fe1);
            Assert.Equal("Buoy A", buoy.Attributes.WithCode(AttributeCode.OBJNAM).Value);
            Assert.Equal((uint)1001, buoy.Record.LongName.FeatureIdentificationNumber);
            Assert.Equal(new[] { new FeatureName(Fe1) }, cell.GetFeaturesAtVector(Vi1));
        }

        [Fact]
        public void Updates_modify_insert_and_delete_records()
        {
            var afterFirst = Cell.Load(new MemoryStream(BaseCell()), new MemoryStream(Update1()));

            Assert.Equal("Buoy B", afterFirst.GetFeature(Fe1).Record.GetAttribute(AttributeCode.OBJNAM).Value);
            Assert.Equal(2, afterFirst.GetFeature(Fe1).Record.RecordVersion);
            Assert.Equal(SPoint.FromDegs(50.5, -1), PointOf(afterFirst, Vi1));
            Assert.Equal(2, afterFirst.FeatureCount);
            Assert.Equal(SPoint.FromDegs(50, -1.5), PointOf(afterFirst, Vi2));
            Assert.Equal(new CellVersion(1, 1), afterFirst.Identity.Version);

            var afterSecond = Cell.Load(new MemoryStream(BaseCell()), new MemoryStream(Update1()), new MemoryStream(Update2()));

            Assert.Equal(1, afterSecond.FeatureCount);
            Assert.Equal(1, afterSecond.IsolatedVectorCount);
            Assert.Empty(afterSecond.DataSet.GetFeatures().Where(f => f.Name == Fe2));
            Assert.Equal(new CellVersion(1, 2), afterSecond.Identity.Version);
        }

        [Fact]
        public void Update_out_of_sequence_is_refused()
        {
            Assert.Throws<InvalidOperationException>(() => Cell.Load(new MemoryStream(BaseCell()), new MemoryStream(Update2())));
        }

        [Fact]
        public void Update_with_a_version_gap_is_refused()
        {
            var update = NewFile()
                .Record(1, Dsid("GB100001.001", 1, 1, true))
                .Record(2, Frid(1, 1, 17, 3, 3), Attf((116, "Buoy B")))
                .ToArray();
            Assert.Throws<InvalidOperationException>(() => Cell.Load(new MemoryStream(BaseCell()), new MemoryStream(update)));
        }

        [Fact]
        public void LoadSequence_applies_the_updates_found_next_to_the_base()
        {
            var basePath = Path.Combine(root, "GB100001.000");
            File.WriteAllBytes(basePath, BaseCell());
            File.WriteAllBytes(Path.Combine(root, "GB100001.001"), Update1());
            File.WriteAllBytes(Path.Combine(root, "GB100001.003"), Update2());

            var cell = Cell.LoadSequence(basePath);

            // .002 is missing, so .003 is never read.
            Assert.Equal(new CellVersion(1, 1), cell.Identity.Version);
            Assert.Equal(2, cell.FeatureCount);
        }

        [Fact]
        public void Coverage_area_gives_the_bounding_box_and_contains_points()
        {
            var cell = Cell.Load(new MemoryStream(CoveredCell("GB100001")));

            Assert.Single(cell.Coverages);
            Assert.True(cell.BoundingBox.Contains(SPoint.FromDegs(50, -1)));
            Assert.False(cell.BoundingBox.Contains(SPoint.FromDegs(52, -1)));
            var area = cell.GetArea(cell.GetFeature(Fe2).Record);
            Assert.True(area.ContainsPoint(SPoint.FromDegs(50, -1)));
            Assert.False(area.ContainsPoint(SPoint.FromDegs(50, 1)));
            var edge = cell.GetEdge(cell.GetVector(new Name(RecordType.VE, 1)));
            Assert.Equal(5, edge.Count);
            Assert.Equal(edge.Start, edge.End);
        }

        [Fact]
        public void Topology_finds_the_group1_area_under_a_point()
        {
            var cell = Cell.Load(new MemoryStream(CoveredCell("GB100001")));
            var land = new FeatureName(new Name(RecordType.FE, 3));

            Assert.Equal(land, cell.GetUnderlyingGroup1FeatureOfPoint(cell.GetFeature(Fe1).Record));
            Assert.Equal(new[] { land }, cell.GetUnderlyingGroup1Features(cell.GetFeature(Fe2).Record));
        }

        [Fact]
        public void Dumper_writes_the_summary()
        {
            var cell = Cell.Load(new MemoryStream(BaseCell()));

            var text = Dumper.Dump(cell, onlySummary: true);

            Assert.Contains("GB100001.000", text);
            Assert.Contains("Features: 1", text);
        }

        [Fact]
        public void Dumper_writes_vector_records_with_their_coordinates()
        {
            var vectorsOnly = NewFile()
                .Record(1, Dsid("GB100001.000", 1, 0, false))
                .Record(2, Dspm())
                .Record(3, Vrid(VI, 1, 1, 1), Sg2d((500000000, -10000000)))
                .ToArray();
            var cell = Cell.Load(new MemoryStream(vectorsOnly));
            var p = SPoint.FromDegs(50, -1);

            var text = Dumper.Dump(cell);

            Assert.Contains("Version: 1", text);
            Assert.Contains($"{p.GeodeticLatICU},{p.LonICU}", text);
        }

        private sealed class NoLicences : ICellLicenseSource
        {
            public LicenseState LicenseForCell(string cellName) => LicenseState.InvalidOrMissing;
            public IRecordReader Read(string cellPath) => throw new InvalidOperationException("not licensed");
            public IRecordReader Read(string cellName, Stream cellStream, Stream signatureStream) => throw new InvalidOperationException("not licensed");
        }

        [Fact]
        public async Task File_source_finds_cells_by_area_and_refuses_unlicensed_s63_cells()
        {
            var encRoot = Path.Combine(root, "ENC_ROOT");
            Directory.CreateDirectory(Path.Combine(encRoot, "GB100001"));
            Directory.CreateDirectory(Path.Combine(encRoot, "GB100002"));
            File.WriteAllBytes(Path.Combine(encRoot, "GB100001", "GB100001.000"), CoveredCell("GB100001"));
            File.WriteAllBytes(Path.Combine(encRoot, "GB100002", "GB100002.000"), CoveredCell("GB100002"));
            File.WriteAllBytes(Path.Combine(encRoot, "GB100002", "GBI00002.000"), new byte[] { 1 });

            var source = FileSource.Open(encRoot, null, new NoLicences());
            await source.WhenReady;
            var provider = new ServiceCollection().UseEnc(source).BuildServiceProvider();

            Assert.Same(source, provider.GetService<IEncSource>());
            var found = source.SearchCells(new CylRect(SPoint.FromDegs(50.5, -1.5), SPoint.FromDegs(50.6, -1.4))).ToList();
            var plain = Assert.Single(found);
            Assert.Equal("GB100001", plain.Name);
            Assert.Null(plain.Exception);
            Assert.Equal(LicenseState.Valid, plain.License);
            Assert.Empty(source.SearchCells(new CylRect(SPoint.FromDegs(10, 10), SPoint.FromDegs(11, 11))));
            var s63 = source.GetCellInfo("GB100002");
            Assert.IsType<NotLicensedException>(s63.Exception);
            Assert.Equal(LicenseState.NotLicensed, s63.License);
        }

        [Fact]
        public async Task File_source_with_a_data_root_reuses_the_cache_of_an_unchanged_cell()
        {
            var encRoot = Path.Combine(root, "ENC_ROOT");
            var cellPath = Path.Combine(encRoot, "GB100001", "GB100001.000");
            Directory.CreateDirectory(Path.GetDirectoryName(cellPath));
            File.WriteAllBytes(cellPath, CoveredCell("GB100001"));
            await FileSource.Open(encRoot, Path.Combine(root, "DATA"), null).WhenReady;
            var written = File.GetLastWriteTimeUtc(cellPath);
            File.WriteAllBytes(cellPath, new byte[] { 1 });
            File.SetLastWriteTimeUtc(cellPath, written);

            var again = FileSource.Open(encRoot, Path.Combine(root, "DATA"), null);
            await again.WhenReady;

            var cell = again.GetCellInfo("GB100001");
            Assert.Null(cell.Exception);
            Assert.Equal(22000, cell.CompilationScale);
        }
    }
}
