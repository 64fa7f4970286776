/*
 * Builds one list of styled map features by fetching tile data from a primary service address, and
 * from a secondary one when set, then wrapping what was read in colour and thickness taken from a
 * style. The constructors only store addresses, viewport and style. Init copies five inclusion
 * flags into a fresh viewport shared by both tile sources. Each Query refills the sources and
 * checks the same flags on the stored viewport to decide which feature groups to add. The nested
 * cache gives fixed method groups to the LINQ calls.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace Zalvedor.Draw.Cvc
{
  public sealed partial class TileFeatureLayer
      : FeatureProvider
  {
    /// <summary>
    /// Left null unless an address is given; the remaining TileSource fields and this one are only
    /// read in Query.
    /// </summary>
    private ServiceAddress myPrimaryAddress;
    /// <summary>
    /// Stays null when no secondary address or text is given, and Query then skips the secondary
    /// fetch.
    /// </summary>
    private ServiceAddress mySecondaryAddress;
    private Viewport myViewport;
    private MapStyle myStyle;

    internal TileSource primarySource
        = new TileSource();

    internal TileSource secondarySource
        = new TileSource();

    /// <summary>
    /// An empty secondaryAddressText leaves the layer with only a primary address.
    /// </summary>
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
    /// <summary>
    /// Passes an empty string to Init, so the secondary address given here is not replaced by Init.
    /// </summary>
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
      // A non-empty text replaces any secondary address already set; null or empty keeps it.
      if (!StringHelper.IsNullOrEmpty(secondaryAddressText))
      {
        mySecondaryAddress = Chunk.Open(secondaryAddressText);
      }
      myViewport = viewport;
      myStyle = style;
      // The copy starts from a new Viewport's defaults and takes over only the five flags below;
      // both sources get the same copy.
      var copy = new Viewport();
      LocalAreasFlagWriter.Set(copy, LocalAreasFlagReader.Get(viewport));
      HazardZonesFlagWriter.Set(copy, HazardZonesFlagReader.Get(viewport));
      OutlinesFlagWriter.Set(copy, OutlinesFlagReader.Get(viewport));
      AvalancheZonesFlagWriter.Set(copy, AvalancheZonesFlagReader.Get(viewport));
      NationalBordersFlagWriter.Set(copy, NationalBordersFlagReader.Get(viewport));
      InclusionSettingsWriter.Set(primarySource, copy);
      InclusionSettingsWriter.Set(secondarySource, copy);
    }

    /// <summary>
    /// The bounds argument is not read here; what is fetched is decided by the addresses, the
    /// context and the inclusion settings set in Init.
    /// </summary>
    public override FeatureSet Query(
        FetchContext context,
        CylRect bounds)
    {
      var fetcher = new Fetcher(myPrimaryAddress, FetchMode.Primary);
      // Each source is reset right before it is fetched into, on every query.
      primarySource.Reset();
      fetcher.Fetch(context, primarySource);
      if (mySecondaryAddress != null)
      {
        var secondaryFetcher = new Fetcher(mySecondaryAddress, FetchMode.Secondary);
        secondarySource.Reset();
        secondaryFetcher.Fetch(context, secondarySource);
      }
      // The order of the AddRange calls sets the order of features in the result: hazard-zone
      // areas, polygon areas, polygon outlines, local areas, local-area outlines, borders, then
      // avalanche-zone lines.
      var features = new List<Feature>();
      // Hazard zones are read only from the secondary source.
      if (HazardZonesFlagReader.Get(myViewport))
      {
        features.AddRange(
            secondarySource.HazardZones
                .SelectMany(DelegateCache.Default.ReadHazardZoneAreas)
                .Select(WrapInDepthShading));
      }
      // Polygon areas are added on every query, whatever the viewport flags.
      features.AddRange(
          primarySource.Polygons
              .Where(DelegateCache.Default.PolygonHasAreas)
              .SelectMany(DelegateCache.Default.ReadPolygonAreas)
              .Select(WrapInLand));
      if (OutlinesFlagReader.Get(myViewport))
      {
        features.AddRange(
            primarySource.Polygons
                .Where(DelegateCache.Default.PolygonHasOutlines)
                .SelectMany(DelegateCache.Default.ReadPolygonOutlines)
                .Select(WrapInLandOutline));
      }
      if (LocalAreasFlagReader.Get(myViewport))
      {
        foreach (var tile in primarySource.LocalAreas.Where(DelegateCache.Default.LocalAreaHasAreas))
        {
          // The foreach variable cannot be passed by ref, so the tile is copied into a local
          // first. AddRange enumerates the lambda at once, so it always sees this iteration's
          // tile.
          var current = tile;
          features.AddRange(
              AreasReader.Read(ref current).Select(item =>
              {
                // Every area of a tile gets its own ScaledItem but the same outline list, read
                // from that tile.
                var scaled = new ScaledItem(item, LakeColourReader.Get(myStyle));
                ItemOutlinesWriter.Set(scaled, OutlineListReader.Read(ref current));
                return scaled;
              }));
        }
        // Local-area outlines need both the outer flag and this one; either being false skips them.
        if (OutlinesFlagReader.Get(myViewport))
        {
          features.AddRange(
              primarySource.LocalAreas
                  .Where(DelegateCache.Default.LocalAreaHasOutlines)
                  .SelectMany(DelegateCache.Default.ReadLocalAreaOutlines)
                  .Select(WrapInLakeOutline));
        }
      }
      if (NationalBordersFlagReader.Get(myViewport))
      {
        features.AddRange(
            primarySource.NationalBorders
                .SelectMany(DelegateCache.Default.ReadBorderLines)
                .Select(WrapInBorder));
      }
      if (AvalancheZonesFlagReader.Get(myViewport))
      {
        features.AddRange(
            primarySource.AvalancheZones
                .SelectMany(DelegateCache.Default.ReadAvalancheZoneLines)
                .Select(WrapInRiver));
      }
      return new FeatureSet(features);
    }

    /// <summary>
    /// Like the wrappers below, it reads the style when the item is wrapped, during AddRange in
    /// Query.
    /// </summary>
    private ScaledItem WrapInDepthShading(Item item)
    {
      return new ScaledItem(item, DepthShadingColourReader.Get(myStyle));
    }

    private ScaledItem WrapInLand(Item item)
    {
      return new ScaledItem(item, LandColourReader.Get(myStyle));
    }

    private ScaledShape WrapInLandOutline(Shape shape)
    {
      return new ScaledShape(shape, LandOutlineColourReader.Get(myStyle), LandOutlineThicknessReader.Get(myStyle));
    }

    private ScaledShape WrapInLakeOutline(Shape shape)
    {
      return new ScaledShape(shape, LakeOutlineColourReader.Get(myStyle), LakeOutlineThicknessReader.Get(myStyle));
    }

    private ScaledShape WrapInBorder(Shape shape)
    {
      return new ScaledShape(shape, BorderColourReader.Get(myStyle), BorderThicknessReader.Get(myStyle));
    }

    private ScaledShape WrapInRiver(Shape shape)
    {
      return new ScaledShape(shape, RiverColourReader.Get(myStyle), RiverThicknessReader.Get(myStyle));
    }

    internal sealed partial class DelegateCache
    {
      /// <summary>
      /// Single shared instance whose methods Query uses as LINQ selectors and filters.
      /// </summary>
      public static readonly DelegateCache Default = new DelegateCache();

      /// <summary>
      /// This and ReadPolygonAreas make the same call. They differ only in which group Query uses
      /// them for.
      /// </summary>
      internal IEnumerable<Item> ReadHazardZoneAreas(TileSource.PolygonShape tile)
      {
        return AreasReader.Read(ref tile);
      }

      internal IEnumerable<Item> ReadPolygonAreas(TileSource.PolygonShape tile)
      {
        return AreasReader.Read(ref tile);
      }

      internal IEnumerable<Shape> ReadPolygonOutlines(TileSource.PolygonShape tile)
      {
        return OutlinesReader.Read(ref tile);
      }

      internal IEnumerable<Shape> ReadLocalAreaOutlines(TileSource.PolygonShape tile)
      {
        return OutlinesReader.Read(ref tile);
      }

      /// <summary>
      /// Used for both borders and avalanche-zone lines, which differ only in the wrapper Query
      /// applies.
      /// </summary>
      internal IEnumerable<Shape> ReadBorderLines(TileSource.LineShape marker)
      {
        return LinesReader.Read(ref marker);
      }

      internal IEnumerable<Shape> ReadAvalancheZoneLines(TileSource.LineShape marker)
      {
        return LinesReader.Read(ref marker);
      }
    }
  }
}
