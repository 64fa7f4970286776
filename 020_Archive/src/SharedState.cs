/*
 * Exposes a single process-wide HuffmanTree<int> through a mutable static field.
 */
namespace Archive
{
    internal sealed class SharedState
    {
        public static HuffmanTree<int> SharedValues;
    }
}
