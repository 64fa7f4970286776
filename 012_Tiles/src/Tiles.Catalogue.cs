using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Zalvedor.Core.Geo;

namespace Tiles
{
    /// <summary>
    /// The size in bytes a struct takes in the catalogue file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct)]
    internal sealed class StructSizeAttribute : Attribute
    {
        public StructSizeAttribute(int size)
        {
            Size = size;
        }

        public int Size { get; }
    }

    /// <summary>
    /// The file size of T, taken from its StructSize attribute.
    /// </summary>
    internal static class NativeSize<T> where T : struct
    {
        internal static readonly int Size = ReadSize();

        private static int ReadSize()
        {
            object[] attributes = Type.GetTypeFromHandle(typeof(T).TypeHandle).GetCustomAttributes(Type.GetTypeFromHandle(SizeAttributeHandle.GetTypeHandle()), false);
            if (attributes.Length > 0)
                return SizeAttributeCast.AsSizeAttribute(attributes[0]).Size;
            return Marshal.SizeOf<T>();
        }
    }

    /// <summary>
    /// Which position block of a layer an index reads.
    /// </summary>
    public enum TileState { Points = 0, Edges = 1 }

    /// <summary>
    /// A box in catalogue units: X runs with latitude, Y with longitude.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [StructSize(16)]
    public struct Coordinate
    {
        public int MinX;
        public int MinY;
        public int MaxX;
        public int MaxY;

        public static CylRect ToCylRect(Coordinate coordinate)
        {
            return new CylRect(coordinate.MaxX, coordinate.MinX, coordinate.MaxY, coordinate.MinY);
        }

        public override string ToString()
        {
            return ToCylRect(this).ToString();
        }
    }

    /// <summary>
    /// The head of a catalogue: its magic number and how many directories follow.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [StructSize(8)]
    public struct ImageHeader
    {
        public uint Magic;
        public uint Length;
    }

    /// <summary>
    /// One directory of a catalogue: area code, cell id, where its entries start and how many.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [StructSize(12)]
    internal struct TileHeader
    {
        public ushort Width;
        public ushort Height;
        public uint Flags;
        public uint Length;
    }

    /// <summary>
    /// One cell of a directory: its box, the offset of its name, its layer position and cell id.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [StructSize(28)]
    internal struct TileEntry
    {
        public Coordinate Key;
        public uint Size;
        public uint Index;
        public uint Count;
    }

    /// <summary>
    /// The head of one tile of a layer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [StructSize(38)]
    internal struct TileDescriptor
    {
        public Coordinate Key;
        public ulong Stamp;
        public ushort Id;
        public ushort Zoom;
        public Level Projection;
        public uint Columns;
        public uint Revision;
    }

    /// <summary>
    /// One run of positions of a tile: its box, the first position and the signed count (negative
    /// runs are stored in reverse).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [StructSize(24)]
    internal struct TileRecord
    {
        public Coordinate Bounds;
        public uint Start;
        public int Count;
    }

    /// <summary>
    /// The record RectQuery reads per run: box, first position (Length) and signed count (Level).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [StructSize(24)]
    internal struct TileTrailer
    {
        public Coordinate Bounds;
        public uint Length;
        public int Level;
    }

    /// <summary>
    /// A line between two positions, in catalogue units.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [StructSize(16)]
    public struct Edge
    {
        public int StartLat;
        public int StartLon;
        public int EndLat;
        public int EndLon;

        public SPoint Start => new SPoint(StartLat, StartLon);
        public SPoint End => new SPoint(EndLat, EndLon);
    }

    /// <summary>
    /// Reads values and strings at absolute positions of a mapped catalogue file.
    /// </summary>
    public sealed class MemoryReader
    {
        private readonly MappedFileReader file;

        internal MemoryReader(MappedFileReader file)
        {
            this.file = file;
        }

        internal T ReadValue<T>(long position) where T : struct => file.ReadValue<T>(position);
        internal T[] ReadArray<T>(long position, int length) where T : struct => file.ReadArray<T>(position, length);
        public uint ReadUInt32(long position) => file.ReadValue<uint>(position);
        public uint[] ReadUInt32Array(long position, int count) => file.ReadArray<uint>(position, count);
        internal TileDescriptor ReadTable(long position) => file.ReadValue<TileDescriptor>(position);
        internal Coordinate ReadFileFooter(long position) => file.ReadValue<Coordinate>(position);
        internal Coordinate ReadDirectory(long position) => file.ReadValue<Coordinate>(position);
        internal UShortPair ReadPackedPair(long position) => file.ReadValue<UShortPair>(position);
        internal PackedPair ReadNode(long position) => file.ReadValue<PackedPair>(position);

        /// <summary>
        /// A zero-terminated UTF-8 string.
        /// </summary>
        public string ReadString(long position)
        {
            List<byte> bytes = new List<byte>();
            byte value;
            while ((value = file.ReadValue<byte>(position++)) != 0)
                bytes.Add(value);
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        /// <summary>
        /// A UTF-8 string after a 32-bit byte count.
        /// </summary>
        public string ReadStringUInt32(long position)
        {
            int length = (int)file.ReadValue<uint>(position);
            return Encoding.UTF8.GetString(file.ReadArray<byte>(position + 4, length));
        }

        /// <summary>
        /// A UTF-8 string after a 16-bit byte count.
        /// </summary>
        public string ReadStringUInt16(long position)
        {
            int length = file.ReadValue<ushort>(position);
            return Encoding.UTF8.GetString(file.ReadArray<byte>(position + 2, length));
        }
    }

    /// <summary>
    /// Reads a catalogue forward from a position.
    /// </summary>
    public sealed class DataCursor
    {
        private readonly MemoryReader reader;
        private long position;

        internal DataCursor(MemoryReader reader, long position)
        {
            this.reader = reader;
            this.position = position;
        }

        public long Position => position;

        public void Advance(long count)
        {
            position += count;
        }

        private T Read<T>() where T : struct
        {
            T value = reader.ReadValue<T>(position);
            position += NativeSize<T>.Size;
            return value;
        }

        private T[] Read<T>(int count) where T : struct
        {
            T[] values = reader.ReadArray<T>(position, count);
            position += (long)NativeSize<T>.Size * count;
            return values;
        }

        public byte ReadByte() => Read<byte>();
        public ushort ReadUInt16() => Read<ushort>();
        public uint ReadUInt32() => Read<uint>();
        public int ReadInt32() => Read<int>();
        public ImageHeader ReadSectionRecord() => Read<ImageHeader>();
        internal TileHeader[] ReadEntryDescriptors(int count) => Read<TileHeader>(count);
        internal TileEntry[] ReadEntries(int count) => Read<TileEntry>(count);
        internal FileHeader ReadHeader() => Read<FileHeader>();
        internal TileDescriptor ReadSectionDescriptor() => Read<TileDescriptor>();
        internal Descriptor ReadFileHeader() => Read<Descriptor>();
        internal TileTrailer ReadTrailer() => Read<TileTrailer>();
    }

    /// <summary>
    /// An open catalogue file.
    /// </summary>
    public sealed class CatalogueReader : IDisposable
    {
        private readonly MappedFileReader file;
        private readonly MemoryReader data;
        private readonly Lazy<Catalogue> registry = new Lazy<Catalogue>(ShapeFactory.BuildShape);

        public CatalogueReader(string path)
        {
            file = new MappedFileReader(path);
            data = new MemoryReader(file);
        }

        public MemoryReader Data => data;
        public MemoryReader Reader => data;
        public Catalogue Registry => registry.Value;

        public DataCursor OpenCursor(long position)
        {
            return new DataCursor(data, position);
        }

        public void Dispose()
        {
            file.Dispose();
        }
    }

    /// <summary>
    /// The named kinds of a catalogue, by code.
    /// </summary>
    public sealed class Catalogue
    {
        private readonly Dictionary<ushort, RegionInfo> pages;

        internal Catalogue(Dictionary<ushort, RegionInfo> pages)
        {
            this.pages = pages;
        }

        /// <summary>
        /// A code not in the catalogue gets the default names.
        /// </summary>
        public RegionInfo GetPage(ushort code)
        {
            RegionInfo page;
            if (pages.TryGetValue(code, out page))
                return page;
            return new RegionInfo(code);
        }

        public MobileOperator GetSettings(ushort code)
        {
            RegionInfo page;
            if (pages.TryGetValue(code, out page))
                return new MobileOperator(code, page.Name, page.Acronym);
            return new MobileOperator(code);
        }

        public RawTag CreateTag(ushort key, string value)
        {
            return new RawTag(this, key, value);
        }
    }

    internal sealed class CatalogBuilder
    {
        private readonly Dictionary<ushort, RegionInfo> pages = new Dictionary<ushort, RegionInfo>();

        public void Add(ushort code, string acronym, string name)
        {
            pages[code] = new RegionInfo(code, acronym, name);
        }

        public Catalogue Build()
        {
            return new Catalogue(pages);
        }
    }

    /// <summary>
    /// The cells of a directory, found by area.
    /// </summary>
    internal sealed class CylinderIndex
    {
        private readonly CatalogueReader reader;
        private readonly CellItem[] items;

        public CylinderIndex(CatalogueReader reader, CellItem[] items)
        {
            this.reader = reader;
            this.items = items;
        }

        public IEnumerable<MapLayer> Query()
        {
            return items.Select(item => item.ToObservation());
        }

        public IEnumerable<MapLayer> Query(CylRect bounds)
        {
            return items.Where(item => item.Bounds.Intersects(bounds)).Select(item => item.ToObservation());
        }
    }

    /// <summary>
    /// The edges of a layer.
    /// </summary>
    public sealed class TileIndex : PositionIndexBase<Edge>
    {
        public TileIndex(MapLayer layer) : base(layer, TileState.Edges)
        {
        }

        protected override Edge ComputePoint(long index)
        {
            return Accessor.ReadValue<Edge>(PositionBase + index * NativeSize<Edge>.Size);
        }

        protected override void FillPoints(long start, Edge[] points)
        {
            Edge[] read = Accessor.ReadArray<Edge>(PositionBase + start * NativeSize<Edge>.Size, points.Length);
            Array.Copy(read, points, points.Length);
        }
    }

    /// <summary>
    /// One run of positions of a tile, read from its TileRecord.
    /// </summary>
    public struct PathPoint
    {
        private readonly TileGeoSource source;
        private readonly long position;
        private readonly TileRecord record;

        internal PathPoint(TileGeoSource source, long position)
        {
            this.source = source;
            this.position = position;
            this.record = source.Layout.Data.ReadValue<TileRecord>(position);
        }

        public CylRect Bbox => CylRectConverter.ToCylRect(record.Bounds);

        public int Count => record.Count;

        public IEnumerable<T> Enumerate<T>(PositionIndexBase<T> index, CylRect area)
        {
            if (!Bbox.Intersects(area))
                return Enumerable.Empty<T>();
            return index.GetRange(record.Start, record.Count);
        }

        public IEnumerable<T> Project<T>(PositionIndexBase<T> index, CylRect area)
        {
            return Enumerate(index, area);
        }
    }

    /// <summary>
    /// Adds the positions of one run to a list.
    /// </summary>
    internal struct TileEntryReader<T>
    {
        private readonly PositionIndexBase<T> index;
        private readonly long start;
        private readonly int count;

        public TileEntryReader(PositionIndexBase<T> index, long start, int count)
        {
            this.index = index;
            this.start = start;
            this.count = count;
        }

        public void AppendTo(List<T> items)
        {
            items.AddRange(index.GetRange(start, count));
        }
    }

    public interface IDataSource
    {
    }

    public interface ITileLayer
    {
        Level Projection { get; }
        MobileOperator Settings { get; }
    }

    public interface ITileResult<T> : IEnumerable<T>
    {
        bool IsComplete { get; }
        int Count { get; }
    }

    public interface FeatureRecord<T>
    {
        ITileResult<T> Query(CylRect first, CylRect second, CylRect third);
    }

    public interface OutlineSource<T>
    {
        IEnumerator<T> GetEnumerator2(CylRect area);
    }

    public interface ITileSource<T> : ITileLayer
    {
        IEnumerable<OutlineSource<T>> GetTiles(CylRect rect);
        IEnumerable<FeatureRecord<T>> GetTilesBetween(CylRect rect, CylRect other);
        IEnumerable<OutlineSource<T>> GetTilesNear(CylRect rect);
        T Current();
    }

    /// <summary>
    /// Which kinds of shapes FeatureTileLayer keeps.
    /// </summary>
    public sealed class InclusionRules
    {
        public bool IncludeNationalBorders { get; set; }
        public bool IncludeAvalancheZones { get; set; }
        public bool IncludeOutlines { get; set; }
        public bool IncludeLocalAreas { get; set; }
        public bool IncludeHazardZones { get; set; }
    }

    /// <summary>
    /// The points of one area part.
    /// </summary>
    public sealed class AreaShape
    {
        public AreaShape(IReadOnlyList<SPoint> points)
        {
            Points = points;
        }

        public IReadOnlyList<SPoint> Points { get; }
    }

    /// <summary>
    /// The points of one outline or line.
    /// </summary>
    public sealed class OutlineSegment
    {
        public OutlineSegment(IReadOnlyList<SPoint> points)
        {
            Points = points;
        }

        public IReadOnlyList<SPoint> Points { get; }
    }

    /// <summary>
    /// Turns the records and outlines of a tile inside the search area into shapes.
    /// </summary>
    public class FeatureSelector<T>
    {
        private readonly Func<T, SPoint> toPoint;

        public FeatureSelector(CylRect bounds, CylRect searchBounds, Func<T, SPoint> toPoint)
        {
            Bounds = bounds;
            SearchBounds = searchBounds;
            this.toPoint = toPoint;
        }

        public CylRect Bounds { get; }
        public CylRect SearchBounds { get; }

        /// <summary>
        /// False where the record has no positions in the area.
        /// </summary>
        public bool TryGetArea(out AreaShape area, FeatureRecord<T> record)
        {
            List<SPoint> points = record.Query(Bounds, SearchBounds, Bounds).Select(toPoint).ToList();
            area = points.Count > 0 ? new AreaShape(points) : null;
            return area != null;
        }

        public bool TryGetOutline(out OutlineSegment outline, OutlineSource<T> source)
        {
            List<SPoint> points = new List<SPoint>();
            IEnumerator<T> items = source.GetEnumerator2(Bounds);
            using (items)
            {
                while (items.MoveNext())
                    points.Add(toPoint(items.Current));
            }
            outline = points.Count > 0 ? new OutlineSegment(points) : null;
            return outline != null;
        }
    }

    /// <summary>
    /// A list whose Add returns the new item's index and whose Cleanup empties it and returns how
    /// many items it held.
    /// </summary>
    public sealed class TrackedList<T> : IReadOnlyList<T>
    {
        private readonly List<T> items = new List<T>();

        public int Add(T item)
        {
            items.Add(item);
            return items.Count - 1;
        }

        public int Cleanup()
        {
            int count = items.Count;
            items.Clear();
            return count;
        }

        public T this[int index] => items[index];
        public int Count => items.Count;
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>
    /// A fixed number of slots; an index outside the range wraps around.
    /// </summary>
    internal sealed class RingBuffer<T>
    {
        private readonly T[] slots;

        public RingBuffer(int size)
        {
            slots = new T[size];
        }

        public T this[int index]
        {
            get => slots[Wrap(index)];
            set => slots[Wrap(index)] = value;
        }

        private int Wrap(int index)
        {
            int slot = index % slots.Length;
            return slot < 0 ? slot + slots.Length : slot;
        }
    }
}

namespace Zalvedor.Core.Math
{
    internal static class Sign
    {
        /// <summary>
        /// The value held to the range from min to max.
        /// </summary>
        internal static int GetPositive(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}

namespace Zalvedor.Cvc
{
    /// <summary>
    /// Opens a tile catalogue file.
    /// </summary>
    public static class Chunk
    {
        public static Tiles.Document Open(string path)
        {
            return new Tiles.Document(new Tiles.CatalogueReader(path));
        }
    }
}
