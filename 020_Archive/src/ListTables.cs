/*
 * Builds two parallel lists on first use of ListTables, one of resolved texts and one of resolved
 * integers, and then a HuffmanTree<string> from them. The static constructor fills Keys, then
 * Indexes, then constructs IndexedKeys, so all three are set before any member can be read from
 * outside.
 */
using System.Collections.Generic;
namespace Archive
{
    public static class ListTables
    {
        static ListTables()
        {
            // Twenty-one texts, requested with the same GetText arguments as the StringMaps
            // dictionaries plus 3835, which those dictionaries do not include, so that text has no
            // counterpart there.
            var pg = new List<string>
                         {
                            TextResolver.GetText(2201),
                            TextResolver.GetText(3085),
                            TextResolver.GetText(3240),
                            TextResolver.GetText(2764),
                            TextResolver.GetText(2842),
                            TextResolver.GetText(2997),
                            TextResolver.GetText(2880),
                            TextResolver.GetText(3142),
                            TextResolver.GetText(3270),
                            TextResolver.GetText(2910),
                            TextResolver.GetText(3133),
                            TextResolver.GetText(2919),
                            TextResolver.GetText(2210),
                            TextResolver.GetText(2507),
                            TextResolver.GetText(2625),
                            TextResolver.GetText(3835),
                            TextResolver.GetText(2959),
                            TextResolver.GetText(3047),
                            TextResolver.GetText(3202),
                            TextResolver.GetText(3310),
                            TextResolver.GetText(2379)
                         };
            Keys = pg;
            // Also twenty-one values, matching Keys in count and order; the HuffmanTree
            // constructor receives both lists together, so adding, removing or reordering an entry
            // in one list needs the same change in the other.
            Indexes = new List<int>
                         {
                            IntConstantResolver.GetValue(3592),
                            IntConstantResolver.GetValue(3596),
                            IntConstantResolver.GetValue(3600),
                            IntConstantResolver.GetValue(3604),
                            IntConstantResolver.GetValue(3608),
                            IntConstantResolver.GetValue(3612),
                            IntConstantResolver.GetValue(3616),
                            IntConstantResolver.GetValue(3620),
                            IntConstantResolver.GetValue(3624),
                            IntConstantResolver.GetValue(3628),
                            IntConstantResolver.GetValue(3632),
                            IntConstantResolver.GetValue(3636),
                            IntConstantResolver.GetValue(3640),
                            IntConstantResolver.GetValue(3644),
                            IntConstantResolver.GetValue(3648),
                            IntConstantResolver.GetValue(3652),
                            IntConstantResolver.GetValue(3656),
                            IntConstantResolver.GetValue(3660),
                            IntConstantResolver.GetValue(3664),
                            IntConstantResolver.GetValue(3668),
                            IntConstantResolver.GetValue(3672)
                         };
            // Must come after both assignments above, since it reads Keys and Indexes.
            IndexedKeys = new HuffmanTree<string>(Keys, Indexes);
        }
        /// <summary>
        /// These are public, writable fields: replacing Keys or Indexes later does not rebuild
        /// IndexedKeys.
        /// </summary>
        public static List<string> Keys;
        public static List<int> Indexes;
        public static HuffmanTree<string> IndexedKeys;
    }
}
