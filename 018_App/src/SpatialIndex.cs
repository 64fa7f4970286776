using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace App
{
    /// <summary>
    /// Keeps cells in insertion order for enumeration and an R-tree of their bounds for area
    /// lookups; the two are filled once, in the constructor, and never change afterwards.
    /// </summary>
    public sealed class SpatialIndex : IEnumerable<IMetric>
    {
        private readonly List<IMetric> _items;
        private readonly RTree<CellKey> _coverage = 
            new RTree<CellKey>(RTreeOptions.CreateDefault());

        internal SpatialIndex(IEnumerable<IMetric> source)
        {
            // The source is copied, so later changes to the caller's collection do not reach the
            // index.
            _items = new List<IMetric>(source);

            foreach (var item in _items.Select(x => new CellKey(x)))
                _coverage.Add(item);
        }

        public IEnumerator<IMetric> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public IEnumerable<IMetric> Query(CylRect bounds)
        {
            // The tree search may return candidates whose boxes do not actually touch the bounds,
            // so each box is tested again before its cell is returned.
            return _coverage.Search(ref bounds).Where(x => x.BoundingBox.Intersects(bounds)).Select(x => x.Cell);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (this as IEnumerable<IMetric>).GetEnumerator();
        }

        internal sealed class CellKey : IBoundable, IEquatable<CellKey>
        {
            IMetric _cell;

            public CellKey(IMetric cell)
            {
                Cell = cell;
            }

            public IMetric Cell
            {
                get { return _cell; }
                private set { _cell = value; }
            }

            public CylRect BoundingBox
            {
                get { return Cell.Extent.Bounds; }
            }

            /// <summary>
            /// Equality follows the cell's own Equals, not the bounding box, so two keys with the
            /// same extent stay distinct.
            /// </summary>
            public bool Equals(CellKey other)
            {
                return other != null && this.Cell.Equals(other.Cell);
            }
        }
    }
}
