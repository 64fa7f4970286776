namespace Archive
{
    internal sealed class ByteLookup
    {
        /// <summary>
        /// Shared static tree; every caller sees the same instance.
        /// </summary>
        internal static HuffmanTree<byte> Digests;
    }
}
