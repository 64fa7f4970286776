/*
 * Loads a second embedded resource into a byte array when the class initializes, and returns the
 * strings stored in it at given offsets. Each string is a length prefix, in the same format
 * EmbeddedBlob uses, followed by that many bytes of UTF-16 text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace GeoExport
{
    internal sealed class StringTable
    {
        internal static readonly byte[] data;

        static StringTable()
        {
            if (data == null)
            {
                string resourceName = "Q2hlcnNvZnQuUm91dGVGb3JtYXRzJA==";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(97L, resource);
            }
        }

        internal static string ReadString(int offset)
        {
            int length = ReadLength(ref offset);

            if (length < 1)
            {
                return string.Empty;
            }

            // The length counts bytes, not characters, so a prefix of 10 yields five characters.
            // Results are interned, so repeated reads of one offset return the same instance.
            string text = Encoding.Unicode.GetString(data, offset, length);
            return string.Intern(text);
        }

        /// <summary>
        /// Advances offset past the prefix so that ReadString starts decoding at the first text
        /// byte.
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
