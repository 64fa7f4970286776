using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Support
{
    /// <summary>
    /// UTF-16 string table read from the assembly's embedded resource, each entry a length prefix
    /// (one, two or four bytes) followed by the bytes of the text.
    /// </summary>
    internal sealed class StringTable
    {
        internal static readonly byte[] Data;

        static StringTable()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var names = assembly.GetManifestResourceNames();
            if (names.Length != 1)
                throw new InvalidOperationException("The string table resource is missing.");
            using (var stream = assembly.GetManifestResourceStream(names[0]))
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                Data = ms.ToArray();
            }
        }

        internal static string GetString(int offset)
        {
            int count;
            if ((Data[offset] & 0x80) == 0)
            {
                count = Data[offset];
                offset += 1;
            }
            else if ((Data[offset] & 0x40) == 0)
            {
                count = ((Data[offset] & 0x7F) << 8) | Data[offset + 1];
                offset += 2;
            }
            else
            {
                count = ((Data[offset] & 0x3F) << 24) | (Data[offset + 1] << 16) | (Data[offset + 2] << 8) | Data[offset + 3];
                offset += 4;
            }
            if (count < 1)
                return string.Empty;
            return string.Intern(Encoding.Unicode.GetString(Data, offset, count));
        }
    }
}
