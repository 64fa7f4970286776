/*
 * Keeps the chart view's bindable state and its drawing logic. It builds a spatial index of
 * catalogue overlays from the sync service's reconciliation data, and it draws the overlays that
 * fall inside the visible rectangle, then the active feature. It also projects the ownship
 * position and track into pixel geometry that the view binds to. Prism events subscribed in the
 * constructor drive the updates: spinner messages can rebuild the catalogue and status, received
 * records add parts to known overlays and throttle refreshes, redraw requests refresh the host,
 * and import status toggles drag anchors. _catalogueIndex and _catalogueData are replaced
 * together, so each overlay key maps to the same object that is placed in the index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Geometry;

namespace App
{
    /// <summary>
    /// The Model that connects to and displays chart data
    /// </summary>
    public sealed class NavigationViewModel : BindableBase
    {
        /// <summary>The instance the main window made; Instance is the name the route planner uses.</summary>
        public static NavigationViewModel Current { get; set; }

        /// <summary>
        /// Alias that returns whatever Current holds at call time, so it is null until Current is
        /// assigned.
        /// </summary>
        public static NavigationViewModel Instance => Current;

        /// <summary>
        /// Handlers are kept in fields so the delegates live as long as this object. Prism
        /// subscriptions hold delegates weakly by default, so a delegate referenced only by a local
        /// could be collected and stop receiving events.
        /// </summary>
        private Action<SpinnerMessage> _onSpinner;
        private Action<RecordReceivedMessage> _onRecordReceived;
        private Action<RedrawRequestMessage> _onRedrawRequested;
        private Action<ImportStatusPayload> _onImportStatus;
        /// <summary>
        /// Supplies the render options (view rectangle, projection, detail level), the Scale used
        /// in overlay visibility tests, and Refresh.
        /// </summary>
        private ChartHost _chartHost;
        /// <summary>
        /// Counts received records, in steps read from embedded data, toward the next throttled
        /// refresh in UpdateRecord.
        /// </summary>
        private int _wakeTimer;
        private ResourceDictionary _uIResources;
        private IEnumerable<Region> _dragAnchors;
        private bool _showDragAnchors;
        /// <summary>
        /// The index answers rectangle queries for BuildTrackPaths, while _catalogueData maps entry
        /// keys to the same overlay objects so UpdateRecord can find them by key.
        /// </summary>
        private SpatialIndex<GeoOverlay> _catalogueIndex;
        private Dictionary<string, GeoOverlay> _catalogueData;
        private bool _haveShipPosition;
        private double _positionX;
        private double _positionY;
        private Point _startOfGradient;
        private Point _endOfGradient;
        private System.Windows.Media.Geometry _recentTrackGeometry;
        private System.Windows.Media.Geometry _trackTailGeometry;
        private string _downloadSize;
        private bool _showDownloadSize;
        private bool _catalogueIsStale;
        private Brush _catalogueButtonBrush;
        private string _catalogueStatus;

        /// <summary>
        /// Initializes an object of the <see cref="NavigationViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">An <see cref="IEventAggregator"/> instance.</param>
        /// <param name="chartHost">The <see cref="ChartHost"/> that will be used to host the
        /// drawn chart.</param>
        /// <param name="viewport">The <see cref="Canvas"/> that will be used to host any drawn chart.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="eventAggregator"/> is 
        /// <see langword="null"/>.</exception>
        public NavigationViewModel(IEventAggregator eventAggregator, ChartHost chartHost,
                              Canvas viewport)
        {
            // Both catalogue maps start empty, so BuildTrackPaths and UpdateRecord work before the
            // first rebuild.
            _uIResources = ThemeResources.Theme;
            _catalogueIndex = new SpatialIndex<GeoOverlay>(new SpatialIndexOptions());
            _catalogueData = new Dictionary<string, GeoOverlay>();
            
            if (eventAggregator  == null)
                throw new ArgumentNullException(nameof(eventAggregator));
            // Only in design mode are the position and status properties filled from embedded data
            // and the string table; at run time they keep their defaults until Draw or a spinner
            // event sets them.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                HaveShipPosition = EmbeddedDataReader.ReadInt32(2360) != 0;
                PositionX = EmbeddedDataReader.ReadDouble(2364);
                PositionY = EmbeddedDataReader.ReadDouble(2372);
                CatalogueStatus = StringTable.ReadString(7722);
            }

            #region "Event subscription"

            _onSpinner = OnSpinner;

            _onRecordReceived = OnRecordReceived;

            _onRedrawRequested = OnRedrawRequested;

            _onImportStatus = OnImportStatus;

            // The initial anchor visibility comes from embedded data; OnImportStatus changes it
            // later.
            ShowDragAnchors = EmbeddedDataReader.ReadInt32(2380) != 0;

            // PublisherThread runs the handler on whichever thread publishes the event, so these
            // handlers can run off the UI thread.
            SubscriptionToken spinnerSubscriptionToken = eventAggregator.GetEvent<SpinnerEvent>().
                        Subscribe(_onSpinner, ThreadOption.PublisherThread);

            // Record updates are dispatched to the UI thread, so UpdateRecord's counter and the
            // overlay parts are changed on the same thread that runs Draw.
            eventAggregator.GetEvent<RecordReceivedEvent>().
                        Subscribe(_onRecordReceived, ThreadOption.UIThread);

            SubscriptionToken redrawSubscriptionToken = eventAggregator.GetEvent<RedrawRequestEvent>().
                        Subscribe(_onRedrawRequested, ThreadOption.PublisherThread);

            SubscriptionToken importStatusSubscriptionToken = eventAggregator.GetEvent<ImportStatusEvent>().
                        Subscribe(_onImportStatus, ThreadOption.PublisherThread);

            #endregion
            _chartHost = chartHost;
        }

        /// <summary>
        /// Markers drawn over the chart.
        /// </summary>
        public IEnumerable<Region> DragAnchors
        {
	        get 
	        { 
		        return _dragAnchors;
	        }
	        set 
	        {
                // SetProperty raises PropertyChanged only when the new value differs from the
                // stored one under the default equality comparer.
                SetProperty(ref _dragAnchors, value);
	        }
        }

        /// <summary>
        /// Whether the drag anchors should show
        /// </summary>
        public bool ShowDragAnchors
        {
	        get 
	        { 
		        return _showDragAnchors;
	        }
	        set 
	        {
                SetProperty(ref _showDragAnchors, value);
	        }
        }

        /// <summary>
        /// Draws the chart into the viewport.
        /// </summary>
        /// <param name="drawingContext">The drawing context.</param>
        internal void Draw(DrawingContext drawingContext)
        {
            // Position properties are refreshed before anything is painted, so the bound ownship
            // marker and track match this frame's projection.
            UpdateCurrentLocation(_chartHost.RenderOptions);
            DrawCurrentLocation(_chartHost.RenderOptions);

            // Each OverlayView is one ring of one overlay. Overlays arrive in descending Mode
            // order, so higher modes are painted first and lower modes end up on top.
            foreach (OverlayView overlayView in BuildTrackPaths())
            {
                List<Point> points = overlayView.Points;
                // Empty rings are skipped because BeginFigure needs a start point.
                if (points.Any())
                {
                    var streamGeometry = new StreamGeometry();
                    Pen pen;
                    // The isFilled/isClosed and isStroked/isSmoothJoin flags are read from
                    // embedded data. PolyLineTo receives the full list, so the first point is
                    // repeated right after the start.
                    using (StreamGeometryContext sgContext = streamGeometry.Open())
                    {
                        sgContext.BeginFigure(points[0], EmbeddedDataReader.ReadInt32(2104) != 0,
                                              EmbeddedDataReader.ReadInt32(2108) != 0);
                        sgContext.PolyLineTo(points, EmbeddedDataReader.ReadInt32(2112) != 0,
                                             EmbeddedDataReader.ReadInt32(2116) != 0);
                    }
                    // Freezing makes the geometry and pen read-only for rendering; a pen whose
                    // brush cannot be frozen reports CanFreeze as false.
                    FreezeIfPossible(streamGeometry);
                    pen = new Pen(overlayView.StrokeBrush, EmbeddedDataReader.ReadDouble(2120));
                    FreezeIfPossible(pen);
                    drawingContext.DrawGeometry(overlayView.FillBrush, pen, streamGeometry);
                }
            }

            // The active feature is drawn last, on top of the overlays, and its markers are
            // published through DragAnchors.
            Feature feature = AppInfo.ActiveFeature;
            PixelPathRenderer.Render(feature, _chartHost.RenderOptions, drawingContext);
            DragAnchors = PixelPathRenderer.CreateMarkers(feature, _chartHost.RenderOptions);
        }

        /// <summary>
        /// Freeze throws on an object that cannot be frozen, so CanFreeze is checked first.
        /// </summary>
        private static void FreezeIfPossible(Freezable freezable)
        {
            if (freezable.CanFreeze)
            {
                freezable.Freeze();
            }
        }

        /// <summary>
        /// Builds the views of the catalogue overlays that lie in the visible area.
        /// </summary>
        public IEnumerable<OverlayView> BuildTrackPaths()
        {
            // The highlight shape's kind is read once and passed to every visibility test.
            ShapeKind kind = AppInfo.ActiveFeature.HighlightBrush.Kind;
            CylRect visibleArea = _chartHost.RenderOptions.ViewRect;

            // The spatial query narrows the set to overlays near the view rectangle before the
            // scale and mode filter runs.
            IEnumerable<GeoOverlay> visibleOverlays = _catalogueIndex.Query(ref visibleArea).Where(
                            (c) => IsOverlayVisible(c, kind));

            // The result is lazy. SelectMany pairs each overlay with each of its rings, and
            // GetExtremities, which can rebuild areas, runs again every time the sequence is
            // enumerated.
            return visibleOverlays.OrderByDescending((c) => c.Mode).SelectMany(
                            (c) => GetExtremities(c.FlattenedAreas),
                            (c, points) => new OverlayView(c, points));
        }

        /// <summary>
        /// An overlay reaches the kind test only when Precision &gt; Scale and either Winding &lt;=
        /// Scale or Mode is None. For example, Scale 50000, Precision 90000 and Winding 20000 reach
        /// it. Every other case returns an embedded value, and with no highlight shape the result
        /// compares whether Mode equals one embedded value with another embedded value.
        /// </summary>
        private bool IsOverlayVisible(GeoOverlay overlay, ShapeKind kind)
        {
            if (overlay.Precision > _chartHost.Scale)
            {
                if (overlay.Winding <= _chartHost.Scale || overlay.Mode == GeoOverlay.OverlayMode.None)
                {
                    if (kind == ShapeKind.None)
                    {
                        return ((int)overlay.Mode == EmbeddedDataReader.ReadInt32(5260) ? 1 : 0) ==
                               EmbeddedDataReader.ReadInt32(5264);
                    }
                    return EmbeddedDataReader.ReadInt32(5272) != 0;
                }
            }
            return EmbeddedDataReader.ReadInt32(5276) != 0;
        }

        /// <summary>
        /// Returns one point list per ring across all areas. An area flattened at a different
        /// detail level is re-flattened from its source with the current projection and stamped
        /// with the current level, so later calls at that level reuse it.
        /// </summary>
        private List<List<Point>> GetExtremities(IEnumerable<FlattenedArea> areas)
        {
            var extremities = new List<List<Point>>();
            int currentDetailLevel = _chartHost.RenderOptions.DetailLevel;
            foreach(var area in areas)
            {
                if(currentDetailLevel != area.DetailLevel)
                {
                    area.Rebuild(area.Source.Flatten(_chartHost.RenderOptions.Projection));
                    area.DetailLevel = currentDetailLevel;
                }
                // Pixel rings are looked up from the render options by the area's part, not taken
                // from the area itself.
                PixelPartData data = _chartHost.RenderOptions.GetPixelPart(area.Part);
                foreach(IList<PixelPoint> pixelPoints in data.Rings)
                {
                     // Each ring becomes its own list, so a part with several rings yields several
                     // entries.
                     extremities.Add(pixelPoints.Select(
                            (p) => new Point(p._x, p._y)).ToList());
                }
            }
            return extremities;
        }

        /// <summary>
        /// Rebuilds both maps from scratch, adding overlay definitions first, then charts, then
        /// supplements. The first entry for a key wins, so a chart whose key already came from an
        /// overlay definition is ignored.
        /// </summary>
        private void UpdateCatalogueInformation()
        {
            _catalogueIndex = new SpatialIndex<GeoOverlay>(new SpatialIndexOptions());
            _catalogueData = new Dictionary<string, GeoOverlay>();

            foreach(OverlayDefinition definition in UcsService.Reconciliation.Overlays)
            {
                if(!_catalogueData.ContainsKey(definition.Key))
                {
                    // Overlay definitions supply their own outline plus the parts of all their
                    // records.
                    var overlay = new GeoOverlay(definition.Outline,
                                                 definition.Records.Select((c) => c.Part).ToList());
                    _catalogueIndex.Add(overlay);
                    _catalogueData.Add(definition.Key, overlay);
                }
            }

            foreach (CatalogueEntry entry in UcsService.Reconciliation.Charts)
            {
                if(!_catalogueData.ContainsKey(entry.Key))
                {
                    // Charts are built from the catalogue entry itself, with a flag read from
                    // embedded data.
                    var overlay = new GeoOverlay(entry, EmbeddedDataReader.ReadInt32(2128) != 0);
                    _catalogueIndex.Add(overlay);
                    _catalogueData.Add(entry.Key, overlay);
                }
            }

            foreach (CatalogueEntry entry in UcsService.Reconciliation.Supplements)
            {
                if(!_catalogueData.ContainsKey(entry.Key))
                {
                    // Among supplements, only entries whose descriptor kind is Overlay are
                    // indexed; other kinds are skipped.
                    if(entry.Descriptor.Kind == EntryKind.Overlay)
                    {
                        var overlay = new GeoOverlay(entry, EmbeddedDataReader.ReadInt32(2132) != 0);
                        _catalogueIndex.Add(overlay);
                        _catalogueData.Add(entry.Key, overlay);
                    }
                }
            }

            // The chart is refreshed once, after the whole rebuild rather than per entry.
            _chartHost.Refresh();
        }

        /// <summary>
        /// Adds the record's part to its overlay when the key is known. Records with unknown keys
        /// are dropped, but they still count toward the refresh throttle.
        /// </summary>
        private void UpdateRecord(Record record)
        {
            string key = record.Entry.Key;
            if(_catalogueData.ContainsKey(key))
            {
                _catalogueData[key].AddPart(record.Part);
            }

            // The counter grows by an embedded step per record. Once it exceeds
            // AppSettings.DefaultPageSize it is reset to an embedded value and the chart
            // refreshes. For example, with a step of 1, a page size of 100 and a reset of 0, every
            // 101st record triggers a redraw.
            _wakeTimer = _wakeTimer + EmbeddedDataReader.ReadInt32(2136);
            if(_wakeTimer > AppSettings.DefaultPageSize)
            {
                _wakeTimer = EmbeddedDataReader.ReadInt32(2140);
                _chartHost.Refresh();
            }
        }

        /// <summary>
        /// The catalogue is stale when the last synchronisation plus an embedded number of days
        /// lies before the current UTC time; that flag picks the button brush from the theme
        /// resources.
        /// </summary>
        private void UpdateCatalogueState()
        {
            DateTime lastSynchronised = UcsService.LastSynchronised;
            CatalogueIsStale = lastSynchronised.AddDays(EmbeddedDataReader.ReadDouble(2144)) < DateTime.UtcNow;

            object brush;
            if(!CatalogueIsStale)
            {
                brush = _uIResources[StringTable.ReadString(7279)];
            }
            else
            {
                brush = _uIResources[StringTable.ReadString(7310)];
            }
            // A missing key yields null and therefore a null brush, while a resource that is not a
            // Brush makes this cast throw.
            CatalogueButtonBrush = (Brush)brush;

            // Offline takes precedence over staleness when choosing the text.
            DownloadSize = !UcsService.IsConnected ? Strings.CatalogueOffline :
                           CatalogueIsStale ? Strings.CatalogueOutOfDate : Strings.CatalogueUpToDate;
        }

        /// <summary>
        /// Status becomes empty when there is no reconciliation or when there are no progress items
        /// for the session region.
        /// </summary>
        private void SetCatalogueStatus()
        {
            ReconciliationSet reconciliation = UcsService.Reconciliation;
            if(reconciliation == null)
            {
                CatalogueStatus = string.Empty;
                return;
            }
            ItemFilter progress = reconciliation.GetProgress(AppInfo.Session.Region,
                                                             EmbeddedDataReader.ReadInt32(2152) != 0);
            if(!progress.Any())
            {
                CatalogueStatus = string.Empty;
                return;
            }
            // The average progress is divided by one embedded value. If the result exceeds a
            // second embedded value, it is divided again by a third and the suffix switches from
            // percent to thousands.
            double value = progress.AverageProgress;
            string suffix = Strings.PercentSuffix;
            double percentage = value / EmbeddedDataReader.ReadDouble(2156);
            if(percentage > EmbeddedDataReader.ReadDouble(2164))
            {
                percentage /= EmbeddedDataReader.ReadDouble(2172);
                suffix = Strings.ThousandSuffix;
            }
            // A non-None highlight shape prefixes the out-of-date text to the formatted value.
            var status = AppInfo.ActiveFeature.HighlightBrush.Kind != ShapeKind.None ? Strings.OutOfDate : string.Empty;
            CatalogueStatus = string.Format(CultureInfo.CurrentCulture, status + StringTable.ReadString(7335),
                                            percentage, suffix);
        }

        /// <summary>
        /// Gets a value indicating whether [have ship position].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [have ship position]; otherwise, <c>false</c>.
        /// </value>
        public Boolean HaveShipPosition
        {
            get
            {
                return _haveShipPosition;
            }
            set
            {
                SetProperty(ref _haveShipPosition, value);
            }
        }

        /// <summary>
        /// Gets the position x.
        /// </summary>
        /// <value>
        /// The position x.
        /// </value>
        public double PositionX
        {
            get
            {
                return _positionX;
            }
            set
            {
                SetProperty(ref _positionX, value);
            }
        }

        /// <summary>
        /// Gets the position y.
        /// </summary>
        /// <value>
        /// The position y.
        /// </value>
        public double PositionY
        {
            get
            {
                return _positionY;
            }
            set
            {
                SetProperty(ref _positionY, value);
            }
        }

        /// <summary>
        /// Both an invalid position and a position the projection cannot map clear
        /// HaveShipPosition, leaving PositionX and PositionY at their last values.
        /// </summary>
        private void UpdateCurrentLocation(RenderOptions renderOptions)
        {
            GeoPoint position = AppInfo.Ownship.Position;
            PixelPointF pixelPoint = default(PixelPointF);
            if(position.IsValid)
            {
                if(((IGeoProjection)renderOptions).TryGeoToPixel(ref pixelPoint, ref position))
                {
                    PositionX = pixelPoint._x;
                    PositionY = pixelPoint._y;
                    HaveShipPosition = true;
                    return;
                }
            }
            HaveShipPosition = false;
        }

        /// <summary>
        /// With N track points this forms N-1 consecutive segments. All but the last go into
        /// RecentTrackGeometry, and the last goes alone into TrackTailGeometry, whose endpoints
        /// also set the gradient. For example, 5 points give 4 segments: 3 recent and 1 tail.
        /// </summary>
        private void DrawCurrentLocation(RenderOptions renderOptions)
        {
            IReadOnlyList<TrackPoint> trackPoints = AppInfo.Ownship.Track;
            // Fewer than two points form no segment, so both geometries become empty groups and
            // the gradient points keep their previous values.
            if(trackPoints.Count < 2)
            {
                RecentTrackGeometry = new GeometryGroup();
                TrackTailGeometry = new GeometryGroup();
                return;
            }
            IEnumerable<TrackPoint> nextTrackPoints = trackPoints.Skip(1);
            
            var recentgeometries = trackPoints.Zip(nextTrackPoints, (point1, point2)
                                  => new AnchorSegment(point1.Position, point2.Position)).ToList();
            // With exactly two points there is one segment, so the recent geometry is empty and
            // only the tail is drawn.
            var recentdrawableLines = recentgeometries.Take(recentgeometries.Count - 1);

            var recentGeometry = GetGeometryGroup(renderOptions, recentdrawableLines);
            RecentTrackGeometry = recentGeometry;

            List<AnchorSegment> tailSegments = new List<AnchorSegment>();
            tailSegments.Add(recentgeometries.Last());

            GeometryGroup groupedGeometry = GetGeometryGroup(renderOptions, tailSegments);

            TrackTailGeometry = groupedGeometry;
            PixelPointF pixelPointFirst = default(PixelPointF);
            PixelPointF pixelPoint = default(PixelPointF);
            // The gradient runs from the tail segment's start to its end, in pixel coordinates.
            GeoPoint firstPoint = tailSegments.First().Start;
            bool convertedFirst = ((IGeoProjection)renderOptions).TryGeoToPixel(ref pixelPointFirst, 
                                                                               ref firstPoint);
            StartOfGradient = new Point(pixelPointFirst._x, pixelPointFirst._y);

            firstPoint = tailSegments.First().End;
            bool converted = ((IGeoProjection)renderOptions).TryGeoToPixel(ref pixelPoint,
                                                                          ref firstPoint);
            EndOfGradient = new Point(pixelPoint._x, pixelPoint._y);
        }

        /// <summary>
        /// All projected polylines go into one PathGeometry wrapped in a GeometryGroup. Segments
        /// the projection rejects are skipped, so an input where every segment is rejected yields a
        /// group holding one empty path.
        /// </summary>
        private GeometryGroup GetGeometryGroup(RenderOptions renderOptions, IEnumerable<AnchorSegment> recentgeometries)
        {
            PathGeometry pathGeometry = new PathGeometry();
            GeometryGroup geometry = new GeometryGroup();
            foreach(AnchorSegment geometryPoints in recentgeometries)
            {
                PrecisePartData pixelGeoLine;
                // A projected segment can carry several polylines, and each one becomes its own
                // figure.
                if(renderOptions.TryProjectSegment(out pixelGeoLine, geometryPoints))
                {
                    foreach (var list in pixelGeoLine.Polylines)
                    {
                        PathFigure pathFigure = GetPathFigure(list);

                        pathGeometry.Figures.Add(pathFigure);         
                    }
                }
            }
            geometry.Children.Add(pathGeometry);
            return geometry;
        }

        /// <summary>
        /// Converts the points to WPF points and builds a figure that starts at the first point,
        /// with a stroked LineSegment to each later point. The figure is marked closed, and First
        /// throws on an empty list.
        /// </summary>
        private static PathFigure GetPathFigure(IList<PixelPointF> pixelPoints)
        {
            int count = pixelPoints.Count;
            var points = new List<Point>(count);

            for(int index = 0; index < count; index = index + 1)
            {
                var point = pixelPoints[index];
                points.Add(
                    new Point(point._x, point._y));
            }
            var pathFigureseg = points.Skip(1).Select((p) => new LineSegment(p, true));
            var pathFigure = new PathFigure(points.First(), pathFigureseg, true);
            return pathFigure;
        }

        /// <summary>
        /// Gets the start of gradient.
        /// </summary>
        /// <value>
        /// The start of gradient.
        /// </value>
        public Point StartOfGradient
        {
            get
            {
                return _startOfGradient;
            }
            set
            {
                SetProperty(ref _startOfGradient, value);
            }
        }

        /// <summary>
        /// Gets the end of gradient.
        /// </summary>
        /// <value>
        /// The end of gradient.
        /// </value>
        public Point EndOfGradient
        {
            get
            {
                return _endOfGradient;
            }
            set
            {
                SetProperty(ref _endOfGradient, value);
            }
        }

        /// <summary>
        /// Gets the recent track geometry.
        /// </summary>
        /// <value>
        /// The recent track geometry.
        /// </value>
        public System.Windows.Media.Geometry RecentTrackGeometry
        {
            get
            {
                return _recentTrackGeometry;
            }
            set
            {
                SetProperty(ref _recentTrackGeometry, value);
            }
        }

        /// <summary>
        /// Gets the track tail geometry.
        /// </summary>
        /// <value>
        /// The track tail geometry.
        /// </value>
        public System.Windows.Media.Geometry TrackTailGeometry
        {
            get
            {
                return _trackTailGeometry;
            }
            set
            {
                SetProperty(ref _trackTailGeometry, value);
            }
        }

        /// <summary>
        /// Gets the size of the download.
        /// </summary>
        /// <value>
        /// The size of the download.
        /// </value>
        public string DownloadSize
        {
            get
            {
                return _downloadSize;
            }
            set
            {
                SetProperty(ref _downloadSize, value);
                // ShowDownloadSize follows DownloadSize: true for non-empty text and false for
                // null or empty text.
                ShowDownloadSize = string.IsNullOrEmpty(value) ? false : true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [show download size].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show download size]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowDownloadSize
        {
            get
            {
                return _showDownloadSize;
            }
            set
            {
                SetProperty(ref _showDownloadSize, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the catalogue is out of date.
        /// </summary>
        public bool CatalogueIsStale
        {
            get
            {
                return _catalogueIsStale;
            }
            set
            {
                // CatalogueButtonBrush gets an extra change notification whenever staleness flips,
                // in addition to the one from its own setter.
                if(SetProperty(ref _catalogueIsStale, value))
                {
                    OnPropertyChanged(() => CatalogueButtonBrush);
                }
            }
        }

        /// <summary>
        /// Gets the brush of the catalogue button.
        /// </summary>
        public Brush CatalogueButtonBrush
        {
            get
            {
                return _catalogueButtonBrush;
            }
            set
            {
                SetProperty(ref _catalogueButtonBrush, value);
            }
        }

        /// <summary>
        /// Gets the catalogue synchronisation status text.
        /// </summary>
        public string CatalogueStatus
        {
            get
            {
                return _catalogueStatus;
            }
            set
            {
                SetProperty(ref _catalogueStatus, value);
            }
        }

        /// <summary>
        /// Resolved on every access, so a replaced AppInfo.CatalogueSyncService is picked up
        /// without rebuilding this object.
        /// </summary>
        private ICatalogueSyncService UcsService
        {
            get
            {
                return AppInfo.CatalogueSyncService;
            }
        }

        /// <summary>Redraws the chart.</summary>
        internal void Refresh()
        {
            _chartHost.Refresh();
        }

        /// <summary>
        /// Has the same effect as Refresh: both only ask the chart host to redraw.
        /// </summary>
        internal void Redraw()
        {
            Refresh();
        }

        /// <summary>
        /// Sets the highlight rectangle from the current view. Each axis flag compares the 0/1
        /// result of (length &lt; limit) with an embedded value. When both flags hold, the
        /// highlight is the union of two rectangles read from embedded data; otherwise the view
        /// rectangle is buffered per axis.
        /// </summary>
        internal void UpdateViewport()
        {
            CylRect cylrect = _chartHost.RenderOptions.ViewRect;
            bool isWithinHorizontalBuffer = (cylrect.HorizontalLength <
                                             CylRect.FullHorizontalLength * EmbeddedDataReader.ReadInt32(2220) ? 1 : 0) ==
                                            EmbeddedDataReader.ReadInt32(2224);

            bool isWithinVerticalBuffer = (cylrect.VerticalLength <
                                           (uint)EmbeddedDataReader.ReadInt32(2228) ? 1 : 0) ==
                                          EmbeddedDataReader.ReadInt32(2232);

            // The non-short-circuit & still evaluates both flags, which are already computed, so
            // the result matches &&.
            if(isWithinHorizontalBuffer & isWithinVerticalBuffer)
            {
                CylRect firstRect = new CylRect(
                    new SPoint(EmbeddedDataReader.ReadDouble(2236), EmbeddedDataReader.ReadDouble(2244),
                               (AngleUnits)EmbeddedDataReader.ReadInt32(2252)),
                    new SPoint(EmbeddedDataReader.ReadDouble(2256), EmbeddedDataReader.ReadDouble(2264),
                               (AngleUnits)EmbeddedDataReader.ReadInt32(2272)));
                CylRect secondRect = new CylRect(
                    new SPoint(EmbeddedDataReader.ReadDouble(2276), EmbeddedDataReader.ReadDouble(2284),
                               (AngleUnits)EmbeddedDataReader.ReadInt32(2292)),
                    new SPoint(EmbeddedDataReader.ReadDouble(2296), EmbeddedDataReader.ReadDouble(2304),
                               (AngleUnits)EmbeddedDataReader.ReadInt32(2312)));
                AppInfo.ActiveFeature.HighlightBrush = new RectangleShape(CylRect.Union(ref firstRect, ref secondRect));
                return;
            }

            int horizontalBuffer = EmbeddedDataReader.ReadInt32(2316);
            int verticalBuffer = EmbeddedDataReader.ReadInt32(2320);

            if(!isWithinHorizontalBuffer)
            {
                // A failing axis gets a negative buffer proportional to its length, truncated
                // toward zero. For example, a length of 1000 and a factor of 0.1 give -100.
                horizontalBuffer = -(int)(cylrect.HorizontalLength * EmbeddedDataReader.ReadDouble(2324));
            }
            if(!isWithinVerticalBuffer)
            {
                verticalBuffer = -(int)(cylrect.VerticalLength * EmbeddedDataReader.ReadDouble(2332));
            }
            CylRect bufferedRect = cylrect.BufferedRect(horizontalBuffer, verticalBuffer);
            AppInfo.ActiveFeature.HighlightBrush = new RectangleShape(bufferedRect);
        }

        /// <summary>
        /// An empty list returns before touching the view or the feature. Otherwise the view moves
        /// to the union of all route bounds, and the highlight becomes one feature combining every
        /// route's parts, labels and segments.
        /// </summary>
        internal void ApplyCatalogue(List<RouteResult> list, ShapeKind type, string region)
        {
            if(!list.Any())
            {
                return;
            }
            CylRect boundary = RouteResult.UnionBounds(list);
            _chartHost.ShowArea(boundary);

            AppInfo.ActiveFeature.HighlightBrush = new global::Feature(
                                list.SelectMany((c) => c.Parts),
                                list.SelectMany((c) => c.Labels),
                                list.SelectMany((c) => c.Segments),
                                type,
                                region);
        }

        /// <summary>
        /// A file that throws is logged as its name, a separator and the exception message, and it
        /// is left out. The names of the other files are joined into the region string, and all
        /// their routes are applied together. The returned list holds only failure lines, so an
        /// empty result means no file threw.
        /// </summary>
        internal List<string> LoadCatalogueFiles(IEnumerable<string> fileNames)
        {
            List<string> logStrings = new List<string>();
            var routes = new List<RouteResult>();
            List<string> logSubStrings = new List<string>();
            
            foreach(var filename in fileNames)
            {
                try
                {
                    List<RouteFileEntry> entries = RouteFileReader.ReadFile(filename);
                    routes.AddRange(entries.Select((c) => new RouteResult(c.Route)));
                    logSubStrings.Add(Path.GetFileName(filename));
                }
                catch(Exception exceptionObj)
                {
                    logStrings.Add(string.Concat(Path.GetFileName(filename), StringTable.ReadString(2717),
                                                 exceptionObj.Message));
                }
            }
            
            ApplyCatalogue(routes, (ShapeKind)EmbeddedDataReader.ReadInt32(2340),
                           string.Join(StringTable.ReadString(3111), logSubStrings));
            return logStrings;
        }

        /// <summary>
        /// The catalogue status and index are rebuilt only when the spinner state equals an
        /// embedded value, while staleness is recomputed on every message.
        /// </summary>
        private void OnSpinner(SpinnerMessage message)
        {
            if((int)message.State == EmbeddedDataReader.ReadInt32(2344))
            {
                SetCatalogueStatus();
                UpdateCatalogueInformation();
            }
            UpdateCatalogueState();
        }

        private void OnRecordReceived(RecordReceivedMessage message)
        {
            UpdateRecord(message.Record);
        }

        private void OnRedrawRequested(RedrawRequestMessage message)
        {
            _chartHost.Refresh();
        }

        /// <summary>
        /// A stage that matches an embedded value, or None, sets one embedded anchor visibility;
        /// any other stage sets a different embedded value.
        /// </summary>
        private void OnImportStatus(ImportStatusPayload payload)
        {
            if((int)payload.Stage == EmbeddedDataReader.ReadInt32(2348) ||
               payload.Stage == ImportStatusPayload.ImportStage.None)
            {
                ShowDragAnchors = EmbeddedDataReader.ReadInt32(2352) != 0;
                return;
            }
            ShowDragAnchors = EmbeddedDataReader.ReadInt32(2356) != 0;
        }
    }
}
