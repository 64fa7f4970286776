/*
 * Parses a fixed-layout license key byte array into typed fields and renders them as text. The
 * constructor takes every position, loop bound, step and array size from ResourceBlob.ReadInt32 at
 * fixed offsets, casts the key bytes to chars, and parses the multi-character fields as
 * invariant-culture integers. The trailing signature bytes are copied out and wrapped in a
 * RecordBounds. The rendering methods then build either a summary or a detailed listing, using
 * labels read from PackedStringReader.
 */
using System;
using System.Globalization;
using System.Text;

namespace Archive
{
    public sealed partial class LicenseKey
    {
        public char SuffixCode;
        public int Checksum;
        public RecordBounds Sig;
        public char[] Payload;
        /// <summary>
        /// Stays at its default of 0 unless Kind equals the code checked in the constructor.
        /// </summary>
        public int Days;
        public char TierCode;
        public char ProductCode;
        public char Kind;
        public int Seats;
        public char Edition;

        /// <summary>
        /// The key must cover every index read from the blob, or an IndexOutOfRangeException is
        /// thrown. Each Convert.ToInt32 throws a FormatException if the gathered characters do not
        /// parse as an integer.
        /// </summary>
        public LicenseKey(byte[] key)
        {
            StringBuilder seats = new StringBuilder();
            // The loop appends one character per visited position, from the start index up to the
            // end bound, advancing by the step. Each byte is cast straight to a char.
            for (int i = ResourceBlob.ReadInt32(1180); i < ResourceBlob.ReadInt32(1188); i += ResourceBlob.ReadInt32(1184))
            {
                seats.Append((char)key[i]);
            }
            Seats = Convert.ToInt32(seats.ToString(), CultureInfo.InvariantCulture);
            ProductCode = (char)key[ResourceBlob.ReadInt32(1192)];
            Kind = (char)key[ResourceBlob.ReadInt32(1196)];
            // Comparing a char with an int compares its character code. For the checked Kind, any
            // other ProductCode aborts construction with a NotImplementedException whose message
            // ends with the offending code.
            if (Kind == ResourceBlob.ReadInt32(1200) && ProductCode != ResourceBlob.ReadInt32(1204))
            {
                throw new NotImplementedException(PackedStringReader.ReadString(6197) + ProductCode);
            }
            TierCode = (char)key[ResourceBlob.ReadInt32(1208)];
            // This follows the same rule as the product check, applied to TierCode for a possibly
            // different Kind value.
            if (Kind == ResourceBlob.ReadInt32(1212) && TierCode != ResourceBlob.ReadInt32(1216))
            {
                throw new NotImplementedException(PackedStringReader.ReadString(6276) + TierCode);
            }
            Edition = (char)key[ResourceBlob.ReadInt32(1220)];
            SuffixCode = (char)key[ResourceBlob.ReadInt32(1224)];
            // Two key characters are placed into the days buffer at blob-given slots. The buffer
            // is parsed only when Kind matches, so for other kinds a malformed days field is never
            // rejected.
            char[] days = new char[ResourceBlob.ReadInt32(1228)];
            days[ResourceBlob.ReadInt32(1232)] = (char)key[ResourceBlob.ReadInt32(1236)];
            days[ResourceBlob.ReadInt32(1240)] = (char)key[ResourceBlob.ReadInt32(1244)];
            if (Kind == ResourceBlob.ReadInt32(1248))
            {
                Days = Convert.ToInt32(new string(days), CultureInfo.InvariantCulture);
            }
            StringBuilder checksum = new StringBuilder();
            for (int j = ResourceBlob.ReadInt32(1252); j < ResourceBlob.ReadInt32(1260); j += ResourceBlob.ReadInt32(1256))
            {
                checksum.Append((char)key[j]);
            }
            Checksum = Convert.ToInt32(checksum.ToString(), CultureInfo.InvariantCulture);
            // The payload is kept as raw characters and is never parsed. Any slot that is not
            // written stays '\0'.
            char[] payload = new char[ResourceBlob.ReadInt32(1264)];
            payload[ResourceBlob.ReadInt32(1268)] = (char)key[ResourceBlob.ReadInt32(1272)];
            payload[ResourceBlob.ReadInt32(1276)] = (char)key[ResourceBlob.ReadInt32(1280)];
            payload[ResourceBlob.ReadInt32(1284)] = (char)key[ResourceBlob.ReadInt32(1288)];
            Payload = payload;
            byte[] signature = new byte[ResourceBlob.ReadInt32(1292)];
            // Array.Copy takes the source offset, destination offset and length from the blob. It
            // throws an ArgumentException if that range overruns either array.
            Array.Copy(key, ResourceBlob.ReadInt32(1296), signature, ResourceBlob.ReadInt32(1300), ResourceBlob.ReadInt32(1304));
            Sig = new RecordBounds(signature);
        }

        /// <summary>
        /// The summary already ends with a newline, so Sig's text starts on its own line with no
        /// separator added.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            AppendSummary(builder);
            builder.Append(Sig);
            return builder.ToString();
        }

        /// <summary>
        /// Every value goes on its own label line. The Edition line gets extra text chosen by
        /// matching one of two codes, with a third text for anything else. The checksum is shown
        /// both in decimal and through a format string read from the reader.
        /// </summary>
        private void AppendSummary(StringBuilder builder)
        {
            builder.Append(PackedStringReader.ReadString(5144) + Seats + PackedStringReader.ReadString(5159) + Environment.NewLine);
            builder.Append(PackedStringReader.ReadString(5172) + ProductCode + Environment.NewLine);
            builder.Append(PackedStringReader.ReadString(5209) + TierCode + Environment.NewLine);
            builder.Append(PackedStringReader.ReadString(5274) + Edition);
            if (Edition == ResourceBlob.ReadInt32(1100))
            {
                builder.Append(PackedStringReader.ReadString(5338));
            }
            else if (Edition == ResourceBlob.ReadInt32(1104))
            {
                builder.Append(PackedStringReader.ReadString(5305));
            }
            else
            {
                builder.Append(PackedStringReader.ReadString(5371));
            }
            builder.Append(Environment.NewLine);
            builder.Append(PackedStringReader.ReadString(5422) + SuffixCode + Environment.NewLine);
            builder.Append(PackedStringReader.ReadString(5479) + Days + Environment.NewLine);
            builder.Append(PackedStringReader.ReadString(5522) + Checksum + PackedStringReader.ReadString(5587) + Checksum.ToString(PackedStringReader.ReadString(5594)) + PackedStringReader.ReadString(3400) + Environment.NewLine);
            string payload = new string(Payload);
            builder.Append(PackedStringReader.ReadString(5597) + payload + Environment.NewLine);
        }

        /// <summary>
        /// Only the single character code read from the blob is replaced with descriptive text.
        /// Every other character is returned as itself.
        /// </summary>
        private string DescribeChar(char value)
        {
            if (value == ResourceBlob.ReadInt32(1136))
            {
                return PackedStringReader.ReadString(5664);
            }
            return value.ToString();
        }

        /// <summary>
        /// The result is built by concatenating the description of each character. An empty input
        /// returns an empty string.
        /// </summary>
        private string DescribeChars(string text)
        {
            string result = "";
            for (int i = ResourceBlob.ReadInt32(1140); i < text.Length; i += ResourceBlob.ReadInt32(1144))
            {
                char current = text[i];
                result = result + DescribeChar(current);
            }
            return result;
        }

        /// <summary>
        /// This mirrors AppendSummary but adds a Kind line and passes each char field through
        /// DescribeChar. It uses its own labels and blob offsets for the Edition comparison.
        /// </summary>
        private void AppendDetails(StringBuilder builder)
        {
            builder.AppendLine(PackedStringReader.ReadString(5679));
            builder.AppendLine(PackedStringReader.ReadString(5698) + Seats + PackedStringReader.ReadString(5159));
            builder.AppendLine(PackedStringReader.ReadString(5737) + DescribeChar(ProductCode));
            builder.AppendLine(PackedStringReader.ReadString(5784) + DescribeChar(Kind));
            builder.AppendLine(PackedStringReader.ReadString(5831) + DescribeChar(TierCode));
            builder.Append(PackedStringReader.ReadString(5906) + DescribeChar(Edition));
            if (Edition == ResourceBlob.ReadInt32(1148))
            {
                builder.Append(PackedStringReader.ReadString(5338));
            }
            else if (Edition == ResourceBlob.ReadInt32(1152))
            {
                builder.Append(PackedStringReader.ReadString(5305));
            }
            else
            {
                builder.Append(PackedStringReader.ReadString(5371));
            }
            builder.Append(Environment.NewLine);
            builder.AppendLine(PackedStringReader.ReadString(5947) + DescribeChar(SuffixCode));
            builder.AppendLine(PackedStringReader.ReadString(6002) + Days);
            builder.AppendLine(PackedStringReader.ReadString(6055) + Checksum + PackedStringReader.ReadString(5587) + Checksum.ToString(PackedStringReader.ReadString(5594)) + PackedStringReader.ReadString(3400));
            builder.AppendLine(PackedStringReader.ReadString(6120) + DescribeChars(new string(Payload)));
        }

        /// <summary>
        /// This returns the summary without the signature text, unlike ToString.
        /// </summary>
        public string ToCompactString()
        {
            StringBuilder builder = new StringBuilder();
            AppendSummary(builder);
            return builder.ToString();
        }

        public string ToDetailedString()
        {
            StringBuilder builder = new StringBuilder();
            AppendDetails(builder);
            return builder.ToString();
        }
    }
}
