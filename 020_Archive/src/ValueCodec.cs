/*
 * Contract for codecs that turn byte arrays into bit streams and back.
 */
namespace Archive
{
    internal abstract class ValueCodec
    {
        internal abstract byte[] ReadBytes(BitReader reader);

        internal abstract void WriteBytes(
                byte[] data, 
                BitWriter writer);
    }
}
