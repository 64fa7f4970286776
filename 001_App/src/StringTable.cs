using System;
using System.Text;

namespace App
{
    /// <summary>
    /// UTF-16 strings read from the same embedded payload as EmbeddedDataReader, through
    /// PackedResourceReader. The resource is not in the tree, so the first read fails.
    /// </summary>
    internal sealed class StringTable
    {
        private static byte[] Payload => EmbeddedDataReader.Payload;

        /// <summary>
        /// The entry at offset: a 1-, 2- or 4-byte big-endian length prefix (as in
        /// EmbeddedDataReader.CopyPrefixedBlock), then that many bytes of UTF-16 text.
        /// </summary>
        internal static string ReadString(int offset)
        {
            int length;
            if ((Payload[offset] & 128) == 0)
            {
                length = Payload[offset];
                offset++;
            }
            else if ((Payload[offset] & 64) == 0)
            {
                length = (Payload[offset] & -129) << 8;
                length |= Payload[offset + 1];
                offset += 2;
            }
            else
            {
                length = (Payload[offset] & -193) << 24;
                length |= Payload[offset + 1] << 16;
                length |= Payload[offset + 2] << 8;
                length |= Payload[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            return string.Intern(Encoding.Unicode.GetString(Payload, offset, length));
        }
    }
}
