/*
 * Encodes a decimal number in a fixed range as a presence bit plus a fixed-width offset from the
 * minimum, reserving one code past the range as an escape after which the bytes go through
 * RawCodec.
 */
using System;
using System.Globalization;
using System.Text;

namespace Archive
{
    internal sealed class RangeCodec : ValueCodec
    {
        private long min;
        private long max;
        private long escape;
        private int bitCount;
        internal 
            RangeCodec(long minimum, long maximum)
        {
            this.min = minimum;
            // max becomes exclusive and doubles as the escape code; for 0..1023 the codes run 0 to
            // 1024, log2(1025) rounds up to 11 bits, and 0..99 needs 7.
            this.max = maximum + 1;
            this.escape = max;
            this.bitCount = (int)Math.Ceiling(
                Math.Log(this.max - this.min + 1, 2.0));
        }

        internal override byte[] ReadBytes(BitReader reader)
        {
            if(!reader.ReadBit())
            {
                return new byte[0];
            }

            Int64 value = reader.ReadBits(this.bitCount) + this.min;

            if(value == this.escape)
            {
                return new RawCodec().ReadBytes(
                        reader);
            }

            return Encoding.ASCII.GetBytes(
                    value.ToString());
        }

        internal override void WriteBytes(byte[] data, BitWriter writer)
        {
            if(data.Length == 0)
            {
                writer.WriteBit(false);
                return;
            }

            writer.WriteBit(true);

            string text = Encoding.ASCII.GetString(data);

            try
            {
                long value = long.Parse(text, CultureInfo.InvariantCulture);
                // The round-trip check sends forms such as "007" or "+5" to the escape, so that
                // decoding, which prints value.ToString(), returns the same bytes.
                if(value >= this.max || value < this.min || value.ToString() != text)
                {
                    throw new Exception("Value is outside the codec range or not in plain decimal form.");
                }
                long offset = value - this.min;
                writer.WriteIntBits((int)offset, this.bitCount);
            }
            catch(Exception)
            {
                long offset = this.escape - this.min;
                writer.WriteIntBits((int)offset, this.bitCount);
                new RawCodec().WriteBytes(data, writer);
            }
        }
    }
}
