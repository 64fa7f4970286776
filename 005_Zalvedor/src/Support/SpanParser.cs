using System;
using System.Globalization;

namespace Support
{
    /// <summary>
    /// Small parsers over character spans for the exchange-set text files.
    /// </summary>
    internal static class SpanParser
    {
        /// <summary>
        /// The text before the first separator; rest is what follows it, or empty when there is no
        /// separator.
        /// </summary>
        internal static ReadOnlySpan<char> SplitUntil(ReadOnlySpan<char> s, char separator, out ReadOnlySpan<char> rest)
        {
            int i = s.IndexOf(separator);
            if (i < 0)
            {
                rest = ReadOnlySpan<char>.Empty;
                return s;
            }
            rest = s.Slice(i + 1);
            return s.Slice(0, i);
        }

        /// <summary>
        /// Takes count characters off the front of s (fewer when s is shorter).
        /// </summary>
        internal static ReadOnlySpan<char> TakeChars(ref ReadOnlySpan<char> s, int count)
        {
            count = Math.Min(count, s.Length);
            var head = s.Slice(0, count);
            s = s.Slice(count);
            return head;
        }

        internal static int ParseInt(ReadOnlySpan<char> s)
            => int.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);

        internal static int ParseInt(ReadOnlySpan<char> s, int defaultValue)
            => int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        internal static double ParseDouble(ReadOnlySpan<char> s, double defaultValue)
            => double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        /// <summary>
        /// Null when the text is blank or does not match the format.
        /// </summary>
        internal static DateTime? ParseNullableDate(ReadOnlySpan<char> s, string format)
            => DateTime.TryParseExact(s.Trim(), format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : (DateTime?)null;
    }
}
