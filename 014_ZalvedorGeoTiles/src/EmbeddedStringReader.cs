/*
 * Holds a second decoded byte array from another manifest resource and turns length-prefixed
 * entries in it into strings. The static constructor loads it the same way as EmbeddedDataReader,
 * using a different resource name. ReadInternedString uses the same 1-, 2- or 4-byte length prefix
 * as CopyLengthPrefixedBytes.
 */
namespace Zalvedor.Draw.Cvc
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    internal sealed class EmbeddedStringReader
    {
        // Fields
        internal static readonly byte[] embeddedStringData;

        // Methods
        static EmbeddedStringReader()
        {
            if (EmbeddedStringReader.embeddedStringData == null)
            {
                // The resource name is Base64 text and is decoded to UTF-8 before the lookup.
                string s = "Q2hlcnNvZnQuRHJhdy5DdmMk";
                byte[] bytes = Convert.FromBase64String(s);
                s = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
                EmbeddedStringReader.embeddedStringData = BlobDecoder.Decode(0x61L, manifestResourceStream);
            }
        }

        internal static string ReadInternedString(int offset)
        {
            int num = 0;
            if ((EmbeddedStringReader.embeddedStringData[offset] & 0x80) == 0)
            {
                num = EmbeddedStringReader.embeddedStringData[offset];
                offset++;
            }
            else if ((EmbeddedStringReader.embeddedStringData[offset] & 0x40) == 0)
            {
                num = (EmbeddedStringReader.embeddedStringData[offset] & -129) << 8;
                num |= EmbeddedStringReader.embeddedStringData[offset + 1];
                offset += 2;
            }
            else
            {
                num = (EmbeddedStringReader.embeddedStringData[offset] & -193) << 0x18;
                num |= EmbeddedStringReader.embeddedStringData[offset + 1] << 0x10;
                num |= EmbeddedStringReader.embeddedStringData[offset + 2] << 8;
                num |= EmbeddedStringReader.embeddedStringData[offset + 3];
                offset += 4;
            }
            // A zero length returns string.Empty without reading any bytes after the prefix.
            if (num < 1)
            {
                return string.Empty;
            }
            // The length counts bytes, not characters. Encoding.Unicode reads two bytes per UTF-16
            // character, so a prefix of 0x06 yields three characters. Interning gives one shared
            // instance for equal strings, so repeated reads return the same reference.
            return string.Intern(Encoding.Unicode.GetString(EmbeddedStringReader.embeddedStringData, offset, num));
        }
    }
}
