/*
 * Extension helpers parse and slice text held as UTF-8 bytes or chars, convert between bytes and
 * hex text, and copy chars into byte buffers. Line and field readers hand back the unread
 * remainder through out or ref spans, so callers can chain them to walk a buffer without
 * allocating. Hex decoding relies on the private digit lookup, and hex encoding relies on the
 * private character lookup. Loop bounds, steps and character values all come from
 * NumericConstants.Get, so changing that table changes every routine here.
 */
using System;
using System.Buffers.Text;
using System.Globalization;

#pragma warning disable CS1591

namespace Codec
{
    public static partial class TextExtensions
    {
        /// <summary>
        /// Parses a leading integer from UTF-8 bytes, using a standard-format character taken from
        /// NumericConstants.
        /// </summary>
        public static int ParseUtf8Int32(this ReadOnlySpan<byte> text)
        {
            int value, consumed;
            // The consumed count is never checked, so bytes after a valid leading number do not
            // cause a failure.
            if (!Utf8Parser.TryParse(text, out value, out consumed, (char)NumericConstants.Get(0)))
            {
                // Any TryParse failure, including empty input, becomes a FormatException.
                throw new FormatException();
            }
            return value;
        }

        /// <summary>
        /// Scans for either of two terminator byte values and splits the span there, reporting in
        /// consumed how far the caller should advance.
        /// </summary>
        public static ReadOnlySpan<byte> ReadLine(
            this ReadOnlySpan<byte> text,
            out ReadOnlySpan<byte> rest,
            out int consumed)
        {
            for (int index = NumericConstants.Get(4); index < text.Length; index += NumericConstants.Get(32))
            {
                byte current = text[index];
                // The first match of either value ends the line, so a two-byte terminator pair is
                // only split at its first byte.
                if ((current == NumericConstants.Get(8))
                    || (current == NumericConstants.Get(12)))
                {
                    // The remainder starts past the terminator only when that position is still
                    // inside the span; otherwise it is empty, which avoids slicing past the end.
                    rest = (index + NumericConstants.Get(16) < text.Length)
                        ? text.Slice((index + NumericConstants.Get(20)))
                        : ReadOnlySpan<byte>.Empty;
                    consumed = (index + NumericConstants.Get(24));
                    // The second Slice argument is a length, so the line runs from the start
                    // constant for index elements and excludes the terminator.
                    return text.Slice(NumericConstants.Get(28), index);
                }
            }
            // With no terminator, the whole input is the line, rest is empty and consumed equals
            // the full length.
            consumed = text.Length;
            rest = ReadOnlySpan<byte>.Empty;
            return text;
        }

        /// <summary>
        /// Generic form of the same split on one separator value, compared with
        /// IEquatable&lt;T&gt;.Equals, but with no consumed count.
        /// </summary>
        public static ReadOnlySpan<T> SplitOn<T>(
            this ReadOnlySpan<T> text,
            T separator,
            out ReadOnlySpan<T> rest)
            where T : IEquatable<T>
        {
            for (int index = NumericConstants.Get(36); index < text.Length; index += NumericConstants.Get(52))
            {
                T item = text[index];
                if (item.Equals(separator))
                {
                    rest = (index + NumericConstants.Get(40) < text.Length)
                        ? text.Slice((index + NumericConstants.Get(44)))
                        : ReadOnlySpan<T>.Empty;
                    return text.Slice(NumericConstants.Get(48), index);
                }
            }
            rest = ReadOnlySpan<T>.Empty;
            return text;
        }

        /// <summary>
        /// Treats empty text as a missing value and returns the default (NaN unless given) instead
        /// of throwing.
        /// </summary>
        public static double ParseDouble(
            this ReadOnlySpan<char> text,
            double defaultValue = double.NaN)
        {
            // double.Parse on a string uses the current culture, so the decimal separator depends
            // on the thread's culture; malformed text throws FormatException.
            return text.IsEmpty ? defaultValue : double.Parse(text.ToString());
        }

        /// <summary>
        /// Empty input yields -1 by default, for example an empty field parses to -1.
        /// </summary>
        public static int ParseInt32(
            this ReadOnlySpan<char> text,
            int defaultValue = -1)
        {
            return text.IsEmpty ? defaultValue : int.Parse(text.ToString());
        }

        /// <summary>
        /// Empty input gives null, while non-empty text must match the format exactly under the
        /// invariant culture or ParseExact throws.
        /// </summary>
        public static DateTime? ParseDateTime(
            this ReadOnlySpan<char> text,
            string format)
        {
            return text.IsEmpty ? (DateTime?)null : DateTime.ParseExact(text.ToString(), format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Takes count leading elements and advances the caller's span past them in place, so
        /// repeated calls read consecutive fields.
        /// </summary>
        public static ReadOnlySpan<T> Consume<T>(
            this ref ReadOnlySpan<T> text,
            int count)
            where T : IEquatable<T>
        {
            ReadOnlySpan<T> result = text.Slice(NumericConstants.Get(56), count);
            // Slice throws ArgumentOutOfRangeException when count exceeds the span length.
            text = text.Slice(count);
            return result;
        }

        /// <summary>
        /// String overload that only wraps the text as a span.
        /// </summary>
        public static byte[] DecodeHex(this string hex)
        {
            return DecodeHex(MemoryExtensions.AsSpan(hex));
        }

        public static byte[] DecodeHex(this ReadOnlySpan<char> hex)
        {
            // The output size is the input length divided by a constant, so any leftover
            // characters are ignored when sizing.
            byte[] output = new byte[(hex.Length / NumericConstants.Get(60))];
            DecodeHexInto(hex, output);
            return output;
        }

        public static int DecodeHexInto(this string hex, Span<byte> output)
        {
            return DecodeHexInto(MemoryExtensions.AsSpan(hex), output);
        }

        /// <summary>
        /// Each char is cast to byte before lookup, so only its low eight bits reach HexDigitValue.
        /// </summary>
        public static int DecodeHexInto(
            this ReadOnlySpan<char> hex,
            Span<byte> output)
        {
            int length = hex.Length;
            // Refuses an output span too short for the decoded length before any byte is written.
            if ((output.Length < (length / NumericConstants.Get(64))))
            {
                throw new ArgumentException();
            }
            for (int index = NumericConstants.Get(68); index < (length - NumericConstants.Get(88)); index += NumericConstants.Get(84))
            {
                // Each output byte combines two adjacent input digits: the first digit's value
                // times a multiplier, plus the second digit's value.
                output[(index / NumericConstants.Get(72))] = (byte)((HexDigitValue((byte)hex[index]) * NumericConstants.Get(76)) + HexDigitValue((byte)hex[(index + NumericConstants.Get(80))]));
            }
            return (length / NumericConstants.Get(92));
        }

        /// <summary>
        /// Byte-span version of the same decoder, reading UTF-8 digits directly without a cast.
        /// </summary>
        public static int DecodeHexInto(
            this ReadOnlySpan<byte> hex,
            Span<byte> output)
        {
            int length = hex.Length;
            if ((output.Length < (length / NumericConstants.Get(96))))
            {
                throw new ArgumentException();
            }
            for (int index = NumericConstants.Get(100); index < (length - NumericConstants.Get(120)); index += NumericConstants.Get(116))
            {
                output[(index / NumericConstants.Get(104))] = (byte)((HexDigitValue(hex[index]) * NumericConstants.Get(108)) + HexDigitValue(hex[(index + NumericConstants.Get(112))]));
            }
            return (length / NumericConstants.Get(124));
        }

        /// <summary>
        /// Maps a digit byte to its value by checking three ranges in order, subtracting each
        /// range's base and adding that range's offset.
        /// </summary>
        private static byte HexDigitValue(byte digit)
        {
            if (((digit >= NumericConstants.Get(128))
                && (digit <= NumericConstants.Get(132))))
            {
                return (byte) (digit - NumericConstants.Get(136));
            }
            if (((digit >= NumericConstants.Get(140))
                && (digit <= NumericConstants.Get(144))))
            {
                return (byte) (NumericConstants.Get(148) + (digit - NumericConstants.Get(152)));
            }
            if (((digit >= NumericConstants.Get(156))
                && (digit <= NumericConstants.Get(160))))
            {
                return
                    (byte) (NumericConstants.Get(164) + (digit - NumericConstants.Get(168)));
            }
            // A byte outside all three ranges throws ArgumentException, which aborts decoding
            // partway through.
            throw new ArgumentException();
        }

        /// <summary>
        /// Lookup from a small value to a digit character; only the sixteen listed cases succeed.
        /// </summary>
        private static byte HexChar(int value)
        {
            switch (value)
            {
                case 0:
                    return (byte) NumericConstants.Get(172);
                case 1:
                    return (byte) NumericConstants.Get(176);
                case 2:
                    return (byte) NumericConstants.Get(180);
                case 3:
                    return (byte) NumericConstants.Get(184);
                case 4:
                    return (byte) NumericConstants.Get(188);
                case 5:
                    return (byte) NumericConstants.Get(192);
                case 6:
                    return (byte) NumericConstants.Get(196);
                case 7:
                    return (byte) NumericConstants.Get(200);
                case 8:
                    return (byte) NumericConstants.Get(204);
                case 9:
                    return (byte) NumericConstants.Get(208);
                case 10:
                    return (byte) NumericConstants.Get(212);
                case 11:
                    return (byte) NumericConstants.Get(216);
                case 12:
                    return (byte) NumericConstants.Get(220);
                case 13:
                    return (byte) NumericConstants.Get(224);
                case 14:
                    return (byte) NumericConstants.Get(228);
                case 15:
                    return (byte) NumericConstants.Get(232);
            }
            // Values outside the cases throw FormatException.
            throw new FormatException(ErrorMessages.Get(1));
        }

        public static string EncodeHex(this byte[] bytes)
        {
            return EncodeHex(MemoryExtensions.AsSpan<byte>(bytes));
        }

        /// <summary>
        /// Both Span overloads cast to ReadOnlySpan, so each encoding has a single implementation.
        /// </summary>
        public static string EncodeHex(this Span<byte> bytes)
        {
            return EncodeHex((ReadOnlySpan<byte>) bytes);
        }

        public static void EncodeHexInto(
            this Span<byte> bytes,
            Span<char> output)
        {
            EncodeHexInto((ReadOnlySpan<byte>) bytes, output);
        }

        /// <summary>
        /// Writes two characters per input byte and checks the output capacity up front, so a short
        /// buffer fails before any write.
        /// </summary>
        public static void EncodeHexInto(
            this ReadOnlySpan<byte> bytes,
            Span<char> output)
        {
            if ((output.Length < (bytes.Length * NumericConstants.Get(252))))
            {
                throw new ArgumentException(ErrorMessages.Get(48));
            }
            for (int index = NumericConstants.Get(256); index < bytes.Length; index += NumericConstants.Get(280))
            {
                // A shift and a mask split the byte into two parts, each passed to HexChar.
                int high = bytes[index] >> NumericConstants.Get(260);
                int low = bytes[index] & NumericConstants.Get(264);
                // The first part goes to a position scaled from index and the second to that
                // position plus an offset, so each byte's characters sit next to each other.
                output[(index * NumericConstants.Get(268))] = (char)HexChar(high);
                output[((index * NumericConstants.Get(272)) + NumericConstants.Get(276))] = (char)HexChar(low);
            }
        }

        public static void EncodeHexInto(
            this Span<byte> bytes,
            Span<byte> output)
        {
            EncodeHexInto((ReadOnlySpan<byte>) bytes, output);
        }

        /// <summary>
        /// Same encoder but writes byte-sized characters, for example into a UTF-8 buffer.
        /// </summary>
        public static void EncodeHexInto(
            this ReadOnlySpan<byte> bytes,
            Span<byte> output)
        {
            if ((output.Length < (bytes.Length * NumericConstants.Get(284))))
            {
                throw new ArgumentException(ErrorMessages.Get(48));
            }
            for (int index = NumericConstants.Get(288); index < bytes.Length; index += NumericConstants.Get(312))
            {
                int high = bytes[index] >> NumericConstants.Get(292);
                int low = bytes[index] & NumericConstants.Get(296);
                output[(index * NumericConstants.Get(300))] = HexChar(high);
                output[((index * NumericConstants.Get(304)) + NumericConstants.Get(308))] = HexChar(low);
            }
        }

        /// <summary>
        /// String overload that only forwards with the same offset.
        /// </summary>
        public static int CopyAsciiInto(
            this string text,
            Span<byte> destination,
            int offset = 0)
        {
            return CopyAsciiInto(MemoryExtensions.AsSpan(text), destination, offset);
        }

        /// <summary>
        /// Each char is cast to byte, which keeps only its low eight bits, and is written starting
        /// at offset in destination.
        /// </summary>
        public static int CopyAsciiInto(
            this ReadOnlySpan<char> text,
            Span<byte> destination,
            int offset = 0)
        {
            for (int index = NumericConstants.Get(316); index < text.Length; index += NumericConstants.Get(320))
            {
                // There is no up-front length check, so a destination too short for offset plus
                // length throws IndexOutOfRangeException after earlier bytes are already written.
                destination[(offset + index)] = (byte) text[index];
            }
            // Returns the number of chars copied, not the end position, so callers add offset
            // themselves to find it.
            return text.Length;
        }

        /// <summary>
        /// Builds an integer from digit bytes by multiplying the accumulator before adding each
        /// digit, so empty input returns the starting constant.
        /// </summary>
        public static int ParseDigits(
            this ReadOnlySpan<byte> digits)
        {
            int result = NumericConstants.Get(324);
            for (int index = NumericConstants.Get(328); index < digits.Length; index += NumericConstants.Get(348))
            {
                result *= NumericConstants.Get(332);
                int digit = digits[index] - NumericConstants.Get(336);
                // Any byte whose difference from the base falls outside the allowed range throws
                // FormatException, and that includes signs and spaces.
                if ((digit < NumericConstants.Get(340)) || (digit > NumericConstants.Get(344)))
                {
                    throw new FormatException();
                }
                result += digit;
            }
            return result;
        }

        /// <summary>
        /// Char version of the same digit accumulator, with the same range check and
        /// FormatException.
        /// </summary>
        public static int ParseDigits(
            this ReadOnlySpan<char> digits)
        {
            int result = NumericConstants.Get(352);
            for (int index = NumericConstants.Get(356); index < digits.Length; index += NumericConstants.Get(376))
            {
                result *= NumericConstants.Get(360);
                int digit = digits[index] - NumericConstants.Get(364);
                if ((digit < NumericConstants.Get(368))
                    || (digit > NumericConstants.Get(372)))
                {
                    throw new FormatException();
                }
                result += digit;
            }
            return result;
        }
    }
}
#pragma warning restore CS1591
