/*
 * Base for indexes that read a count and a position table from a layer header and hand out items
 * by position. The constructor reads the header through a cursor. Get checks the index against the
 * count and calls ComputePoint. GetRange handles a signed count, asks FillPoints for a batch,
 * reverses the batch when needed and keeps larger results in a cache keyed by start and count.
 * Subclasses supply the decoding and reach the shared reader and position base through the
 * protected properties.
 */
namespace Tiles {
    using System;
    using System.Runtime.CompilerServices;

    public abstract class PositionIndexBase<T>
    {
        private readonly MemoryReader accessor;
        private readonly long positionBase;
        private readonly long numberOfPositions;
        private readonly byte geometryByte;
        internal HashBucketMap<T[], PositionRange> cache;

        protected PositionIndexBase(MapLayer layer, TileState state)
        {
            int capacity = ResourceBuffer.ReadInt32(0x2f8);
            // Hashing uses PositionRange.GetHashCode, which combines the start and the count.
            this.cache = new HashBucketMap<T[], PositionRange>(capacity, range => range.GetHashCode());
            this.accessor = layer.Source.Reader;
            // The header position depends on the state, and the later Advance calls subtract it
            // and multiply by it, so each state lands on its own fields.
            DataCursor cursor = layer.Source.OpenCursor((layer.Ticks + ResourceBuffer.ReadInt32(0x2fc)) + ((int) state));
            this.geometryByte = cursor.ReadByte();
            cursor.Advance(ResourceBuffer.ReadInt32(0x300) - ((int) state));
            this.numberOfPositions = cursor.ReadUInt32();
            // A zero geometry byte replaces the stored count with a value from ResourceBuffer.
            if (this.GeometryByte == 0)
            {
                this.numberOfPositions = ResourceBuffer.ReadInt32(0x304);
            }
            cursor.Advance(((int) state) * ResourceBuffer.ReadInt32(0x308));
            // The stored position is relative to layer.Ticks, so the sum is an absolute position
            // in the source.
            this.positionBase = layer.Ticks + cursor.ReadUInt32();
        }

        public T Get(long index)
        {
            if (index >= this.NumberOfPositions)
            {
                throw OutOfRangeError.Create();
            }
            return this.ComputePoint(index);
        }

        public T[] GetRange(long start, int count)
        {
            // The count is signed, and its absolute value is the number of items.
            int length = AbsValue.Of(count);
            T[] items;
            if (this.TryGetCached(out items, length, start, count))
            {
                return items;
            }
            items = new T[length];
            // If -3 is below the threshold, start 10 and count -3 give length 3 and a read
            // beginning at 7 plus the adjustment. The batch therefore ends near start and is
            // reversed afterwards.
            long first = (count < ResourceBuffer.ReadInt32(0x2e4)) ? (start + (count + ResourceBuffer.ReadInt32(0x2e8))) : start;
            this.FillPoints(first, items);
            if (count < ResourceBuffer.ReadInt32(0x2ec))
            {
                ArrayReversal.Reverse(items);
            }
            // The stored array is also the one returned. A later cache hit hands back the same
            // instance, so changing it alters what other callers receive.
            this.StoreInCache(items, length, start, count);
            return items;
        }

        /// <summary>
        /// Lengths at or below the threshold are never cached, so short ranges are read again on
        /// every call.
        /// </summary>
        private static bool IsCacheable(int length) => 
            (length > ResourceBuffer.ReadInt32(0x2f0));

        private void StoreInCache(T[] items, int length, long start, int count)
        {
            if (IsCacheable(length))
            {
                PositionRange range = new PositionRange(start, count);
                this.cache.Set(range, items);
            }
        }

        private bool TryGetCached(out T[] items, int length, long start, int count)
        {
            if (!IsCacheable(length))
            {
                items = null;
                // Sets items to null and returns the flag from ResourceBuffer without touching the
                // cache.
                return (ResourceBuffer.ReadInt32(0x2f4) != 0);
            }
            PositionRange range = new PositionRange(start, count);
            return this.cache.TryGetValue(range, out items);
        }

        protected abstract void FillPoints(long start, T[] points);
        protected abstract T ComputePoint(long index);

        protected internal MemoryReader Accessor =>
            this.accessor;

        protected internal long PositionBase =>
            this.positionBase;

        protected long NumberOfPositions =>
            this.numberOfPositions;

        protected internal byte GeometryByte =>
            this.geometryByte;

        public struct PositionRange : IEquatable<PositionIndexBase<T>.PositionRange>
        {
            public readonly long Start;
            public readonly int Count;
            public PositionRange(long index, int count)
            {
                this.Start = index;
                this.Count = count;
            }

            /// <summary>
            /// Casting Start to int keeps only its low 32 bits. The ranges (5, 3) and (6, 2) both
            /// hash to 8, and Equals tells them apart.
            /// </summary>
            public override int GetHashCode() => 
                (((int) this.Start) + this.Count);

            public bool Equals(PositionIndexBase<T>.PositionRange other) => 
                ((this.Start == other.Start) && (this.Count == other.Count));

            public override bool Equals(object obj) => 
                ((obj is PositionIndexBase<T>.PositionRange) && this.Equals((PositionIndexBase<T>.PositionRange) obj));
        }
    }
}
