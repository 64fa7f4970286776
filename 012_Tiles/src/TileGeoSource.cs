using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core;
using Zalvedor.Core.Geo;

namespace Tiles
{
    public sealed class TileGeoSource : ITileSource<Edge>, ITileLayer, ITileSource<Zalvedor.Core.Geo.SPoint>
    {
        private readonly MapLayer source;
        private readonly long offset;
        private readonly TileDescriptor header;
        private readonly System.Lazy<System.Collections.Generic.IReadOnlyList<RawTag>>
            slices;

        internal TileGeoSource(MapLayer source,
            long offset)
        {
            this.source = source;
            this.offset = offset;
            header = ReadDescriptor();
            // Tags are read on first use only, and then cached as a read-only list; later reads of
            // Slices return the same list.
            slices =
                new System.Lazy<System.Collections.Generic.IReadOnlyList<RawTag>>(() =>
                    ReadSlices().ToList().AsReadOnly());
        }

        /// <summary>
        /// Takes an already-read descriptor so the header is not read again from the catalogue.
        /// </summary>
        internal TileGeoSource(MapLayer source,
            long offset,
            TileDescriptor header)
        {
            this.source = source;
            this.offset = offset;
            this.header = header;
            slices =
                new System.Lazy<System.Collections.Generic.IReadOnlyList<RawTag>>(() =>
                    ReadSlices().ToList().AsReadOnly());
        }

        /// <summary>
        /// Absolute position of this component: the layer's base plus this component's offset.
        /// </summary>
        public long Position => source.Ticks + Offset;
        public int Level => (int) FeatureHeader.Id;
        public long Offset => offset;
        public MapLayer Source => source;
        public MobileOperator Settings => Layout.Registry.GetSettings(FeatureHeader.Zoom);
        public Level Projection => FeatureHeader.Projection;
        internal TileDescriptor FeatureHeader => header;
        public System.Collections.Generic.IEnumerable<RawTag> Slices => slices.Value;
        public Zalvedor.Core.Geo.CylRect Bounds => CylRectConverter.ToCylRect(FeatureHeader.Key);
        public CatalogueReader Layout => source.Source;

        private TileDescriptor ReadDescriptor()
        {
            return
                Layout.Data.ReadTable(
                    Position);
        }

        private System.Collections.Generic.IEnumerable<RawTag> ReadSlices()
        {
            // The tag table is located by the Columns offset relative to the layer's base (Ticks),
            // not relative to this component's Position.
            var cursor = Layout.OpenCursor(source.Ticks + FeatureHeader.Columns);
            var data = Layout.Data;
            var count = cursor.ReadUInt16();

            for (var i = 0; i < count; i++)
            {
                var key = cursor.ReadUInt16();
                // The stored name offset is in units and is scaled to bytes, relative to the start
                // of the tag table.
                var nameOffset = cursor.ReadUInt16() * ResourceBuffer.ReadInt32(1456);
                var name = data.ReadStringUInt16(source.Ticks + FeatureHeader.Columns + nameOffset);
                yield return Layout.Registry.CreateTag(key, name);
            }
        }

        public ITileSource<Zalvedor.Core.Geo.SPoint> AsPointSource()
        {
            return this;
        }

        public ITileSource<Edge> AsGeoSource()
        {
            return this;
        }

        /// <summary>
        /// Throws InvalidOperationException when this component's projection differs from the one
        /// an operation needs.
        /// </summary>
        private void CheckPrimitive(Level expected)
        {
            if (FeatureHeader.Projection != expected)
                throw new System.InvalidOperationException(System.String.Format(
                    "Invalid Primitive Type, Expected {0} but was {1}", expected,
                    FeatureHeader.Projection));
        }

        /// <summary>
        /// Matches when any listed projection equals this component's; with an empty list it always
        /// throws.
        /// </summary>
        private void CheckPrimitive(params Level[] expected)
        {
            var s = (ushort) FeatureHeader.Projection;

            for (var ix = 0; ix < expected.Length; ++ix)
                if ((ushort) expected[ix] == s)
                    return;

            throw new System.InvalidOperationException(
                System.String.Format("Invalid Primitive Type, Expected {0} but was {1}",
                    System.String.Join(", ", expected),
                    FeatureHeader.Projection));
        }

        public T Resolve<T>
            (PositionIndexBase<T> index)
        {
            // Only single-coordinate components can resolve one value; the stored 32-bit key is
            // looked up in the given index.
            CheckPrimitive(Tiles.Level.tcCoordinate);
            return index.Get(
                Layout.Data.ReadUInt32(Position + ResourceBuffer.ReadInt32(188)));
        }

        public System.Collections.Generic.IEnumerable<TileBlock>
            ReadRecords()
        {
            CheckPrimitive(Tiles.Level.pcCoordinates);
            // The record block opens with a point count, then that many fixed-size point records,
            // then the part count; the points are skipped here so the cursor lands on the part
            // count.
            var rd = Layout.OpenCursor(Position + ResourceBuffer.ReadInt32(200));
            var pointCount = rd.ReadUInt32();

            // The point count is unsigned, so the skip length is the record size times that count;
            // it is not bounds-checked against the catalogue.
            rd.Advance(
                NativeSize<TileRecord>.Size * pointCount);

            var partCount = rd.ReadUInt32();

            var parts = new TileBlock[partCount];

            for (var ix = 0; ix < partCount; ix += 1)
            {
                // Each part keeps the cursor position of its own header, taken before the header
                // is read, so a TileBlock can re-read from that header.
                var start = rd.Position;
                var descriptor = rd.ReadFileHeader();
                parts[ix] = new TileBlock(this, start, ref descriptor);

                // A part's header is followed by its points, so the cursor moves past
                // descriptor.Size records to reach the next part's header.
                rd.Advance(
                    NativeSize<TileRecord>.Size * descriptor.Size);
            }

            // All parts are read at once into an array; this method is not lazy, unlike
            // ReadCellItems.
            return parts;
        }

        internal System.Collections.Generic.IEnumerable<PathPoint> ReadCellItems()
        {
            CheckPrimitive(Tiles.Level.lcpCoordinates,
                Tiles.Level.emCoordinates);

            var position = Position + ResourceBuffer.ReadInt32(1588);
            // The item count is stored just before the first item, at a fixed distance back from
            // the item start.
            var segCount = Layout.Data.ReadUInt32(position - ResourceBuffer.ReadInt32(1592));

            for (var i = 0; i < segCount; i++)
            {
                // Each PathPoint only records its position; the items are fixed-size and are read
                // lazily as the sequence is enumerated.
                yield return new PathPoint(this, position);
                position += ResourceBuffer.ReadInt32(1612);
            }
        }

        public System.Collections.Generic.IEnumerable<FeatureRecord<T>>
            Intersect<T>
            (PositionIndexBase<T> index, Zalvedor.Core.Geo.CylRect rect,
                Zalvedor.Core.Geo.CylRect other)
        {
            CheckPrimitive(Tiles.Level.ConnectedCoordinates);
            var bb = Bounds;

            // Whole-component bounds are checked first so that no parts are read when the
            // rectangle misses the component.
            if (!bb.Intersects(rect))
                yield break;

            foreach (var s in ReadRecords())
                if (s.BoundingBox.Intersects(rect))
                    yield return new LayerQuery<T>(s, index);
        }

        public System.Collections.Generic.IEnumerable<OutlineSource<T>>
            Cells<T>
            (PositionIndexBase<T> index, Zalvedor.Core.Geo.CylRect rect)
        {
            CheckPrimitive(Tiles.Level.lcCoordinate);
            var bb = Bounds;

            if (!bb.Intersects(rect))
                yield break;

            foreach (var s in ReadCellItems())
                if (s.Bbox.Intersects(rect))
                    yield return new LayerEnumerable<T>(s, index);
        }

        public System.Collections.Generic.IEnumerable<OutlineSource<T>>
            Scan<T>
            (PositionIndexBase<T> index, Zalvedor.Core.Geo.CylRect rect)
        {
            CheckPrimitive(Tiles.Level.ConnectedCoordinates);
            var bb = Bounds;

            if (!bb.Intersects(rect))
                yield break;

            foreach (var s in ReadCellItems())
                if (s.Bbox.Intersects(rect))
                    yield return new LayerEnumerable<T>(s, index);
        }

        public override string ToString()
        {
            return System.String.Format("[{0}({1}) - cid:{2}, bbox:{3}]", Settings,
                Projection, FeatureHeader.Stamp, Position, Bounds);
        }

        /// <summary>
        /// The explicit interface members route edge queries to source.Query and point queries to
        /// source.Collection.
        /// </summary>
        System.Collections.Generic.IEnumerable<OutlineSource<Edge>>
            ITileSource<Edge>.GetTiles(
                Zalvedor.Core.Geo.CylRect rect)
        {
            return Scan<Edge>(source.Query, rect);
        }

        System.Collections.Generic.IEnumerable<FeatureRecord<Zalvedor.Core.Geo.SPoint>>
            ITileSource<Zalvedor.Core.Geo.SPoint>.GetTilesBetween(
                Zalvedor.Core.Geo.CylRect rect, Zalvedor.Core.Geo.CylRect other)
        {
            return Intersect<Zalvedor.Core.Geo.SPoint>(source.Collection, rect, other);
        }

        System.Collections.Generic.IEnumerable<OutlineSource<Zalvedor.Core.Geo.SPoint>>
            ITileSource<Zalvedor.Core.Geo.SPoint>.GetTilesNear(
                Zalvedor.Core.Geo.CylRect rect)
        {
            return Cells<Zalvedor.Core.Geo.SPoint>(source.Collection, rect);
        }

        Zalvedor.Core.Geo.SPoint ITileSource<Zalvedor.Core.Geo.SPoint>.Current()
        {
            return Resolve<Zalvedor.Core.Geo.SPoint>(source.Collection);
        }

        System.Collections.Generic.IEnumerable<OutlineSource<Zalvedor.Core.Geo.SPoint>>
            ITileSource<Zalvedor.Core.Geo.SPoint>.GetTiles(
                Zalvedor.Core.Geo.CylRect rect)
        {
            return Scan<Zalvedor.Core.Geo.SPoint>(source.Collection, rect);
        }

        System.Collections.Generic.IEnumerable<FeatureRecord<Edge>>
            ITileSource<Edge>.GetTilesBetween(
                Zalvedor.Core.Geo.CylRect rect, Zalvedor.Core.Geo.CylRect other)
        {
            return Intersect<Edge>(source.Query, rect, other);
        }

        System.Collections.Generic.IEnumerable<OutlineSource<Edge>>
            ITileSource<Edge>.GetTilesNear(
                Zalvedor.Core.Geo.CylRect rect)
        {
            return Cells<Edge>(source.Query, rect);
        }

        Edge ITileSource<Edge>.Current()
        {
            return Resolve<Edge>(source.Query);
        }
    }
}
