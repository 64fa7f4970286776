/*
 * Writes a plain-text dump of a map layer and its tiles to a TextWriter. WriteHeader prints the
 * layer key and the file-header fields, then numbers each tile and passes it to WriteRecord.
 * WriteRecord prints the record's stamp, settings and descriptor, then picks WriteSummary or
 * WriteSegments from the descriptor's level. Both of those feed path points into WritePaths, and
 * Format renders each point. Every format string and numeric constant is read at run time from
 * PrefixedStringReader and ResourceBuffer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Zalvedor.Core.Geo;
namespace Tiles
{
    public sealed class GeoRecordWriter
    {
        /// <summary>
        /// This is the only output target for the methods that use it; a null argument becomes
        /// TextWriter.Null, so it is never null.
        /// </summary>
        private TextWriter _writer;

        /// <summary>
        /// Chains to TextWriter.Null, so an instance built this way discards everything it writes.
        /// </summary>
        public GeoRecordWriter()
            : this(TextWriter.Null)
        {
        }

        public GeoRecordWriter(TextWriter writer)
        {
            this._writer = writer ?? TextWriter.Null;
        }

        /// <summary>
        /// The header lines come out in a fixed order: the layer key, then Magic through Reserved2,
        /// and after them one record per tile.
        /// </summary>
        public void WriteHeader(MapLayer layer)
        {
            FileHeader header = layer.Record;
            _writer.WriteLine(PrefixedStringReader.ReadString(530), layer.Key);
            _writer.WriteLine(PrefixedStringReader.ReadString(555), header.Magic);
            _writer.WriteLine(PrefixedStringReader.ReadString(592), header.Timestamp);
            _writer.WriteLine(PrefixedStringReader.ReadString(641), header.MinCorner);
            _writer.WriteLine(PrefixedStringReader.ReadString(690), header.MaxCorner);
            _writer.WriteLine(PrefixedStringReader.ReadString(739), header.Origin);
            _writer.WriteLine(PrefixedStringReader.ReadString(788), header.IndexOffset);
            _writer.WriteLine(PrefixedStringReader.ReadString(865), header.DataLength);
            _writer.WriteLine(PrefixedStringReader.ReadString(916), header.Flags);
            _writer.WriteLine(PrefixedStringReader.ReadString(979), header.Reserved1);
            _writer.WriteLine(PrefixedStringReader.ReadString(1030), header.Reserved2);
            int number = ResourceBuffer.ReadInt32(248);
            foreach (TileGeoSource source in layer.GetTiles())
            {
                // The compound assignment runs before the call, so with a start value s and a step
                // k the tiles are numbered s+k, s+2k and so on; the first tile never gets s
                // itself.
                WriteRecord(source, number += ResourceBuffer.ReadInt32(252));
            }
        }

        /// <summary>
        /// Writes one tile. The caller supplies the number, so WriteHeader controls numbering
        /// across tiles.
        /// </summary>
        public void WriteRecord(TileGeoSource source, int number)
        {
            TileDescriptor descriptor = SourceFeatureHeader.Get(source);
            object[] args = new object[ResourceBuffer.ReadInt32(256)];
            args[ResourceBuffer.ReadInt32(260)] = number;
            // The 64-bit Stamp is split into three arguments: a masked low part, a shifted and
            // masked middle part, and the bits left after the final shift.
            args[ResourceBuffer.ReadInt32(264)] = descriptor.Stamp & (ulong)ResourceBuffer.ReadInt32(268);
            args[ResourceBuffer.ReadInt32(272)] = descriptor.Stamp >> ResourceBuffer.ReadInt32(276) & (uint)ResourceBuffer.ReadInt32(280);
            args[ResourceBuffer.ReadInt32(284)] = descriptor.Stamp >> ResourceBuffer.ReadInt32(288);
            args[ResourceBuffer.ReadInt32(292)] = source.Projection;
            args[ResourceBuffer.ReadInt32(296)] = OperatorAcronym.Get(source.Settings);
            _writer.WriteLine(PrefixedStringReader.ReadString(1091), args);
            _writer.WriteLine(PrefixedStringReader.ReadString(1168), source.Settings, OperatorAcronym.Get(source.Settings));
            // The revision line and the slice lines are optional; each appears only when its
            // descriptor field exceeds a threshold read from the buffer.
            if (descriptor.Revision > (uint)ResourceBuffer.ReadInt32(300))
            {
                _writer.WriteLine(PrefixedStringReader.ReadString(1215), descriptor.Revision);
            }
            if (descriptor.Columns > (uint)ResourceBuffer.ReadInt32(304))
            {
                WriteSlices(source, ResourceBuffer.ReadInt32(308));
            }
            _writer.WriteLine(PrefixedStringReader.ReadString(1276), descriptor.Projection);
            _writer.WriteLine(PrefixedStringReader.ReadString(1287), descriptor.Key.ToString());
            // The level picks the body: one stored value selects the summary, another selects
            // segments. Any other level throws NotSupportedError only after this record's earlier
            // lines have already been written.
            Level level = descriptor.Projection;
            if ((ushort)level == ResourceBuffer.ReadInt32(312))
            {
                WriteSummary(source);
            }
            else if ((ushort)level == ResourceBuffer.ReadInt32(316))
            {
                WriteSegments(source);
            }
            else
            {
                throw NotSupportedError.Create(descriptor.Projection.ToString());
            }
            // A blank line separates consecutive records.
            this._writer.WriteLine();
        }

        /// <summary>
        /// Each slice tag goes on its own line after indent copies of a stored pad character. These
        /// writes go through ConsoleTextWriter and ConsoleLineWriter, not _writer.
        /// </summary>
        private void WriteSlices(TileGeoSource source, int indent)
        {
            foreach (RawTag tag in source.Slices)
            {
                ConsoleTextWriter.Write(new string((char)ResourceBuffer.ReadInt32(320), indent));
                ConsoleLineWriter.WriteLine(tag);
            }
        }

        /// <summary>
        /// Summary mode prints only the cell items as paths, with the label mode and indent taken
        /// from the buffer.
        /// </summary>
        public void WriteSummary(TileGeoSource source)
        {
            WritePaths(source.Source.Collection, source.ReadCellItems(), (LabelMode)ResourceBuffer.ReadInt32(324), ResourceBuffer.ReadInt32(328));
        }

        /// <summary>
        /// Segmented mode prints the cell items first. It then prints each record block with its
        /// number and formatted center, followed by that block's entries as paths with their own
        /// mode and indent.
        /// </summary>
        public void WriteSegments(TileGeoSource source)
        {
            IEnumerable<PathPoint> points = source.ReadCellItems();
            WritePaths(source.Source.Collection, points, (LabelMode)ResourceBuffer.ReadInt32(332), ResourceBuffer.ReadInt32(336));
            int blockNumber = ResourceBuffer.ReadInt32(340);
            foreach (TileBlock block in source.ReadRecords())
            {
                // The block is copied because BlockCenter.Get takes it by ref, and a foreach
                // iteration variable cannot be passed by ref.
                TileBlock current = block;
                // The printed number is the value before the increment, so the first block shows
                // the starting value itself.
                int shown = blockNumber;
                blockNumber = shown + ResourceBuffer.ReadInt32(344);
                _writer.WriteLine(PrefixedStringReader.ReadString(1330), shown);
                _writer.WriteLine(PrefixedStringReader.ReadString(1351), Format(BlockCenter.Get(ref current)));
                WritePaths(source.Source.Collection, current.EnumerateEntries(), (LabelMode)ResourceBuffer.ReadInt32(348), ResourceBuffer.ReadInt32(352));
            }
        }

        private void WritePaths(AffinePointIndex index, IEnumerable<PathPoint> items, LabelMode mode, int indent)
        {
            int pathNumber = ResourceBuffer.ReadInt32(356);
            foreach (PathPoint item in items)
            {
                PathPoint point = item;
                var projected = point.Project<SPoint>(index, CoverageRect.Get());
                // The point-count comparison becomes 0 or 1, and that result is matched against a
                // stored value to decide the direction word.
                bool isReversed = (PathPointCount.Get(ref point) < ResourceBuffer.ReadInt32(360) ? 1 : 0) == ResourceBuffer.ReadInt32(364);
                _writer.Write(new string((char)ResourceBuffer.ReadInt32(368), indent));
                // The printed number is the counter plus a stored offset. The counter advances
                // only at the end of each iteration.
                _writer.Write(PrefixedStringReader.ReadString(1396), pathNumber + ResourceBuffer.ReadInt32(372));
                // Only the three named modes write a label line. Any other cast value writes
                // nothing, so the number is left without a line break.
                switch (mode)
                {
                    case LabelMode.Boxed:
                        _writer.WriteLine(PrefixedStringReader.ReadString(1413), isReversed ? PrefixedStringReader.ReadString(1509) : PrefixedStringReader.ReadString(1492));
                        break;
                    case LabelMode.Labeled:
                        _writer.WriteLine(PrefixedStringReader.ReadString(1524), isReversed ? PrefixedStringReader.ReadString(1574) : PrefixedStringReader.ReadString(1555));
                        break;
                    case LabelMode.Plain:
                        _writer.WriteLine(PrefixedStringReader.ReadString(1591), isReversed ? PrefixedStringReader.ReadString(1509) : PrefixedStringReader.ReadString(1492));
                        break;
                }
                // Materialising the projection once lets the first point, the last point and the
                // per-point loop share a single enumeration.
                List<SPoint> points = projected.ToList();
                // First and Last throw InvalidOperationException when the projection yields no
                // points.
                SPoint first = points.First();
                SPoint last = points.Last();
                _writer.Write(new string((char)ResourceBuffer.ReadInt32(388), indent));
                _writer.WriteLine(PrefixedStringReader.ReadString(1670), Format(first), Format(last));
                _writer.Write(new string((char)ResourceBuffer.ReadInt32(392), indent));
                _writer.WriteLine(PrefixedStringReader.ReadString(1703), Format(PathPointCenter.Get(ref point)));
                foreach (SPoint p in points)
                {
                    _writer.Write(new string((char)ResourceBuffer.ReadInt32(396), indent));
                    _writer.WriteLine(PrefixedStringReader.ReadString(1276), Format(p));
                }
                pathNumber += ResourceBuffer.ReadInt32(400);
            }
        }

        private string Format(SPoint point)
        {
            double x = point.X;
            double y = point.Y;
            double absX = Math.Abs(x);
            double absY = Math.Abs(y);
            // Magnitudes are formatted with the invariant culture so the decimal separator does
            // not depend on the current culture. The sign is expressed by a marker string, chosen
            // by comparing the raw value with a stored threshold.
            object[] args = new object[ResourceBuffer.ReadInt32(404)];
            args[ResourceBuffer.ReadInt32(408)] = absX.ToString(PrefixedStringReader.ReadString(1777), CultureInfo.InvariantCulture);
            args[ResourceBuffer.ReadInt32(412)] = x >= ResourceBuffer.ReadDouble(416) ? PrefixedStringReader.ReadString(1785) : PrefixedStringReader.ReadString(1782);
            args[ResourceBuffer.ReadInt32(424)] = absY.ToString(PrefixedStringReader.ReadString(1777), CultureInfo.InvariantCulture);
            args[ResourceBuffer.ReadInt32(428)] = y >= ResourceBuffer.ReadDouble(432) ? PrefixedStringReader.ReadString(1791) : PrefixedStringReader.ReadString(1788);
            return string.Format(PrefixedStringReader.ReadString(1744), args);
        }

        /// <summary>
        /// Selects which label format string WritePaths uses. Modes are cast from buffer integers,
        /// so these numeric values must stay as listed.
        /// </summary>
        private enum LabelMode : int
        {
            Plain = 0,
            Boxed = 1,
            Labeled = 2,
        }
    }
}
