using Tiles;
using System;
using System.Collections.Generic;
using System.Collections;

namespace Tiles
{
    /// <summary>
    /// Lazy result over one block's items. As a struct, each copy has its own cached count.
    /// </summary>
    public struct RectQuery<
        TItem
        >
        : ITileResult<
            TItem
             >, IEnumerable<TItem>, IEnumerable
    {
        private CatalogueReader reader;
        private PositionIndexBase<
            TItem
             > index;

        private long offset;
        private int length;

        private bool isComplete;
        private long dataOffset;

        private Zalvedor.Core.Geo.CylRect clipRect;

        private int count;

        public RectQuery(CatalogueReader reader,
               PositionIndexBase<
            TItem
                > index,
            long offset,
            long length,
            Zalvedor.Core.Geo.CylRect searchRect,
            Zalvedor.Core.Geo.CylRect clipRect,
            bool isComplete)
        {
            this.reader = reader;
            this.index = index;
            this.offset = offset;

            this.clipRect = clipRect;

            // The entry count is narrowed to int here. Counts above int.MaxValue would wrap.
            this.length = (int)length;

            this.dataOffset = this.offset + ResourceBuffer.ReadInt32(36);

            this.isComplete = isComplete;

            // Starts the count at a marker value so that Count knows it has not been computed yet.
            this.count = ResourceBuffer.ReadInt32(40);
        }

        public
    bool IsComplete
        {
            get
            {
                return (isComplete);
            }
        }

        public
            int Count
        {
            get
            {
                // The count is computed on first access and then cached. On a copied struct, the
                // cache only fills in that copy.
                if (count == ResourceBuffer.ReadInt32(8))
                    count =
                    ComputeCount();

                return (count);
            }
        }

        /// <summary>
        /// Walks the records from the data offset and adds up one value taken from each. No items
        /// are read here.
        /// </summary>
        int ComputeCount()
        {
            int total = ResourceBuffer.ReadInt32(12);

            {
                var cursor =
                    reader.OpenCursor(
                        dataOffset);

                for (int position = ResourceBuffer.ReadInt32(16); position < length; position += ResourceBuffer.ReadInt32(24))
                {
                    cursor.
                        Advance(ResourceBuffer.ReadInt32(20));

                    total += AbsValue.Of(
                        cursor.
                        ReadInt32());
                }
            }

            return (total);
        }

        /// <summary>
        /// Reads all items into a list at once, sized from Count to avoid regrowth. Each
        /// enumeration repeats the whole read.
        /// </summary>
        IEnumerable<TItem> CollectItems()
        {
            var expected =
                        (this.Count);
            var items = new System.Collections.Generic.List<
            TItem
              >(
            expected);

            {
                int position = ResourceBuffer.ReadInt32(28);
                int end = length;

                var cursor =
                    reader.OpenCursor(
                        dataOffset);

                while ((position += ResourceBuffer.ReadInt32(32)) < end)
                {
                    var record =
                        cursor.ReadTrailer();

                    var recordRect =
                        CylRectConverter.ToCylRect(
                        record.Bounds);

                    var level =
                        record.Level;

                    // Records whose box fails the clip-rectangle test have their level changed
                    // before their entries are read.
                    if (!RectContainsRect.Test(
                    ref this.clipRect, ref recordRect))
                    {
                        level = Magnitude.Of(level);
                    }

                    var entryReader =
                        new TileEntryReader<
                            TItem
                        >(

                    index,
                    record.Length,
                    level
                    )
                    ;


                    entryReader.AppendTo(items);

                }
            }

            return (items);
        }

#region IEnumerable<TItem> Members

        /// <summary>
        /// Each call to GetEnumerator reads from the file again, so enumerating twice costs two
        /// full reads.
        /// </summary>
        public
            IEnumerator<TItem>
                GetEnumerator()
        {
            return CollectItems().GetEnumerator();
        }

#endregion

#region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return CollectItems().GetEnumerator();
        }

#endregion
    }
}
