/*
 * View model for a route planner. It loads a port list from an embedded XML resource and restores
 * the saved start and end ports. Its commands choose a selection area (whole world, rectangle,
 * imported route files, an A-to-B route) or create a route between two ports. Most handlers set
 * Busy, change AppInfo.CurrentSelection or the navigation view model, republish the selection
 * properties (which also saves the port names to AppSettings), and then refresh
 * AppInfo.CatalogueSync on a worker thread. Whether a command can run depends on IsEnabled, which
 * combines Busy, DownloadBusy and catalogue availability; the event aggregator subscriptions keep
 * these flags current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Lanbezo.App;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Win32;

namespace App
{
    internal sealed class RoutePlannerViewModel : BindableBase
    {
        /// <summary>Width of the port list items; NaN sizes them to their content.</summary>
        public double ItemWidth { get; set; } = double.NaN;

        #region Member Variables
        /// <summary>
        /// Backing field for Busy; IsEnabled reads it to decide whether the selection commands may
        /// run.
        /// </summary>
        private bool busy;
        private Port startPort;
        private Port endPort;
        private List<Port> ports;

        /// <summary>
        /// The handlers are kept in fields so they live as long as the view model, because Prism's
        /// two-argument Subscribe holds only a weak reference to the delegate.
        /// </summary>
        private Action<SelectionAreaChangedMessage> selectionAreaChangedHandler;
        private Action<bool> busyChangedHandler;
        private Action<SpinnerMessage> spinnerHandler;
        private Action<ImportStatusPayload> importStatusHandler;

        private DelegateCommand rectangleCommand;
        private DelegateCommand worldCommand;
        private DelegateCommand routeCommand;
        private DelegateCommand createRouteCommand;
        private DelegateCommand atoBRouteSelected;

        /// <summary>
        /// Set only from OnImportStatus and read by IsEnabled; it raises no change notification.
        /// </summary>
        private bool downloadBusy;
        #endregion

        #region Constructor
        public RoutePlannerViewModel()
        {
            #region UI Commands

            // The commands must exist before StartPort and EndPort are assigned below, because
            // those setters call CreateRouteCommand.RaiseCanExecuteChanged and would throw on a
            // null command.
            CreateRouteCommand = new DelegateCommand(OnCreateRouteCommandExecuted, CanCreateRouteCommandExecuted);
            AtoBRouteSelected = new DelegateCommand(OnAtoBRouteSelectedExecuted, CanAtoBRouteSelected);
            RectangleCommand = new DelegateCommand(OnRectangleCommandExecuted, CanRectangleCommandExecuted);
            WorldCommand = new DelegateCommand(OnWorldCommandExecuted, CanWorldCommandExecuted);
            RouteCommand = new DelegateCommand(OnRouteCommandExecuted, CanRouteCommandExecuted);

            #endregion

            // Ports must be filled before the lookups below, since FirstOrDefault throws on a null
            // source.
            LoadPorts();

            // The saved start and end port names live in AppSettings.StartPortName and
            // AppSettings.EndPortName; a name with no match leaves the port null.
            StartPort = Ports.FirstOrDefault(port => string.Equals(port.Name, AppSettings.StartPortName));
            EndPort = Ports.FirstOrDefault(port => string.Equals(port.Name, AppSettings.EndPortName));

            #region Notifications

            selectionAreaChangedHandler = OnSelectionAreaChanged;
            busyChangedHandler = OnBusyChanged;
            spinnerHandler = OnSpinner;
            importStatusHandler = OnImportStatus;
            // Re-queries every command once the ports are restored, so bound controls start in the
            // right enabled state.
            RaiseCanExecuteChanged();

            // The thread option for each subscription is read from embedded data rather than named
            // in code.
            AppInfo.EventAggregator.GetEvent<SelectionAreaChangedEvent>().Subscribe(selectionAreaChangedHandler, (ThreadOption)EmbeddedDataReader.ReadInt32(1476));
            AppInfo.EventAggregator.GetEvent<busyEvent>().Subscribe(busyChangedHandler, (ThreadOption)EmbeddedDataReader.ReadInt32(1480));
            AppInfo.EventAggregator.GetEvent<SpinnerEvent>().Subscribe(spinnerHandler, (ThreadOption)EmbeddedDataReader.ReadInt32(1484));
            AppInfo.EventAggregator.GetEvent<ImportStatusEvent>().Subscribe(importStatusHandler, (ThreadOption)EmbeddedDataReader.ReadInt32(1488));
            #endregion
        }

        /// <summary>
        /// Re-queries all five commands. Busy, OnBusyChanged, OnSpinner and OnImportStatus call
        /// this because every CanExecute method depends on IsEnabled.
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            RectangleCommand.RaiseCanExecuteChanged();
            WorldCommand.RaiseCanExecuteChanged();
            RouteCommand.RaiseCanExecuteChanged();
            CreateRouteCommand.RaiseCanExecuteChanged();
            AtoBRouteSelected.RaiseCanExecuteChanged();
        }

        #endregion

        #region Properties

        public bool Busy
        {
            get => busy;
            set
            {
                // The equality check skips notification and command re-query when the value is
                // unchanged.
                if (busy != value)
                {
                    var success = SetProperty(ref busy, value, StringTable.ReadString(2252));

                    RaiseCanExecuteChanged();
                }
            }
        }

        #region Commands
        public DelegateCommand RectangleCommand
        {
            get => rectangleCommand;
            private set => rectangleCommand = value;
        }

        public DelegateCommand WorldCommand
        {
            get => worldCommand;
            private set => worldCommand = value;
        }

        public DelegateCommand RouteCommand
        {
            get => routeCommand;
            private set => routeCommand = value;
        }

        public DelegateCommand CreateRouteCommand
        {
            get => createRouteCommand;
            private set => createRouteCommand = value;
        }

        public DelegateCommand AtoBRouteSelected
        {
            get => atoBRouteSelected;
            private set => atoBRouteSelected = value;
        }
        #endregion

        /// <summary>
        /// Each selection flag compares the current shape kind, as an integer, with a value read
        /// from embedded data.
        /// </summary>
        public bool SelectionWholeWorld => (int)AppInfo.CurrentSelection.Shape.Kind == EmbeddedDataReader.ReadInt32(1336);
        public bool SelectionRectangle => (int)AppInfo.CurrentSelection.Shape.Kind == EmbeddedDataReader.ReadInt32(1340);
        public bool SelectionImportedRoute => (int)AppInfo.CurrentSelection.Shape.Kind == EmbeddedDataReader.ReadInt32(1344);
        public bool SelectionAtoBRoute => (int)AppInfo.CurrentSelection.Shape.Kind == EmbeddedDataReader.ReadInt32(1348);

        public Port StartPort
        {
            get => startPort;
            set
            {
                // Each assignment re-queries CreateRouteCommand, because it can run only with two
                // distinct ports.
                var success = SetProperty(ref startPort, value, StringTable.ReadString(4721));
                CreateRouteCommand.RaiseCanExecuteChanged();
                OnPropertyChanged(() => StartPort);
            }
        }

        public Port EndPort
        {
            get => endPort;
            set
            {
                var success = SetProperty(ref endPort, value, StringTable.ReadString(4740));
                CreateRouteCommand.RaiseCanExecuteChanged();
                OnPropertyChanged(() => EndPort);
            }
        }

        /// <summary>
        /// Filled once by LoadPorts from the embedded resource.
        /// </summary>
        public List<Port> Ports
        {
            get => ports;
            set
            {
                var success = SetProperty(ref ports, value, StringTable.ReadString(4755));
            }
        }
        public double ControlWidth => EmbeddedDataReader.ReadDouble(1352);
        /// <summary>
        /// ComboBoxWidth is derived from ControlWidth minus a second embedded value; for instance,
        /// 300 less 40 would give 260.
        /// </summary>
        public double ComboBoxWidth => ControlWidth - EmbeddedDataReader.ReadDouble(1360);

        /// <summary>Busy, under the name the chart view reads.</summary>
        public bool IsLoading => Busy;

        /// <summary>
        /// A plain property with no notification, so command states follow it only through the
        /// explicit RaiseCanExecuteChanged in OnImportStatus.
        /// </summary>
        private bool DownloadBusy
        {
            get => downloadBusy;
            set => downloadBusy = value;
        }

        /// <summary>
        /// When neither Busy nor DownloadBusy is set, catalogue availability decides. Otherwise a
        /// fixed value from embedded data is returned.
        /// </summary>
        private bool IsEnabled
        {
            get
            {
                if (!Busy && !DownloadBusy)
                {
                    return AppInfo.CatalogueSync.IsAvailable;
                }
                return EmbeddedDataReader.ReadInt32(1408) != 0;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Refreshes the bindings for the selection flags and both ports, then persists the port
        /// choice. For an A-to-B selection the names are saved to AppSettings (empty for a null
        /// port). If the shape is a Feature, the names are also copied onto it. Any other selection
        /// clears both saved names.
        /// </summary>
        public void RaiseSelectionPropertiesChanged()
        {
            OnPropertyChanged(() => SelectionWholeWorld);
            OnPropertyChanged(() => SelectionRectangle);
            OnPropertyChanged(() => SelectionImportedRoute);
            OnPropertyChanged(() => SelectionAtoBRoute);
            OnPropertyChanged(() => StartPort);
            OnPropertyChanged(() => EndPort);

            if (SelectionAtoBRoute)
            {
                var startPort = StartPort;
                var startPortName = startPort?.Name;
                AppSettings.StartPortName = startPortName ?? string.Empty;
                var endPort = EndPort;
                var endPortName = endPort?.Name;
                AppSettings.EndPortName = endPortName ?? string.Empty;
                // The as cast yields null for shapes that are not a Feature, so then only the
                // settings are updated.
                var routeShape = AppInfo.CurrentSelection.Shape as global::Feature;
                if (routeShape != null)
                {
                    routeShape.StartPortName = AppSettings.StartPortName;
                    routeShape.EndPortName = AppSettings.EndPortName;
                }
            }
            else
            {
                AppSettings.StartPortName = string.Empty;
                AppSettings.EndPortName = string.Empty;
            }
        }

        private void LoadPorts()
        {
            // Each child element with the name taken from the string table becomes a Port. The
            // explicit string casts on XAttribute yield null when an attribute is missing.
            var xExchange = XElement.Parse(Catenc.Properties.Resources.Ports);
            Ports = xExchange.Elements(StringTable.ReadString(4766))
                .Select(element => new Port
                {
                    Locode = (string)element.Attribute(StringTable.ReadString(25822)),
                    Name = (string)element.Attribute(StringTable.ReadString(27578))
                }).ToList();
        }

        /// <summary>
        /// Fetches a route between the chosen ports. A non-null result is handed to the navigation
        /// view model, with a label and a shape kind from embedded data, and the selection is then
        /// republished. A null result skips this, but the finally block still refreshes the
        /// catalogue and resets Busy.
        /// </summary>
        private async void OnCreateRouteCommandExecuted()
        {
            try
            {
                Busy = EmbeddedDataReader.ReadInt32(4372) != 0;
                var routeResponse = await FetchRouteAsync(StartPort.Name, EndPort.Name);
                if (routeResponse != null)
                {
                    // The label joins each port's Locode and Name with separators from the string
                    // table.
                    var message = string.Concat(new[]
                    {
                        StartPort.Locode,
                        StringTable.ReadString(25844),
                        StartPort.Name,
                        StringTable.ReadString(27587),
                        EndPort.Locode,
                        StringTable.ReadString(25844),
                        EndPort.Name,
                        StringTable.ReadString(27093)
                    });

                    // ApplyCatalogue takes a list, so the single result is wrapped in one.
                    var routes = new List<RouteResult>();
                    routes.Add(routeResponse);
                    NavigationViewModel.Instance.ApplyCatalogue(routes, (ShapeKind)EmbeddedDataReader.ReadInt32(4420), message);
                    RaiseSelectionPropertiesChanged();
                }
            }
            catch (Exception exception)
            {
                AppInfo.LogError(exception, MethodBase.GetCurrentMethod(), "", "");
            }
            finally
            {
                // The refresh has its own try, so a failure here is logged and Busy is still reset
                // below. It runs whether the fetch succeeded, returned null or threw.
                try
                {
                    var catalogueSync = AppInfo.CatalogueSync;
                    await Task.Run(() => catalogueSync.Refresh());
                }
                catch (Exception exception)
                {
                    AppInfo.LogError(exception, MethodBase.GetCurrentMethod(), "", "");
                }
                Busy = EmbeddedDataReader.ReadInt32(4432) != 0;
            }
        }

        /// <summary>
        /// Switches the selection to an A-to-B route. The shape is replaced only when its kind
        /// differs from the embedded value. A new Feature gets the current port names, empty when a
        /// port is unset, and an existing shape is kept as it is.
        /// </summary>
        private async void OnAtoBRouteSelectedExecuted()
        {
            if (!IsEnabled)
            {
                return;
            }

            try
            {
                var tmpSelection = AppInfo.CurrentSelection;
                if ((int)tmpSelection.Shape.Kind != EmbeddedDataReader.ReadInt32(4444))
                {
                    tmpSelection.Shape = new global::Feature((ShapeKind)EmbeddedDataReader.ReadInt32(4448))
                    {
                        StartPortName = StartPort?.Name ?? string.Empty,
                        EndPortName = EndPort?.Name ?? string.Empty
                    };
                }

                // The sync object is captured before Task.Run, so the worker thread uses this
                // instance rather than reading AppInfo itself.
                var catalogueSync = AppInfo.CatalogueSync;
                // Republishing first updates the bindings and saved port names before the refresh
                // starts.
                RaiseSelectionPropertiesChanged();
                await Task.Run(() => catalogueSync.Refresh());
            }
            catch (Exception exception)
            {
                AppInfo.LogError(exception, MethodBase.GetCurrentMethod(), "", "");
            }
        }

        private async void OnRouteCommandExecuted()
        {
            if (!IsEnabled)
            {
                return;
            }

            // Starting with an empty list lets the check after the try work even when an exception
            // or a cancelled dialog ends it early.
            var files = new List<string>();
            try
            {
                Busy = EmbeddedDataReader.ReadInt32(4468) != 0;
                var fileNames = SelectCatalogueFiles();
                // A cancelled dialog returns here; the finally block still resets Busy, and
                // nothing is logged because files stays empty.
                if (fileNames == null)
                {
                    return;
                }

                files = NavigationViewModel.Instance.LoadCatalogueFiles(fileNames);
                var catalogueSync = AppInfo.CatalogueSync;
                RaiseSelectionPropertiesChanged();
                await Task.Run(() => catalogueSync.Refresh());
            }
            catch (Exception exception)
            {
                AppInfo.LogError(exception, MethodBase.GetCurrentMethod(), "", "");
            }
            finally
            {
                Busy = EmbeddedDataReader.ReadInt32(4484) != 0;
            }

            // Any names returned by LoadCatalogueFiles are joined with a separator from the string
            // table and logged as a message with no exception.
            if (files.Any())
            {
                var message = string.Join(StringTable.ReadString(3108), files);
                AppInfo.LogError(null, MethodBase.GetCurrentMethod(), message, "");
            }
        }

        /// <summary>
        /// Makes the current viewport the selection through the navigation view model, then
        /// republishes and refreshes like the other selection commands.
        /// </summary>
        private async void OnRectangleCommandExecuted()
        {
            if (!IsEnabled)
            {
                return;
            }

            try
            {
                Busy = EmbeddedDataReader.ReadInt32(4496) != 0;
                NavigationViewModel.Instance.UpdateViewport();
                var catalogueSync = AppInfo.CatalogueSync;
                RaiseSelectionPropertiesChanged();
                await Task.Run(() => catalogueSync.Refresh());
            }
            catch (Exception exception)
            {
                AppInfo.LogError(exception, MethodBase.GetCurrentMethod(), "", "");
            }
            finally
            {
                Busy = EmbeddedDataReader.ReadInt32(4512) != 0;
            }
        }

        private async void OnWorldCommandExecuted()
        {
            if (!IsEnabled)
            {
                return;
            }

            try
            {
                Busy = EmbeddedDataReader.ReadInt32(4524) != 0;
                var tmpSelection = AppInfo.CurrentSelection;
                // Any non-whole-world shape is replaced with an EmptyShape; a whole-world
                // selection is left untouched.
                if (tmpSelection.Shape.Kind != ShapeKind.WholeWorld)
                {
                    tmpSelection.Shape = new EmptyShape();
                }

                var catalogueSync = AppInfo.CatalogueSync;
                RaiseSelectionPropertiesChanged();
                await Task.Run(() => catalogueSync.Refresh());
            }
            catch (Exception exception)
            {
                AppInfo.LogError(exception, MethodBase.GetCurrentMethod(), "", "");
            }
            finally
            {
                Busy = EmbeddedDataReader.ReadInt32(4540) != 0;
            }
        }

        /// <summary>
        /// Requires both ports set and not the same instance, then defers to
        /// CanRouteCommandExecuted. Any other case returns a fixed embedded value.
        /// </summary>
        private bool CanCreateRouteCommandExecuted()
        {
            if (StartPort != null)
            {
                if (EndPort != null && StartPort != EndPort)
                {
                    return CanRouteCommandExecuted();
                }
            }
            return EmbeddedDataReader.ReadInt32(1388) != 0;
        }

        /// <summary>
        /// When IsEnabled is false, this returns whether an imported route is the current
        /// selection. When true, it returns a fixed embedded value. The three methods below follow
        /// the same pattern for their own selection kinds.
        /// </summary>
        private bool CanRouteCommandExecuted()
        {
            if (!IsEnabled)
            {
                return SelectionImportedRoute;
            }
            return EmbeddedDataReader.ReadInt32(1392) != 0;
        }

        private bool CanRectangleCommandExecuted()
        {
            if (!IsEnabled)
            {
                return SelectionRectangle;
            }
            return EmbeddedDataReader.ReadInt32(1396) != 0;
        }

        private bool CanAtoBRouteSelected()
        {
            if (!IsEnabled)
            {
                return SelectionAtoBRoute;
            }
            return EmbeddedDataReader.ReadInt32(1400) != 0;
        }

        private bool CanWorldCommandExecuted()
        {
            if (!IsEnabled)
            {
                return SelectionWholeWorld;
            }
            return EmbeddedDataReader.ReadInt32(1404) != 0;
        }

        /// <summary>
        /// Returns null when the dialog is not confirmed. The folder last used is kept in
        /// AppSettings.CatalogueFilesFolder.
        /// </summary>
        private IEnumerable<string> SelectCatalogueFiles()
        {
            // Configure open file dialog box
            var dialog = new OpenFileDialog();
            // Filter, default extension, filter index, multiselect and path checking configure the
            // dialog; all but the extension and filter come from embedded data.
            dialog.DefaultExt = CatalogueFileTypes.GetDefaultExtension();
            dialog.FilterIndex = EmbeddedDataReader.ReadInt32(1412);
            dialog.Multiselect = EmbeddedDataReader.ReadInt32(1416) != 0;
            dialog.CheckPathExists = EmbeddedDataReader.ReadInt32(1420) != 0;
            dialog.Filter = CatalogueFileTypes.Filter;
            // The stored folder is used unless probing it with Directory.Exists throws, which
            // switches the choice to a second embedded value and falls back to a special folder.
            bool useStoredFolder = EmbeddedDataReader.ReadInt32(1424) != 0;
            try
            {
                Directory.Exists(AppSettings.CatalogueFilesFolder);
            }
            catch (Exception)
            {
                useStoredFolder = EmbeddedDataReader.ReadInt32(1428) != 0;
            }
            if (useStoredFolder)
            {
                dialog.InitialDirectory = AppSettings.CatalogueFilesFolder;
            }
            else
            {
                // The fallback special folder is chosen by an embedded value.
                dialog.InitialDirectory = Environment.GetFolderPath((Environment.SpecialFolder)EmbeddedDataReader.ReadInt32(1432));
            }

            // Show open file dialog box
            bool? dialogResult = dialog.ShowDialog();
            // ShowDialog returns a nullable bool; a null result never equals a bool, so it also
            // leads to returning null.
            if (dialogResult == (EmbeddedDataReader.ReadInt32(1436) != 0))
            {
                string[] fileNames = dialog.FileNames;
                // The folder of the file at an embedded index is remembered for next time. An
                // empty selection stores an empty string.
                AppSettings.CatalogueFilesFolder = fileNames.Length != 0 ? Path.GetDirectoryName(fileNames[EmbeddedDataReader.ReadInt32(1440)]) : string.Empty;
                return fileNames;
            }
            return null;
        }

        /// <summary>
        /// Publishes a spinner message before awaiting the fetch. Because this class also
        /// subscribes to SpinnerEvent, OnSpinner may then change Busy, depending on that
        /// subscription's thread option.
        /// </summary>
        private async Task<RouteResult> FetchRouteAsync(string sourceName, string destinationName)
        {
            var spinnerEvent = AppInfo.EventAggregator.GetEvent<SpinnerEvent>();
            var spinnerMessage = new SpinnerMessage();
            spinnerMessage.State = (SpinnerMessage.SpinnerState)EmbeddedDataReader.ReadInt32(4552);
            spinnerEvent.Publish(spinnerMessage);
            return await RouteResult.FetchAsync(sourceName, destinationName);
        }

        /// <summary>
        /// SelectionWholeWorld is always re-notified. A route is created only when the message
        /// reports a change and its request type matches the embedded value.
        /// </summary>
        private void OnSelectionAreaChanged(SelectionAreaChangedMessage message)
        {
            OnPropertyChanged(() => SelectionWholeWorld);
            if (message.HasChanged)
            {
                if ((int)message.RequestType == EmbeddedDataReader.ReadInt32(1448))
                {
                    // Calls the handler directly, so CanCreateRouteCommandExecuted is not
                    // consulted. Any exception, such as one from an unset port, is caught and
                    // logged inside the handler.
                    OnCreateRouteCommandExecuted();
                }
            }
        }

        /// <summary>
        /// The payload is ignored; only the command states are re-queried.
        /// </summary>
        private void OnBusyChanged(bool isBusy)
        {
            RaiseCanExecuteChanged();
        }

        private void OnSpinner(SpinnerMessage message)
        {
            // Shown sets Busy to one embedded value, and a second state, matched by an embedded
            // integer, sets another. Any other state leaves Busy as it is.
            if (message.State == SpinnerMessage.SpinnerState.Shown)
            {
                Busy = EmbeddedDataReader.ReadInt32(1452) != 0;
            }
            else if ((int)message.State == EmbeddedDataReader.ReadInt32(1456))
            {
                Busy = EmbeddedDataReader.ReadInt32(1460) != 0;
            }
            // Re-queries even when Busy did not change, since the Busy setter re-queries only on a
            // change.
            RaiseCanExecuteChanged();
        }

        private void OnImportStatus(ImportStatusPayload payload)
        {
            // Started, or a second state matched by an embedded integer, sets DownloadBusy to one
            // value, and every other state sets another.
            if ((int)payload.Status == EmbeddedDataReader.ReadInt32(1464) || payload.Status == ImportStatusPayload.ImportState.Started)
            {
                DownloadBusy = EmbeddedDataReader.ReadInt32(1468) != 0;
            }
            else
            {
                DownloadBusy = EmbeddedDataReader.ReadInt32(1472) != 0;
            }
            RaiseCanExecuteChanged();
        }
        #endregion
    }
}
