/*
 * Writes a byte array after flushing the writer, followed by an 8-bit zero; reading delegates to
 * ReadByteArray.
 */
namespace Archive
{
    internal sealed class RawCodec : ValueCodec
    {
        internal override byte[] ReadBytes(BitReader reader)
        {
            return reader.ReadByteArray();
        }

        internal override void WriteBytes(
                byte[] data, 
                BitWriter writer)
        {
            writer.Flush();
            writer.WriteByteArray(data);
            writer.WriteIntBits(0, 8);
        }
    }
}
