using System;
using System.IO;
using System.Threading;
using App;
using Xunit;

namespace Tests
{
    public class ImportLoggerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "be2_018_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void Finish_WritesTheDaysLogWithTheCounts()
        {
            var logger = new ImportLogger(Path.Combine(folder, "logs"));
            var cell = new ChartCell(folder, "GB100001.000") { EditionNumber = 3 };
            cell.files.Add(new ChartCell.CellFile { FileName = "GB100001.TXT" });
            cell.files.Add(new ChartCell.CellFile { FileName = "GB100001.TIF" });

            logger.Begin();
            logger.LogFileEvent(cell, ImportLogger.ImportOutcome.Imported);
            logger.LogFileEvent(new ChartCell(folder, "GB100002.000"), ImportLogger.ImportOutcome.NotFound);
            logger.Finish();

            Assert.Equal(1, logger.ImportCount);
            Assert.Equal(1, logger.IgnoreCount);
            Assert.Equal(".izip", Path.GetExtension(logger.FilePath));
            string text = File.ReadAllText(logger.FilePath);
            // The cell and its two files count as three files imported.
            Assert.Contains("Total Files Imported:" + Environment.NewLine + "3" + Environment.NewLine, text);
            Assert.Contains("File Name: GB100001 (", text);
            Assert.Contains("Import Signature: Non-catalogue File", text);
            Assert.Contains("File Name: GB100002, Revision", text);
        }

        [Fact]
        public void LogFileEntry_WithAnUndefinedOutcome_Throws()
        {
            var logger = new ImportLogger(folder);
            Assert.Throws<ArgumentOutOfRangeException>(() => logger.LogFileEntry("GB100001", new Revision(1, 0), (ImportLogger.ImportOutcome)42));
        }
    }

    public class LibraryIndexerTests
    {
        [Fact]
        public void Rebuild_WithoutACatalogue_RefusesTheImport()
        {
            var indexer = new LibraryIndexer(null, null, null, null, CancellationToken.None, null, null);
            var error = Assert.Throws<Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetImportException>(() => indexer.Rebuild());
            Assert.False(string.IsNullOrEmpty(error.Message));
        }
    }
}
