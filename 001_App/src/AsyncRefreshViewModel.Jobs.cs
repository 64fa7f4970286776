using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using App.Properties;

namespace App
{
    /// <summary>
    /// The members the exchange-set work calls under other names than the ones it is written
    /// under: each of them hands on to the step that does the work.
    /// </summary>
    public sealed partial class AsyncRefreshViewModel
    {
        private DownloadPhase downloadState;
        private DateTime lastRefresh;
        private bool isFullRebuild;
        private readonly ObservableCollection<string> logEntries = new ObservableCollection<string>();

        /// <summary>The catalogue service, under the names the refresh steps use.</summary>
        internal ICatalogueSyncService Catalogue
        {
            get { return UcsService; }
        }

        private ICatalogueSyncService Catalog
        {
            get { return UcsService; }
        }

        public DownloadPhase DownloadState
        {
            get { return downloadState; }
            set { SetProperty(ref downloadState, value); }
        }

        /// <summary>The export folder the chart cache is built for.</summary>
        public string CurrentUser
        {
            get { return ExportPath; }
        }

        public ObservableCollection<string> LogEntries
        {
            get { return logEntries; }
        }

        public double ProgressValue
        {
            get { return CurrentProgressPercentage; }
            set { CurrentProgressPercentage = value; }
        }

        public DateTime LastRefresh
        {
            get { return lastRefresh; }
            set { SetProperty(ref lastRefresh, value); }
        }

        /// <summary>An update reuses the session of an earlier full build.</summary>
        public bool IsIncremental
        {
            get { return buildState != null && !isFullRebuild; }
        }

        public bool IsFullRebuild
        {
            get { return isFullRebuild; }
            set { SetProperty(ref isFullRebuild, value); }
        }

        private string CompletedMessageFormat
        {
            get { return Resources.BuildStateBuilt; }
        }

        private string CancelledMessage
        {
            get { return Resources.BuildStateStopped; }
        }

        /// <summary>The download's fraction done, as a percentage text.</summary>
        private string FormatDownloadProgress(DownloadProgress progress)
        {
            return progress.Progress.ToString("P0", CultureInfo.CurrentCulture);
        }

        private string BuildStatusText()
        {
            return buildState == null ? string.Empty : buildState.ToString();
        }

        /// <summary>Hides the dialog (the hide command).</summary>
        private void HideDialog()
        {
            Visible = false;
        }

        /// <summary>The export command: the provider chosen, then the export run over the catalogue's entries.</summary>
        private async void ExportToProvider(string provider)
        {
            ExportProvider = provider;
            try
            {
                await DoScenario(null);
            }
            catch (Exception ex)
            {
                AppInfo.LogException(ex, System.Reflection.MethodBase.GetCurrentMethod(), "", "");
            }
        }

        /// <summary>Fetches the cells of the given records (the cell download).</summary>
        internal Task FetchAsync(List<Record> records)
        {
            return DoScenario(records);
        }

        private Task RefreshAsync(List<Record> itemIds)
        {
            return RefreshAsync(itemIds, new CancelToken(AppSettings.TempFolder));
        }

        private Task PollBuildAsync(int retryIndex)
        {
            return DelayedCallAsync(retryIndex);
        }

        private Task LoadBuildsAsync(List<Record> pages, CancelToken token)
        {
            return RefreshAsync(pages, token);
        }

        private Task LoadSettingsAsync(CancelToken token)
        {
            return RefreshFilteredAsync(token);
        }

        private Task DownloadAsync(CancelToken query, ItemFilter filter)
        {
            return FetchPageAsync(query, filter);
        }

        private Task<bool> CanRefreshAsync(List<Record> itemIds)
        {
            return HasIntersectingItemsAsync(itemIds);
        }

        private Task<bool> CanRefreshAsync()
        {
            return HasMatchingItemsAsync();
        }

        private Task ExportAsync(CancelToken token)
        {
            return RunExportAsync(token);
        }

        private Task<bool> CheckForUpdatesAsync()
        {
            return IsServiceReachableAsync();
        }

        private Task ProcessExportAsync()
        {
            return ReloadInBackgroundAsync();
        }

        /// <summary>The S-57 cell and update files under the folder: extensions .000 to .999.</summary>
        private List<string> GetFilteredNames(string directory)
        {
            return Directory.EnumerateFiles(directory, "*", SearchOption.AllDirectories)
                .Where(file =>
                {
                    string extension = Path.GetExtension(file);
                    return extension.Length == 4 && extension.Skip(1).All(char.IsDigit);
                })
                .ToList();
        }
    }
}
