/*
 * Loads a compressed block of string data from an assembly resource once, then reads
 * length-prefixed UTF-16 strings from it by byte offset, interning each result.
 */
namespace App.Core
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    internal sealed class StringPool
    {
        internal static readonly byte[] StringData;
        /// <summary>
        /// Runs once for the type. The resource name is stored as Base64, decoded as UTF-8 before
        /// lookup, and the resource stream is then decompressed into StringData.
        /// </summary>
        static StringPool()
        {
            if (StringData == null)
            {
                string resourceName = "Q2hlcnNvZnQuRHJhdy5XcGYk";
                byte[] bytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                StringData = ResourceDecompressor.Decompress(97L, stream);
            }
        }
        internal static string ReadString(int offset)
        {
            int length;
            // If the prefix's high bit is clear, one byte gives a length of 0–127. Flag bits 10
            // mean two big-endian bytes with the flag bit cleared, so 0x81 0x04 gives 260. Flag
            // bits 11 mean four bytes with both flag bits cleared.
            if ((StringData[offset] & 0x80) == 0)
            {
                length = StringData[offset];
                offset++;
            }
            else if ((StringData[offset] & 0x40) == 0)
            {
                length = (StringData[offset] & -129) << 8;
                length |= StringData[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringData[offset] & -193) << 0x18;
                length |= StringData[offset + 1] << 0x10;
                length |= StringData[offset + 2] << 8;
                length |= StringData[offset + 3];
                offset += 4;
            }
            // The length counts bytes, so 260 decodes to 130 characters. A zero length yields an
            // empty string.
            if (length < 1)
            {
                return string.Empty;
            }
            string str = Encoding.Unicode.GetString(StringData, offset, length);
            return string.Intern(str);
        }
    }
}
