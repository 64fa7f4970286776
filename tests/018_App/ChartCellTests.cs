using System;
using System.IO;
using System.Linq;
using App;
using Xunit;

namespace Tests
{
    public class ChartCellTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "be018_" + Guid.NewGuid().ToString("N"));

        public ChartCellTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SaveThenLoadFromDirectory_RoundTripsEveryField()
        {
            var cell = new ChartCell(folder, "GB100001")
            {
                CellFileExtension = ".002",
                EditionNumber = 4,
                UpdateNumber = 2,
                UADT = new DateTime(2021, 3, 4),
                IssueDate = new DateTime(2021, 3, 1),
                IMPL = "BIN",
                Checksum = "ABCDEF01",
                LFIL = "GB100001.002",
                SLAT = 50.25,
                WLON = -2.5,
                NLAT = 51.75,
                ELON = -1.125,
                IsWithdrawal = true,
            };
            cell.files.Add(new ChartCell.CellFile { FileName = "GB100001.002", Checksum = "11112222", IMPL = "BIN" });

            cell.Save(folder);
            ChartCell loaded = ChartCell.LoadFromDirectory(folder);

            Assert.Equal("GB100001", loaded.CellName);
            Assert.Equal("GB", loaded.CountryCode);
            Assert.Equal(".002", loaded.CellFileExtension);
            Assert.Equal(new Revision(4, 2), loaded.Edition);
            Assert.Equal(new DateTime(2021, 3, 4), loaded.UADT);
            Assert.True(loaded.HasUpdateApplicationDate);
            Assert.Equal(new DateTime(2021, 3, 1), loaded.IssueDate);
            Assert.Equal("BIN", loaded.IMPL);
            Assert.Equal("ABCDEF01", loaded.Checksum);
            Assert.Equal("GB100001.002", loaded.LFIL);
            Assert.Equal(new[] { 50.25, -2.5, 51.75, -1.125 }, new[] { loaded.SLAT, loaded.WLON, loaded.NLAT, loaded.ELON });
            Assert.True(loaded.IsWithdrawal);
            ChartCell.CellFile file = Assert.Single(loaded.files);
            Assert.Equal(("GB100001.002", "11112222", "BIN"), (file.FileName, file.Checksum, file.IMPL));
            Assert.Equal(new[] { Path.Combine(folder, "GB100001.002"), Path.Combine(folder, "GB100001.002") }, loaded.FileNames.ToArray());
        }

        [Fact]
        public void Load_WithoutUpdateDateOrImplementation_LeavesThemUnset()
        {
            var cell = new ChartCell(folder, "FR300003")
            {
                CellFileExtension = ".000",
                IssueDate = new DateTime(2019, 12, 31),
                Checksum = "0",
                LFIL = "x",
            };
            cell.Save(folder);

            ChartCell loaded = ChartCell.Load(Path.Combine(folder, "FR300003_000.ucsx"));

            Assert.Null(loaded.UADT);
            Assert.False(loaded.HasUpdateApplicationDate);
            Assert.Null(loaded.IMPL);
            Assert.False(loaded.IsWithdrawal);
            Assert.Empty(loaded.files);
        }

        [Fact]
        public void LoadFromDirectory_MissingFolderOrFile_IsReportedAsCorrupt()
        {
            Assert.Throws<CorruptUcsxException>(() => ChartCell.LoadFromDirectory(Path.Combine(folder, "absent")));
            Assert.Throws<CorruptUcsxException>(() => ChartCell.LoadFromDirectory(folder));
        }

        [Fact]
        public void Load_UnreadableFile_IsReportedAsCorruptWithTheCause()
        {
            string path = Path.Combine(folder, "GB100001_000.ucsx");
            File.WriteAllText(path, "<UCSExchange><LibraryRecord/></UCSExchange>");

            var error = Assert.Throws<CorruptUcsxException>(() => ChartCell.Load(path));
            Assert.NotNull(error.InnerException);
            Assert.Contains(path, error.Message);
        }
    }
}
