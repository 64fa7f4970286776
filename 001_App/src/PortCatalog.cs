/*
 * Loads port names and positions from an XML dataset into a tree keyed on latitude when
 * constructed, then turns the ports inside a requested boundary into chart symbols. RefreshData
 * fills the tree through AddPortObject, which merges ports at nearly the same point into one entry
 * with a combined name. SelectPorts reads that tree on each call, adding one glyph per port and,
 * on wider viewports, a haloed name label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Lanbezo.App;

using Zalvedor.Core.Geo;

namespace App
{
  internal sealed class PortCatalog : SimpleChartCache
  {
    #region Constructor

    public PortCatalog()
      : base(CD.LayerPorts)
    {
      RefreshData();
    }

    #endregion


    #region Public methods

    public override ChartCacheViewport SelectPorts(RenderOptions options, CylRect boundary)
    {
      // Above this width there is no port layer at all, and callers receive null rather than an
      // empty viewport.
      if (options.ViewportWidth > MaxViewportSize) return null;

      IEnumerable<Port> ports = _allports.GetRange(ref boundary);
      List<CacheSymbol> symbols = ChartOptions.Instance.GetCacheSymbolList();

      double h = ChartOptions.Instance[CD.TextMinSize];

      // The second width test runs after the first, so when both thresholds are exceeded the
      // maximum text size wins.
      if (options.ViewportWidth > ZOOM_LEVEL0002)
      {
        h = ChartOptions.Instance[CD.TextNormalSize];
      }

      if (options.ViewportWidth > ZOOM_LEVEL0008)
      {
        h = ChartOptions.Instance[CD.TextMaxSize];
      }

      foreach (Port port in ports)
      {
        port.RenderOptions = options;

        CacheGlyph symbol = new CacheGlyph(port.PixelPoint, PlotFonts.Symbols.GetFont(PORT_SYMBOL_SIZE), h);
        symbol.Tag = port;
        symbols.Add(symbol);
      }

      // Labels are added in a second pass, so they follow every glyph in the symbol list.
      var isSmallViewport = options.ViewportWidth > ZOOM_LEVEL0002;
      foreach (Port port in ports)
      {
        if (isSmallViewport)
        {
          symbols.Add(new CacheLabel(port.Name, port.PixelPoint, PlotFonts.Default, ChartOptions.Instance[CD.TextMinSize], new CacheStyle(CacheColors.White, 5, HALO_OPACITY)));
        }
      }

      return new ChartCacheViewport(symbols);
    }
    #endregion

    #region Private methods

    // this populates the port list with
    // 1) Port Names
    // 2) Position coordinates
    private void RefreshData()
    {
      _allports = new AvlTree<Port>(list => list.GeoPoint.Latitude);
      XElement dataset = PortsXml.Load(PortsXml.PortsData);

      // A root element with any other name leaves the tree empty without an error.
      if (dataset.Name.LocalName == "PORT_INFORMATION")
      {
        // parse a new dataset and extract name and position
        foreach(XElement portInfo in dataset.Elements("PORT_INFORMATION"))
        {
          Port port = new Port();

          XElement nam = portInfo.Element("PORT_NAME");
          if (nam != null)
          {
            port.Name = nam.Value;
          }

          XElement lat = portInfo.Element("LATITUDE");
          XElement lon = portInfo.Element("LONGITUDE");

          if (lat != null && lon != null)
          {
            double north = Convert.ToDouble(lat.Value, System.Globalization.CultureInfo.InvariantCulture);
            double east = Convert.ToDouble(lon.Value, System.Globalization.CultureInfo.InvariantCulture);
            port.SetPosition(DegMinDX.ToRadians(north, east, AngleUnits.RAD));
          }

          if (String.IsNullOrEmpty(port.Name) == false)
          {
            GeoPoint p = port.GeoPoint;
            if (p.IsValid)
            {
              AddPortObject(port);
              continue;
            }
          }

          // An entry with an empty name or an invalid resulting point stops the whole load.
          throw new FormatException(LoadPortErrorText.Value);
        }
      }
    }

    private void AddPortObject(Port port)
    {
      CylRect bounds = port.Bounds;
      // A port found nearly equal to an existing one within 0.01 is merged. For example, "A"
      // followed by "B" at the same spot becomes one port named "A / B".
      Port known = _allports.GetRange(ref bounds).FirstOrDefault(p => p.GeoPoint.IsNearlyEqualTo(port.GeoPoint, 0.01));
      if (known != null)
      {
        known.Name = String.Concat(known.Name, " / ", port.Name);
      }
      else
      {
        _allports.Add(port);
      }
    }

    #endregion

    #region Private data

    private AvlTree<Port> _allports;

    #endregion
  }
}
