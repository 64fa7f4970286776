/*
 * Loads a byte array once from an embedded resource of this assembly, in the static constructor,
 * then serves typed reads from it at byte offsets the caller gives. The numeric readers use
 * BitConverter, so they follow the machine's byte order. CopyLengthPrefixedBytes first decodes a
 * variable-width length at the offset, then copies that many bytes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace GeoExport
{
    internal sealed class EmbeddedBlob
    {
        internal static readonly byte[] data;
        internal readonly int baseOffset;

        static EmbeddedBlob()
        {
            if (data == null)
            {
                string resourceName = "Q2hlcnNvZnQuUm91dGVGb3JtYXRzJQ==";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // The resource stream and the constant 97 go to ResourceDecoder.Decode, and its
                // result becomes the shared array that every reader here uses.
                data = ResourceDecoder.Decode(97L, resource);
            }
        }

        internal static int ReadInt32(int offset) => BitConverter.ToInt32(data, offset);

        internal static long ReadInt64(int offset) => BitConverter.ToInt64(data, offset);

        internal static float ReadSingle(int offset) => BitConverter.ToSingle(data, offset);

        internal static double ReadDouble(int offset) => BitConverter.ToDouble(data, offset);

        /// <summary>
        /// Buffer.BlockCopy counts bytes, so target must be a primitive array with room for length
        /// bytes at index 0; a zero length copies nothing.
        /// </summary>
        internal static void CopyLengthPrefixedBytes(Array target, int offset)
        {
            int length = ReadLength(ref offset);

            if (length < 1)
            {
                return;
            }

            Buffer.BlockCopy(data, offset, target, 0, length);
        }

        /// <summary>
        /// If the high bit is clear, the prefix is one byte (0x05 gives 5). Bits 10 give a 15-bit
        /// length over two bytes (0x81 0x02 gives 258). Bits 11 give a 30-bit length over four
        /// bytes. offset moves past the prefix.
        /// </summary>
        private static int ReadLength(ref int offset)
        {
            int first = data[offset];

            if ((first & 0x80) == 0)
            {
                offset += 1;
                return first;
            }

            if ((first & 0x40) == 0)
            {
                int shortLength = ((first & 0x7F) << 8) | data[offset + 1];
                offset += 2;
                return shortLength;
            }

            int longLength = ((first & 0x3F) << 24)
                | (data[offset + 1] << 16)
                | (data[offset + 2] << 8)
                | data[offset + 3];
            offset += 4;
            return longLength;
        }
    }
}
