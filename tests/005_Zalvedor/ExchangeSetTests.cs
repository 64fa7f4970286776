using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using Zalvedor.Core.Enc;
using Zalvedor.Core.Enc.Exchange;

namespace Tests
{
    public sealed class ExchangeSetTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "enc_" + Guid.NewGuid().ToString("N"));

        public ExchangeSetTests() => Directory.CreateDirectory(root);

        public void Dispose() => Directory.Delete(root, true);

        private string Write(string relative, string text)
        {
            var path = Path.Combine(root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text, Encoding.ASCII);
            return path;
        }

        private static MemoryStream Text(string s) => new MemoryStream(Encoding.ASCII.GetBytes(s));

        private const string Products =
            ":DATE 20240131120000\r\n" +
            ":VERSION 0042\r\n" +
            "Full update: N\r\n" +
            "[ENC]\r\n" +
            "GB100001.000,20230101,3,20240115,5,12345,50.0,-2.0,51.0,-1.0,,0,0,0,0,B1,\r\n" +
            "GB100002.000,20230101,0,20240115,1,0,50.0,-2.0,51.0,-1.0,,0,0,0,0,,GB100003;GB100004\r\n" +
            "[ECS]\r\n" +
            "GB900001.000,20230101,1,,0,10,,,,,,0,0,0,0,U2,\r\n";

        [Fact]
        public void ProductsTxt_is_read_with_records_per_section()
        {
            var products = ProductsTxt.Read(Text(Products));

            Assert.Equal(new DateTime(2024, 1, 31, 12, 0, 0), products.Date);
            Assert.Equal(42, products.Version);
            Assert.False(products.IsFull);
            Assert.Equal(2, products.EncRecords.Count);
            Assert.Single(products.EcsRecords);
            Assert.True(products.TryGetRecord("GB100001", out var rec));
            Assert.Equal(new CellVersion(3, 5), rec.GetLatestVersion());
            Assert.Equal(new DateTime(2023, 1, 1), rec.BaseIssueDate);
            Assert.Equal(12345, rec.FileSize);
            Assert.Equal(new MediaLocation(0, MediaType.BASE, 1), rec.BaseCellLocation);
            Assert.True(products.TryGetRecord("GB900001", out var ecs));
            Assert.Null(ecs.UpdateIssueDate);
            Assert.Equal(new MediaLocation(MediaType.UPDATE, 2), ecs.BaseCellLocation);
        }

        [Fact]
        public void ProductsTxt_line_before_a_section_is_refused()
        {
            var text = ":DATE 20240131120000\r\n:VERSION 0042\r\nFull update: N\r\nGB100001.000,20230101,3\r\n";
            Assert.Throws<InvalidDataException>(() => ProductsTxt.Read(Text(text)));
        }

        [Fact]
        public void SerialEnc_is_read_from_its_fixed_columns()
        {
            var serial = SerialEnc.Read(Text("GBWK05-24   20240131UPDATE    02.00V01X02"));

            Assert.Equal("GB", serial.DataServerId);
            Assert.Equal("WK05-24", serial.Week);
            Assert.Equal(new DateTime(2024, 1, 31), serial.PublicationDate);
            Assert.Equal(MediaType.UPDATE, serial.MediaType);
            Assert.Equal("02.00", serial.FormatVersion);
            Assert.Equal('V', serial.ExchangeSetNumber.Type);
            Assert.Equal(1, serial.ExchangeSetNumber.Number);
            Assert.Equal(2, serial.ExchangeSetNumber.Total);
        }

        [Fact]
        public void SerialEnc_with_an_unknown_type_is_refused()
        {
            Assert.Throws<InvalidDataException>(() => SerialEnc.Read(Text("GBWK05-24   20240131OTHER     02.00V01X02")));
        }

        [Fact]
        public void MediaTxt_is_read_with_its_records()
        {
            var text =
                "GBWK05-24   20240131BASE      M01X02\r\n" +
                "M1,'B1','ENC base',\r\n" +
                "B1,20240131,'SET 1','region one',reserved, first comment\r\n" +
                "B2,20240130,'SET 2','region two',,\r\n";

            var media = MediaTxt.Read(Text(text));

            Assert.Equal("GB", media.DataServerId);
            Assert.Equal(MediaType.BASE, media.MediaType);
            Assert.Equal(new MediaLocation(1), media.MediaId);
            Assert.Equal("B1", media.MachineReadableMediaName);
            Assert.Equal("ENC base", media.RegionalInformation);
            Assert.Equal(2, media.Records.Count);
            Assert.Equal(new MediaLocation(MediaType.BASE, 2), media.Records[1].MediaLocation);
            Assert.Equal(new DateTime(2024, 1, 31), media.Records[0].IssueDate);
            Assert.Equal("SET 1", media.Records[0].SetNumber);
            Assert.Equal("region one", media.Records[0].RegionalInformation);
            Assert.Equal("reserved", media.Records[0].Reserved);
            Assert.Equal("first comment", media.Records[0].Comments);
        }

        [Fact]
        public void Large_media_opens_from_its_media_file()
        {
            Write("MEDIA.TXT",
                "GBWK05-24   20240131BASE      M01X02\r\n" +
                "1,'B1','ENC base',\r\n" +
                "1 (B1),20240131,'SET 1','region one',,\r\n" +
                "1 (B2),20240131,'SET 2','region two',,\r\n");
            Directory.CreateDirectory(Path.Combine(root, "ENC_ROOT"));
            Write("INFO/PRODUCTS.TXT", Products);
            Write("B1/ENC_ROOT/CATALOG.031", "catalogue");

            Assert.True(LargeMedia.IsLargeMedia(root));
            var media = LargeMedia.Open(root);

            Assert.Equal("GB", media.DataServerId);
            Assert.True(media.IsBase);
            Assert.Equal(2, media.Volume.Total);
            Assert.Equal(new[] { 1, 2 }, media.GetExchangeSets().Select(e => e.Location.ExchangeSetNumber));
            Assert.Same(media, media.LocateMedium(new MediaLocation(1)));
            Assert.Equal(42, media.GetProducts().Version);
            Assert.True(media.GetExchangeSets().First().Open().HasCatalog);
        }

        [Fact]
        public void StatusLst_is_read_and_records_found_by_base_media()
        {
            var text =
                "GBWK05-24   UPDATE 02 20240131\r\n" +
                "B1,GB,WK04-24,'user, info',20240124\r\n" +
                "B2,GB,WK03-24,'',20240117\r\n";

            var status = StatusLst.Read(Text(text));

            Assert.Equal("GB", status.DataServerId);
            Assert.Equal("WK05-24", status.Week);
            Assert.Equal(new DateTime(2024, 1, 31), status.IssueDate);
            var rec = status.GetRecord(new MediaLocation(MediaType.BASE, 2));
            Assert.True(rec.HasValue);
            Assert.Equal("WK03-24", rec.WeekOfIssue);
            Assert.Equal("user, info", status.Records[0].UserInfo);
            Assert.False(status.GetRecord(new MediaLocation(MediaType.BASE, 9)).HasValue);
        }

        [Fact]
        public void StatusLst_of_base_media_is_refused()
        {
            Assert.Throws<InvalidDataException>(() => StatusLst.Read(Text("GBWK05-24   BASE 02   20240131\r\n")));
        }

        [Fact]
        public void Folder_scan_finds_cells_and_their_updates()
        {
            Write("ENC_ROOT/GB100001/GB100001.000", "base");
            Write("ENC_ROOT/GB100001/GB100001.001", "update");
            Write("ENC_ROOT/GB100002/GB100002.000", "base");
            Write("ENC_ROOT/README.TXT", "not a cell");

            var cells = CellsOnDisk.ScanDirectory(root);

            Assert.Equal(2, cells.CellCount);
            Assert.Equal(3, cells.UpdateCount);
            var set = cells.Single(c => c.CellName == "GB100001");
            Assert.Equal(Security.None, set.Security);
            Assert.Equal(new[] { "GB100001.000", "GB100001.001" }, set.Updates.Select(u => Path.GetFileName(u.File.PhysicalPath)));
        }

        [Fact]
        public void Folder_scan_marks_signed_cells_as_s63()
        {
            Write("ENC_ROOT/GB100001/GB100001.000", "base");
            Write("ENC_ROOT/GB100001/GBI00001.000", "signature");

            var set = CellsOnDisk.ScanDirectory(root).Single();

            Assert.Equal(Security.S63, set.Security);
        }

        [Fact]
        public void Exchange_set_opens_with_catalogue_and_products()
        {
            var catalog = new EncFileBuilder().Ddr(
                    ("0001", "DDF RECORD IDENTIFIER", "", "(I(5))"),
                    ("CATD", "Catalogue Directory field", "RCNM!RCID!FILE!LFIL!VOLM!IMPL!SLAT!WLON!NLAT!ELON!CRCS!COMT", "(A(2),I(10),3A,A(3),4R,2A)"))
                .AsciiRecord("00001", ("CATD", EncFileBuilder.Bytes("CD", "0000000001", EncFileBuilder.T("GB100001\\GB100001.000"), EncFileBuilder.T(""), EncFileBuilder.T("V01X01"),
                    "BIN", EncFileBuilder.T("50"), EncFileBuilder.T("-2"), EncFileBuilder.T("51"), EncFileBuilder.T("-1"), EncFileBuilder.T("00000000"), "")))
                .ToArray();
            Directory.CreateDirectory(Path.Combine(root, "ENC_ROOT"));
            File.WriteAllBytes(Path.Combine(root, "ENC_ROOT", "CATALOG.031"), catalog);
            Write("INFO/PRODUCTS.TXT", Products);

            var set = ExchangeSet.Open(root);

            Assert.NotNull(set);
            Assert.True(set.HasCatalog);
            Assert.True(set.GetCatalog().TryGetCatalogEntry("GB100001/GB100001.000", out _));
            Assert.NotNull(set.Info);
            Assert.True(set.Info.HasProductsTxt);
            Assert.Equal(42, set.GetProducts().Version);
        }

        [Fact]
        public void Catalogue_paths_with_backslashes_resolve_to_files_base_first()
        {
            var cell = Write("ENC_ROOT/GB100001/GB100001.000", "base");
            Write("ENC_ROOT/GB100001/GB100001.001", "update");
            (string, byte[]) Catd(string id, string file) => ("CATD", EncFileBuilder.Bytes("CD", id, EncFileBuilder.T(file), EncFileBuilder.T(""), EncFileBuilder.T("V01X01"),
                EncFileBuilder.T("enc-s63"), EncFileBuilder.T(""), EncFileBuilder.T(""), EncFileBuilder.T(""), EncFileBuilder.T(""), EncFileBuilder.T(""), ""));
            var catalog = new EncFileBuilder().Ddr(
                    ("0001", "DDF RECORD IDENTIFIER", "", "(I(5))"),
                    ("CATD", "Catalogue Directory field", "RCNM!RCID!FILE!LFIL!VOLM!IMPL!SLAT!WLON!NLAT!ELON!CRCS!COMT", "(A(2),I(10),4A,4R,2A)"))
                .AsciiRecord("00001", Catd("0000000001", "GB100001\\GB100001.001"))
                .AsciiRecord("00002", Catd("0000000002", "GB100001\\GB100001.000"))
                .ToArray();
            var catalogPath = Path.Combine(root, "ENC_ROOT", "CATALOG.031");
            File.WriteAllBytes(catalogPath, catalog);

            var set = CellsOnDisk.FromCatalog(catalogPath).Single();

            Assert.Equal("GB100001", set.CellName);
            Assert.Equal(2, set.Updates.Length);
            Assert.Equal(cell, set.Updates[0].File.PhysicalPath);
        }

        [Fact]
        public void Update_report_lists_due_updates_cancellations_and_unknown_cells()
        {
            var products = ProductsTxt.Read(Text(Products));
            var holding = new[]
            {
                new CellIdentity("GB100001", 3, 2),
                new CellIdentity("GB100002", 1, 0),
                new CellIdentity("GB777777", 1, 0),
            };

            var report = UpdateStatusReport.GetReport(products, holding, p => true);

            Assert.Equal(ProductUpdateState.OutOfDate, report.GetUpdateState("GB100001"));
            var wish = report.AvailableUpdates.Single(w => w.Cell == "GB100001").Update;
            Assert.Equal(new CellVersion(3, 2), wish.From);
            Assert.Equal(new CellVersion(3, 5), wish.LastUpdate);
            Assert.Equal(new[] { "GB100002" }, report.CancelledCells);
            Assert.Equal("GB100003", report.CancelledCellReplacements.Single().Item2[0]);
            Assert.Equal(ProductUpdateState.NotAvailable, report.GetUpdateState("GB777777"));
            Assert.Contains(new MediaLocation(0, MediaType.BASE, 1), report.RequiredMedia);
            Assert.False(report.IsFullyUpdated);
        }

        [Fact]
        public void Update_report_ignores_unwanted_cells_and_counts_up_to_date_ones()
        {
            var products = ProductsTxt.Read(Text(Products));
            var holding = new[] { new CellIdentity("GB100001", 3, 5) };

            var report = UpdateStatusReport.GetReport(products, holding, p => p.GetCellName() == "GB100001");

            Assert.Equal(ProductUpdateState.UpToDate, report.GetUpdateState("GB100001"));
            Assert.Equal(ProductUpdateState.Ignored, report.GetUpdateState("GB900001"));
            Assert.Equal(1, report.NumberUpToDate);
            Assert.True(report.IsFullyUpdated);
        }

        [Fact]
        public void Exchange_set_without_info_folder_refers_to_base_media_by_number()
        {
            Directory.CreateDirectory(Path.Combine(root, "ENC_ROOT"));
            Write("S57ENC.TXT", "GBWK05-24   20240131UPDATE    02.00V01X02");

            var set = ExchangeSet.Open(root);
            var medium = set.LocateMedium(new MediaLocation(MediaType.BASE, 2));

            Assert.Null(set.Info);
            Assert.Equal(2, Assert.IsType<MediaReference>(medium).Number);
        }

        [Fact]
        public void Dsid_comment_is_read_from_its_first_key()
        {
            var info = new DsidInformation("chertool:EDTN=3,UPDN=2,UADT=20240115");

            Assert.True(info.HasInformation);
            Assert.Equal(3, info.Edtn);
            Assert.Equal(2, info.Updn);
        }
    }
}
