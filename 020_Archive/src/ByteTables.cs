/*
 * Declares one shared static field, ByteMap, a HuffmanTree over bytes.
 */
namespace Archive
{
    internal sealed class ByteTables
    {
        internal static HuffmanTree<byte> ByteMap;
    }
}
