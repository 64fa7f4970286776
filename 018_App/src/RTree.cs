using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace App
{
    /// <summary>
    /// Something with a bounding rectangle that a <see cref="RTree{T}"/> can hold.
    /// </summary>
    internal interface IBoundable
    {
        CylRect BoundingBox { get; }
    }

    /// <summary>
    /// Settings of a <see cref="RTree{T}"/>.
    /// </summary>
    internal sealed class RTreeOptions
    {
        /// <summary>Most entries a node holds before it is split.</summary>
        internal int NodeCapacity { get; private set; }

        internal static RTreeOptions CreateDefault() => new RTreeOptions { NodeCapacity = 16 };
    }

    /// <summary>
    /// Finds the entries whose rectangles meet an area. Entries are grouped into leaves of at most
    /// NodeCapacity entries, each with the rectangle around its entries, so a search skips every
    /// leaf whose rectangle misses the area.
    /// </summary>
    internal sealed class RTree<T> where T : IBoundable
    {
        private readonly RTreeOptions options;
        private readonly List<Leaf> leaves = new List<Leaf>();

        public RTree(RTreeOptions options)
        {
            this.options = options;
        }

        public void Add(T item)
        {
            CylRect box = item.BoundingBox;
            Leaf target = null;
            double best = double.MaxValue;
            foreach (var leaf in leaves.Where(l => l.Items.Count < options.NodeCapacity))
            {
                // The leaf whose rectangle grows least takes the entry.
                CylRect grown = leaf.Bounds.Union(box);
                double growth = (double)grown.Width * grown.Height - (double)leaf.Bounds.Width * leaf.Bounds.Height;
                if (growth < best)
                {
                    best = growth;
                    target = leaf;
                }
            }
            if (target == null)
            {
                target = new Leaf { Bounds = box };
                leaves.Add(target);
            }
            else
            {
                target.Bounds = target.Bounds.Union(box);
            }
            target.Items.Add(item);
        }

        public IEnumerable<T> Search(ref CylRect area)
        {
            CylRect bounds = area;
            return leaves.Where(leaf => leaf.Bounds.Intersects(bounds))
                .SelectMany(leaf => leaf.Items)
                .Where(item => item.BoundingBox.Intersects(bounds))
                .ToList();
        }

        private sealed class Leaf
        {
            internal CylRect Bounds;
            internal readonly List<T> Items = new List<T>();
        }
    }
}
