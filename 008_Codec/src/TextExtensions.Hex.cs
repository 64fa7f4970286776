using System;

namespace Codec
{
    public static partial class TextExtensions
    {
        public static string EncodeHex(this ReadOnlySpan<byte> bytes)
        {
            char[] output = new char[bytes.Length * 2];
            EncodeHexInto(bytes, output);
            return new string(output);
        }
    }
}
