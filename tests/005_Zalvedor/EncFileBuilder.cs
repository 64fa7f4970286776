using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Tests
{
    /// <summary>
    /// Writes small ISO 8211 files by hand: a 24-byte leader, a directory of tag, length and
    /// position entries ending 0x1E, then the fields, each ending 0x1E.
    /// </summary>
    internal sealed class EncFileBuilder
    {
        private readonly MemoryStream output = new MemoryStream();

        public const byte UT = 0x1F;
        public const byte FT = 0x1E;

        /// <summary>
        /// The DDR: one description per field, "controls name UT descriptor UT formats".
        /// </summary>
        public EncFileBuilder Ddr(params (string tag, string name, string descriptor, string formats)[] fields)
        {
            var list = new List<(string, byte[])>
            {
                ("0000", Encoding.ASCII.GetBytes("0000;&   test file"))
            };
            foreach (var f in fields)
            {
                var controls = f.tag == "0001" ? "0100;&   " : (f.descriptor.StartsWith("*") ? "1600;&   " : "1600;&   ");
                list.Add((f.tag, Encoding.ASCII.GetBytes(controls + f.name + (char)UT + f.descriptor + (char)UT + f.formats)));
            }
            WriteRecord('L', "09", list);
            return this;
        }

        /// <summary>
        /// A data record; the "0001" field with the record number comes first.
        /// </summary>
        public EncFileBuilder Record(ushort id, params (string tag, byte[] data)[] fields)
        {
            var list = new List<(string, byte[])> { ("0001", BitConverter.GetBytes(id)) };
            list.AddRange(fields);
            WriteRecord('D', "  ", list);
            return this;
        }

        public EncFileBuilder AsciiRecord(string id, params (string tag, byte[] data)[] fields)
        {
            var list = new List<(string, byte[])> { ("0001", Encoding.ASCII.GetBytes(id)) };
            list.AddRange(fields);
            WriteRecord('D', "  ", list);
            return this;
        }

        private void WriteRecord(char leaderId, string fieldControlLength, List<(string tag, byte[] data)> fields)
        {
            var directory = new StringBuilder();
            var area = new MemoryStream();
            foreach (var (tag, data) in fields)
            {
                directory.Append(tag).Append((data.Length + 1).ToString("D4")).Append(area.Length.ToString("D5"));
                area.Write(data, 0, data.Length);
                area.WriteByte(FT);
            }
            directory.Append((char)FT);
            int baseAddress = 24 + directory.Length;
            int length = baseAddress + (int)area.Length;
            var leader = length.ToString("D5") + (leaderId == 'L' ? "3LE1 " : " D   ") + fieldControlLength
                + baseAddress.ToString("D5") + " ! " + "4504";
            var bytes = Encoding.ASCII.GetBytes(leader + directory);
            output.Write(bytes, 0, bytes.Length);
            area.Position = 0;
            area.CopyTo(output);
        }

        public byte[] ToArray() => output.ToArray();

        public MemoryStream ToStream() => new MemoryStream(ToArray());

        /// <summary>
        /// Concatenates binary values (little-endian) and text subfields.
        /// </summary>
        public static byte[] Bytes(params object[] parts)
        {
            var ms = new MemoryStream();
            foreach (var p in parts)
            {
                byte[] b = p switch
                {
                    byte v => new[] { v },
                    ushort v => BitConverter.GetBytes(v),
                    uint v => BitConverter.GetBytes(v),
                    int v => BitConverter.GetBytes(v),
                    string s => Encoding.ASCII.GetBytes(s),
                    byte[] a => a,
                    _ => throw new ArgumentException(p?.GetType().Name)
                };
                ms.Write(b, 0, b.Length);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Text subfield ended by the unit terminator.
        /// </summary>
        public static string T(string s) => s + (char)UT;
    }

    /// <summary>
    /// The S-57 field descriptions and records the cell tests use.
    /// </summary>
    internal static class S57Cells
    {
        public const byte VI = 110, VC = 120, VE = 130, FE = 100;

        public static EncFileBuilder NewFile() => new EncFileBuilder().Ddr(
            ("0001", "ISO 8211 Record Identifier", "", "(b12)"),
            ("DSID", "Data set identification field", "RCNM!RCID!EXPP!INTU!DSNM!EDTN!UPDN!UADT!ISDT!STED!PRSP!PSDN!PRED!PROF!AGEN!COMT", "(b11,b14,2b11,3A,2A(8),R(4),b11,2A,b11,b12,A)"),
            ("DSSI", "Data set structure information field", "DSTR!AALL!NALL!NOMR!NOCR!NOGR!NOLR!NOIN!NOCN!NOED!NOFA", "(3b11,8b14)"),
            ("DSPM", "Data set parameter field", "RCNM!RCID!HDAT!VDAT!SDAT!CSCL!DUNI!HUNI!PUNI!COUN!COMF!SOMF!COMT", "(b11,b14,3b11,b14,4b11,2b14,A)"),
            ("VRID", "Vector record identifier field", "RCNM!RCID!RVER!RUIN", "(b11,b14,b12,b11)"),
            ("ATTV", "Attribute field", "*ATTL!ATVL", "(b12,A)"),
            ("VRPT", "Vector record pointer field", "*NAME!ORNT!USAG!TOPI!MASK", "(B(40),4b11)"),
            ("SGCC", "Coordinate control field", "CCUI!CCIX!CCNC", "(b11,2b12)"),
            ("SG2D", "2-D coordinate field", "*YCOO!XCOO", "(2b24)"),
            ("FRID", "Feature record identifier field", "RCNM!RCID!PRIM!GRUP!OBJL!RVER!RUIN", "(b11,b14,2b11,2b12,b11)"),
            ("FOID", "Feature object identifier field", "AGEN!FIDN!FIDS", "(b12,b14,b12)"),
            ("ATTF", "Feature record attribute field", "*ATTL!ATVL", "(b12,A)"),
            ("FSPC", "Feature record to spatial record pointer control field", "FSUI!FSIX!NSPT", "(b11,2b12)"),
            ("FSPT", "Feature record to spatial record pointer field", "*NAME!ORNT!USAG!MASK", "(B(40),3b11)"));

        /// <summary>
        /// DSID (and DSSI) of a base cell (EN) or an update (ER).
        /// </summary>
        public static (string, byte[])[] Dsid(string name, int edition, int update, bool isUpdate, int nodes = 0, int features = 0)
            => new[]
            {
                ("DSID", EncFileBuilder.Bytes((byte)10, 1u, (byte)1, (byte)5, EncFileBuilder.T(name), EncFileBuilder.T(edition.ToString()),
                    EncFileBuilder.T(update.ToString()), isUpdate ? "        " : "20240101", "20240101", "03.1", (byte)1,
                    EncFileBuilder.T("ENC"), EncFileBuilder.T("2.0"), (byte)(isUpdate ? 2 : 1), (ushort)540, EncFileBuilder.T("test cell"))),
                ("DSSI", EncFileBuilder.Bytes((byte)2, (byte)1, (byte)1, 0u, 0u, (uint)features, 0u, (uint)nodes, 0u, 0u, 0u)),
            };

        public static (string, byte[]) Dspm(uint comf = 10000000, uint somf = 10)
            => ("DSPM", EncFileBuilder.Bytes((byte)20, 1u, (byte)2, (byte)17, (byte)23, 22000u, (byte)1, (byte)1, (byte)1, (byte)1, comf, somf, EncFileBuilder.T("")));

        public static (string, byte[]) Vrid(byte rcnm, uint rcid, ushort rver, byte ruin)
            => ("VRID", EncFileBuilder.Bytes(rcnm, rcid, rver, ruin));

        /// <summary>
        /// SG2D with (lat, lon) pairs in units of 1e-7 degree.
        /// </summary>
        public static (string, byte[]) Sg2d(params (int lat, int lon)[] points)
        {
            var parts = new List<object>();
            foreach (var (lat, lon) in points) { parts.Add(lat); parts.Add(lon); }
            return ("SG2D", EncFileBuilder.Bytes(parts.ToArray()));
        }

        public static (string, byte[]) Frid(uint rcid, byte prim, ushort objl, ushort rver, byte ruin, byte group = 2)
            => ("FRID", EncFileBuilder.Bytes(FE, rcid, prim, group, objl, rver, ruin));

        public static (string, byte[]) Foid(uint fidn) => ("FOID", EncFileBuilder.Bytes((ushort)540, fidn, (ushort)1));

        public static (string, byte[]) Attf(params (ushort code, string value)[] attributes)
        {
            var parts = new List<object>();
            foreach (var (code, value) in attributes) { parts.Add(code); parts.Add(EncFileBuilder.T(value)); }
            return ("ATTF", EncFileBuilder.Bytes(parts.ToArray()));
        }

        public static (string, byte[]) Fspt(byte rcnm, uint rcid)
            => ("FSPT", EncFileBuilder.Bytes(rcnm, rcid, (byte)255, (byte)255, (byte)255));

        public static (string, byte[]) Vrpt(params (byte rcnm, uint rcid, byte topi)[] pointers)
        {
            var parts = new List<object>();
            foreach (var (rcnm, rcid, topi) in pointers) { parts.Add(rcnm); parts.Add(rcid); parts.Add((byte)255); parts.Add((byte)255); parts.Add(topi); parts.Add((byte)255); }
            return ("VRPT", EncFileBuilder.Bytes(parts.ToArray()));
        }

        public static (string, byte[]) Sgcc(byte instruction, ushort index, ushort count)
            => ("SGCC", EncFileBuilder.Bytes(instruction, index, count));

        /// <summary>
        /// Spatial pointer to an edge, forward, exterior, shown.
        /// </summary>
        public static (string, byte[]) FsptEdge(uint rcid)
            => ("FSPT", EncFileBuilder.Bytes(VE, rcid, (byte)1, (byte)1, (byte)2));

        /// <summary>
        /// Base cell with coverage: a closed edge around 49..51N 2W..0E from connected node 1 and
        /// back, the M_COVR area and a land area (LNDARE, group 1) on it, isolated node 1 at 50N
        /// 1W and a buoy (BOYLAT) on it.
        /// </summary>
        public static byte[] CoveredCell(string name) => NewFile()
            .Record(1, Dsid(name + ".000", 1, 0, false, nodes: 2, features: 2))
            .Record(2, Dspm())
            .Record(3, Vrid(VC, 1, 1, 1), Sg2d((490000000, -20000000)))
            .Record(4, Vrid(VE, 1, 1, 1), Vrpt((VC, 1, 1), (VC, 1, 2)), Sg2d((510000000, -20000000), (510000000, 0), (490000000, 0)))
            .Record(5, Vrid(VI, 1, 1, 1), Sg2d((500000000, -10000000)))
            .Record(6, Frid(1, 1, 17, 1, 1), Foid(1001), Attf((116, "Buoy A")), Fspt(VI, 1))
            .Record(7, Frid(2, 3, 302, 1, 1), Foid(1002), Attf((18, "1")), FsptEdge(1))
            .Record(8, Frid(3, 3, 71, 1, 1, group: 1), Foid(1003), FsptEdge(1))
            .ToArray();

        /// <summary>
        /// Base cell GB100001 edition 1: isolated node 1 at 50N 1W and a point feature (BOYLAT,
        /// OBJNAM "Buoy A") on it.
        /// </summary>
        public static byte[] BaseCell() => NewFile()
            .Record(1, Dsid("GB100001.000", 1, 0, false, nodes: 1, features: 1))
            .Record(2, Dspm())
            .Record(3, Vrid(VI, 1, 1, 1), Sg2d((500000000, -10000000)))
            .Record(4, Frid(1, 1, 17, 1, 1), Foid(1001), Attf((116, "Buoy A")), Fspt(VI, 1))
            .ToArray();
    }
}
