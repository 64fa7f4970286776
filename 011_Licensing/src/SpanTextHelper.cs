using System;
using System.Globalization;
using System.Text;

namespace Licensing
{
    internal static class SpanTextHelper
    {
        /// <summary>
        /// Digits only; a sign, spaces or any other character make this throw FormatException.
        /// </summary>
        internal static int ParseInt32(ReadOnlySpan<char> text)
        {
            return int.Parse(text, NumberStyles.None, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes the text as ASCII bytes into destination from offset on.
        /// </summary>
        internal static void WriteText(string text, Span<byte> destination, int offset)
        {
            Encoding.ASCII.GetBytes(text, destination.Slice(offset));
        }
    }
}
