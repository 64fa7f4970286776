/*
 * Totals the sizes or overheads of package entries as long values; an empty sequence gives 0.
 */
using System.Collections.Generic;
using System.Linq;




namespace App
{
    public static partial class CommonExtensions
    {
        public static long SumSizes(this IEnumerable<PackageEntry> entries)
        {
            return entries.Sum(entry => entry.Size);
        }

        public static long SumOverheads(this IEnumerable<PackageEntry> entries)
        {
            return entries.Sum(entry => entry.Overhead);
        }
    }
}
