using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Windows.Media;

namespace App
{
    public sealed class MainViewModel3 : BindableBase
    {
        /// <summary>ShowMenu, under the name the main window uses.</summary>
        public bool IsExpanded
        {
            get { return ShowMenu; }
            set { ShowMenu = value; }
        }

        /// <summary>
        /// Control whether or not the menu is displayed
        /// </summary>
        private bool _ShowMenu;

        /// <summary>
        /// Track catalogue loading.
        /// </summary>
        private string _ChartsUpdated;

        private string _CatalogueChecked;

        /// <summary>
        /// Make the UI busy if the catalogue downloading.
        /// </summary>
        private bool _Busy;

        private bool _DownloadBusy;

        private bool _BuildExchangeSetBusy;

        /// <summary>
        /// Invoked when the chart storage is ready.
        /// </summary>
        private Action<bool> _OnGoStateUpdate;

        /// <summary>
        /// Invoked when the processing state changes.
        /// </summary>
        private Action<bool> _OnChartStateUpdate;

        /// <summary>
        /// Invoked when the spinner is shown or hidden.
        /// </summary>
        private Action<SpinnerMessage> _OnChartsUpdate;

        /// <summary>
        /// Invoked when the import status changes.
        /// </summary>
        private Action<ImportStatusPayload> _OnChartsUpdating;

        /// <summary>
        /// Control the menu.
        /// </summary>
        public DelegateCommand MenuCommand { get; private set; }

        /// <summary>
        /// Download chart updates.
        /// </summary>
        public DelegateCommand DownloadCommand { get; private set; }

        /// <summary>
        /// Build an exchange set.
        /// </summary>
        public DelegateCommand BuildExchangeSetCommand { get; private set; }

        /// <summary>
        /// Import an exchange set.
        /// </summary>
        public DelegateCommand ImportExchangeSetCommand { get; private set; }

        /// <summary>
        /// Refresh button
        /// </summary>
        public DelegateCommand RefreshCommand { get; private set; }

        /// <summary>
        /// Chart holdings button
        /// </summary>
        public DelegateCommand ChartHoldingsCommand { get; private set; }

        /// <summary>
        /// User message button
        /// </summary>
        public DelegateCommand UserMessagesCommand { get; private set; }

        /// <summary>
        /// Main view model constructor.
        /// </summary>
        public MainViewModel3()
        {
            // In the designer the constructor stops here, so the commands stay null and no events
            // are subscribed.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return;
            }

            // Menu, chart holdings and user messages have no can-execute check, so they are always
            // enabled. The other four depend on the busy flags and are re-evaluated by UiUpdate.
            MenuCommand = new DelegateCommand(Menu);
            DownloadCommand = new DelegateCommand(Download, CanDownload);
            BuildExchangeSetCommand = new DelegateCommand(BuildExchangeSet, CanBuildExchangeSet);
            ImportExchangeSetCommand = new DelegateCommand(ImportExchangeSet, CanImportExchangeSet);
            RefreshCommand = new DelegateCommand(Refresh, CanRefresh);
            ChartHoldingsCommand = new DelegateCommand(ChartHoldings);
            UserMessagesCommand = new DelegateCommand(UserMessages);

            // Updates of when the chart storage is ready.
            _OnGoStateUpdate = OnGoReadyUpdate;

            // Updates of when the processing state changes.
            _OnChartStateUpdate = OnChartReadyUpdate;

            // Updates of when the spinner is shown or hidden.
            _OnChartsUpdate = OnChartsUpdate;

            // Updates of when the import status changes.
            _OnChartsUpdating = OnChartsUpdating;

            // Weak subscriptions ensures strong references are not held.
            AppInfo.EventAggregator.GetEvent<IsChartStorageReady>().Subscribe(_OnGoStateUpdate, ThreadOption.UIThread);


            // Weak subscriptions ensures strong references are not held.
            AppInfo.EventAggregator.GetEvent<ProcessingStateChangedEvent>().Subscribe(_OnChartStateUpdate, ThreadOption.UIThread);

            // Weak subscriptions ensures strong references are not held.
            AppInfo.EventAggregator.GetEvent<SpinnerEvent>().Subscribe(_OnChartsUpdate, ThreadOption.UIThread);

            // Prism holds these subscriptions weakly by default, so the handlers are kept in
            // fields to live as long as this view model. ThreadOption.UIThread makes every handler
            // run on the UI thread, where UiUpdate can raise CanExecuteChanged and property
            // notifications.
            AppInfo.EventAggregator.GetEvent<ImportStatusEvent>().Subscribe(_OnChartsUpdating, ThreadOption.UIThread);
        }

        /// <summary>
        /// Whether the UI is busy.
        /// </summary>
        public bool Busy 
        {
            get
            {
                return this._Busy;
            }
            set
            {
                this.SetProperty(ref _Busy, value);
            }
        }

        /// <summary>
        /// Update notification that the charts are loaded
        /// </summary>
        public string ChartsUpdated 
        {
            get
            {
                return this._ChartsUpdated;
            }
            set
            {
                this.SetProperty(ref _ChartsUpdated, value);
            }
        }

        /// <summary>
        /// Update notification that the catalogue is loaded
        /// </summary>
        public string CatalogueChecked 
        {
            get
            {
                return this._CatalogueChecked;
            }
            set
            {
                this.SetProperty(ref _CatalogueChecked, value);
            }
        }

        /// <summary>
        /// Setting this raises no PropertyChanged. Commands see the new value only on the next
        /// UiUpdate.
        /// </summary>
        public bool DownloadBusy 
        {
            get
            {
                return this._DownloadBusy;
            }
            set
            {
                this._DownloadBusy = value;
            }
        }

        /// <summary>
        /// Setting this raises no PropertyChanged. Commands see the new value only on the next
        /// UiUpdate.
        /// </summary>
        public bool BuildExchangeSetBusy 
        {
            get
            {
                return this._BuildExchangeSetBusy;
            }
            set
            {
                this._BuildExchangeSetBusy = value;
            }
        }

        /// <summary>
        /// Control if the menu is shown its state.
        /// </summary>
        public bool ShowMenu
        {
            get
            {
                return this._ShowMenu;
            }
            set
            {
                // MenuButtonColor is derived from ShowMenu, so it is notified together with it,
                // and only when the value actually changes.
                if (_ShowMenu != value)
                {
                    this.SetProperty(ref _ShowMenu, value);
                    OnPropertyChanged(() => MenuButtonColor);
                }
            }
        }

        /// <summary>
        /// Colour of the menu button for its state.
        /// </summary>
        public SolidColorBrush MenuButtonColor
        {
            get
            {
                if (ShowMenu)
                {
                    return Styling.LightPrimaryBrush;
                }

                return Styling.LightAccentBrush;
            }
        }

        /// <summary>
        /// Refresh the command states and the update times.
        /// </summary>
        private void UiUpdate()
        {
            // CanExecute results are cached by bound controls, so every busy-flag change must be
            // followed by this refresh.
            MenuCommand.RaiseCanExecuteChanged();
            DownloadCommand.RaiseCanExecuteChanged();
            BuildExchangeSetCommand.RaiseCanExecuteChanged();
            ImportExchangeSetCommand.RaiseCanExecuteChanged();
            RefreshCommand.RaiseCanExecuteChanged();
            ChartHoldingsCommand.RaiseCanExecuteChanged();
            UserMessagesCommand.RaiseCanExecuteChanged();

            DateTime time;

            // DateTime.MinValue means no sync has happened yet, and the never-updated text is
            // shown instead of a time.
            if (AppSettings.LastSyncTime != DateTime.MinValue)
            {
                time = AppSettings.LastSyncTime;
                this.ChartsUpdated = time.ToString(StringTable.ReadString(2092), CultureInfo.CurrentCulture);
            }
            else
            {
                this.ChartsUpdated = Strings.NeverUpdated;
            }

            ICatalogueSyncService service = AppInfo.CatalogueSyncService;

            // DateTime.MinValue means the catalogue has not been checked yet.
            if (service.LastChecked != DateTime.MinValue)
            {
                time = service.LastChecked;
                this.CatalogueChecked = time.ToString(StringTable.ReadString(2092), CultureInfo.CurrentCulture);
            }
            else
            {
                this.CatalogueChecked = Strings.NeverChecked;
            }
        }

        /// <summary>
        /// Update the UI.
        /// </summary>
        /// <param name="isReady">Chart storage state</param>
        private void OnGoReadyUpdate(bool isReady)
        {
            UiUpdate();
        }

        /// <summary>
        /// Update the UI.
        /// </summary>
        /// <param name="isReady">Processing state</param>
        private void OnChartReadyUpdate(bool isReady)
        {
            // One processing flag drives all three busy states. While true, download, build,
            // import and refresh are all disabled. When false, all three are cleared, including
            // any set by an import or the spinner.
            BuildExchangeSetBusy = DownloadBusy = Busy = isReady;

            UiUpdate();
        }

        /// <summary>
        /// Update the UI.
        /// </summary>
        /// <param name="c">Spinner message</param>
        private void OnChartsUpdate(SpinnerMessage c)
        {
            // States other than Show and Hide leave Busy unchanged, but the UI is still refreshed.
            if (c.State == SpinnerMessage.SpinnerState.Show)
            {
                this.Busy = true;
            }
            else if (c.State == SpinnerMessage.SpinnerState.Hide)
            {
                this.Busy = false;
            }

            UiUpdate();
        }

        /// <summary>
        /// Update the UI.
        /// </summary>
        /// <param name="e">Import status</param>
        private void OnChartsUpdating(ImportStatusPayload e)
        {
            // Started and Importing both lock building and importing. Only Finished releases them.
            // Any other state changes nothing and skips the UI refresh.
            if (e.State == ImportStatusPayload.ImportState.Started
                || e.State == ImportStatusPayload.ImportState.Importing)
            {
                this.BuildExchangeSetBusy = true;
                UiUpdate();
                return;
            }

            if (e.State == ImportStatusPayload.ImportState.Finished)
            {
                this.BuildExchangeSetBusy = false;
                UiUpdate();
            }
        }

        /// <summary>
        /// Show or hide.
        /// </summary>
        private void Menu()
        {
            // Toggles the menu, so each click flips it between open and closed.
            this.ShowMenu = this.ShowMenu == false;
        }

        /// <summary>
        /// Download the chart updates.
        /// </summary>
        private async void Download()
        {
            // This is an async void method, so an exception not caught here would be raised on the
            // dispatcher rather than returned to the command.
            try
            {
                this.ShowMenu = false;
                // Download and build close the exchange set panel, while import closes the
                // catalogue panel, so only the panel doing the work stays open.
                ExchangeSetPanel.Instance.SetOpen(false);
                await CataloguePanel.Instance.DownloadAsync();
            }
            catch (Exception e)
            {
                AppInfo.LogException(e, MethodBase.GetCurrentMethod(), "", "");
            }
        }

        /// <summary>
        /// Build an exchange set from the selected charts.
        /// </summary>
        private void BuildExchangeSet()
        {
            try
            {
                this.ShowMenu = false;
                ExchangeSetPanel.Instance.SetOpen(false);
                CataloguePanel.Instance.BuildExchangeSet();
            }
            catch (Exception e)
            {
                AppInfo.LogException(e, MethodBase.GetCurrentMethod(), "", "");
            }
        }

        /// <summary>
        /// Import an exchange set.
        /// </summary>
        private void ImportExchangeSet()
        {
            try
            {
                this.ShowMenu = false;
                // This is the reverse of download and build: the catalogue panel closes and the
                // exchange set panel handles the import.
                CataloguePanel.Instance.SetOpen(false);
                ExchangeSetPanel.Instance.ImportExchangeSet();
            }
            catch (Exception e)
            {
                AppInfo.LogException(e, MethodBase.GetCurrentMethod(), "", "");
            }
        }

        /// <summary>
        /// Refresh the catalogue.
        /// </summary>
        private async void Refresh()
        {
            try
            {
                this.ShowMenu = false;
                // Busy is set and the commands are refreshed before the await, so no second
                // refresh or download can start while this one runs.
                this.Busy = true;
                UiUpdate();
                await AppInfo.CatalogueSyncService.RefreshAsync(true);
                AppInfo.EventAggregator.GetEvent<RefreshAvailableListCompletedEvent>().Publish(true);
            }
            catch (Exception e)
            {
                AppInfo.EventAggregator.GetEvent<RefreshAvailableListCompletedEvent>().Publish(false);
                AppInfo.LogException(e, MethodBase.GetCurrentMethod(), "", StringTable.ReadString(27416));
            }
            finally
            {
                // This runs on both success and failure, so the commands are always re-enabled. A
                // spinner or processing event arriving meanwhile may already have changed Busy.
                this.Busy = false;
                UiUpdate();
            }
        }

        /// <summary>
        /// Open chart holdings page
        /// </summary>
        private void ChartHoldings()
        {
            this.ShowMenu = false;
            // The value published is always true. Opening the page is left to the event's
            // subscribers.
            AppInfo.EventAggregator.GetEvent<ChartHoldingsClicked>().Publish(true);
        }

        private void UserMessages()
        {
            this.ShowMenu = false;
            AppInfo.EventAggregator.GetEvent<UserMessagesClicked>().Publish(true);
        }

        /// <summary>
        /// Can download the chart updates.
        /// </summary>
        /// <returns></returns>
        private bool CanDownload()
        {
            // Download needs four things: nothing busy, a ready sync service, a pending
            // reconciliation, and at least one record in it. A null reconciliation or an empty one
            // gives false.
            try
            {
                ICatalogueSyncService service = AppInfo.CatalogueSyncService;

                if (Busy || DownloadBusy)
                {
                    return false;
                }

                if (!service.IsReady)
                {
                    return false;
                }

                ReconciliationSet reconciliation = service.PendingReconciliation;

                if (reconciliation == null)
                {
                    return false;
                }

                if (!reconciliation.Records.Any())
                {
                    return false;
                }

                return true;
            }
            catch(Exception e)
            {
                AppInfo.LogException(e, MethodBase.GetCurrentMethod(), "", StringTable.ReadString(2095));
                return false;
            }
        }

        /// <summary>
        /// Can build an exchange set.
        /// </summary>
        /// <returns></returns>
        private bool CanBuildExchangeSet()
        {
            try
            {
                // Build and import follow the same rule: blocked by general, download or build
                // busy.
                if (Busy || DownloadBusy)
                {
                    return false;
                }

                if (BuildExchangeSetBusy)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch(Exception e)
            {
                AppInfo.LogException(e, MethodBase.GetCurrentMethod(), "", StringTable.ReadString(2136));
                return false;
            }
        }

        /// <summary>
        /// Can import an exchange set.
        /// </summary>
        /// <returns></returns>
        private bool CanImportExchangeSet()
        {
            try
            {
                if (Busy || DownloadBusy)
                {
                    return false;
                }

                if (BuildExchangeSetBusy)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                AppInfo.LogException(e, MethodBase.GetCurrentMethod(), "", StringTable.ReadString(2193));
                return false;
            }
        }

        /// <summary>
        /// Can refresh the catalogue.
        /// </summary>
        /// <returns></returns>
        private bool CanRefresh()
        {
            // When offline, refresh is always disabled, whatever the busy flags are.
            if (AppInfo.Settings.IsOnline)
            {
                if (!Busy && !DownloadBusy)
                {
                    // Refresh is allowed only when none of the three busy flags is set.
                    return BuildExchangeSetBusy == false;
                }
            }

            return false;
        }
    }
}
