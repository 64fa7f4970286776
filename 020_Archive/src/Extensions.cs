using System;
using System.Linq;
using System.Text;

namespace Archive
{
    internal static class Extensions
    {
        internal static string FromASCII(this byte[] bytes)
        {
            return Encoding.ASCII.GetString(bytes);
        }

        internal static byte[] FromASCII(this string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        internal static byte[] FromBase64(this string text)
        {
            return Convert.FromBase64String(text);
        }

        /// <summary>
        /// The eight bytes of the value, lowest first.
        /// </summary>
        internal static byte[] ToBytes(this ulong value)
        {
            byte[] bytes = new byte[8];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(value >> (8 * i));
            }
            return bytes;
        }

        /// <summary>
        /// The inverse of ToBytes over the first count values, lowest first.
        /// </summary>
        internal static ulong ToULong<T>(this T[] values, int count)
        {
            ulong result = 0;
            for (int i = 0; i < count && i < values.Length; i++)
            {
                result |= Convert.ToUInt64(values[i]) << (8 * i);
            }
            return result;
        }

        /// <summary>
        /// The middle part of a split file: the compressed section between head and tail.
        /// </summary>
        internal static byte[] ToArray(this Tuple<byte[], byte[], byte[]> sections)
        {
            return sections.Item2;
        }
    }
}
