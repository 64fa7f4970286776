// Stand-in for the chart-cache library's layer base and drawing names (not in the tree): the
// layer answers 013's layer query, handing its glyphs and labels on as 013's draw items (a marker
// and a label, drawn in black), which 015's MapRenderer draws and the hit test finds.
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
using Zalvedor.Draw;

namespace App
{
    /// <summary>
    /// A chart layer whose symbols for a view are chosen by <see cref="SelectPorts"/>; the chart
    /// host asks it through 013's layer query with the frame's <see cref="RenderOptions"/>.
    /// </summary>
    public abstract class SimpleChartCache : MapLayer
    {
        /// <summary>The widest view, in degrees of longitude, the layer draws in (the whole world).</summary>
        protected const double MaxViewportSize = 360;

        /// <summary>View widths, in degrees of longitude, of the zoom steps 2 and 8.</summary>
        protected const double ZOOM_LEVEL0002 = 2;

        protected const double ZOOM_LEVEL0008 = 8;

        /// <summary>The symbol size (the port's largest display size).</summary>
        protected const double PORT_SYMBOL_SIZE = 10;

        /// <summary>Opacity of the halo behind a label.</summary>
        protected const double HALO_OPACITY = 0.5;

        protected SimpleChartCache(CD layer)
        {
        }

        public abstract EntryResult SelectPorts(RenderOptions options, CylRect boundary);

        /// <summary>Only a chart host's frame (a <see cref="RenderOptions"/>) has symbols.</summary>
        public override EntryResult Query(Projection projection, CylRect bounds)
        {
            var options = projection as RenderOptions;
            EntryResult symbols = options == null ? null : SelectPorts(options, bounds);
            return symbols == null ? null : new EntryResult(symbols.Entries.Select(ToDrawItem).ToList());
        }

        /// <summary>A glyph as a marker of half its font size, a label as a map label; the item's object stays its feature.</summary>
        private static MarkerBase ToDrawItem(MarkerBase item)
        {
            var glyph = item as CacheGlyph;
            var label = item as CacheLabel;
            MarkerBase drawn = glyph != null ? new PixelMarker(glyph.Point, glyph.Color, glyph.Font.FontSize / 2)
                : label != null ? new MapLabel(label.Text, label.Point, label.Color, label.Size) : item;
            drawn.Feature = item.Feature;
            return drawn;
        }
    }

    /// <summary>The layers and text sizes of the chart options.</summary>
    public enum CD
    {
        LayerPorts,
        TextMinSize,
        TextNormalSize,
        TextMaxSize
    }

    /// <summary>The chart's drawing options: text sizes by key, and the symbol list a layer fills.</summary>
    public sealed class ChartOptions
    {
        private static readonly ChartOptions s_instance = new ChartOptions();

        private readonly Dictionary<CD, double> _values = new Dictionary<CD, double>
        {
            { CD.TextMinSize, 8 },
            { CD.TextNormalSize, 10 },
            { CD.TextMaxSize, 12 }
        };

        public static ChartOptions Instance
        {
            get { return s_instance; }
        }

        public double this[CD key]
        {
            get
            {
                double value;
                return _values.TryGetValue(key, out value) ? value : 0;
            }
            set { _values[key] = value; }
        }

        /// <summary>A new, empty list for one view's symbols.</summary>
        public List<MarkerBase> GetCacheSymbolList()
        {
            return new List<MarkerBase>();
        }
    }

    /// <summary>The fonts of chart text and symbols.</summary>
    public static class PlotFonts
    {
        public static readonly PlotFontFamily Symbols = new PlotFontFamily(HorizontalAlign.Symbol);

        public static readonly TextFont Default = new TextFont();
    }

    public sealed class PlotFontFamily
    {
        private readonly HorizontalAlign _face;

        public PlotFontFamily(HorizontalAlign face)
        {
            _face = face;
        }

        public TextFont GetFont(double size)
        {
            return new TextFont(size, _face);
        }
    }

    public static class CacheColors
    {
        public static readonly MarkerCategory White = new MarkerCategory(255, 255, 255, 255);

        public static readonly MarkerCategory Black = new MarkerCategory(0, 0, 0, 255);
    }

    /// <summary>The halo drawn behind a label (colour, width and opacity), which 013's label does not draw.</summary>
    public sealed class CacheStyle
    {
        public CacheStyle(MarkerCategory haloColor, double haloWidth, double haloOpacity)
        {
        }
    }

    /// <summary>A symbol glyph at a pixel; Tag is the object it stands for.</summary>
    public sealed class CacheGlyph : MarkerBase
    {
        public CacheGlyph(PixelPointF point, TextFont font, double height)
            : base(CacheColors.Black)
        {
            Point = point;
            Font = font;
        }

        public PixelPointF Point { get; private set; }

        public TextFont Font { get; private set; }

        public object Tag
        {
            get { return Feature; }
            set { Feature = value; }
        }
    }

    /// <summary>A text label at a pixel.</summary>
    public sealed class CacheLabel : MarkerBase
    {
        public CacheLabel(string text, PixelPointF point, TextFont font, double size, CacheStyle style)
            : base(CacheColors.Black)
        {
            Text = text;
            Point = point;
            Size = size;
        }

        public string Text { get; private set; }

        public PixelPointF Point { get; private set; }

        public double Size { get; private set; }
    }
}
