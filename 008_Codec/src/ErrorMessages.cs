using System;
using System.Text;

namespace Codec
{
    /// <summary>
    /// UTF-16 message table read once from a manifest resource (not in the tree, so the first
    /// read throws). Each entry has a 1, 2 or 4 byte length prefix counting bytes.
    /// </summary>
    internal sealed class ErrorMessages
    {
        internal static readonly byte[] data;

        static ErrorMessages()
        {
            if (data == null)
            {
                data = ResourceBytes.Read(typeof(ErrorMessages).FullName);
            }
        }

        internal static string Get(int offset)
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
