/*
 * Turns a point index into SPoint values, one fixed-size record per point at PositionBase plus
 * index times the record size. The constructor decides once whether records are scaled. If they
 * are, it reads a bounding box from the layer directory and derives an offset and a scale for each
 * axis. ComputePoint and FillPoints are called by the base class and both decode records using
 * those fields. Unscaled records hold the coordinates directly.
 */
namespace Tiles {
    using Zalvedor.Core.Geo;
    using System.IO.MemoryMappedFiles;
    using System.Runtime.CompilerServices;

    public sealed class AffinePointIndex : PositionIndexBase<SPoint>
    {
        /// <summary>
        /// Set in the constructor and never changed afterwards, so every read uses the same record
        /// layout.
        /// </summary>
        private bool isScaled;
        private int offsetX;
        private int offsetY;
        private double scaleX;
        private double scaleY;

        public AffinePointIndex(MapLayer layer) : base(layer, (TileState) ResourceBuffer.ReadInt32(0x2c8))
        {
            this.isScaled = IndexGeometryByte.Get(this) == ResourceBuffer.ReadInt32(0x2cc);
            if (this.isScaled)
            {
                Coordinate bounds = IndexAccessor.Get(this).ReadDirectory(layer.Ticks + ResourceBuffer.ReadInt32(0x2d0));
                this.offsetX = bounds.MinX;
                this.offsetY = bounds.MinY;
                // The scale spreads the stored 16-bit values across the width of the box. For
                // example, with MinX 100, MaxX 300 and a stored Low equal to half the divisor, x
                // becomes 100 and the point lands at 200.
                this.scaleX = (bounds.MaxX - bounds.MinX) / ResourceBuffer.ReadDouble(0x2d4);
                this.scaleY = (bounds.MaxY - bounds.MinY) / ResourceBuffer.ReadDouble(0x2dc);
            }
        }

        protected override SPoint ComputePoint(long index)
        {
            if (this.isScaled)
            {
                UShortPair pair = IndexAccessor.Get(this).ReadPackedPair(IndexPositionBase.Get(this) + (index * NativeSize<UShortPair>.Size));
                double x = pair.Low * this.scaleX;
                double y = pair.High * this.scaleY;
                // The int cast drops the fraction before the offset is added, so an x of 99.9 with
                // offset 100 gives 199.
                return new SPoint(((int) x) + this.offsetX, ((int) y) + this.offsetY);
            }
            PackedPair packed = IndexAccessor.Get(this).ReadNode(IndexPositionBase.Get(this) + (index * NativeSize<PackedPair>.Size));
            return new SPoint(packed.Left, packed.Right);
        }

        protected override void FillPoints(long index, SPoint[] points)
        {
            int length = (int) PointArrayLength.GetLength(points);
            if (this.isScaled)
            {
                // Reads all length records in one batch, starting at the record for index, so the
                // size of the caller's array decides how many points are decoded.
                UShortPair[] pairs = IndexAccessor.Get(this).ReadArray<UShortPair>(IndexPositionBase.Get(this) + (index * NativeSize<UShortPair>.Size), length);
                for (int k = ResourceBuffer.ReadInt32(0x2b0); k < length; k += ResourceBuffer.ReadInt32(0x2b4))
                {
                    double x = pairs[k].Low * this.scaleX;
                    double y = pairs[k].High * this.scaleY;
                    points[k] = new SPoint(((int) x) + this.offsetX, ((int) y) + this.offsetY);
                }
            }
            else
            {
                // The unscaled branch reads records of a different type and size, so its offset
                // uses the PackedPair stride instead.
                PackedPair[] packed = IndexAccessor.Get(this).ReadArray<PackedPair>(IndexPositionBase.Get(this) + (index * NativeSize<PackedPair>.Size), length);
                for (int o = ResourceBuffer.ReadInt32(0x2b8); o < length; o += ResourceBuffer.ReadInt32(0x2bc))
                {
                    points[o] = new SPoint(packed[o].Left, packed[o].Right);
                }
            }
        }
    }
}
