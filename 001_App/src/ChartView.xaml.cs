/*
 * Hosts a chart control and routes user input to it. The constructor hooks overlay rendering and
 * mouse-move handling. Initialize must then supply the view model, the port list and the event
 * aggregator before drops, drag feedback or overlay drawing can work, because those handlers read
 * DataContext and portListControl. Initialize builds a layer stack from a chart layer and a port
 * catalogue, reads its settings, colours and start view from EmbeddedDataReader, and subscribes to
 * spinner and region-change events. Dropped files are filtered, loaded through the view model and
 * followed by a catalogue synchronisation on a worker thread, while anchor presses become
 * MapRegionUpdater commands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Lanbezo.App;
using Zalvedor.Core.Geo;
using Zalvedor.Draw;
using Zalvedor.Draw.Cvc;
using Microsoft.Practices.Prism.PubSubEvents;
using Path = System.Windows.Shapes.Path;

namespace App
{
  /// <summary>
  /// Interaction logic for ChartView.xaml
  /// </summary>
  public sealed partial class ChartView : UserControl
  {
    #region privates

    /// <summary>
    /// Held in a field because the two-argument Prism Subscribe keeps only a weak reference to the
    /// delegate, so a lambda held nowhere else could be collected and stop receiving events.
    /// </summary>
    Action<SpinnerMessage> displayMessageActionMethod;

    Action<RegionChange> regionChangedActionMethod;

    /// <summary>
    /// Set by Initialize; its DataContext supplies the RoutePlannerViewModel whose IsLoading blocks
    /// drops and drag feedback.
    /// </summary>
    PortListControl portListControl;

    /// <summary>
    /// The latest port tooltip; each port hover replaces it and the next mouse move over the view
    /// hides it.
    /// </summary>
    ToolTip connectorTip;

    #endregion privates

    public ChartView()
    {
      // Set before InitializeComponent, so the theme is already on the control when its XAML
      // content is built.
      Telerik.Windows.Controls.StyleManager.SetTheme(this, ThemeResources.Theme);
      InitializeComponent();
      // The chart calls DrawChart on each overlay render, and DrawChart hands the drawing context
      // to the view model.
      chart.RenderOverlay += new ChartHost.RenderCallback(DrawChart);
      MouseMove += ChartDisplay_MouseMove;
      chart.Scale = ChartScale.FromValue(EmbeddedDataReader.ReadDouble(3432));
    }

    private void OnMouseWheel(object sender, MouseWheelEventArgs e)
    {
      chart.NotifyMouseZoom(e);
    }

    private void OnMouseDown(object sender, MouseButtonEventArgs e)
    {
      chart.NotifyMouseClick(e);
    }


    /// <summary>
    /// Passes a region update straight to the chart, the same path the anchor handlers use.
    /// </summary>
    internal void ExecuteCommand(MapRegionUpdater regionUpdater)
    {
      chart.ExecuteCommand(regionUpdater);
    }

    #region public methods

    /// <summary>
    /// Must run before the chart is used, since the drop, drag-over and overlay handlers depend on
    /// the DataContext and portListControl set here.
    /// </summary>
    public void Initialize(NavigationViewModel navigationViewModel, PortListControl portList,
      IEventAggregator eventAggregator)
    {
      DataContext = navigationViewModel;
      portListControl = portList;

      // Each display flag is a stored integer, and any non-zero value turns the feature on.
      var displaySettings = new CvcDisplaySettings();
      displaySettings.IncludeHazardZones = EmbeddedDataReader.ReadInt32(3224) != 0;
      displaySettings.IncludeAvalancheZones = EmbeddedDataReader.ReadInt32(3228) != 0;
      displaySettings.IncludeLocalAreas = EmbeddedDataReader.ReadInt32(3232) != 0;
      displaySettings.IncludeOutlines = EmbeddedDataReader.ReadInt32(3236) != 0;
      displaySettings.IncludeNationalBorders = EmbeddedDataReader.ReadInt32(3240) != 0;

      var palette = new CvcPalette();
      // Colour components are read as 32-bit integers and cast to byte, which keeps only the low 8
      // bits, so a stored 300 would become 44.
      palette.Background = new Colour((byte)EmbeddedDataReader.ReadInt32(3244), (byte)EmbeddedDataReader.ReadInt32(3248), (byte)EmbeddedDataReader.ReadInt32(3252));

      var chartLayer = new CvcChartLayer(Chunk.Open(AppSettings.StoragePath), displaySettings, palette, ChartDocument.Current);
      var portCatalog = new PortCatalog();
      // The blend mode and colour of the stack also come from stored values, and the chart layer
      // is added before the port catalogue.
      var layers = new LayerStack((LayerBlendMode)EmbeddedDataReader.ReadInt32(3256),
        new Colour((byte)EmbeddedDataReader.ReadInt32(3260), (byte)EmbeddedDataReader.ReadInt32(3264), (byte)EmbeddedDataReader.ReadInt32(3268)));
      layers.Add(chartLayer);
      layers.Add(portCatalog);
      chart.SetLayers(layers);
      // The chart storage is open: the button bar re-evaluates its commands.
      eventAggregator.GetEvent<IsChartStorageReady>().Publish(true);
      // Zoom is set only after the layers are attached to the chart.
      chart.ZoomLevel = EmbeddedDataReader.ReadInt32(3272);

      var ownShip = AppInfo.OwnShip;
      GeoPoint anchorLatLon = ownShip.Position;
      // Without a valid own-ship position the view falls back to a stored centre point and angle
      // unit.
      if (!anchorLatLon.IsValid)
      {
        chart.Centre = new GeoPoint(EmbeddedDataReader.ReadDouble(3276), EmbeddedDataReader.ReadDouble(3284), (AngleUnits)EmbeddedDataReader.ReadInt32(3292));
      }
      else
      {
        chart.Centre = anchorLatLon;
      }

      // Runs on the UI thread. When a message whose kind matches the stored value is no longer
      // active, the chart recentres on own ship if that position is valid, and every message of
      // any kind triggers a repaint.
      displayMessageActionMethod = displayMessage =>
      {
        if ((int)displayMessage.Kind == EmbeddedDataReader.ReadInt32(5920))
        {
          if (!displayMessage.IsActive)
          {
            GeoPoint position = ownShip.Position;
            if (position.IsValid)
            {
              chart.Centre = position;
            }
          }
        }
        InvalidateVisual();
      };
      eventAggregator.GetEvent<SpinnerEvent>()
        .Subscribe(displayMessageActionMethod, ThreadOption.UIThread);

      // A dragged selection rectangle changes the selection, so the catalogue is synchronised
      // again off the UI thread, as after a drop.
      regionChangedActionMethod = change => AppInfo.CatalogueSyncService.Synchronize();
      eventAggregator.GetEvent<RegionChangedEvent>()
        .Subscribe(regionChangedActionMethod, ThreadOption.BackgroundThread);
    }

    /// <summary>Redraws the chart.</summary>
    public void Refresh()
    {
      chart.Refresh();
    }

    #endregion public methods

    /// <summary>
    /// Casts DataContext with as, so it relies on Initialize having set a NavigationViewModel
    /// first.
    /// </summary>
    private void DrawChart(DrawingContext drawingContext)
    {
      (DataContext as NavigationViewModel).Draw(drawingContext);
    }

    /// <summary>
    /// A drop while the route planner is loading is ignored. Exceptions thrown before or during the
    /// awaited sync reach the catch below, and the sync runs on the thread pool so the UI stays
    /// responsive.
    /// </summary>
    private async void ChartControl_OnDrop(object sender, DragEventArgs e)
    {
      List<string> filePaths = new List<string>();
      RoutePlannerViewModel routePlanner = portListControl.DataContext as RoutePlannerViewModel;
      if (routePlanner.IsLoading)
      {
        return;
      }

      try
      {
        e.Handled = true;
        // Each dropped path may be a file or a folder; folders are expanded to every file beneath
        // them at all depths, then only paths accepted by EncFileFilter.IsEncFile are kept.
        string[] folders = (string[])e.Data.GetData(DataFormats.FileDrop);
        List<string> droppedFiles = new List<string>();
        foreach (string folder in folders)
        {
          var attributes = File.GetAttributes(folder);
          if (attributes.HasFlag(FileAttributes.Directory))
          {
            droppedFiles.AddRange(Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories));
          }
          else
          {
            droppedFiles.Add(folder);
          }
        }

        droppedFiles = droppedFiles.Where(filePath => EncFileFilter.IsEncFile(filePath)).ToList();
        NavigationViewModel viewModel = DataContext as NavigationViewModel;
        if (viewModel != null)
        {
          // Keeps the paths returned by LoadCatalogueFiles, and a non-empty list is reported after
          // the sync finishes.
          filePaths = viewModel.LoadCatalogueFiles(droppedFiles);
          // Selection properties are raised again only when the highlight brush mode matches the
          // stored value.
          if ((int)AppInfo.Settings.HighlightBrush.Mode == EmbeddedDataReader.ReadInt32(5944))
          {
            routePlanner.RaiseSelectionPropertiesChanged();
          }

          var syncService = AppInfo.CatalogueSyncService;
          await Task.Run(() => syncService.Synchronize());
        }
      }
      catch (Exception ex)
      {
        AppInfo.CatastrophicFailure(ex, MethodInfo.GetCurrentMethod().Name);
      }

      // Sits outside the try, so it also runs after a caught exception, when filePaths may still
      // be empty.
      if (filePaths.Any())
      {
        string text = Actions.JoinStringWithNewlines(CatRes.ThisConfigurationRequiresTheFollowingEncFilesAddCommaKeyword3215, filePaths);
        AppInfo.CatastrophicFailure(new Exception(), MethodInfo.GetCurrentMethod().Name, text);
      }
    }

    /// <summary>
    /// Shows a copy cursor only if at least one dragged path is a folder or passes the file filter,
    /// and the route planner is not loading.
    /// </summary>
    private void ChartControl_DragOver(object sender, DragEventArgs e)
    {
      var changeCursor = false;
      if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
      {
        var folders = e.Data.GetData(DataFormats.FileDrop, true) as string[];
        if (folders != null)
        {
          if (folders.Any(f =>
            File.GetAttributes(f).HasFlag(FileAttributes.Directory) || EncFileFilter.IsEncFile(f)))
          {
            changeCursor = true;
          }
        }
      }

      var vm = portListControl.DataContext as RoutePlannerViewModel;
      // Because && binds tighter than ||, this reads as a loading planner, or nothing usable being
      // dragged.
      if ((vm != null) && vm.IsLoading || !changeCursor)
      {
        e.Effects = DragDropEffects.None;
      }
      else
      {
        e.Effects = DragDropEffects.Copy;
      }

      e.Handled = true;
    }

    /// <summary>
    /// Turns a press on an anchor shape into a region update, taking the press position relative to
    /// the centre of the anchor geometry's bounds and sending it with the anchor's Tag.
    /// </summary>
    void AnchorLeftMouseButtonDown(object sender, MouseButtonEventArgs e)
    {
      try
      {
        if (chart.IsLoading)
        {
          return;
        }
        Path anchor = sender as Path;
        string tag = anchor.Tag as string;
        // The centre is the left edge plus half the width, so bounds from 10 to 30 give 20.
        double anchorXCoord = anchor.Data.Bounds.Left + (anchor.Data.Bounds.Right - anchor.Data.Bounds.Left) / 2;
        double anchorYCoord = anchor.Data.Bounds.Top + (anchor.Data.Bounds.Bottom - anchor.Data.Bounds.Top) / 2;
        var point = e.GetPosition(anchor);
        // A position of exactly (0,0) is ignored and sends no update.
        if ((point.Y == 0) && (point.X == 0))
        {
          return;
        }
        var newPoint = new Point(point.Y - anchorYCoord, point.X - anchorXCoord);
        chart.ExecuteCommand(new MapRegionUpdater(tag, newPoint));
      }
      catch (Exception ex)
      {
        AppInfo.CatastrophicFailure(ex, MethodInfo.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// Stylus counterpart of the mouse anchor press, using the first stylus point; Handled stays
    /// false so other handlers still see the event.
    /// </summary>
    void AnchorStylusDown(object sender, StylusDownEventArgs e)
    {
      try
      {
        if (chart.IsLoading)
        {
          return;
        }
        Path anchor = sender as Path;
        string tag = anchor.Tag as string;
        double anchorXCoord = anchor.Data.Bounds.Left + (anchor.Data.Bounds.Right - anchor.Data.Bounds.Left) / 2;
        double anchorYCoord = anchor.Data.Bounds.Top + (anchor.Data.Bounds.Bottom - anchor.Data.Bounds.Top) / 2;
        var point = (e.GetStylusPoints(anchor))[0].ToPoint();
        if ((point.Y == 0) && (point.X == 0))
        {
          return;
        }
        var newPoint = new Point(point.Y - anchorYCoord, point.X - anchorXCoord);
        chart.ExecuteCommand(new MapRegionUpdater(tag, newPoint));
        e.Handled = false;
      }
      catch (Exception ex)
      {
        AppInfo.CatastrophicFailure(ex, MethodInfo.GetCurrentMethod().Name);
      }
    }

    void Port_MouseDown(ChartItemsEventArgs e)
    {
    }

    /// <summary>
    /// Creates and opens a fresh tooltip for each port under the pointer, so with several ports the
    /// last one's name stays on the chart.
    /// </summary>
    void Port_MouseEnter(ChartHoverEventArgs e)
    {
      foreach (var item in e.Items)
      {
        var port = item.Source as Port;
        if (port != null)
        {
          connectorTip = new ToolTip();
          connectorTip.Content = port.Name;
          chart.ToolTip = connectorTip;
          connectorTip.IsOpen = true;
        }
      }
    }

    /// <summary>
    /// Any mouse move hides the current port tooltip and detaches it from the chart, though
    /// connectorTip itself stays set.
    /// </summary>
    private void ChartDisplay_MouseMove(object sender, MouseEventArgs e)
    {
      if (connectorTip != null)
      {
        connectorTip.Visibility = Visibility.Collapsed;
        chart.ToolTip = null;
      }
    }
  }
}
