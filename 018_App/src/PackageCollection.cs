/*
 * Holds PackageEntry objects in a private list. The list is filled either from ready entries or
 * from policy versions that are filtered and wrapped as they are added. Every constructor chains
 * to the parameterless one. The totals are recomputed by CommonExtensions helpers on each read,
 * and enumeration hands out the inner list's enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    public sealed class PackageCollection : IEnumerable<PackageEntry>
    {
        private List<PackageEntry> _Downloads = new List<PackageEntry>();

        public PackageCollection() { }

        public PackageCollection(IEnumerable<PackageEntry> IEnumerableOfDownload) : this()
        {
            _Downloads.AddRange(IEnumerableOfDownload);
        }

        public PackageCollection(IEnumerable<IPolicyVersion> Resultos) : this()
        {
            // Versions are kept only when their entry count exceeds a Constants threshold. Each
            // kept version gets the same StringTable format string. The query runs once here
            // through AddRange, so later changes to Resultos are not reflected.
            _Downloads.AddRange(from x in Resultos
                                where x.Entries.Count() > Constants.Get(5716)
                                select new PackageEntry(x, StringTable.Get(1)));
        }

        public PackageCollection(IEnumerable<IPolicyVersion> Resultos, IPermitFormatter converter) : this()
        {
            // This uses the same filter with a different Constants key. Here the converter builds
            // the format string separately for each version.
            _Downloads.AddRange(from x in Resultos
                                where x.Entries.Count() > Constants.Get(5720)
                                select new PackageEntry(x, converter.FormatPermit(x)));
        }

        public void Add(PackageEntry newD)
        {
            _Downloads.Add(newD);
        }

        /// <summary>
        /// Sums through the helper; note this property calls the sizes sum while TotalOverhead
        /// calls the overheads sum.
        /// </summary>
        public Int64 TotalSize
        {
            get
            {
                // Each read walks the whole collection again, so the result follows any Add calls.
                return CommonExtensions.SumSizes(this);
            }
        }

        public Int64 TotalOverhead
        {
            get
            {
                return CommonExtensions.SumOverheads(this);
            }
        }

        // Implementation for the GetEnumerator method.
        System.Collections.Generic.IEnumerator<PackageEntry> System.Collections.Generic.IEnumerable<PackageEntry>.GetEnumerator()
        {
            // The enumerator is the live list's own, so calling Add during enumeration makes the
            // next MoveNext throw.
            return _Downloads.GetEnumerator();
        }

        // Implementation for the GetEnumerator method.
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _Downloads.GetEnumerator();
        }
    }
}
