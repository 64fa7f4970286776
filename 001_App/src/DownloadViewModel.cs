/*
 * Drives a download window with two grids: cells that need downloading (out-of-date or pinned) and
 * all known cells. The constructor subscribes four aggregated events on the UI thread. When the
 * spinner event reports Stopped, RebuildCells merges the catalog's held, available, licensed and
 * out-of-date sets into one keyed dictionary of AppItem objects and publishes fresh grid lists.
 * The commands either rewrite the stored cell selection (included and excluded name lists) and
 * reload the catalog, or pass record batches to the downloader. Command enablement depends on the
 * grid selections and on three busy flags combined in Busy, and window and column sizes are read
 * from and written back to AppSettings.
 */
using Zalvedor.Cvc;
using Zalvedor.Draw.Cvc;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using GridViewLength = Telerik.Windows.Controls.GridViewLength;

namespace App
{
    public sealed class DownloadViewModel : BindableBase
    {
        /// <summary>
        /// Backing values for the window size and column widths. The Download set belongs to the
        /// download grid and the All set to the all-cells grid; the constructor fills them from
        /// AppSettings, or from embedded sample values in design mode.
        /// </summary>
        int _windowWidth;
        int _downloadGridHeight;
        GridViewLength _nameColWidthDownload;
        GridViewLength _titleColWidthDownload;
        GridViewLength _sizeColWidthDownload;
        GridViewLength _heldColWidthDownload;
        GridViewLength _availableColWidthDownload;
        GridViewLength _licensedColWidthDownload;
        GridViewLength _nameColWidthAll;
        GridViewLength _titleColWidthAll;
        GridViewLength _sizeColWidthAll;
        GridViewLength _heldColWidthAll;
        GridViewLength _availableColWidthAll;
        GridViewLength _licensedColWidthAll;

        /// <summary>
        /// Keyed by cell key and kept across rebuilds, so each AppItem is created once and then
        /// updated in place on later rebuilds. Nothing in this class removes entries, so the count
        /// can only grow.
        /// </summary>
        readonly Dictionary<string, AppItem> _outOfDateCellDictionary = new Dictionary<string, AppItem>();
        /// <summary>
        /// Bound grid sources; RebuildCells assigns new list instances through the properties so
        /// that SetProperty sees a changed reference and notifies.
        /// </summary>
        List<AppItem> _allCells = new List<AppItem>();
        List<AppItem> _downloadCells = new List<AppItem>();

        /// <summary>
        /// Current grid selections, replaced by the SelectedDownloadCells and SelectedAllCells
        /// setters and emptied by RebuildCells; the command CanExecute predicates read them.
        /// </summary>
        List<AppItem> _selectedDownloadCells = new List<AppItem>();
        List<AppItem> _selectedAllCells = new List<AppItem>();

        /// <summary>
        /// The subscribed handlers are kept in fields so they live as long as the view model,
        /// because Prism's default Subscribe holds only a weak reference to the delegate.
        /// </summary>
        private Action<SpinnerMessage> OnSynchronizeCompleted_;
        private Action<bool> OnRefreshAvailableListCompleted_;
        private Action<bool> OnLoadCompleted_;
        private Action<ImportStatusPayload> OnChartFolderStructsChanged_;

        /// <summary>
        /// Serializes RebuildCells so two rebuilds never mutate the shared dictionary at the same
        /// time.
        /// </summary>
        readonly object _cellsLock = new object();

        public DownloadViewModel()
        {
            // At design time the view model gets sample rows and sizes from embedded data and
            // returns early, so no events are subscribed and every command property stays null.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                // sample rows for the designer
                for (int i = EmbeddedDataReader.ReadInt32(764); i < EmbeddedDataReader.ReadInt32(780); i += EmbeddedDataReader.ReadInt32(776))
                {
                    AllCells.Add(new AppItem(StringTable.ReadString(2908), StringTable.ReadString(2925), (long)EmbeddedDataReader.ReadInt32(768), StringTable.ReadString(2980), new List<Record>(), EmbeddedDataReader.ReadInt32(772) != 0));
                }

                _windowWidth = EmbeddedDataReader.ReadInt32(784);
                _downloadGridHeight = EmbeddedDataReader.ReadInt32(788);
                _nameColWidthDownload = new GridViewLength(EmbeddedDataReader.ReadDouble(792));
                _titleColWidthDownload = new GridViewLength(EmbeddedDataReader.ReadDouble(800));
                _sizeColWidthDownload = new GridViewLength(EmbeddedDataReader.ReadDouble(808));
                _heldColWidthDownload = new GridViewLength(EmbeddedDataReader.ReadDouble(816));
                _availableColWidthDownload = new GridViewLength(EmbeddedDataReader.ReadDouble(824));
                _licensedColWidthDownload = new GridViewLength(EmbeddedDataReader.ReadDouble(832));
                _nameColWidthAll = new GridViewLength(EmbeddedDataReader.ReadDouble(840));
                _titleColWidthAll = new GridViewLength(EmbeddedDataReader.ReadDouble(848));
                _sizeColWidthAll = new GridViewLength(EmbeddedDataReader.ReadDouble(856));
                _heldColWidthAll = new GridViewLength(EmbeddedDataReader.ReadDouble(864));
                _availableColWidthAll = new GridViewLength(EmbeddedDataReader.ReadDouble(872));
                _licensedColWidthAll = new GridViewLength(EmbeddedDataReader.ReadDouble(880));
                return;
            }

            // Stays true until the first spinner Stopped event; while it is true, a successful
            // available-list refresh keeps the chart holdings panel hidden.
            IsLoading = true;

            // Spinner Started marks a refresh in progress; Stopped rebuilds the grids first and
            // only then clears the busy flags, so the commands are re-queried against the new
            // lists and the emptied selections.
            OnSynchronizeCompleted_ = new Action<SpinnerMessage>((msg) =>
            {
                switch (msg.State)
                {
                    case SpinnerMessage.SpinnerState.Started:
                        RefreshBusy = true;

                        refreshCommands();
                        break;
                    case SpinnerMessage.SpinnerState.Stopped:
                        RebuildCells();

                        RefreshBusy = false;
                        IsLoading = false;

                        refreshCommands();
                        break;
                }
            });

            // A failed refresh always hides the panel. A successful one shows it only after
            // loading is finished; for example, success while IsLoading is still true sets it to
            // false.
            OnRefreshAvailableListCompleted_ = new Action<bool>(success =>
            {
                if (!success)
                {
                    ChartHolding_IsVisible = false;
                }
                else
                {
                    ChartHolding_IsVisible = !IsLoading;
                }
            });

            // The processing-state payload maps directly onto DownloadBusy, so downloads in
            // progress disable every command through Busy.
            OnLoadCompleted_ = new Action<bool>(isProcessing =>
            {
                DownloadBusy = isProcessing;
                refreshCommands();
            });

            OnChartFolderStructsChanged_ = new Action<ImportStatusPayload>(payload =>
            {
                // Completed and Failed both end the import busy state and Started begins it; any
                // other import state is ignored and changes nothing.
                if (payload.State == ImportStatusPayload.ImportState.Completed || payload.State == ImportStatusPayload.ImportState.Failed)
                {
                    ExchangeSetBusy = false;
                    refreshCommands();
                }
                else if (payload.State == ImportStatusPayload.ImportState.Started)
                {
                    ExchangeSetBusy = true;
                    refreshCommands();
                }
            });

            // observe spinner state changes
            AppInfo.EventAggregator.GetEvent<SpinnerEvent>().Subscribe(
                OnSynchronizeCompleted_, ThreadOption.UIThread);

            // observe download processing state
            AppInfo.EventAggregator.GetEvent<ProcessingStateChangedEvent>().Subscribe(
                OnLoadCompleted_, ThreadOption.UIThread);

            // observe exchange set imports
            AppInfo.EventAggregator.GetEvent<ImportStatusEvent>().Subscribe(
                OnChartFolderStructsChanged_, ThreadOption.UIThread);

            // observe cell availability refreshes to all cells list
            AppInfo.EventAggregator.GetEvent<RefreshAvailableListCompletedEvent>().Subscribe(
                OnRefreshAvailableListCompleted_, ThreadOption.UIThread);

            // Hiding goes through the property setter, so the false value is also stored in
            // ShowChartHoldings.
            HideDialog = new DelegateCommand(() =>
            {
                ChartHolding_IsVisible = false;
            });

            // Restores the last saved panel visibility; the setter writes the same value back to
            // settings.
            ChartHolding_IsVisible = AppSettings.ShowChartHoldings;

            // Enabled when at least one selected download-grid cell is not Pinned and nothing is
            // busy. For example, a selection of one Pinned and one OutOfDate cell enables it,
            // while a selection of only Pinned cells does not.
            ShowSelectedCommand = new DelegateCommand(async () =>
            {
                await showSelectedAsync();
            }, () =>
            {
                // The nested ternary is the same as Any(...) && !Busy.
                return _selectedDownloadCells.Any(x => x.Mode != ModeKind.Pinned) ? (Busy ? false : true) : false;
            });

            // The mirror of ShowSelectedCommand: it needs at least one Pinned cell in the
            // download-grid selection.
            RemoveSelectedCommand = new DelegateCommand(async () =>
            {
                await removeSelectedAsync();
            }, () =>
            {
                return _selectedDownloadCells.Any(x => x.Mode == ModeKind.Pinned) ? (Busy ? false : true) : false;
            });

            // Works on the all-cells grid selection and needs a cell that is unrestricted, Held
            // and available all at once.
            RestoreRemovedCommand = new DelegateCommand(async () =>
            {
                await restoreRemovedAsync();
            }, () =>
            {
                return _selectedAllCells.Any(x => x.IsNotRestricted && x.Mode == ModeKind.Held && x.IsAvailable) ? (Busy ? false : true) : false;
            });

            // Enabled by any unrestricted, available cell selected in the all-cells grid, whatever
            // its Mode.
            DownloadNowAllListCommand = new DelegateCommand(async () =>
            {
                await downloadNowAllItemsAsync();
            }, () =>
            {
                return _selectedAllCells.Any(x => x.IsNotRestricted && x.IsAvailable) ? (Busy ? false : true) : false;
            });

            // Same test as DownloadNowAllListCommand, applied to the download-grid selection.
            DownloadNowSelectedListCommand = new DelegateCommand(async () =>
            {
                await downloadNowSelectedItemsAsync();
            }, () =>
            {
                return _selectedDownloadCells.Any(x => x.IsNotRestricted && x.IsAvailable) ? (Busy ? false : true) : false;
            });

            // stored window size and column widths
            _windowWidth = AppSettings.DownloadWindowWidth;
            _downloadGridHeight = AppSettings.DownloadGridHeight;
            // Widths are stored in settings as whole numbers and wrapped in GridViewLength for
            // binding.
            _nameColWidthDownload = new GridViewLength(AppSettings.NameColWidthDownload);
            _titleColWidthDownload = new GridViewLength(AppSettings.TitleColWidthDownload);
            _sizeColWidthDownload = new GridViewLength(AppSettings.SizeColWidthDownload);
            _heldColWidthDownload = new GridViewLength(AppSettings.HeldColWidthDownload);
            _availableColWidthDownload = new GridViewLength(AppSettings.AvailableColWidthDownload);
            _licensedColWidthDownload = new GridViewLength(AppSettings.LicensedColWidthDownload);

            _nameColWidthAll = new GridViewLength(AppSettings.NameColWidthAll);
            _titleColWidthAll = new GridViewLength(AppSettings.TitleColWidthAll);
            _sizeColWidthAll = new GridViewLength(AppSettings.SizeColWidthAll);
            _heldColWidthAll = new GridViewLength(AppSettings.HeldColWidthAll);
            _availableColWidthAll = new GridViewLength(AppSettings.AvailableColWidthAll);
            _licensedColWidthAll = new GridViewLength(AppSettings.LicensedColWidthAll);
        }

        public DelegateCommand HideDialog { get; private set; }

        public DelegateCommand ShowAllCommand { get; private set; }
        public DelegateCommand ShowSelectedCommand { get; private set; }
        public DelegateCommand RemoveSelectedCommand { get; private set; }
        public DelegateCommand RestoreRemovedCommand { get; private set; }
        public DelegateCommand SelectDownloadCommand { get; private set; }
        /// <summary>
        /// Get-only, so these two can be assigned only in the constructor.
        /// </summary>
        public DelegateCommand DownloadNowAllListCommand { get; }
        public DelegateCommand DownloadNowSelectedListCommand { get; }

        public int WindowWidth
        {
            get { return _windowWidth; }
            // The chained assignment stores the value in the field and in AppSettings together.
            // The inequality check skips the settings write when the value is unchanged.
            set { if (_windowWidth != value) { _windowWidth = AppSettings.DownloadWindowWidth = value; } }
        }

        public int DownloadGridHeight
        {
            get { return _downloadGridHeight; }
            set { if (_downloadGridHeight != value) { _downloadGridHeight = AppSettings.DownloadGridHeight = value; } }
        }

        public GridViewLength NameColWidthDownload
        {
            get { return _nameColWidthDownload; }
            // The cast drops any fraction before saving; for example, a column dragged to 120.7 is
            // stored as 120 and restored as 120 next time.
            set { if (_nameColWidthDownload != value) { _nameColWidthDownload = value; AppSettings.NameColWidthDownload = (int)_nameColWidthDownload.Value; } }
        }

        public GridViewLength TitleColWidthDownload
        {
            get { return _titleColWidthDownload; }
            set { if (_titleColWidthDownload != value) { _titleColWidthDownload = value; AppSettings.TitleColWidthDownload = (int)_titleColWidthDownload.Value; } }
        }

        public GridViewLength SizeColWidthDownload
        {
            get { return _sizeColWidthDownload; }
            set { if (_sizeColWidthDownload != value) { _sizeColWidthDownload = value; AppSettings.SizeColWidthDownload = (int)_sizeColWidthDownload.Value; } }
        }

        public GridViewLength HeldColWidthDownload
        {
            get { return _heldColWidthDownload; }
            set { if (_heldColWidthDownload != value) { _heldColWidthDownload = value; AppSettings.HeldColWidthDownload = (int)_heldColWidthDownload.Value; } }
        }

        public GridViewLength AvailableColWidthDownload
        {
            get { return _availableColWidthDownload; }
            set { if (_availableColWidthDownload != value) { _availableColWidthDownload = value; AppSettings.AvailableColWidthDownload = (int)_availableColWidthDownload.Value; } }
        }

        public GridViewLength LicensedColWidthDownload
        {
            get { return _licensedColWidthDownload; }
            set { if (_licensedColWidthDownload != value) { _licensedColWidthDownload = value; AppSettings.LicensedColWidthDownload = (int)_licensedColWidthDownload.Value; } }
        }

        public GridViewLength NameColWidthAll
        {
            get { return _nameColWidthAll; }
            set { if (_nameColWidthAll != value) { _nameColWidthAll = value; AppSettings.NameColWidthAll = (int)_nameColWidthAll.Value; } }
        }

        public GridViewLength TitleColWidthAll
        {
            get { return _titleColWidthAll; }
            set { if (_titleColWidthAll != value) { _titleColWidthAll = value; AppSettings.TitleColWidthAll = (int)_titleColWidthAll.Value; } }
        }

        public GridViewLength SizeColWidthAll
        {
            get { return _sizeColWidthAll; }
            set { if (_sizeColWidthAll != value) { _sizeColWidthAll = value; AppSettings.SizeColWidthAll = (int)_sizeColWidthAll.Value; } }
        }

        public GridViewLength HeldColWidthAll
        {
            get { return _heldColWidthAll; }
            set { if (_heldColWidthAll != value) { _heldColWidthAll = value; AppSettings.HeldColWidthAll = (int)_heldColWidthAll.Value; } }
        }

        public GridViewLength AvailableColWidthAll
        {
            get { return _availableColWidthAll; }
            set { if (_availableColWidthAll != value) { _availableColWidthAll = value; AppSettings.AvailableColWidthAll = (int)_availableColWidthAll.Value; } }
        }

        public GridViewLength LicensedColWidthAll
        {
            get { return _licensedColWidthAll; }
            set { if (_licensedColWidthAll != value) { _licensedColWidthAll = value; AppSettings.LicensedColWidthAll = (int)_licensedColWidthAll.Value; } }
        }

        bool _chartHolding_IsVisible;
        /// <summary>
        /// Bound visibility of the chart holdings panel; each change raises PropertyChanged through
        /// SetProperty and is saved to ShowChartHoldings for the next session.
        /// </summary>
        public bool ChartHolding_IsVisible
        {
            get
            {
                return _chartHolding_IsVisible;
            }
            set
            {
                if (_chartHolding_IsVisible != value)
                {
                    SetProperty(ref _chartHolding_IsVisible, value); AppSettings.ShowChartHoldings = value;
                }
            }
        }

        bool _downloadBusy;
        /// <summary>
        /// The three busy flags are private, so each setter raises PropertyChanged for Busy, the
        /// only busy value the view can bind to.
        /// </summary>
        bool DownloadBusy
        {
            get { return _downloadBusy; }
            set { _downloadBusy = value; OnPropertyChanged("Busy"); }
        }

        bool _refreshBusy;
        bool RefreshBusy
        {
            get { return _refreshBusy; }
            set { _refreshBusy = value; OnPropertyChanged("Busy"); }
        }

        bool _exchangeSetBusy;
        bool ExchangeSetBusy
        {
            get { return _exchangeSetBusy; }
            set { _exchangeSetBusy = value; OnPropertyChanged("Busy"); }
        }
        /// <summary>
        /// True when any one of the download, refresh or import flags is set.
        /// </summary>
        public bool Busy { get { return DownloadBusy || RefreshBusy || ExchangeSetBusy ? true : false; } }

        bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        /// <summary>
        /// SetProperty notifies only when the new list differs from the current one. The
        /// design-mode sample rows are added through the getter, so they raise no notification.
        /// </summary>
        public List<AppItem> AllCells
        {
            get { return _allCells; }
            set { SetProperty(ref _allCells, value); /* notify listUI to update itself */ }
        }

        public List<AppItem> DownloadCells
        {
            get { return _downloadCells; }
            set { SetProperty(ref _downloadCells, value); /* notify listUI to update itself */ }
        }

        /// <summary>
        /// Grids supply selections as plain objects. Non-AppItem entries are dropped and the rest
        /// copied into a new list, and a null value makes OfType throw.
        /// </summary>
        public IEnumerable<object> SelectedDownloadCells
        {
            get { return _selectedDownloadCells; }
            set
            {
                var cast = value.OfType<AppItem>().ToList();
                /* notify listUI to update itself */
                SetProperty(ref _selectedDownloadCells, cast);

                // Only the commands whose predicates read the download-grid selection are
                // re-queried here.
                ShowSelectedCommand.RaiseCanExecuteChanged();
                RemoveSelectedCommand.RaiseCanExecuteChanged();
                DownloadNowSelectedListCommand.RaiseCanExecuteChanged();
            }
        }

        public IEnumerable<object> SelectedAllCells
        {
            get { return _selectedAllCells; }
            set
            {
                var cast = value.OfType<AppItem>().ToList();
                SetProperty(ref _selectedAllCells, cast);

                // Restore and download-all are the two commands that read the all-cells selection.
                RestoreRemovedCommand.RaiseCanExecuteChanged();
                DownloadNowAllListCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Merges the catalog sets in a fixed order: held, available, licensed, out-of-date, then
        /// pinned names. Each later pass overwrites Mode, so a key that is both held and listed in
        /// Included ends up Pinned. For example, a key that is held and later appears in the
        /// out-of-date set is switched to OutOfDate and added to the download list.
        /// </summary>
        public void RebuildCells()
        {
            lock (_cellsLock)
            {
                try
                {
                    ReconciliationSet heldSet = AppInfo.Catalog.GetHeldSet();
                    List<AppItem> downloadCells;

                    // held cells with their files and editions
                    foreach (HeldEntry entry in heldSet.HeldEntries)
                    {
                        // When the lookup returns an edition without a value, the version is left
                        // as an empty string.
                        EditionNumber edition = ((IEditionLookup)AppInfo.EditionSource).Lookup(entry.Key).Edition;
                        string version = edition.HasValue ? edition.ToString() : string.Empty;
                        // The cell size is the sum of Length over the files this filter yields
                        // from the entry's records.
                        ItemFilter files = new ItemFilter(entry.Records, AppInfo.Configuration.FileFilter);

                        // Existing items are refreshed in place, so any list or grid row already
                        // holding the instance sees the new Mode, Size, Version and Records.
                        if (_outOfDateCellDictionary.ContainsKey(entry.Key))
                        {
                            AppItem cell = _outOfDateCellDictionary[entry.Key];
                            cell.Mode = ModeKind.Held;
                            cell.Size = files.Sum(file => file.Length);
                            cell.Version = version;
                            cell.Records = entry.Records;
                        }
                        else
                        {
                            _outOfDateCellDictionary.Add(entry.Key, new AppItem(entry.Key, entry.Title, files.Sum(file => file.Length), version, entry.Records, false, ModeKind.Held));
                        }
                    }

                    // available cells
                    foreach (CatalogEntry entry in heldSet.AvailableEntries)
                    {
                        if (_outOfDateCellDictionary.ContainsKey(entry.Key))
                        {
                            // An available entry that is already known only changes Mode; its size
                            // and version from an earlier pass are kept.
                            _outOfDateCellDictionary[entry.Key].Mode = ModeKind.Available;
                        }
                        else
                        {
                            // A cell that is only available starts with zero size and an empty
                            // version.
                            _outOfDateCellDictionary.Add(entry.Key, new AppItem(entry.Key, entry.Title, 0, string.Empty, entry.Records, false, ModeKind.Available));
                        }
                    }

                    // licensed cells, versioned by their last record
                    foreach (CatalogEntry entry in heldSet.LicensedEntries)
                    {
                        // Last throws on an entry with no records, which stops the rebuild in the
                        // catch below with the dictionary partly updated.
                        string version = entry.Records.Last().Edition.ToString();

                        // A licensed entry replaces the mode, resets the size to zero and takes
                        // the version from its last record.
                        if (_outOfDateCellDictionary.ContainsKey(entry.Key))
                        {
                            AppItem cell = _outOfDateCellDictionary[entry.Key];
                            cell.Mode = ModeKind.Licensed;
                            cell.Size = 0;
                            cell.Version = version;
                            cell.Records = entry.Records;
                        }
                        else
                        {
                            _outOfDateCellDictionary.Add(entry.Key, new AppItem(entry.Key, entry.Title, 0, version, entry.Records, false, ModeKind.Licensed));
                        }
                    }

                    ReconciliationSet outOfDateSet = AppInfo.Catalog.GetOutOfDateSet();
                    downloadCells = new List<AppItem>();

                    foreach (HeldEntry entry in outOfDateSet.HeldEntries)
                    {
                        // Out-of-date keys that no earlier pass added to the dictionary are
                        // skipped rather than created.
                        if (_outOfDateCellDictionary.ContainsKey(entry.Key))
                        {
                            AppItem cell = _outOfDateCellDictionary[entry.Key];
                            cell.Mode = ModeKind.OutOfDate;
                            downloadCells.Add(cell);
                        }
                    }

                    // Names in the stored Included list become Pinned rows in the download grid;
                    // names with no dictionary entry are ignored.
                    foreach (string name in AppInfo.Preferences.CellSelection.Included)
                    {
                        if (_outOfDateCellDictionary.ContainsKey(name))
                        {
                            AppItem cell = _outOfDateCellDictionary[name];
                            cell.Mode = ModeKind.Pinned;
                            downloadCells.Add(cell);
                        }
                    }

                    // A new list instance is assigned on every rebuild, so the download grid is
                    // always notified.
                    DownloadCells = downloadCells;

                    // Because items are updated in place, the all-cells list is replaced only when
                    // the dictionary has gained entries since the last rebuild.
                    if (AllCells.Count != _outOfDateCellDictionary.Count)
                    {
                        AllCells = _outOfDateCellDictionary.Values.ToList();
                    }

                    // The selections are emptied in place, which raises no notification. The
                    // spinner handler calls refreshCommands afterwards so the commands re-read
                    // them.
                    _selectedDownloadCells.Clear();
                    _selectedAllCells.Clear();
                }
                catch (Exception ex)
                {
                    // Any failure is logged and swallowed, leaving the grids as they were at the
                    // point of failure.
                    AppInfo.LogException(ex, MethodBase.GetCurrentMethod(), "", "");
                }
            }
        }

        /// <summary>
        /// Removes the selected names from Excluded and adds the selected download cells to
        /// Included, then reloads the catalog. The grids change only on a later RebuildCells.
        /// </summary>
        async Task showSelectedAsync()
        {
            try
            {
                List<AppItem> selectedCells = SelectedDownloadCells.OfType<AppItem>().ToList();

                IEnumerable<string> excluded = AppInfo.Preferences.CellSelection.Excluded.Except(selectedCells.Select(x => x.Name));
                // Only selected items that are also present in _downloadCells are added. For
                // example, with Included {A} and selection {B, C}, where C is not in the download
                // list, the result is {A, B}.
                IEnumerable<string> included = AppInfo.Preferences.CellSelection.Included.Union(_downloadCells.Where(x => selectedCells.Contains(x)).Select(x => x.Name));

                // A new EmptyResult built from both lists replaces the stored selection.
                AppInfo.Preferences.CellSelection = new EmptyResult(excluded, included);

                // Task.Run keeps the catalog reload off the UI thread while this method awaits it.
                await Task.Run(() => AppInfo.Catalog.Reload());
            }
            catch (Exception ex)
            {
                AppInfo.LogException(ex, MethodBase.GetCurrentMethod(), "", "");
            }
        }

        /// <summary>
        /// Takes the selected download cells out of Included and leaves Excluded unchanged. For
        /// example, Included {A, B} with B selected becomes {A}.
        /// </summary>
        async Task removeSelectedAsync()
        {
            try
            {
                List<AppItem> selectedCells = SelectedDownloadCells.OfType<AppItem>().ToList();

                IEnumerable<string> excluded = AppInfo.Preferences.CellSelection.Excluded;
                IEnumerable<string> included = AppInfo.Preferences.CellSelection.Included.Except(_downloadCells.Where(x => selectedCells.Contains(x)).Select(x => x.Name));

                AppInfo.Preferences.CellSelection = new EmptyResult(excluded, included);

                await Task.Run(() => AppInfo.Catalog.Reload());
            }
            catch (Exception ex)
            {
                AppInfo.LogException(ex, MethodBase.GetCurrentMethod(), "", "");
            }
        }

        /// <summary>
        /// Adds the names of the selected all-cells rows to Excluded and keeps Included as it is,
        /// then reloads the catalog.
        /// </summary>
        async Task restoreRemovedAsync()
        {
            try
            {
                EmptyResult selection = AppInfo.Preferences.CellSelection;
                List<AppItem> selectedCells = SelectedAllCells.OfType<AppItem>().ToList();

                IEnumerable<string> excluded = selection.Excluded.Union(selectedCells.Select(x => x.Name));

                AppInfo.Preferences.CellSelection = new EmptyResult(excluded, selection.Included);

                await Task.Run(() => AppInfo.Catalog.Reload());
            }
            catch (Exception ex)
            {
                AppInfo.LogException(ex, MethodBase.GetCurrentMethod(), "", "");
            }
        }

        /// <summary>
        /// Flattens the records of the qualifying selected cells into a single list and hands it to
        /// the downloader.
        /// </summary>
        async Task downloadNowAllItemsAsync()
        {
            try
            {
                List<AppItem> selectedCells = SelectedAllCells.OfType<AppItem>().ToList();

                // The inner try covers building the batch and the download; the outer one covers
                // copying the selection.
                try
                {
                    // The records of the selected unrestricted, available cells are sent as one batch.
                    List<Record> records = selectedCells.Where(x => x.IsNotRestricted && x.IsAvailable).SelectMany(x => x.Records).ToList();

                    // The shared cancel flag is cleared before the batch starts.
                    DownloadProgress.Current.IsCancelled = false;

                    await ChartDownloader.Instance.DownloadAsync(records);
                }
                catch (Exception ex)
                {
                    AppInfo.LogException(ex, MethodBase.GetCurrentMethod(), "", "");
                }
            }
            catch (Exception ex)
            {
                AppInfo.LogException(ex, MethodBase.GetCurrentMethod(), "", "");
            }
        }

        /// <summary>
        /// Same flow as downloadNowAllItemsAsync, fed from the download-grid selection.
        /// </summary>
        async Task downloadNowSelectedItemsAsync()
        {
            try
            {
                List<AppItem> selectedCells = SelectedDownloadCells.OfType<AppItem>().ToList();

                try
                {
                    // The records of the selected unrestricted, available cells are sent as one batch.
                    List<Record> records = selectedCells.Where(x => x.IsNotRestricted && x.IsAvailable).SelectMany(x => x.Records).ToList();

                    DownloadProgress.Current.IsCancelled = false;

                    await ChartDownloader.Instance.DownloadAsync(records);
                }
                catch (Exception ex)
                {
                    AppInfo.LogException(ex, MethodBase.GetCurrentMethod(), "", "");
                }
            }
            catch (Exception ex)
            {
                AppInfo.LogException(ex, MethodBase.GetCurrentMethod(), "", "");
            }
        }

        /// <summary>
        /// The event handlers run on the UI thread, so this queues the re-query on the UI
        /// dispatcher to run after the current handler finishes.
        /// </summary>
        void refreshCommands()
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(raiseCanExecuteChanged));
        }

        /// <summary>
        /// Re-queries every command whose CanExecute reads a selection or Busy.
        /// </summary>
        void raiseCanExecuteChanged()
        {
            ShowSelectedCommand.RaiseCanExecuteChanged();
            RemoveSelectedCommand.RaiseCanExecuteChanged();
            RestoreRemovedCommand.RaiseCanExecuteChanged();
            DownloadNowSelectedListCommand.RaiseCanExecuteChanged();
            DownloadNowAllListCommand.RaiseCanExecuteChanged();
        }
    }
}
