using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Xunit;
using Zalvedor.Core.Enc;
using Zalvedor.Core.Enc.Iso8211;
using Zalvedor.Core.S63;

namespace Tests
{
    public class S63PermitTests
    {
        private static readonly Manufacturer Maker = new Manufacturer("3130", "10121");
        private static readonly HardwareId Hw = new HardwareId("12348");
        private static readonly ChartKey Ck1 = new ChartKey("C1CB518E9C");
        private static readonly ChartKey Ck2 = new ChartKey("421571CC66");

        private static PermitCollection Permits(params string[] permits)
            => PermitCollection.Read(new StringReader(":DATE 20250101 00:00\n:VERSION 2\n:ENC\n" + string.Join("\n", permits.Select(p => p + ",0,1,GB,\n"))));

        [Fact]
        public void UserPermit_CreateThenDecrypt_GivesTheHardwareIdBack()
        {
            var identity = S63Identity.FromHardwareId(Hw, Maker);

            Assert.Equal(28, identity.UserPermit.Length);
            Assert.EndsWith("3130", identity.UserPermit);
            Assert.Equal(Hw, UserPermit.DecryptHardwareId(identity.UserPermit, Maker.Key));
        }

        [Fact]
        public void UserPermit_WithWrongChecksumOrManufacturer_IsRefused()
        {
            var permit = S63Identity.FromHardwareId(Hw, Maker).UserPermit;
            var badChecksum = permit.Substring(0, 16) + (permit[16] == '0' ? '1' : '0') + permit.Substring(17);

            Assert.Throws<ArgumentException>(() => S63Identity.FromUserPermit(badChecksum, Maker));
            Assert.Throws<InvalidOperationException>(() => S63Identity.FromUserPermit(permit.Substring(0, 24) + "3131", Maker));
        }

        [Fact]
        public void CellPermit_MadeForTheHardwareId_PassesItsIdentityCheck()
        {
            var text = PermitFactory.Make("GB100001", Ck1, Ck2, new DateTime(2030, 1, 31), Hw);
            var identity = S63Identity.FromUserPermit(S63Identity.FromHardwareId(Hw, Maker).UserPermit, Maker);

            var permits = Permits(text).EnsureS63Identity(identity);

            Assert.Equal(64, text.Length);
            Assert.Equal(new DateTime(2030, 1, 31), permits.GetChartPermit("GB100001").ExpiryDate);
        }

        [Fact]
        public void CellPermit_ForAnotherHardwareIdOrAltered_IsRefused()
        {
            var foreign = PermitFactory.Make("GB100001", Ck1, Ck2, new DateTime(2030, 1, 31), new HardwareId("12349"));
            var own = PermitFactory.Make("GB100002", Ck1, Ck2, new DateTime(2030, 1, 31), Hw);
            var altered = own.Substring(0, 8) + "20991231" + own.Substring(16);

            Assert.Throws<SseException>(() => Permits(foreign).EnsureS63Identity(Hw));
            Assert.Throws<SseException>(() => Permits(altered).EnsureS63Identity(Hw));
        }

        private static S63Loader Loader(DateTime now, params string[] permits)
            => new S63Loader(S63Identity.FromHardwareId(Hw, Maker), Permits(permits), false, p => p.HasExpired(now));

        [Fact]
        public void LicenseForCell_IsExpiredAfterTheExpiryDayAndMissingForUnknownCells()
        {
            var permit = PermitFactory.Make("GB100001", Ck1, Ck2, new DateTime(2030, 1, 31), Hw);

            Assert.Equal(LicenseState.Licensed, Loader(new DateTime(2030, 1, 31, 23, 0, 0), permit).LicenseForCell("GB100001"));
            Assert.Equal(LicenseState.Expired, Loader(new DateTime(2030, 2, 1), permit).LicenseForCell("GB100001"));
            Assert.Equal(LicenseState.NotLicensed, Loader(new DateTime(2030, 1, 1), permit).LicenseForCell("GB100009"));
        }

        private static byte[] EncryptedCell(byte[] plain, ChartKey key)
        {
            var zipped = new MemoryStream();
            using (var zip = new ZipArchive(zipped, ZipArchiveMode.Create, true))
            using (var entry = zip.CreateEntry("GB100001.000").Open())
                entry.Write(plain);
            var data = zipped.ToArray().ToList();
            var pad = 8 - data.Count % 8;
            data.AddRange(Enumerable.Repeat((byte)pad, pad));
            var bytes = data.ToArray();
            var keyBytes = new byte[5];
            key.CopyTo(keyBytes);
            var engine = new BlowfishEngine();
            engine.Init(true, new KeyParameter(keyBytes));
            for (var i = 0; i < bytes.Length; i += 8)
                engine.ProcessBlock(bytes, i, bytes, i);
            return bytes;
        }

        // A minimal ISO 8211 file: a descriptive record with the file control field only, then
        // one data record holding field 0001.
        private static byte[] Iso8211Cell(byte[] payload)
        {
            static byte[] Record(char leaderId, string controls, string tag, byte[] field)
            {
                var body = field.Concat(new byte[] { 0x1E }).ToArray();
                var directory = System.Text.Encoding.ASCII.GetBytes($"{tag}{body.Length:D3}0000").Concat(new byte[] { 0x1E }).ToArray();
                var baseAddress = 24 + directory.Length;
                var leader = $"{baseAddress + body.Length:D5}{(leaderId == 'L' ? '3' : ' ')}{leaderId}{(leaderId == 'L' ? "E1 " : "   ")}{controls}{baseAddress:D5}   3404";
                return System.Text.Encoding.ASCII.GetBytes(leader).Concat(directory).Concat(body).ToArray();
            }
            return Record('L', "09", "0000", System.Text.Encoding.ASCII.GetBytes("0000;&   CELL"))
                .Concat(Record('D', "  ", "0001", payload)).ToArray();
        }

        private static readonly byte[] Payload = { 0x01, 0x02, 0x41, 0x42, 0x43 };

        [Fact]
        public void Read_DecryptsAndUnzipsTheCell_TryingTheSecondKeyWhenTheFirstFails()
        {
            var permit = PermitFactory.Make("GB100001", Ck1, Ck2, new DateTime(2030, 1, 31), Hw);
            var loader = Loader(new DateTime(2030, 1, 1), permit);

            using var reader = loader.Read("GB100001", new MemoryStream(EncryptedCell(Iso8211Cell(Payload), Ck2)), null);

            var fields = new System.Collections.Generic.List<byte[]>();
            reader.ReadAll(rh => { fields.Add(rh[0].Data.ToArray()); return true; });
            Assert.Single(fields);
            Assert.Equal(Payload, fields[0].Take(Payload.Length));
        }

        [Fact]
        public void Read_RefusesCellsOfExpiredForeignOrMissingPermitsOrWithAnotherKey()
        {
            var cell = EncryptedCell(Iso8211Cell(Payload), Ck1);
            var own = PermitFactory.Make("GB100001", Ck1, Ck2, new DateTime(2030, 1, 31), Hw);
            var foreign = PermitFactory.Make("GB100001", Ck1, Ck2, new DateTime(2030, 1, 31), new HardwareId("12349"));
            var otherKeys = PermitFactory.Make("GB100001", Ck2, Ck2, new DateTime(2030, 1, 31), Hw);

            Assert.Equal(15, Assert.Throws<SseException>(() => Loader(new DateTime(2030, 2, 1), own).Read("GB100001", new MemoryStream(cell), null)).Code);
            Assert.Equal(13, Assert.Throws<SseException>(() => Loader(new DateTime(2030, 1, 1), foreign).Read("GB100001", new MemoryStream(cell), null)).Code);
            Assert.Equal(21, Assert.Throws<SseException>(() => Loader(new DateTime(2030, 1, 1), own).Read("GB100002", new MemoryStream(cell), null)).Code);
            Assert.Equal(21, Assert.Throws<SseException>(() => Loader(new DateTime(2030, 1, 1), otherKeys).Read("GB100001", new MemoryStream(cell), null)).Code);
        }

        private static string Hex(byte[] bytes) => string.Join(" ", Convert.ToHexString(bytes).Chunk(4).Select(c => new string(c))) + ".";

        [Fact]
        public void Read_WithSignatureCheck_RefusesASignedCellWithoutASchemeAdministratorCertificate()
        {
            var permit = PermitFactory.Make("GB100001", Ck1, Ck2, new DateTime(2030, 1, 31), Hw);
            var cell = EncryptedCell(Iso8211Cell(Payload), Ck1);
            using var dsa = System.Security.Cryptography.DSA.Create(1024);
            var key = dsa.ExportParameters(false);
            var signature = dsa.SignData(cell, System.Security.Cryptography.HashAlgorithmName.SHA1);
            var text = $"// Signature part R:\n{Hex(signature[..20])}\n// Signature part S:\n{Hex(signature[20..])}\n"
                + $"// Signature part R:\n{Hex(signature[..20])}\n// Signature part S:\n{Hex(signature[20..])}\n"
                + $"// BIG p\n{Hex(key.P)}\n// BIG q\n{Hex(key.Q)}\n// BIG g\n{Hex(key.G)}\n// BIG y\n{Hex(key.Y)}\n";
            var loader = new S63Loader(S63Identity.FromHardwareId(Hw, Maker), Permits(permit), true);

            var refused = Assert.Throws<SseException>(() => loader.Read("GB100001", new MemoryStream(cell), new MemoryStream(System.Text.Encoding.ASCII.GetBytes(text))));
            Assert.Equal(6, refused.Code);
            Assert.Equal(9, Assert.Throws<SseException>(() => loader.Read("GB100001", new MemoryStream(cell), null)).Code);
        }
    }
}
