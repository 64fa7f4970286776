using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace Zalvedor.Draw.Cvc
{
  public sealed partial class TileFeatureLayer
      : FeatureProvider
  {
    private ServiceAddress myPrimaryAddress;
    private ServiceAddress mySecondaryAddress;
    private Viewport myViewport;
    private MapStyle myStyle;

    internal TileSource primarySource
        = new TileSource();

    internal TileSource secondarySource
        = new TileSource();

    public TileFeatureLayer(string address, string secondaryAddressText = "")
    {
      myPrimaryAddress = Chunk.Open(address);
      Init(
        new Viewport(),
        new MapStyle(),
        secondaryAddressText);
    }
    public TileFeatureLayer(
        string address,
        Viewport viewport,
        MapStyle style,
        string secondaryAddressText = "")
    {
      myPrimaryAddress = Chunk.Open(address);
      Init(
        viewport,
        style,
        secondaryAddressText);
    }
    public TileFeatureLayer(
        ServiceAddress address,
        Viewport viewport,
        MapStyle style,
        ServiceAddress secondaryAddress)
    {
      myPrimaryAddress = address;
      mySecondaryAddress = secondaryAddress;
      Init(
        viewport,
        style,
        "");
    }

    private void Init(
        Viewport viewport,
        MapStyle style,
        string secondaryAddressText)
    {
      // An empty or null text leaves any secondary address already assigned by the constructor in
      // place; the third constructor relies on this by passing an empty string.
      if (!StringHelper.IsNullOrEmpty(secondaryAddressText))
      {
        mySecondaryAddress = Chunk.Open(secondaryAddressText);
      }
      myViewport = viewport;
      myStyle = style;
      // The copy, not the caller's viewport, is what both sources receive, so later changes to the
      // passed viewport do not reach them; each flag is read from the original once, here.
      var copy = new Viewport();
      LocalAreasFlagWriter.Set(copy, LocalAreasFlagReader.Get(viewport));
      HazardZonesFlagWriter.Set(copy, HazardZonesFlagReader.Get(viewport));
      OutlinesFlagWriter.Set(copy, OutlinesFlagReader.Get(viewport));
      AvalancheZonesFlagWriter.Set(copy, AvalancheZonesFlagReader.Get(viewport));
      NationalBordersFlagWriter.Set(copy, NationalBordersFlagReader.Get(viewport));
      // Both sources get the same copy, including the secondary one even when no secondary address
      // is set.
      InclusionSettingsWriter.Set(primarySource, copy);
      InclusionSettingsWriter.Set(secondarySource, copy);
    }

    public override FeatureSet Query(
        FetchContext context,
        CylRect bounds)
    {
      var fetcher = new Fetcher(myPrimaryAddress, FetchMode.Primary);
      // Each source is reset just before its fetch, so items from an earlier call never mix with
      // this call's results.
      primarySource.Reset();
      fetcher.Fetch(context, primarySource);
      // Without a secondary address the secondary source is never reset or fetched, so it keeps
      // whatever it held before, and the block at line 94 still reads its tiles.
      if (mySecondaryAddress != null)
      {
        var secondaryFetcher = new Fetcher(mySecondaryAddress, FetchMode.Secondary);
        secondarySource.Reset();
        secondaryFetcher.Fetch(context, secondarySource);
      }
      // The order of the AddRange calls sets the order of features in the result: secondary items,
      // primary items, shapes, scaled items, labels, markers, then glyphs.
      var features = new List<Feature>();
      if (HazardZonesFlagReader.Get(myViewport))
      {
        features.AddRange(
            secondarySource.HazardZones
                .SelectMany(DelegateCache.Default.ReadItems)
                .Select(WrapItem));
      }
      features.AddRange(
          primarySource.Polygons
              .Where(DelegateCache.Default.HasItems)
              .SelectMany(DelegateCache.Default.ReadTileItems)
              .Select(WrapZoomItem));
      if (OutlinesFlagReader.Get(myViewport))
      {
        features.AddRange(
            primarySource.Polygons
                .Where(DelegateCache.Default.IsReady)
                .SelectMany(DelegateCache.Default.ReadTileShapes)
                .Select(WrapShape));
      }
      if (LocalAreasFlagReader.Get(myViewport))
      {
        foreach (var tile in primarySource.LocalAreas.Where(DelegateCache.Default.HasMarkers))
        {
          // The tile is copied into a local because the lambda below passes it by reference, and a
          // foreach variable cannot be passed by ref.
          var current = tile;
          features.AddRange(
              AreasReader.Read(ref current).Select(item =>
              {
                var scaled = new ScaledItem(item, LakeColourReader.Get(myStyle));
                // The list read here comes from the same tile for every item, so each scaled item
                // of one tile gets the same list.
                ItemOutlinesWriter.Set(scaled, OutlineListReader.Read(ref current));
                return scaled;
              }));
        }
        // Label shapes need both the outer flag and this one; either being false skips them.
        if (OutlinesFlagReader.Get(myViewport))
        {
          features.AddRange(
              primarySource.LocalAreas
                  .Where(DelegateCache.Default.IsLabeled)
                  .SelectMany(DelegateCache.Default.ReadLabelShapes)
                  .Select(WrapLabel));
        }
      }
      if (NationalBordersFlagReader.Get(myViewport))
      {
        features.AddRange(
            primarySource.NationalBorders
                .SelectMany(DelegateCache.Default.ReadMarkerShapes)
                .Select(WrapMarker));
      }
      if (AvalancheZonesFlagReader.Get(myViewport))
      {
        features.AddRange(
            primarySource.AvalancheZones
                .SelectMany(DelegateCache.Default.ReadMarkerGlyphs)
                .Select(WrapGlyph));
      }
      return new FeatureSet(features);
    }

    private ScaledItem WrapItem(Item item)
    {
      return new ScaledItem(item, DepthShadingColourReader.Get(myStyle));
    }

    private ScaledItem WrapZoomItem(Item item)
    {
      return new ScaledItem(item, LandColourReader.Get(myStyle));
    }

    private ScaledShape WrapShape(Shape shape)
    {
      return new ScaledShape(shape, LandOutlineColourReader.Get(myStyle), LandOutlineThicknessReader.Get(myStyle));
    }

    private ScaledShape WrapLabel(Shape shape)
    {
      return new ScaledShape(shape, LakeOutlineColourReader.Get(myStyle), LakeOutlineThicknessReader.Get(myStyle));
    }

    private ScaledShape WrapMarker(Shape shape)
    {
      return new ScaledShape(shape, BorderColourReader.Get(myStyle), BorderThicknessReader.Get(myStyle));
    }

    private ScaledShape WrapGlyph(Shape shape)
    {
      return new ScaledShape(shape, RiverColourReader.Get(myStyle), RiverThicknessReader.Get(myStyle));
    }

    internal sealed partial class DelegateCache
    {
      public static readonly DelegateCache Default = new DelegateCache();

      internal IEnumerable<Item> ReadItems(TileSource.PolygonShape tile)
      {
        return AreasReader.Read(ref tile);
      }

      internal IEnumerable<Item> ReadTileItems(TileSource.PolygonShape tile)
      {
        return AreasReader.Read(ref tile);
      }

      internal IEnumerable<Shape> ReadTileShapes(TileSource.PolygonShape tile)
      {
        return OutlinesReader.Read(ref tile);
      }

      internal IEnumerable<Shape> ReadLabelShapes(TileSource.PolygonShape tile)
      {
        return OutlinesReader.Read(ref tile);
      }

      internal IEnumerable<Shape> ReadMarkerShapes(TileSource.LineShape marker)
      {
        return LinesReader.Read(ref marker);
      }

      internal IEnumerable<Shape> ReadMarkerGlyphs(TileSource.LineShape marker)
      {
        return LinesReader.Read(ref marker);
      }
    }
  }
}
