/*
 * Represents one layer stored in a catalogue at a given position (ticks), and reads its header,
 * offset table, key and indexes lazily on first use. The header is read through a cursor opened at
 * that position. The offset table and bounds derived from it feed the cylinder tile index, which
 * answers area queries for tiles. Tiles are handed out through a cache of weak references, so
 * repeat requests reuse a tile that is still alive.
 */
using System;
using System.Collections.Generic;
using Zalvedor.Core.Geo;

namespace Tiles
{
  public sealed class MapLayer
  {
    private readonly CatalogueReader source;
    private readonly long ticks;
    private string key;
    private readonly Lazy<FileHeader> record;
    private readonly Lazy<CylinderTileIndex> tileIndex;
    private readonly Lazy<uint[]> offsets;
    private readonly Lazy<AffinePointIndex> collection;
    private readonly Lazy<TileIndex> query;
    /// <summary>
    /// Keyed by tile id, with weak references as values, so a tile no longer used elsewhere can be
    /// collected and is rebuilt on its next request.
    /// </summary>
    private Dictionary<int, WeakReference<TileGeoSource>> tiles;

    /// <summary>
    /// Lets a caller supply the key up front, so Key never has to read it from the data.
    /// </summary>
    internal MapLayer(CatalogueReader source, long ticks, long length, string key)
      : this(source, ticks)
    {
      this.key = key;
    }

    public MapLayer(CatalogueReader source, long ticks)
    {
      this.tiles = new Dictionary<int, WeakReference<TileGeoSource>>();
      this.source = source;
      this.ticks = ticks;
      // Nothing is read from the source during construction; each Lazy runs its factory the first
      // time its matching property is accessed.
      this.record = new Lazy<FileHeader>(() => source.OpenCursor(ticks).ReadHeader());
      this.tileIndex = new Lazy<CylinderTileIndex>(this.CreateTileIndex);
      this.offsets = new Lazy<uint[]>(this.LoadOffsets);
      this.collection = new Lazy<AffinePointIndex>(() => new AffinePointIndex(this));
      this.query = new Lazy<TileIndex>(() => new TileIndex(this));
    }

    internal CatalogueReader Source
    {
      get => this.source;
    }

    internal AffinePointIndex Collection
    {
      get => this.collection.Value;
    }

    internal PositionIndexBase<Edge> Query
    {
      get => this.query.Value;
    }

    private uint[] LoadOffsets()
    {
      int count = (int) this.Record.IndexOffset;
      MemoryReader data = this.Source.Data;
      long position = this.Ticks;
      FileHeader header = this.Record;
      return data.ReadUInt32Array(position + header.RecordCount, count);
    }

    private string LoadKey()
    {
      string value = this.Source.Data.ReadStringUInt32(this.Ticks + this.Record.Version);
      this.key = value;
      return value;
    }

    private CylinderTileIndex CreateTileIndex()
    {
      MapLayer layer = this;
      uint[] offsetTable = this.Offsets;
      FileHeader header = this.record.Value;
      return new CylinderTileIndex(layer, offsetTable, CylRectConverter.ToCylRect(header.MinCorner), this.GetBounds(ResourceBuffer.ReadInt32(72) != 0), this.GetBounds(ResourceBuffer.ReadInt32(76) != 0));
    }

    private uint[] Offsets
    {
      get => this.offsets.Value;
    }

    internal FileHeader Record
    {
      get => this.record.Value;
    }

    private CylinderTileIndex Index
    {
      get => this.tileIndex.Value;
    }

    public string Key
    {
      get
      {
        // A null key means it has not been loaded yet; LoadKey reads it once and stores it, so
        // later reads return the cached string.
        string value = this.key;
        if (value == null)
          value = this.LoadKey();
        return value;
      }
    }

    public long Ticks => this.ticks;

    public CylRect GetBounds(bool useAlternate)
    {
      Coordinate corner;
      if (!useAlternate)
      {
        FileHeader header = this.record.Value;
        corner = header.MaxCorner;
      }
      else
      {
        FileHeader header = this.record.Value;
        corner = header.MaxCorner;
      }
      return CylRectConverter.ToCylRect(corner);
    }

    public IEnumerable<TileGeoSource> GetTiles() => this.GetTiles(CoverageRect.Get());

    public IEnumerable<TileGeoSource> GetTiles(CylRect area) => this.Index.TraverseHits(area);

    public override string ToString()
    {
      return string.Format(PrefixedStringReader.ReadString(130), this.Key, (object) this.Ticks, (object) this.GetBounds(ResourceBuffer.ReadInt32(80) != 0));
    }

    internal TileGeoSource GetOrCreateTile(int id)
    {
      WeakReference<TileGeoSource> reference;
      TileGeoSource tile;
      // A missing entry and a collected target both fall through to creating a new tile, which
      // overwrites the stale entry.
      if (this.tiles.TryGetValue(id, out reference) && reference.TryGetTarget(out tile))
        return tile;
      tile = new TileGeoSource(this, (long) id);
      this.tiles[id] = new WeakReference<TileGeoSource>(tile);
      return tile;
    }
  }
}
