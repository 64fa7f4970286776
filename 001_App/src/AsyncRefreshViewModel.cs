/*
 * Holds the state and commands for a dialog that checks whether an update is required, looks for
 * an existing exchange set and turns page-build progress into text, using BindableBase for the
 * bindable state. The constructor reads flags from embedded data. In design mode it fills a few
 * display values and returns early, leaving the HTTP client, the commands, the export path and the
 * event aggregator unset. Otherwise it binds each command to a handler method and loads the export
 * path from settings. InitializeSession either hands the update-required stage to SetDisplayState,
 * or checks for an exchange set and logs any failure.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Threading;
using System.Windows;

using App.Properties;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;

#pragma warning disable IDE0044 // Add readonly modifier

namespace App
{
    public sealed partial class AsyncRefreshViewModel
      : BindableBase
    {
        /// <summary>The instance the main window made; App2 hands it on.</summary>
        public static AsyncRefreshViewModel Current { get; set; }

        /// <summary>
        /// Assigned only at the end of the non-design constructor path, so it stays null in design
        /// mode.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        private ExportStage currentDisplay;
        private bool visible;
        private double currentProgressPercentage;
        private string downloadSpeedDescription;
        private string downloadCellDescription;
        private string exportPath;
        private string exportProvider;
        private bool isProgressIndeterminate;
        private string processDescription;
        private bool exchangeSetExists;
        private bool canClose;
        private string updateJustification;
        private CancellationTokenSource cancellationTokenSource;
        private bool retryingInternet;
        private string downloadText;
        private string exportEtaDescription;
        private bool enableDownloadButtons;
        private BuildStatus buildState;
        /// <summary>
        /// One client per instance, built on a handler whose cookie setting comes from embedded
        /// data; null in design mode.
        /// </summary>
        private readonly HttpClient httpClient;
        private DelegateCommand cancelCommand;
        private DelegateCommand updateCommand;
        private DelegateCommand exportWithoutUpdateCommand;
        private DelegateCommand hideDialogCommand;
        private DelegateCommand nullCommand;
        private DelegateCommand<string> exportCommand;
        private DelegateCommand startExportCommand;
        private DelegateCommand cancelExportCommand;
        private DelegateCommand browseFolderCommand;
        private DelegateCommand openExportFolderCommand;

        #region AsyncRefreshViewModel()

        public AsyncRefreshViewModel(IEventAggregator eventAggregator)
        {
            // Read before the design-mode check, so it is set on both constructor paths.
            enableDownloadButtons = EmbeddedDataReader.ReadInt32(2076) != 0;

            if(DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                Visible                   =  EmbeddedDataReader.ReadInt32(2080) != 0;
                // Writes the backing field directly, unlike the neighbouring lines, which assign
                // through properties.
                currentProgressPercentage =  EmbeddedDataReader.ReadDouble(2084);
                ProcessDescription        =  StringTable.ReadString(7178);
                ExportPath                =  StringTable.ReadString(4228);
                CurrentDisplay            =  (ExportStage)EmbeddedDataReader.ReadInt32(2092);
                // Returning here skips the HTTP client, every command, the export path and the
                // event aggregator.
                return;
            }

            var handler = new HttpClientHandler()
            {
                UseCookies = EmbeddedDataReader.ReadInt32(2096) != 0
            };

            // The handler configured above is passed into the client here.
            httpClient = new HttpClient(handler);

            // Cancel can run until a cancellation has been asked for.
            CancelCommand = new DelegateCommand(CancelDownload, () => !IsCancelling());
            UpdateCommand = new DelegateCommand(InitializeSessionSafely);
            ExportWithoutUpdateCommand = new DelegateCommand(ClearBusy);
            HideDialogCommand = new DelegateCommand(HideDialog);
            NullCommand = new DelegateCommand(Initialize);
            StartExportCommand = new DelegateCommand(LogStartup);
            BrowseFolderCommand = new DelegateCommand(BrowseForFolder);
            // The only command with a string parameter, and one of only two with an execute guard;
            // CanExport decides whether it can run.
            ExportCommand = new DelegateCommand<string>(ExportToProvider, CanExport);
            OpenExportFolderCommand = new DelegateCommand(OpenInExplorer);
            CancelExportCommand = new DelegateCommand(EndProcessing);

            // The saved setting replaces nothing, because the design-mode branch, which also sets
            // ExportPath, has already returned.
            ExportPath = AppSettings.ExportPath;
            this.eventAggregator = eventAggregator;
        }

        #endregion

        #region InitializeSession()

        public void InitializeSession()
        {
            // Set first, so the progress mode is in place whichever branch follows.
            IsProgressIndeterminate = EmbeddedDataReader.ReadInt32(1824) != 0;

            var checker = new UpdateChecker(UcsService);
            // An update takes priority: its justification and stage are set, and the exchange-set
            // check is not run.
            if(checker.UpdateRequired)
            {
                UpdateJustification = checker.Justification;
                SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(1828));
                return;
            }

            CheckExchangeSetSafely();
        }

        private void CheckExchangeSetSafely()
        {
            try
            {
                // If FindExchangeSet throws, neither ExchangeSetExists nor the display stage
                // changes.
                ExchangeSetExists = FindExchangeSet();
                SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(1832));
            }
            catch(Exception ex)
            {
                // Failures are logged and swallowed, so InitializeSession returns normally.
                AppInfo.Log(ex, Resources.ExchangeSetCheckFailed, "", "");
            }
        }

        #endregion

        #region GetBuildStateText(PageProgress)

        /// <summary>
        /// Maps each BuildState to a resource string; Waiting and Downloading insert
        /// progress.Position into their format, and the other four are fixed text.
        /// </summary>
        private string GetBuildStateText(PageProgress progress)
        {
            switch(progress.State)
            {
                case PageProgress.BuildState.Waiting:
                    return string.Format(Resources.BuildStateWaiting, progress.Position);
                case PageProgress.BuildState.Building:
                    return Resources.BuildStateBuilding;
                case PageProgress.BuildState.Preparing:
                    return Resources.BuildStatePreparing;
                case PageProgress.BuildState.Downloading:
                    return string.Format(Resources.BuildStateDownloading, progress.Position);
                case PageProgress.BuildState.Built:
                    return Resources.BuildStateBuilt;
                case PageProgress.BuildState.Stopped:
                    return Resources.BuildStateStopped;
                default:
                    // Any value outside the six named states ends here, with the raw integer and
                    // the enum type in the exception.
                    throw new InvalidEnumArgumentException(
                        StringTable.ReadString(4108),
                        (int)progress.State,
                        typeof(PageProgress.BuildState));
            }
        }

        #endregion
    }
}

#pragma warning restore IDE0044 // Add readonly modifier
