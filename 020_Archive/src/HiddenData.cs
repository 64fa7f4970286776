// IntConstants and StringTable are the names other files give to the same two readers.
global using IntConstants = Archive.IntConstantResolver;
global using StringTable = Archive.TextResolver;

using System;
using System.Text;

namespace Archive
{
    /// <summary>
    /// Integer constants read by byte offset from an embedded resource that is not in the tree,
    /// decoded by ResourceDecryptor; without the resource the first read fails.
    /// </summary>
    internal sealed class IntConstantResolver
    {
        internal static readonly byte[] Payload;

        static IntConstantResolver()
        {
            var assembly = typeof(IntConstantResolver).Assembly;
            var stream = assembly.GetManifestResourceStream(typeof(IntConstantResolver).FullName);
            Payload = ResourceDecryptor.DecodeWithFallback(97, stream);
        }

        internal static int Get(int offset)
        {
            return BitConverter.ToInt32(Payload, offset);
        }

        internal static int GetInt(int offset)
        {
            return BitConverter.ToInt32(Payload, offset);
        }

        internal static int Resolve(int offset)
        {
            return BitConverter.ToInt32(Payload, offset);
        }

        internal static long GetLong(int offset)
        {
            return BitConverter.ToInt64(Payload, offset);
        }

        internal static int GetValue(int offset)
        {
            return BitConverter.ToInt32(Payload, offset);
        }

        internal static double GetScale(int offset)
        {
            return BitConverter.ToDouble(Payload, offset);
        }
    }

    /// <summary>
    /// Length-prefixed UTF-16 strings read by byte offset from an embedded resource that is not in
    /// the tree, decoded by ResourceDecryptor; without the resource the first read fails.
    /// </summary>
    internal sealed class TextResolver
    {
        internal static readonly byte[] StringData;

        static TextResolver()
        {
            var assembly = typeof(TextResolver).Assembly;
            var stream = assembly.GetManifestResourceStream(typeof(TextResolver).FullName);
            StringData = ResourceDecryptor.DecodeWithFallback(97, stream);
        }

        internal static string Get(int offset)
        {
            return GetString(offset);
        }

        internal static string GetText(int offset)
        {
            return GetString(offset);
        }

        /// <summary>
        /// The prefix is one byte (0xxxxxxx), two bytes (10xxxxxx) or four bytes (11xxxxxx) and
        /// counts the bytes of the text.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length;
            if ((StringData[offset] & 0x80) == 0)
            {
                length = StringData[offset];
                offset += 1;
            }
            else if ((StringData[offset] & 0x40) == 0)
            {
                length = ((StringData[offset] & 0x7F) << 8) | StringData[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((StringData[offset] & 0x3F) << 24) | (StringData[offset + 1] << 16) | (StringData[offset + 2] << 8) | StringData[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            return string.Intern(Encoding.Unicode.GetString(StringData, offset, length));
        }
    }
}
