using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace Zalvedor.Draw.Cvc
{
  /// <summary>
  /// Which source a fetch fills.
  /// </summary>
  internal enum FetchMode
  {
    Primary = 0,
    Secondary = 1
  }

  /// <summary>
  /// Reads the tiles of a catalogue that lie in the view into a tile source.
  /// </summary>
  internal sealed class Fetcher
  {
    private readonly ServiceAddress address;
    private readonly FetchMode mode;

    public Fetcher(ServiceAddress address, FetchMode mode)
    {
      this.address = address;
      this.mode = mode;
    }

    public void Fetch(FetchContext context, TileSource source)
    {
      CylRect bounds = context.Bounds;
      var selector = new Tiles.FeatureSelector<SPoint>(bounds, bounds, point => point);
      foreach (Tiles.CellDirectory directory in address.Layers)
      {
        foreach (Tiles.MapLayer layer in directory.GetCells(bounds))
        {
          source.Query(selector, layer, layer.GetTiles(bounds).Select(tile => tile.AsPointSource()));
        }
      }
    }
  }

  /// <summary>
  /// A filled area of a tile with its fill colour, and the outlines of the same tile.
  /// </summary>
  public sealed class ScaledItem : Feature
  {
    public ScaledItem(Item item, Colour colour) : base(colour)
    {
      Item = item;
    }

    public Item Item { get; }

    public List<Shape> Outlines { get; set; }
  }

  /// <summary>
  /// A line of a tile with its colour and thickness.
  /// </summary>
  public sealed class ScaledShape : Feature
  {
    public ScaledShape(Shape shape, Colour colour, double thickness) : base(colour)
    {
      Shape = shape;
      Thickness = thickness;
    }

    public Shape Shape { get; }

    public double Thickness { get; }
  }

  public sealed partial class TileFeatureLayer
  {
    internal sealed partial class DelegateCache
    {
      internal bool PolygonHasAreas(TileSource.PolygonShape tile)
      {
        return tile.Areas != null;
      }

      internal bool PolygonHasOutlines(TileSource.PolygonShape tile)
      {
        return tile.Outlines != null;
      }

      internal bool LocalAreaHasAreas(TileSource.PolygonShape tile)
      {
        return tile.Areas != null;
      }

      internal bool LocalAreaHasOutlines(TileSource.PolygonShape tile)
      {
        return tile.Outlines != null;
      }
    }
  }
}
