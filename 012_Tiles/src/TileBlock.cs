using Tiles;
using System.Collections.Generic;
using System.Collections;

namespace Tiles
{
    /// <summary>
    /// Value type that pairs a block's file offset with its bounding box and entry count. Both
    /// constructors set every field, so BoundingBox and NumberOfVEs need no later reads.
    /// </summary>
    public struct TileBlock
    {
        private readonly TileGeoSource source;
        private readonly long offset;

        private readonly Zalvedor.Core.Geo.CylRect boundingBox;
        private readonly long entryCount;

        internal
        TileBlock(
        TileGeoSource source,
        long offset
            )
        {
            // The source must be non-null here, because the next two reads go through its layout.
            this.source = source;
            this.offset = offset;

            // The bounding box is read from the file at the block offset when the block is built,
            // not on each access.
            boundingBox = CylRectConverter.ToCylRect(
            this.source.Layout.
            Data.ReadFileFooter(
            this.offset));

            // The entry count is read as an unsigned 32-bit value at a fixed distance past the
            // block offset, then widened to long.
            entryCount =
            this.source.Layout.
            Data.ReadUInt32(
            this.offset + ResourceBuffer.ReadInt32(4));
        }

        /// <summary>
        /// Builds the block from a descriptor the caller already holds, so no file read happens
        /// here.
        /// </summary>
        internal
        TileBlock(
        TileGeoSource source,
        long offset,
        ref
            Descriptor descriptor
            )
        {
            this.source = source;
            this.offset = offset;

            boundingBox = CylRectConverter.ToCylRect(
                    descriptor.Handle);

            entryCount = descriptor.Size;
        }


        public
            Zalvedor.Core.Geo.CylRect BoundingBox
        {
            get
            {
                return (boundingBox);
            }
        }

        public
            long NumberOfVEs
        {
            get
            {
                return entryCount;
            }
        }

        internal
        IEnumerable<
            PathPoint
               > EnumerateEntries()
        {
            // The header is a coordinate followed by an unsigned entry total. Entries start right
            // after the total, one fixed-size record each.
            var cursor = source.Layout.OpenCursor(offset);
            cursor.Advance(NativeSize<Coordinate>.Size);
            uint total = cursor.ReadUInt32();

            for (int index = ResourceBuffer.ReadInt32(1404);
                      index < total;
                      index += ResourceBuffer.ReadInt32(1420))
            {
                // Each point keeps only the source and the current position. The cursor then moves
                // past the record, so each yielded point refers to a different record.
                yield
                    return
                    new
                    PathPoint(
                    source,
                    cursor.Position);

                cursor.Advance(NativeSize<TileRecord>.Size);
            }
        }


        /// <summary>
        /// Works out once whether this block's box meets the search rectangle and passes that flag
        /// to the query. Item reading waits until the result is enumerated.
        /// </summary>
        public
            ITileResult<
            TItem
                    > Filter<TItem>(
            PositionIndexBase<
                TItem
               > index,
            Zalvedor.Core.Geo.CylRect searchRect,
            Zalvedor.Core.Geo.CylRect outerRect,
            Zalvedor.Core.Geo.CylRect clipRect)
        {
            var
            box = this.BoundingBox;
            var
            isInside =
            RectWithinRect.Test(ref box,
                             ref searchRect);

            return
            (
            new
            RectQuery<
            TItem
               >(
            source.Layout,
            index,
            offset,
            this.NumberOfVEs,
            outerRect,
            clipRect,
            isInside)) as
            ITileResult<
            TItem
                    >;
        }

        public
        override
        string ToString()
        {
            return (string.Format(
                    "VexC({0},{1},{2})",
                    offset,
                    this.NumberOfVEs,
                    this.BoundingBox
                    ));

        }
    }
}
