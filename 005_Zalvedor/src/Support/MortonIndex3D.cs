using System;
using System.Collections.Generic;
using Zalvedor.Core.Geo;

namespace Support
{
    /// <summary>
    /// Spatial index of items by their rectangle. Each item sits in the finest quadtree cell (up
    /// to the given depth) that holds its whole rectangle; the cell is keyed by its level and the
    /// Morton (bit-interleaved) code of its column and row.
    /// </summary>
    internal sealed class MortonIndex3D<T> where T : class
    {
        private readonly Func<T, CylRect> getBounds;
        private readonly int depth;
        private readonly Dictionary<ulong, List<T>>[] levels;
        private readonly Dictionary<T, (int level, ulong code)> keys = new Dictionary<T, (int, ulong)>();
        private readonly object sync = new object();

        public MortonIndex3D(Func<T, CylRect> getBounds, int depth)
        {
            this.getBounds = getBounds;
            this.depth = Math.Max(0, Math.Min(depth, 31));
            levels = new Dictionary<ulong, List<T>>[this.depth + 1];
            for (int i = 0; i <= this.depth; ++i)
                levels[i] = new Dictionary<ulong, List<T>>();
        }

        public int Count { get { lock (sync) return keys.Count; } }

        public void Add(T item)
        {
            lock (sync)
                AddUnlocked(item);
        }

        public void BatchAdd(IEnumerable<T> items)
        {
            lock (sync)
                foreach (var item in items)
                    AddUnlocked(item);
        }

        public bool Remove(T item)
        {
            lock (sync)
            {
                if (!keys.TryGetValue(item, out var key))
                    return false;
                keys.Remove(item);
                var list = levels[key.level][key.code];
                list.Remove(item);
                if (list.Count == 0)
                    levels[key.level].Remove(key.code);
                return true;
            }
        }

        public void Clear()
        {
            lock (sync)
            {
                keys.Clear();
                foreach (var level in levels)
                    level.Clear();
            }
        }

        /// <summary>
        /// The items whose rectangle intersects the query, found through the cells that overlap it.
        /// </summary>
        public IEnumerable<T> Search(ref CylRect query)
        {
            var result = new List<T>();
            if (query.IsEmpty)
                return result;
            lock (sync)
            {
                for (int level = 0; level <= depth; ++level)
                {
                    Cell(query.West, level, out var x0);
                    Cell(query.East, level, out var x1);
                    Cell(query.South, level, out var y0);
                    Cell(query.North, level, out var y1);
                    bool wraps = query.East < query.West;
                    foreach (var cell in levels[level])
                    {
                        Decode(cell.Key, out var x, out var y);
                        if (y < y0 || y > y1) continue;
                        if (wraps ? (x < x0 && x > x1) : (x < x0 || x > x1)) continue;
                        foreach (var item in cell.Value)
                        {
                            var box = getBounds(item);
                            if (box.Intersects(ref query))
                                result.Add(item);
                        }
                    }
                }
            }
            return result;
        }

        private void AddUnlocked(T item)
        {
            var box = getBounds(item);
            int level = 0;
            ulong code = 0;
            if (!box.IsEmpty && box.East >= box.West)
            {
                for (int l = depth; l > 0; --l)
                {
                    Cell(box.West, l, out var x0);
                    Cell(box.East, l, out var x1);
                    Cell(box.South, l, out var y0);
                    Cell(box.North, l, out var y1);
                    if (x0 == x1 && y0 == y1)
                    {
                        level = l;
                        code = Interleave(x0, y0);
                        break;
                    }
                }
            }
            if (!levels[level].TryGetValue(code, out var list))
                levels[level][code] = list = new List<T>();
            list.Add(item);
            keys[item] = (level, code);
        }

        /// <summary>
        /// The cell index of a coordinate at a level: the top level bits of its offset from the
        /// minimum integer value.
        /// </summary>
        private static void Cell(int coordinate, int level, out uint index)
        {
            uint offset = (uint)((long)coordinate - int.MinValue);
            index = level == 0 ? 0 : offset >> (32 - level);
        }

        private static ulong Interleave(uint x, uint y)
        {
            ulong code = 0;
            for (int i = 0; i < 32; ++i)
            {
                code |= (ulong)((x >> i) & 1) << (2 * i);
                code |= (ulong)((y >> i) & 1) << (2 * i + 1);
            }
            return code;
        }

        private static void Decode(ulong code, out uint x, out uint y)
        {
            x = 0;
            y = 0;
            for (int i = 0; i < 32; ++i)
            {
                x |= (uint)((code >> (2 * i)) & 1) << i;
                y |= (uint)((code >> (2 * i + 1)) & 1) << i;
            }
        }
    }
}
