/*
 * Encodes an ASCII value of the form whole or whole.fraction as follows: a presence bit, then the
 * part before the first dot through a 0–1023 RangeCodec, then a bit saying whether a part after
 * the dot follows through a 0–99 RangeCodec.
 */
using System.Collections.Generic;
using System.Text;

namespace Archive
{
    internal sealed class DelimitedCodec : ValueCodec
    {

        private RangeCodec firstPart = new RangeCodec(
                0, 
                1023);
        private RangeCodec secondPart = new RangeCodec(
                0, 
                99);

        internal override byte[] ReadBytes(BitReader reader)
        {
            if(!reader.ReadBit())
            {
                return new byte[0];
            }

            List<byte> bytes = new List<byte>();
            bytes.AddRange(
                    collection: firstPart.ReadBytes(reader));
            if(reader.ReadBit())
            {
                // Decoding rebuilds the dot, so bits for 12, then 1, then 5 give "12.5".
                bytes.Add((byte)'.');
                bytes.AddRange(
                        collection: secondPart.ReadBytes(reader));
            }
            return bytes.ToArray();
        }

        internal override void WriteBytes(
                byte[] data, 
                BitWriter writer)
        {
            // Empty input costs a single 0 bit.
            if(data.Length == 0)
            {
                writer.WriteBit(false);
                return;
            }

            writer.WriteBit(true);

            string text = Encoding.ASCII.GetString(data);

            char[] separators = new char[1];
            separators[0] = '.';

            // "12.05" splits into "12" and "05"; "05" is not plain decimal, so secondPart stores
            // it through its raw escape.
            string[] parts = text.Split(separators);

            firstPart.WriteBytes(
                    Encoding.ASCII.GetBytes(parts[0]), 
                    writer);

            if(parts.Length > 1)
            {
                writer.WriteBit(true);
                secondPart.WriteBytes(
                        Encoding.ASCII.GetBytes(parts[1]), 
                        writer);
                return;
            }

            writer.WriteBit(false);
        }
    }
}
