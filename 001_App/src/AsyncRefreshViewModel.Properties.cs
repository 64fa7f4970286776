using System;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Diagnostics;
using System.Globalization;

namespace App
{
    /// <summary>
    /// View model class corresponding to the viewmodel for downloading S-63 exchange set for Catenc.
    /// </summary>
    public sealed partial class AsyncRefreshViewModel : BindableBase
    {
        /// <summary>
        /// Is the current process active?
        /// </summary>        
        public bool IsProcessing
        {
            get
            {
                // A hidden section never counts as processing, whatever stage CurrentDisplay still
                // holds.
                if (this.Visible)
                {
                    // Only these three stages count as active. Every other stage, including
                    // ExchangeSetComplete and NoExportRequired, reads as idle.
                    return (this.CurrentDisplay == ExportStage.Downloading || 
                            this.CurrentDisplay == ExportStage.Updating ||
                            this.CurrentDisplay == ExportStage.Exporting);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the current display type for the ESD downloader
        /// </summary>
        public ExportStage CurrentDisplay
        {
            get
            {
                return currentDisplay;
            }

            set
            {
                SetProperty(ref this.currentDisplay, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether retrying internet connection
        /// </summary>
        public bool RetryingInternet
        {
            get
            {
                return this.retryingInternet;
            }

            set
            {
                SetProperty(ref this.retryingInternet, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is the part of the UI used for performing S-63 functions visible
        /// </summary>
        public bool Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                if (!value)
                {
                    // The zero is published while the field still reads true, so subscribers are
                    // told to clear progress before the section is hidden. Once hidden, every
                    // later publish sends zero anyway.
                    this.RaiseProgressChanged(0);
                }

                SetProperty(ref visible, value);
            }
        }

        /// <summary>
        /// Gets or sets the current progress percentage.
        /// </summary>
        public double CurrentProgressPercentage
        {
            get
            {
                return this.currentProgressPercentage;
            }

            set
            {
                // Publishing runs before SetProperty and on every set, even when the value is
                // unchanged. While hidden, the published amount is zero, but the stored value
                // still changes.
                this.RaiseProgressChanged(value);
                SetProperty(ref currentProgressPercentage, value);
            }
        }

        /// <summary>
        /// Gets or sets the download speed description.
        /// </summary>
        public string DownloadSpeedDescription
        {
            get
            {
                return this.downloadSpeedDescription;
            }

            set
            {
                SetProperty(ref downloadSpeedDescription, value);
            }
        }

        /// <summary>
        /// Gets or sets the export estimated time arrival description.
        /// </summary>
        public string ExportETADescription
        {
            get
            {
                return this.exportEtaDescription;
            }

            set
            {
                SetProperty(ref exportEtaDescription, value);
            }
        }

        /// <summary>
        /// Gets or sets the estimated time arrival description.
        /// </summary>
        public string DownloadCellDescription
        {
            get
            {
                return this.downloadCellDescription;
            }

            set
            {
                SetProperty(ref downloadCellDescription, value);
            }
        }        

        /// <summary>
        /// Gets or sets the download text
        /// </summary>
        public string DownloadText
        {
            get
            {
                return this.downloadText;
            }

            set
            {
                SetProperty(ref this.downloadText, value);
            }
        }

        /// <summary>
        /// Gets or sets the export path.
        /// </summary>
        public string ExportPath
        {
            get
            {
                return this.exportPath;
            }

            set
            {
                // Both commands and the button state are re-evaluated only when SetProperty
                // reports an actual change, so assigning the same path does nothing.
                if (SetProperty(ref exportPath, value))
                {
                    this.ExportWithoutUpdateCommand.RaiseCanExecuteChanged();
                    this.ExportCommand.RaiseCanExecuteChanged();
                    // The button state is recomputed from the current path and provider, so it
                    // stays consistent whichever of the two changed.
                    this.EnableDownloadButtons = this.GetDownloadButtonsEnabled();
                }
            }
        }

        /// <summary>
        /// Gets or sets the export provider.
        /// </summary>
        public string ExportProvider
        {
            get
            {
                return this.exportProvider;
            }

            set
            {
                // Same rule as ExportPath: re-evaluate only on a real change.
                if (SetProperty(ref exportProvider, value))
                {
                    this.ExportWithoutUpdateCommand.RaiseCanExecuteChanged();
                    this.EnableDownloadButtons = this.GetDownloadButtonsEnabled();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is there an exchange set available for download?
        /// </summary>
        public bool ExchangeSetExists
        {
            get
            {
                return this.exchangeSetExists;
            }

            set
            {
                SetProperty(ref this.exchangeSetExists, value);
            }
        }

        /// <summary>
        /// Gets or sets is the download progress bar showing an indeterminate proccess?
        /// </summary>
        public bool IsProgressIndeterminate
        {
            get
            {
                return this.isProgressIndeterminate;
            }

            set
            {
                SetProperty(ref this.isProgressIndeterminate, value);
            }
        }

        /// <summary>
        /// Gets or sets the process description
        /// </summary>
        public string ProcessDescription
        {
            get
            {
                return this.processDescription;
            }

            set
            {
                SetProperty(ref this.processDescription, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether download dialog can be closed
        /// </summary>
        public bool CanClose
        {
            get
            {
                return this.canClose;
            }

            set
            {
                SetProperty(ref this.canClose, value);
            }
        }

        public string UpdateJustification
        {
            get { return updateJustification; }
            set 
            {
                this.SetProperty(ref updateJustification, value);
            }
        }        

        public bool EnableDownloadButtons
        {
            get { return this.enableDownloadButtons; }
            set 
            {
                this.SetProperty(ref enableDownloadButtons, value);
            }
        }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        public DelegateCommand CancelCommand
        {
            get { return this.cancelCommand; }
            set { this.cancelCommand = value; }
        }

        /// <summary>
        /// Gets or sets the update command.
        /// </summary>
        public DelegateCommand UpdateCommand
        {
            get { return this.updateCommand; }
            set { this.updateCommand = value; }
        }

        /// <summary>
        /// Gets or sets the export without update command.
        /// </summary>
        public DelegateCommand ExportWithoutUpdateCommand
        {
            get { return this.exportWithoutUpdateCommand; }
            set { this.exportWithoutUpdateCommand = value; }
        }

        /// <summary>
        /// Gets or sets the hide dialog command.
        /// </summary>
        public DelegateCommand HideDialogCommand
        {
            get { return this.hideDialogCommand; }
            set { this.hideDialogCommand = value; }
        }

        /// <summary>
        /// Gets or sets the null command that does not perform anything (for non-functional controls etc...)
        /// </summary>
        public DelegateCommand NullCommand
        {
            get { return this.nullCommand; }
            set { this.nullCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command used for initiating the export of an exchange set to a selected provider.
        /// </summary>
        public DelegateCommand<string> ExportCommand
        {
            get { return this.exportCommand; }
            set { this.exportCommand = value; }
        }

        /// <summary>
        /// Command to start an export operation.
        /// </summary>
        public DelegateCommand StartExportCommand
        {
            get { return this.startExportCommand; }
            set { this.startExportCommand = value; }
        }

        /// <summary>
        /// Command to cancel an export operation.
        /// </summary>
        public DelegateCommand CancelExportCommand
        {
            get { return this.cancelExportCommand; }
            set { this.cancelExportCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command for browsing a folder to export to.
        /// </summary>
        public DelegateCommand BrowseFolderCommand
        {
            get { return this.browseFolderCommand; }
            set { this.browseFolderCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command for opening the export folder.
        /// </summary>
        public DelegateCommand OpenExportFolderCommand
        {
            get { return this.openExportFolderCommand; }
            set { this.openExportFolderCommand = value; }
        }

        /// <summary>
        /// Sets the display type for the download exchange set.
        /// </summary>
        ///
        /// <param name="nextDisplayType">
        /// Type of the next display.
        /// </param>
        private void SetDisplayState(ExportStage nextDisplayType)
        {
            // update the download display type.
            this.CurrentDisplay = nextDisplayType;
            // Each stage change clears the indeterminate flag and the description. Callers that
            // want either must set it after this call.
            this.IsProgressIndeterminate = false;
            this.ProcessDescription = string.Empty;
            // The dialog may be closed only once the work has finished or none was needed. Every
            // other stage blocks closing.
            this.CanClose = nextDisplayType == ExportStage.ExchangeSetComplete ||
                            nextDisplayType == ExportStage.NoExportRequired;
        }
        
        /// <summary>
        /// Gets the download progress summary.
        /// </summary>
        ///
        /// <param name="progress">
        /// The download progress.
        /// </param>
        ///
        /// <returns>
        /// The download progress summary.
        /// </returns>
        private string FormatDownloadSummary(DownloadProgress progress)
        {
            // For example, a file "A", cell 3 and total 10 give "A 3 of 10".
            return string.Format("{0} {1} of {2}", progress.FileName, progress.CurrentCell, progress.Total);
        }

        /// <summary>
        /// Estimates the time remaining for the download.
        /// </summary>
        /// <param name="totalTXTDownloaded">
        /// The total TXT bytes downloaded.
        /// </param>
        /// <param name="currentTXTBytesDownloaded">
        /// The current TXT bytes downloaded.
        /// </param>
        /// <param name="sw">
        /// The stopwatch for the operation
        /// </param>
        /// <returns>
        /// A TimeSpan object representing the time remaining for the cell to be downloaded
        /// </returns>
        private TimeSpan? EstimateRemainingTime(int totalTXTDownloaded, int currentTXTBytesDownloaded, ref Stopwatch sw)
        {
            // This is the byte granularity used to sample the estimate, so the timing is
            // recomputed at most once per 1024 bytes of total.
            int minimumBytes = 1024;
            if (totalTXTDownloaded == 0)
            {
                // A total of zero marks a new transfer, so the caller's stopwatch is replaced
                // through the ref parameter. TimeSpan.Zero is returned, which FormatTimeRemaining
                // turns into an empty string.
                sw = Stopwatch.StartNew();
                return TimeSpan.Zero;
            }

            // An estimate is produced only when the running total is an exact multiple of 1024.
            // Any other total yields null, which callers can treat as keeping the previous
            // estimate.
            if (totalTXTDownloaded % minimumBytes == 0)
            {
                // The division runs first and in fractional milliseconds. For example, 2048 ms elapsed
                // over 1024 bytes gives 2 ms per byte, and 512 bytes then gives 1024 ms. With 1000
                // ms elapsed over 2048 bytes the rate is about 0.49 ms per byte.
                return TimeSpan.FromMilliseconds((double)sw.ElapsedMilliseconds / totalTXTDownloaded * currentTXTBytesDownloaded);
            }

            return null;
        }

        /// <summary>
        /// Gets the time remaining description.
        /// </summary>
        ///
        /// <param name="downloadTimeRemaining">
        /// The download time remaining.
        /// </param>
        ///
        /// <returns>
        /// The time remaining description.
        /// </returns>
        private string FormatTimeRemaining(TimeSpan downloadTimeRemaining)
        {
            // Zero means there is no estimate yet, so no text is shown rather than "< 1s
            // remaining".
            if (downloadTimeRemaining == TimeSpan.Zero)
            {
                return string.Empty;
            }

            double secondsRemaining = downloadTimeRemaining.TotalSeconds;
            // Exactly 60 seconds falls through to the seconds branch and reads "60s remaining".
            if (secondsRemaining > 60)
            {
                // Math.Round uses round-half-to-even, so 90 s (1.5 min) shows "2m" and 150 s (2.5
                // min) also shows "2m".
                return string.Format(CultureInfo.CurrentCulture, "{0}m remaining", Math.Round(secondsRemaining / 60));
            }

            int roundedSeconds = (int)Math.Round(secondsRemaining);
            // Anything under half a second rounds to 0 and is shown as "< 1s remaining".
            if (roundedSeconds < 1)
            {
                return "< 1s remaining";
            }

            if (roundedSeconds == 1)
            {
                return "1s remaining";
            }

            return string.Format("{0}s remaining", roundedSeconds);
        }

        /// <summary>
        /// Cancels the current download.
        /// </summary>
        private void CancelDownload()
        {
            // Calling this before any source exists does nothing.
            if (this.cancellationTokenSource != null)
            {
                var token = this.cancellationTokenSource.Token;
                if (token.CanBeCanceled)
                {
                    token = this.cancellationTokenSource.Token;
                    // Cancel is requested only once. A second call logs nothing and raises no
                    // CanExecuteChanged.
                    if (!token.IsCancellationRequested)
                    {
                        AppLogger.DefaultCategory.Log("Cancellation token successfully cancelled", Category.Debug, Priority.Medium);
                        this.cancellationTokenSource.Cancel();
                        // The cancel command's availability is re-queried after cancelling, so
                        // bound controls refresh.
                        this.CancelCommand.RaiseCanExecuteChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Updates the progress bar.
        /// </summary>
        ///
        /// <param name="progressPercentage">
        /// The progress percentage.
        /// </param>
        private void RaiseProgressChanged(double progressPercentage)
        {
            var eventToPublish = this.eventAggregator.GetEvent<ProgressChangedEvent>();
            double amount = 0;
            // While the section is hidden, subscribers only ever receive zero, whatever percentage
            // was passed in.
            if (this.Visible == false)
            {
                amount = 0;
            }
            else
            {
                amount = progressPercentage;
            }

            eventToPublish.Publish(amount);
        }
    }
}
