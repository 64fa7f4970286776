using System.IO;
using System.Text;
using Xunit;
using Zalvedor.Core.Enc.Exchange;
using Zalvedor.Core.Enc.Iso8211;
using static Tests.EncFileBuilder;

namespace Tests
{
    public class EncIso8211Tests
    {
        private static EncFileBuilder Catalog() => new EncFileBuilder().Ddr(
            ("0001", "DDF RECORD IDENTIFIER", "", "(I(5))"),
            ("CATD", "Catalogue Directory field", "RCNM!RCID!FILE!LFIL!VOLM!IMPL!SLAT!WLON!NLAT!ELON!CRCS!COMT", "(A(2),I(10),3A,A(3),4R,2A)"));

        private static (string, byte[]) Catd(int id, string file, string impl, string slat, string wlon, string nlat, string elon)
            => ("CATD", Bytes("CD", id.ToString("D10"), T(file), T(""), T("V01X01"), impl, T(slat), T(wlon), T(nlat), T(elon), T("A1B2C3D4"), ""));

        [Fact]
        public void Reader_decodes_fields_and_subfields_with_the_ddr_formats()
        {
            var bytes = new EncFileBuilder()
                .Ddr(("0001", "id", "", "(b12)"),
                     ("TEST", "test field", "NUMB!TEXT!FIXD!REAL", "(b24,A,A(3),R)"),
                     ("REPT", "repeating", "*X!Y", "(2b12)"))
                .Record(7, ("TEST", Bytes(-5, T("hello"), "abc", "2.5")), ("REPT", Bytes((ushort)1, (ushort)2, (ushort)3, (ushort)4)))
                .ToArray();

            using var file = Iso8211File.OpenRead(new MemoryStream(bytes));
            ParsedRecord parsed = null;
            Assert.True(file.ReadNext((ref RecordHandle rh) => parsed = rh.ToParsed()));
            Assert.False(file.ReadNext((ref RecordHandle rh) => { }));

            Assert.Equal((uint)7, parsed[0][""]);
            var test = parsed[new Tag("TEST")];
            Assert.Equal(-5, test["NUMB"]);
            Assert.Equal("hello", test["TEXT"]);
            Assert.Equal("abc", test["FIXD"]);
            Assert.Equal(2.5, test["REAL"]);
            var rept = parsed[new Tag("REPT")];
            Assert.Equal(2, rept.Rows.Count);
            Assert.Equal((uint)4, rept.Get("Y", 1));
        }

        [Fact]
        public void Reset_reads_the_records_again()
        {
            using var file = Iso8211File.OpenRead(Catalog().AsciiRecord("00001", Catd(1, "A.000", "BIN", "1", "2", "3", "4")).ToStream());
            int count = 0;
            file.ReadAll(r => { count++; return true; });
            file.Reset();
            file.ReadAll(r => { count++; return true; });
            Assert.Equal(2, count);
        }

        [Fact]
        public void Malformed_leader_is_refused()
        {
            var bytes = Encoding.ASCII.GetBytes("00050xLE1 09000xx ! 4504" + new string(' ', 26));
            Assert.Throws<Iso8211Exception>(() => Iso8211File.OpenRead(new MemoryStream(bytes)));
        }

        [Fact]
        public void Field_outside_its_record_is_refused()
        {
            var bytes = Catalog().AsciiRecord("00001", Catd(1, "A.000", "BIN", "1", "2", "3", "4")).ToArray();
            // Cut the file inside the last record.
            var cut = new byte[bytes.Length - 10];
            System.Array.Copy(bytes, cut, cut.Length);
            using var file = Iso8211File.OpenRead(new MemoryStream(cut));
            Assert.Throws<Iso8211Exception>(() => file.ReadNext((ref RecordHandle rh) => { }));
        }

        [Fact]
        public void Catalog031_is_read_and_found_by_cleaned_path()
        {
            var stream = Catalog()
                .AsciiRecord("00001", Catd(1, "GB100001\\GB100001.000", "BIN", "50.0", "-2.0", "51.0", "-1.0"))
                .AsciiRecord("00002", Catd(2, "README.TXT", "TXT", "", "", "", ""))
                .ToStream();

            var catalog = Catalog031.Read(stream);

            Assert.Equal(2, System.Linq.Enumerable.Count(catalog));
            Assert.True(catalog.TryGetCatalogEntry("/GB100001/GB100001.000", out var entry));
            Assert.Equal("BIN", entry.Implementation);
            Assert.Equal("A1B2C3D4", entry.Crc);
            Assert.NotNull(entry.BoundingBox);
            Assert.True(catalog.TryGetCatalogEntry("README.TXT", out var readme));
            Assert.Null(readme.BoundingBox);
            Assert.False(catalog.TryGetCatalogEntry("MISSING.000", out _));
        }

        [Fact]
        public void Catalog031_from_entries_indexes_the_last_duplicate()
        {
            var first = new CatalogEntry("A\\B.000", null, "V01X01", "BIN", null, "1", "first");
            var second = new CatalogEntry("A/B.000", null, "V01X01", "BIN", null, "2", "second");

            var catalog = new Catalog031(new[] { first, second });

            Assert.True(catalog.TryGetCatalogEntry("A/B.000", out var found));
            Assert.Equal("second", found.Comment);
            Assert.Equal(2, System.Linq.Enumerable.Count(catalog));
        }
    }
}
