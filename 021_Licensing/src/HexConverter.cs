using System;

namespace Licensing
{
    internal static class HexConverter
    {
        /// <summary>
        /// Throws FormatException for an odd length or a character that is not a hex digit.
        /// </summary>
        internal static byte[] ToBytes(string hex) => Convert.FromHexString(hex);

        /// <summary>
        /// Upper-case hex, two characters a byte.
        /// </summary>
        internal static string ToHex(byte[] bytes) => Convert.ToHexString(bytes);
    }
}
