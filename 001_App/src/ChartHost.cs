// Stand-in for the chart library's host control (not in the tree): a plain WPF element that
// draws its layers with 015's MapRenderer and hands mouse input to the chart view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using App.Core;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
using Zalvedor.Draw;

namespace App
{
    /// <summary>
    /// The chart control of the chart view: draws its layers with 015's <see cref="MapRenderer"/>
    /// around <see cref="Centre"/> at <see cref="Scale"/>, then lets the view draw its overlay;
    /// zooms with the wheel, reports the items under a click or the mouse, and hands the mouse to a
    /// region provider while the selection rectangle is dragged.
    /// </summary>
    public sealed class ChartHost : FrameworkElement
    {
        /// <summary>Draws over the chart after its layers.</summary>
        public delegate void RenderCallback(DrawingContext drawingContext);

        public delegate void ItemsEventHandler(ChartItemsEventArgs e);

        public delegate void HoverEventHandler(ChartHoverEventArgs e);

        private const double MetresPerInch = 0.0254;
        private const double WheelZoomFactor = 2;
        private const int HitRadius = 4;

        private readonly MapRenderer _renderer = new MapRenderer();
        private ElementCollection _layers;
        private GeoPoint _centre;
        private double _scale;
        private IRegionProvider _regionProvider;

        public event RenderCallback RenderOverlay;

        public event ItemsEventHandler ItemsClicked;

        public event HoverEventHandler ItemsHovered;

        /// <summary>True until the layers are set.</summary>
        public bool IsLoading
        {
            get { return _layers == null; }
        }

        public GeoPoint Centre
        {
            get { return _centre; }
            set
            {
                _centre = value;
                Refresh();
            }
        }

        /// <summary>The scale denominator (1 : Scale).</summary>
        public double Scale
        {
            get { return _scale; }
            set
            {
                _scale = value;
                Refresh();
            }
        }

        /// <summary>The scale as a whole denominator.</summary>
        public int ZoomLevel
        {
            get { return (int)_scale; }
            set { Scale = value; }
        }

        /// <summary>The view of the next frame: centre, size, dpi and scale as they stand.</summary>
        public RenderOptions RenderOptions
        {
            get { return CreateRenderOptions(_scale); }
        }

        public void SetLayers(ElementCollection layers)
        {
            _layers = layers;
            Refresh();
        }

        public void Refresh()
        {
            if (Dispatcher.CheckAccess())
            {
                InvalidateVisual();
            }
            else
            {
                Dispatcher.BeginInvoke(new Action(InvalidateVisual));
            }
        }

        /// <summary>Centres on the area and zooms so that all of it shows.</summary>
        public void ShowArea(CylRect area)
        {
            if (area.IsEmpty || ActualWidth <= 0 || ActualHeight <= 0)
            {
                return;
            }
            _centre = area.Center.ToGeoPoint();
            // At one metre a pixel the area's corners give its size in metres.
            RenderOptions metre = CreateRenderOptions(0);
            metre.PixelDistance = Distance.Metre;
            PixelPointF first = metre.GeoToPixel(area.Min.ToGeoPoint());
            PixelPointF second = metre.GeoToPixel(area.Max.ToGeoPoint());
            double metresPerPixel = Math.Max(Math.Abs(second._x - first._x) / ActualWidth,
                                             Math.Abs(second._y - first._y) / ActualHeight);
            Scale = metresPerPixel * Dpi / MetresPerInch;
        }

        /// <summary>Wheel up zooms in, wheel down zooms out.</summary>
        public void NotifyMouseZoom(MouseWheelEventArgs e)
        {
            Scale = e.Delta > 0 ? _scale / WheelZoomFactor : _scale * WheelZoomFactor;
            e.Handled = true;
        }

        public void NotifyMouseClick(MouseButtonEventArgs e)
        {
            List<MarkerBase> items = FindItems(e.GetPosition(this));
            if (items.Any() && ItemsClicked != null)
            {
                ItemsClicked(new ChartItemsEventArgs(items));
            }
        }

        /// <summary>
        /// Hands the mouse to the provider until the button is released; then the provider is
        /// disposed, which ends its drag.
        /// </summary>
        public void ExecuteCommand(IRegionProvider regionProvider)
        {
            _regionProvider = regionProvider;
            CaptureMouse();
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (_regionProvider != null)
            {
                _regionProvider.OnPreviewMouseDown(e);
            }
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (_regionProvider != null)
            {
                _regionProvider.ComputeRegion(e.GetPosition(this), RenderOptions);
                Refresh();
            }
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);
            IRegionProvider provider = _regionProvider;
            if (provider == null)
            {
                return;
            }
            _regionProvider = null;
            provider.OnPreviewMouseUp(e);
            ReleaseMouseCapture();
            var disposable = provider as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_regionProvider != null || ItemsHovered == null)
            {
                return;
            }
            List<MarkerBase> items = FindItems(e.GetPosition(this));
            if (items.Any())
            {
                ItemsHovered(new ChartHoverEventArgs(items));
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (_layers != null && ActualWidth > 0 && ActualHeight > 0)
            {
                _renderer.DrawLayer(drawingContext, _layers, RenderOptions);
            }
            if (RenderOverlay != null)
            {
                RenderOverlay(drawingContext);
            }
        }

        private double Dpi
        {
            get { return VisualTreeHelper.GetDpi(this).PixelsPerInchX; }
        }

        private RenderOptions CreateRenderOptions(double scale)
        {
            var options = new RenderOptions(_layers == null ? Zalvedor.Draw.Transform.Mercator : _layers.Projection);
            int dpi = (int)Math.Round(Dpi);
            options.VPSizeDipInPixelPoint = new PixelSize((int)ActualWidth, (int)ActualHeight);
            options.SetDpi(dpi, DateTime.UtcNow);
            options.SetCenter(_centre, DateTime.UtcNow);
            options.PixelDistance = new Distance(scale * MetresPerInch / dpi);
            return options;
        }

        /// <summary>The items of the layers that answer a hit test around the point.</summary>
        private List<MarkerBase> FindItems(Point point)
        {
            var items = new List<MarkerBase>();
            if (_layers == null)
            {
                return items;
            }
            RenderOptions options = RenderOptions;
            GeoPoint topLeft = options.PixelToGeo(new PixelPointF((float)point.X - HitRadius, (float)point.Y - HitRadius));
            GeoPoint bottomRight = options.PixelToGeo(new PixelPointF((float)point.X + HitRadius, (float)point.Y + HitRadius));
            var region = new CylRect(new SPoint(topLeft), new SPoint(bottomRight));
            foreach (HitTestTarget layer in _layers)
            {
                if (layer == null || layer.HitTestMode == HitTestKind.None)
                {
                    continue;
                }
                EntryResult result = layer.TestHit(options, region);
                if (result != null && result.Entries != null)
                {
                    items.AddRange(result.Entries);
                }
            }
            return items;
        }
    }

    /// <summary>A chart item that a click or the mouse found; Source is the object it was drawn for.</summary>
    public sealed class ChartItem
    {
        public ChartItem(MarkerBase symbol)
        {
            Symbol = symbol;
        }

        public MarkerBase Symbol { get; private set; }

        public object Source
        {
            get { return Symbol.Feature; }
        }
    }

    public sealed class ChartItemsEventArgs : EventArgs
    {
        public ChartItemsEventArgs(IEnumerable<MarkerBase> items)
        {
            Items = items.Select(item => new ChartItem(item)).ToList();
        }

        public IReadOnlyList<ChartItem> Items { get; private set; }
    }

    public sealed class ChartHoverEventArgs : EventArgs
    {
        public ChartHoverEventArgs(IEnumerable<MarkerBase> items)
        {
            Items = items.Select(item => new ChartItem(item)).ToList();
        }

        public IReadOnlyList<ChartItem> Items { get; private set; }
    }

    /// <summary>The mouse handling of a drag on the chart (the selection rectangle's).</summary>
    public interface IRegionProvider
    {
        void ComputeRegion(Point point, RenderOptions options);

        void OnPreviewMouseDown(MouseButtonEventArgs e);

        void OnPreviewMouseUp(MouseButtonEventArgs e);
    }
}
