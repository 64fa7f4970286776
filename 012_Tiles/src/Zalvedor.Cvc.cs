/*
 * Reads a document from a CatalogueReader. It opens a cursor at an offset stored in a decoded
 * embedded resource, checks the header's Magic against another stored value, and builds one
 * CellDirectory per entry descriptor. ResourceBuffer and PrefixedStringReader each decode one
 * manifest resource once, in a static constructor. They share a length prefix: one byte when the
 * top bit is clear, two bytes when the top bits are 10, and four bytes when they are 11, with the
 * marker bits masked off.
 */
using System.Linq;

namespace Tiles {
    public sealed class Document {
        internal Document(CatalogueReader reader) {
            var cursor = reader.OpenCursor(ResourceBuffer.ReadInt32(108));
            FileType = cursor.ReadSectionRecord();
            var header = FileType;
            // A mismatch throws before any CellDirectory is built, so bad input never reaches the
            // layer readers.
            if ((int) header.Magic != ResourceBuffer.ReadInt32(112))
                throw new System.IO.InvalidDataException(PrefixedStringReader.ReadString(370));
            var sizeHeader = FileType;
            // The header's Length sets the descriptor count, and ToArray builds every directory
            // now rather than on later enumeration.
            Layers = cursor.ReadEntryDescriptors((int) sizeHeader.Length).Select(tileHeader => new CellDirectory(reader, tileHeader)).ToArray();
        }

        public ImageHeader FileType { get; private set; }

        public CellDirectory[] Layers { get; private set; }

        /// <summary>
        /// A new array is built on each access, in the same order as Layers.
        /// </summary>
        public uint[] LayerIds => Layers.Select(layer => layer.CompositeId).ToArray();
    }

    sealed class ResourceBuffer {
        internal static readonly byte[] Data;
        internal readonly int Length;
        static ResourceBuffer() {
            if (Data == null)
            {
                var resourceName = "Q2hlcnNvZnQuQ3ZjJQ==";
                var nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                var resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                Data = StreamDecoder.Decode(97, resourceStream);
            }
        }
        /// <summary>
        /// BitConverter uses machine byte order, and offset is a byte index into Data.
        /// </summary>
        internal static int ReadInt32(int offset) => System.BitConverter.ToInt32(Data, offset);
        internal static long ReadInt64(int offset) => System.BitConverter.ToInt64(Data, offset);
        internal static float ReadSingle(int offset) => System.BitConverter.ToSingle(Data, offset);
        internal static double ReadDouble(int offset) => System.BitConverter.ToDouble(Data, offset);
        internal static void ReadBytesInto(System.Array destination, int offset) {
            int count = 0;
            if ((Data[offset] & 0x80) == 0)
                count = Data[offset++];
            else if ((Data[offset] & 0x40) == 0) {
                // In the two-byte form, bytes 0x81 0x02 give (0x01 << 8) | 0x02 = 258, and offset
                // advances past both bytes.
                count = (Data[offset] & ~0x80) << 8;
                count |= Data[offset + 1];
                offset += 2;
            } else {
                // Masking 0xC0 keeps the count at or below 0x3FFFFFFF, so it is never negative.
                count = (Data[offset] & ~0xC0) << 24;
                count |= Data[offset + 1] << 16;
                count |= Data[offset + 2] << 8;
                count |= Data[offset + 3];
                offset += 4;
            }
            // A zero count leaves destination unchanged.
            if (count < 1)
                return;
            // Count is in bytes, so destination must be a primitive array at least that many bytes
            // long.
            System.Buffer.BlockCopy(Data, offset, destination, 0, count);
        }
    }

    sealed class PrefixedStringReader {
        internal static readonly byte[] Data;
        static PrefixedStringReader() {
            if (Data == null)
            {
                var resourceName = "Q2hlcnNvZnQuQ3ZjJA==";
                var nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                var resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                Data = StreamDecoder.Decode(97, resourceStream);
            }
        }
        internal static string ReadString(int offset) {
            int count = 0;
            if ((Data[offset] & 0x80) == 0)
                count = Data[offset++];
            else if ((Data[offset] & 0x40) == 0) {
                count = (Data[offset] & ~0x80) << 8;
                count |= Data[offset + 1];
                offset += 2;
            } else {
                count = (Data[offset] & ~0xC0) << 24;
                count |= Data[offset + 1] << 16;
                count |= Data[offset + 2] << 8;
                count |= Data[offset + 3];
                offset += 4;
            }
            if (count < 1)
                return string.Empty;
            // Count is in bytes of UTF-16, so a count of 10 yields five characters.
            var text = System.Text.Encoding.Unicode.GetString(Data, offset, count);
            // Interning makes repeated reads of one offset return the same string instance.
            return string.Intern(text);
        }
    }
}
