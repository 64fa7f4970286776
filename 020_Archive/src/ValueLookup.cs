/*
 * Maps integer keys to HuffmanTree<int> instances held in a static dictionary, returning a shared
 * fallback tree for keys that have no entry.
 */
using System.Collections.Generic;

namespace Archive
{
    internal sealed class ValueLookup
    {
        private static readonly int[] INITIAL_MODE_STATES;

        private static readonly int[] BITS_PER_SAMPLE_INT_STATES;

        private static readonly int[] BITS_PER_SAMPLE_FLOAT_STATES;

        private static readonly int[] ADDITIONAL_STATES;

        public static HuffmanTree<int> FallbackValues;

        public static HuffmanTree<int> EmptyValues;

        private static Dictionary<int, HuffmanTree<int>> ValueTables;

        internal static HuffmanTree<int> FindValues(int key)
        {
            HuffmanTree<int> values;
            // An unknown key yields FallbackValues rather than throwing, so callers get null only
            // when FallbackValues itself is unset.
            return ValueTables.TryGetValue(key, out values)
                ? values
                : FallbackValues;
        }
    }
}
