using System;
using System.Text;

namespace App.Checksums
{
    /// <summary>
    /// UTF-16 strings read once from a manifest resource (not in the tree, so the first read
    /// throws). Each entry has a 1, 2 or 4 byte length prefix counting bytes.
    /// </summary>
    internal sealed class EmbeddedStrings
    {
        internal static readonly byte[] data;

        static EmbeddedStrings()
        {
            if (data == null)
            {
                data = EmbeddedResourceReader.ReadResource(typeof(EmbeddedStrings).FullName);
            }
        }

        internal static string ReadPackedString(int offset)
        {
            int length;
            int first = data[offset];
            if ((first & 0x80) == 0)
            {
                length = first;
                offset += 1;
            }
            else if ((first & 0x40) == 0)
            {
                length = ((first & 0x7F) << 8) | data[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((first & 0x3F) << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            return string.Intern(Encoding.Unicode.GetString(data, offset, length));
        }
    }
}
