/*
 * Holds a decoded byte array read from a manifest resource and returns typed values at byte
 * offsets within it. On first use of the type, the static constructor finds the resource, passes
 * its stream to BlobDecoder.Decode and keeps the result in embeddedData. The numeric readers use
 * BitConverter, so they follow the machine's byte order and throw on offsets past the end.
 * CopyLengthPrefixedBytes reads a variable-size length prefix, then copies that many bytes.
 */
namespace Zalvedor.Draw.Cvc
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    internal sealed class EmbeddedDataReader
    {
        // Fields
        internal static readonly byte[] embeddedData;
        internal readonly int dataLength;

        // Methods
        static EmbeddedDataReader()
        {
            if (EmbeddedDataReader.embeddedData == null)
            {
                // The resource name is kept as Base64 and turned into UTF-8 text before the
                // lookup.
                string s = "Q2hlcnNvZnQuRHJhdy5DdmMl";
                byte[] bytes = Convert.FromBase64String(s);
                s = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
                EmbeddedDataReader.embeddedData = BlobDecoder.Decode(0x61L, manifestResourceStream);
            }
        }

        internal static double ReadDouble(int offset)
        {
            return BitConverter.ToDouble(EmbeddedDataReader.embeddedData, offset);
        }

        internal static int ReadInt32(int offset)
        {
            return BitConverter.ToInt32(EmbeddedDataReader.embeddedData, offset);
        }

        /// <summary>
        /// The destination must hold at least the prefixed number of bytes, which are copied to its
        /// start. Buffer.BlockCopy counts bytes, not elements, and throws if the array is too
        /// short.
        /// </summary>
        internal static void CopyLengthPrefixedBytes(Array destination, int offset)
        {
            int num = 0;
            // A clear top bit means a one-byte length of 0 to 127: the byte 0x05 gives length 5.
            if ((EmbeddedDataReader.embeddedData[offset] & 0x80) == 0)
            {
                num = EmbeddedDataReader.embeddedData[offset];
                offset++;
            }
            else if ((EmbeddedDataReader.embeddedData[offset] & 0x40) == 0)
            {
                // Top bits 10 mean a two-byte big-endian length with the flag bit cleared (-129 is
                // ~0x80): 0x81 0x02 gives 0x0102, which is 258.
                num = (EmbeddedDataReader.embeddedData[offset] & -129) << 8;
                num |= EmbeddedDataReader.embeddedData[offset + 1];
                offset += 2;
            }
            else
            {
                // Top bits 11 mean a four-byte big-endian length with both flag bits cleared (-193
                // is ~0xC0): 0xC0 0x00 0x01 0x00 gives 256, up to 0x3FFFFFFF.
                num = (EmbeddedDataReader.embeddedData[offset] & -193) << 0x18;
                num |= EmbeddedDataReader.embeddedData[offset + 1] << 0x10;
                num |= EmbeddedDataReader.embeddedData[offset + 2] << 8;
                num |= EmbeddedDataReader.embeddedData[offset + 3];
                offset += 4;
            }
            // A zero length copies nothing and leaves the destination unchanged.
            if (num >= 1)
            {
                Buffer.BlockCopy(EmbeddedDataReader.embeddedData, offset, destination, 0, num);
            }
        }

        internal static float ReadSingle(int offset)
        {
            return BitConverter.ToSingle(EmbeddedDataReader.embeddedData, offset);
        }

        internal static long ReadInt64(int offset)
        {
            return BitConverter.ToInt64(EmbeddedDataReader.embeddedData, offset);
        }
    }
}
