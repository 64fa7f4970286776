using System.Collections.Generic;

using Zalvedor.Core.Geo;
using Zalvedor.Core.Math;

namespace Tiles
{
    internal sealed class CylinderTileIndex
    {
        /// <summary>
        /// Describes a fast bit-wise lookup table.
        /// </summary>
        private struct MortonTables
        {
            /// <summary>
            /// Spreads the bits of a byte to the even bit positions of a 16 bit value.
            /// </summary>
            internal ushort[] spreadTable;
            /// <summary>
            /// Collects the even bits of a byte into its lower half.
            /// </summary>
            internal byte[] compactTable;

            /// <summary>
            /// Creates the <see cref="MortonTables"/>.
            /// </summary>
            /// <returns>Returns the <see cref="MortonTables"/>.</returns>
            internal static MortonTables Build()
            {
                var spreadTable = new ushort[256];
                var compactTable = new byte[256];

                // Spread every 8 bit value.
                for (int value = 0; value < 256; value += 1)
                {
                    int spread = 0;
                    for (int bit = 0; bit < 8; bit += 1)
                    {
                        if ((value & 1 << bit) != 0)
                        {
                            spread |= 1 << (bit + bit);
                        }
                    }

                    spreadTable[value] = (ushort)spread;
                }

                // Compact every 8 bit value.
                for (int value = 0; value < 256; value += 1)
                {
                    int compact = 0;
                    for (int bit = 0; bit < 4; bit += 1)
                    {
                        if ((value & 1 << (bit + bit)) != 0)
                        {
                            compact |= 1 << bit;
                        }
                    }

                    compactTable[value] = (byte)compact;
                }

                return new MortonTables {compactTable = compactTable, spreadTable = spreadTable};
            }
        }

        #region Static members
        private static MortonTables tables = MortonTables.Build();

        /// <summary>
        /// Assert that the given statement is true.
        /// </summary>
        /// <param name="statement">The statement to be true.</param>
        private static void DebugAssert(bool statement)
        {
            System.Diagnostics.Debug.Assert(statement);
        }

        /// <summary>
        /// Assert that the given value is not zero.
        /// </summary>
        /// <param name="value">The value to check.</param>
        private static void DebugAssertNonZero(int value)
        {
            DebugAssert(value != 0);
        }
        #endregion Static members

        #region Private fields
        private readonly MapLayer layer;
        private readonly CylRect coverRect;
        private readonly CylRect worldRect;
        private readonly CylRect contentRect;
        // Width and height of the cover rectangle.
        private readonly uint rectResolutionLon;
        private readonly uint rectResolutionLat;

        /// <summary>
        /// Holding the area file offsets for all areas.
        /// </summary>
        private readonly uint[] areaOffsets;

        /// <summary>
        /// Longitude of the center of the cover rectangle.
        /// </summary>
        private readonly int distanceToCenterLon;

        /// <summary>
        /// Cached record offsets, relative to the layer start.
        /// </summary>
        private long[] recordOffsets;
        #endregion Private fields

        #region c'tor
        /// <summary>
        /// Creates a tile index.
        /// </summary>
        /// <param name="layer">The layer holding the tiles.</param>
        /// <param name="areaOffsets">The area offsets array. This array provides one more entry
        /// for the end of the last area.</param>
        /// <param name="coverRect">The cover rect.</param>
        /// <param name="worldRect">The world rect.</param>
        /// <param name="contentRect">The rect covered by the indexed areas.</param>
        public CylinderTileIndex(MapLayer layer, uint[] areaOffsets, CylRect coverRect, CylRect worldRect, CylRect contentRect)
        {
            this.layer = layer;
            this.areaOffsets = areaOffsets;
            this.coverRect = coverRect;
            this.worldRect = worldRect;
            this.contentRect = contentRect;

            if (coverRect.East >= coverRect.West)
            {
                this.rectResolutionLon = (uint)(coverRect.East - coverRect.West);
            }
            else
            {
                this.rectResolutionLon = (uint)(2 * WgsPrimitives.HalfCircumference - (coverRect.West - coverRect.East));
            }

            this.rectResolutionLat = (uint)(coverRect.North - coverRect.South);

            this.distanceToCenterLon = coverRect.Center.Longitude;
        }
        #endregion c'tor

        #region Private methods
        #region GetOctantAndProportion
        private void GetOctantAndProportion(out int innerProportion,
            out int outerProportion,
            SPoint coordinate)
        {
            DebugAssert(!coverRect.IsEmpty);

            long longitudeDifference = (long)coordinate.Longitude - coverRect.West;

            // The cover rectangle crosses the antimeridian here, so longitudes on the far side of
            // the seam get a full circumference added to stay measured eastward from West.
            if (coverRect.West >= coverRect.East)
            {
                if (distanceToCenterLon >= 0)
                {
                    if (coordinate.Longitude < distanceToCenterLon - WgsPrimitives.HalfCircumference)
                    {
                        longitudeDifference += WgsPrimitives.Circumference;
                    }
                }
                else if (coordinate.Longitude < distanceToCenterLon + WgsPrimitives.HalfCircumference)
                {
                    longitudeDifference += WgsPrimitives.Circumference;
                }
            }
            else if (distanceToCenterLon >= 0)
            {
                if (coordinate.Longitude < distanceToCenterLon - WgsPrimitives.HalfCircumference)
                {
                    longitudeDifference += WgsPrimitives.Circumference;
                }
            }
            else if (coordinate.Longitude > distanceToCenterLon + WgsPrimitives.HalfCircumference)
            {
                longitudeDifference -= WgsPrimitives.Circumference;
            }

            long latitudeDifference = (long)coordinate.Latitude - coverRect.South;

            // Both proportions are scaled to 128 steps, 7 bits each, so the level 14 Z-index holds
            // them below its marker bit. For example, a point a quarter of the way across gives
            // 32.
            int innerProportionIndex = (int)(longitudeDifference * 128 / rectResolutionLon);
            int outerProportionIndex = (int)(latitudeDifference * 128 / rectResolutionLat);

            // Points outside the cover rectangle are clamped into 0..127, so the spread table is
            // never indexed out of range.
            innerProportion = Sign.GetPositive(innerProportionIndex, 0, 127);
            outerProportion = Sign.GetPositive(outerProportionIndex, 0, 127);
        }
        #endregion GetOctantAndProportion

        private static bool IsInValueRange(CylRect cvcRect, int longitude)
        {
            if (cvcRect.East >= cvcRect.West)
            {
                if (cvcRect.East >= longitude)
                {
                    return cvcRect.West <= longitude;
                }

                return false;
            }

            if (cvcRect.East < longitude)
            {
                return cvcRect.West <= longitude;
            }

            return true;
        }

        private ushort LocateSquareIndex(CylRect cvcRect)
        {
            DebugAssert(cvcRect.North >= cvcRect.South);

            var containsEast = IsInValueRange(cvcRect, coverRect.East);
            var containsWest = IsInValueRange(cvcRect, coverRect.West);
            // A rectangle that holds both edges of the cover rectangle spans its whole width, so
            // only the root cell can contain it.
            if (containsEast & containsWest)
            {
                return 1;
            }

            var coordinateAtTopLeft = new SPoint(cvcRect.North, cvcRect.West);
            GetOctantAndProportion(out var innerProportionIndex, out var outerProportionIndex, coordinateAtTopLeft);

            var coordinateAtBottomRight = new SPoint(cvcRect.South, cvcRect.East);
            GetOctantAndProportion(out var innerProportionIndex2, out var outerProportionIndex2,
                coordinateAtBottomRight);

            DebugAssert(!(containsEast & containsWest));

            // When only one edge lies inside, the rectangle wraps past that side, so that corner
            // is clamped to the first or last column.
            if (containsEast)
            {
                innerProportionIndex2 = 127;
            }
            else if (containsWest)
            {
                innerProportionIndex = 0;
            }

            ushort topLeft = FromHorizontalAndVerticalMicroDegree(innerProportionIndex, outerProportionIndex, 14);

            // Both corners are shifted right in step until they share a prefix; that prefix is the
            // smallest cell holding the whole rectangle. The level marker bit makes them meet at 1
            // at the latest.
            for (var mask = FromHorizontalAndVerticalMicroDegree(innerProportionIndex2, outerProportionIndex2, 14);
                topLeft != mask;
                topLeft = (ushort)(topLeft >> 1), mask = (ushort)(mask >> 1))
            {
                // no-op
            }

            DebugAssertNonZero(topLeft);

            return topLeft;
        }

        private bool IsOverlappingContent(CylRect cvcRect)
        {
            return contentRect.IsOverlapping(cvcRect);
        }

        /// <summary>
        /// Encodes a horizontal and a vertical value to a Z-index by interleaving their bits one bit apart
        /// and marking the level with the bit above them.
        /// </summary>
        /// <param name="innerProportion">The horizontal cell.</param>
        /// <param name="outerProportion">The vertical cell.</param>
        /// <param name="level">The level of the cell.</param>
        private static ushort FromHorizontalAndVerticalMicroDegree(int innerProportion,
            int outerProportion,
            int level)
        {
            int pos;
            // The axes swap on odd levels, so the last split always follows the axis that matches
            // the level parity; LocateRowAndCol undoes this with its own swap.
            if ((level & 1) == 0)
            {
                pos = (tables.spreadTable[innerProportion] << 1) + tables.spreadTable[outerProportion]
                    + (1 << level);
            }
            else
            {
                pos = (tables.spreadTable[outerProportion] << 1) + tables.spreadTable[innerProportion]
                    + (1 << level);
            }

            // The marker bit 1 << level must be the highest set bit, or the level could not be
            // read back.
            DebugAssert(pos >= 1 << level && pos < 2 * (1 << level));
            DebugAssert(pos >= 0 && pos < 65536);
            return (ushort)pos;
        }

        /// <summary>
        /// Decodes a Z-index value to a column and a row by assorting the bits below the level marker
        /// alternately to the horizontal and the vertical value.
        /// </summary>
        /// <returns>The level of the cell.</returns>
        private static int LocateRowAndCol(out int innerProportion,
            out int outerProportion,
            ushort zIndex)
        {
            var level = 0;
            var levelStart = (ushort)2;
            // The level is the position of the highest set bit. For example, index 5 (binary 101)
            // gives level 2 and remainder 1.
            while (zIndex >= levelStart)
            {
                level += 1;
                levelStart = (ushort)(levelStart << 1);
            }

            // Index 0 and 1 both give level 0, the single root cell at column 0, row 0.
            if (level <= 0)
            {
                innerProportion = 0;
                outerProportion = 0;
                return level;
            }

            var remainder = zIndex - (levelStart >> 1);

            DebugAssert(remainder >= 0 && remainder < 1 << level);

            // Remainders of 256 or more hold 16 interleaved bits, so each byte is compacted on its
            // own and the upper half is shifted into the high nibble.
            if (remainder < 256)
            {
                innerProportion = tables.compactTable[remainder];
                outerProportion = tables.compactTable[remainder >> 1];
            }
            else
            {
                innerProportion = tables.compactTable[remainder & 255];
                innerProportion = innerProportion | tables.compactTable[remainder >> 8 & 255] << 4;
                outerProportion = tables.compactTable[remainder >> 1 & 255];
                outerProportion = outerProportion | tables.compactTable[remainder >> 9 & 255] << 4;
            }

            // This reverses the axis order chosen by FromHorizontalAndVerticalMicroDegree for even
            // levels.
            if ((level & 1) == 0)
            {
                Swap(ref innerProportion, ref outerProportion);
            }

            return level;
        }

        private static bool IsOverlapping(TileGeoSource source, CylRect cvcRect)
        {
            CylRect bounds = source.Bounds;
            if (bounds.IsOverlapping(cvcRect))
            {
                return true;
            }

            return false;
        }

        #region TraverseHits
        private IEnumerable<TileGeoSource> TraverseItemCountAsNumber(CylRect cvcRect)
        {
            // The record offsets are built only once, on the first call without a cell table, and
            // reused after that.
            if (recordOffsets == null)
            {
                uint dataOffset = layer.Record.DataOffset;
                DataCursor cursor = layer.Source.OpenCursor(layer.Ticks + dataOffset);
                recordOffsets = new long[(int)layer.Record.DataLength];

                for (var i = 0; i < layer.Record.DataLength; i++)
                {
                    recordOffsets[i] = cursor.Position - layer.Ticks;
                    TileDescriptor descriptor = cursor.ReadSectionDescriptor();
                    // Each level of descriptor is followed by a different payload, which must be
                    // skipped to reach the next record.
                    switch (descriptor.Projection)
                    {
                        case Level.First:
                            break;

                        case Level.Second:
                            cursor.Advance(4);
                            break;

                        case Level.Third:
                            {
                                uint recordCount = cursor.ReadUInt32();
                                cursor.Advance(recordCount * NativeSize<TileRecord>.Size);
                            }
                            break;

                        case Level.Fourth:
                            {
                                uint recordCount = cursor.ReadUInt32();
                                cursor.Advance((long)recordCount * NativeSize<TileRecord>.Size);
                                uint headerCount = cursor.ReadUInt32();
                                for (var j = 0; j < headerCount; j++)
                                {
                                    Descriptor header = cursor.ReadFileHeader();
                                    cursor.Advance((long)header.Size * NativeSize<TileRecord>.Size);
                                }
                            }
                            break;
                    }
                }
            }

            foreach (var offset in recordOffsets)
            {
                TileGeoSource source = layer.GetOrCreateTile((int)offset);
                CylRect bounds = source.Bounds;
                if (bounds.IsOverlapping(cvcRect))
                {
                    yield return source;
                }
            }
        }

        private IEnumerable<TileGeoSource> TraverseItemCountAsPointer(CylRect cvcRect)
        {
            int areaCount = areaOffsets.Length;
            int firstCell;
            int endCell;
            int cell;
            int parentCell;
            uint offset;
            uint endOffset;

            // Without a cell table, or when the query misses the content, the walk starts from the
            // root at level 0 with no parent to visit.
            if (areaCount > 1 && IsOverlappingContent(cvcRect))
            {
                firstCell = LocateSquareIndex(cvcRect);
                // Shifting right moves to the parent cell, so climb until the cell exists in the
                // table; the last entry of areaOffsets only marks the end of the last area, so the
                // cell count is Length - 1.
                while (firstCell >= areaCount - 1)
                {
                    firstCell = firstCell >> 1;
                }

                DebugAssert(firstCell > 0);
                endCell = firstCell + 1;
                cell = endCell;
                // Starting one level below the first cell lets the parent loop visit the first
                // cell itself before its ancestors up to the root.
                parentCell = firstCell << 1;
                offset = 0;
                endOffset = 0;
            }
            else
            {
                firstCell = 0;
                endCell = areaCount;
                cell = endCell - 1;
                parentCell = 0;
                offset = 0;
                endOffset = 0;
            }

            while (true)
            {
                while (offset < endOffset)
                {
                    TileGeoSource tile = layer.GetOrCreateTile((int)offset);
                    // The tile's Level is used as its length in the area data, so offset steps to
                    // the next tile in the same area.
                    offset += (uint)tile.Level;
                    if (IsOverlapping(tile, cvcRect))
                    {
                        yield return tile;
                    }
                }

                // Visit the cell itself and all its parents first.
                if (parentCell > 1)
                {
                    parentCell = parentCell >> 1;
                    offset = areaOffsets[parentCell];
                    endOffset = areaOffsets[parentCell + 1];
                    continue;
                }

                // Then visit the children level by level.
                CylRect bounds;
                // Children are walked level by level, and only cells whose bounds overlap the
                // query are opened.
                do
                {
                    cell += 1;
                    if (cell >= endCell)
                    {
                        firstCell = firstCell << 1;
                        endCell = endCell << 1;
                        cell = firstCell;
                    }

                    // Cells past the table end the walk, because deeper levels have even higher
                    // indexes.
                    if (cell >= areaCount - 1)
                    {
                        yield break;
                    }

                    GetTileBounds(out bounds, (ushort)cell);
                }
                while (!bounds.IsOverlapping(cvcRect));

                offset = areaOffsets[cell];
                endOffset = areaOffsets[cell + 1];
            }
        }
        #endregion TraverseHits

        private static void Swap<T>(ref T x, ref T y)
        {
            var z = x;
            x = y;
            y = z;
        }
        #endregion Private methods

        #region Public methods
        /// <summary>
        /// Fetches the bounds of a cell.
        /// </summary>
        /// <param name="cvcRect">The bounds of the cell.</param>
        /// <param name="zIndex">The index of the cell.</param>
        /// <returns>The level of the cell.</returns>
        public int GetTileBounds(out CylRect cvcRect, ushort zIndex)
        {
            if (zIndex > 0)
            {
                int innerProportion, outerProportion;
                var level = LocateRowAndCol(out innerProportion, out outerProportion, zIndex);

                long lonOffset = innerProportion * rectResolutionLon;
                long latOffset = outerProportion * rectResolutionLat;
                // Odd levels split longitude once more than latitude. For example, level 3 gives 4
                // columns and 2 rows.
                int lonDivisions = 1 << ((level + 1) / 2);
                int latDivisions = 1 << (level / 2);

                // The bounds are computed in 64 bits so that West plus the offset may pass the
                // antimeridian before being wrapped back into range.
                long longLeft = coverRect.West + lonOffset / lonDivisions;
                long longRight = coverRect.West + (lonOffset + rectResolutionLon) / lonDivisions;

                if (longRight > WgsPrimitives.MaxLon)
                {
                    longRight -= WgsPrimitives.Circumference;
                }
                else if (longRight < -WgsPrimitives.MaxLon)
                {
                    longRight += WgsPrimitives.Circumference;
                }

                if (longLeft > WgsPrimitives.MaxLon)
                {
                    longLeft -= WgsPrimitives.Circumference;
                }
                else if (longLeft < -WgsPrimitives.MaxLon)
                {
                    longLeft += WgsPrimitives.Circumference;
                }

                var left = (int)longLeft;
                var right = (int)longRight;
                var latBottom = (int)(coverRect.South + latOffset / latDivisions);
                var latTop = (int)(coverRect.South + (latOffset + rectResolutionLat) / latDivisions);

                // Every cell but the last in a row or column ends one unit short, so neighbouring
                // cells do not share an edge.
                if (innerProportion < lonDivisions - 1)
                {
                    right -= 1;
                }

                if (outerProportion < latDivisions - 1)
                {
                    latTop -= 1;
                }

                cvcRect = new CylRect(latTop, latBottom, right, left);

                return level;
            }

            // Index 0 stands for no cell and yields the world rectangle.
            cvcRect = worldRect;
            return 0;
        }

        public IEnumerable<TileGeoSource> TraverseHits()
        {
            return TraverseHits(CylRect.Coverage);
        }

        public IEnumerable<TileGeoSource> TraverseHits(CylRect cvcRect)
        {
            // An empty offset array means there is no cell table, so the records are scanned one
            // by one.
            if (areaOffsets.Length != 0)
            {
                return TraverseItemCountAsPointer(cvcRect);
            }

            return TraverseItemCountAsNumber(cvcRect);
        }
        #endregion Public methods
    }
}
