namespace App
{
    using System;
    using App.Properties;
    using System.Diagnostics;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using Microsoft.Practices.Prism.Logging;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.Prism.PubSubEvents;

    /// <summary>
    /// The async refresh view model.
    /// </summary>
    public sealed partial class AsyncRefreshViewModel : BindableBase
    {
        /// <summary>
        /// Whether cancellation of the running operation was requested.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool IsCancelling()
        {
            // With no token source there is nothing to cancel, so this reports false.
            if (cancellationTokenSource != null)
            {
                var cancelBool = cancellationTokenSource.Token;

                if (cancelBool.IsCancellationRequested)
                {
                    cancelBool = cancellationTokenSource.Token;

                    return cancelBool.IsCancellationRequested != false;
                }

                return false;
            }

            return false;
        }

        #region Methods

        /// <summary>
        /// Initialises the session and logs any failure.
        /// </summary>
        private void InitializeSessionSafely()
        {
            try
            {
                this.InitializeSession();
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller carries on.
                AppLogger.CreateErrorLog(ex, Resources.UIMessageInitializeSessionFailed, "", "");
            }

        }

        /// <summary>
        /// Clears the busy state.
        /// </summary>
        private void ClearBusy()
        {
            this.IsBusy = false;
        }

        /// <summary>
        /// Resets the busy state and publishes the processing state.
        /// </summary>
        private void EndProcessing()
        {
            this.IsBusy = false;

            // Busy is cleared first, so listeners see the end of processing after the view is
            // idle.
            eventAggregator.GetEvent<ProcessingStateChangedEvent>().Publish(false);
        }

        /// <summary>
        /// Opens the source folder in the explorer.
        /// </summary>
        private void OpenInExplorer()
        {
            // A folder that has gone missing is silently ignored instead of being handed to the
            // shell.
            if (Directory.Exists(this.UcsxLocation))
            {
                Process.Start(new ProcessStartInfo(this.UcsxLocation) { UseShellExecute = true });
            }
        }

        /// <summary>
        /// Browses for the source folder.
        /// </summary>
        private void BrowseForFolder()
        {
            var fb = new System.Windows.Forms.FolderBrowserDialog();
            fb.Description = Resources.UIMessageBrowseSourcePath;
            FolderBrowserDialog fd = fb;

            // A blank location leaves the dialog's default start folder in place.
            if (!string.IsNullOrWhiteSpace(this.UcsxLocation))
            {
                fd.SelectedPath = this.UcsxLocation;
            }

            // Only a confirmed choice changes the location. Cancelling keeps the previous value.
            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.AriLocation = fd.SelectedPath;
            }

            // Raised whether or not the dialog was confirmed, so the open command re-reads its
            // state.
            this.OpenFolderCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Logs the start and runs the exchange-set check.
        /// </summary>
        private void LogStartup()
        {
            AppLogger.DefaultCategory.Log(string.Concat("", this.Title), Category.Info, Priority.None);
            this.CheckExchangeSetSafely();
        }

        /// <summary>
        /// Checks whether the source path can be used.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// Whether the source path is valid.
        /// </returns>
        private bool CanExport(string value = "")
        {
            try
            {
                if (!this.PathIsValid)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // A failure while checking is logged with the current path in both the message and
                // the detail.
                AppLogger.CreateErrorLog(ex, string.Concat(Resources.UIMessageInvalidSourcePath, this.UcsxLocation), Resources.UIMessageInvalidSourceTitle, string.Concat("", this.UcsxLocation));
            }

            return true;
        }

        /// <summary>
        /// The path is valid.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsValidUcsPath(string path)
        {
            // A null or blank path, one with invalid characters, or a folder that does not exist
            // is rejected before GetFullPath runs, so GetFullPath never sees bad input.
            if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) != -1 || !Directory.Exists(path))
            {
                return false;
            }

            string rootpath = Path.GetFullPath(path);
            if (rootpath.Length <= 3)
            {
                // A lone backslash is the root of the current drive, so it is not accepted as a
                // source folder.
                if (rootpath == "\\")
                {
                    return false;
                }
            }

            if (rootpath.Contains(":"))
            {
                // A drive root loses its only backslash when trimmed, so "C:\" becomes "C:" and is
                // rejected, while "C:\Charts" keeps one and passes. Paths with no colon skip this
                // check.
                if (rootpath.TrimEnd('\\').IndexOf('\\', 0) == -1)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// PathIsValid.
        /// </summary>
        private bool PathIsValid
        {
            get
            {
                // This is re-evaluated on every read and touches the file system each time.
                return IsValidUcsPath(this.UcsxLocation);
            }
        }

        /// <summary>
        /// The catalogue sync service.
        /// </summary>
        private ICatalogueSyncService UcsService
        {
            get
            {
                return AppInfo.CatalogueSyncService;
            }
        }

        /// <summary>
        /// Applies the download progress to the view.
        /// </summary>
        /// <param name="progress">
        /// The download progress.
        /// </param>
        private void ApplyDownloadProgress(DownloadProgress progress)
        {
            this.ProgressMessage = this.FormatDownloadProgress(progress);
            this.SummaryMessage = this.FormatDownloadSummary(progress);
            this.DownloadState = progress.State;
        }

        #endregion

        /// <summary>
        /// Refreshes with the default items.
        /// </summary>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private async Task RefreshAsync()
        {
            await this.RefreshAsync(ReconciledRecords.Items);
        }

        /// <summary>
        /// Reloads the catalogue.
        /// </summary>
        private void Reload()
        {
            this.Catalogue.Reload();
        }
    }
}
