/*
 * Runs one refresh session that loads either the given pages or the settings, and retries while
 * RetryingInternetReader returns true. Each pass publishes an import status before and after the
 * load; on success it sets the display state and buttons and adds a status report built from the
 * token. A cancellation, or any failure seen after cancellation was requested, switches the
 * display state and exports what the token holds. Any other failure either shows the offline text
 * or records the error, sets the retry value and runs ProcessExportAsync. After the loop, the page
 * count can update LastSyncTime, and the token is completed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Mvvm;

namespace App
{
    public sealed partial class AsyncRefreshViewModel : BindableBase
    {
        private async Task DoScenario(List<Record> pages)
        {
            // Starting page index, advanced once per pass and compared against a threshold after
            // the loop.
            int pageIndex = EmbeddedDataReader.ReadInt32(4604);
            ProgressSetter.Set(this, EmbeddedDataReader.ReadDouble(4608));
            DownloadTextSetter.Set(this, DownloadingText.GetText());
            CancelToken token = new CancelToken(AppSettings.TempFolder);
            // A fresh source replaces any earlier one before the cancel command's can-execute
            // state is re-checked.
            cancellationTokenSource = CancellationSourceFactory.Create();
            CanExecuteNotice.Notify(ViewModelCancelCommand.Get(this));

            do
            {
                try
                {
                    // When the retry value is set, PollBuildAsync runs first with the current page
                    // index.
                    if (RetryingInternetReader.Get(this))
                        await PollBuildAsync(pageIndex);

                    EventPublisher.Publish(AppInfo.EventAggregator.GetEvent<ImportStatusEvent>(), new ImportStatusPayload((ImportStatusPayload.Kind)EmbeddedDataReader.ReadInt32(4628)));

                    // A null list selects the settings load instead of the build load.
                    if (pages != null)
                        await LoadBuildsAsync(pages, token);
                    else
                        await LoadSettingsAsync(token);

                    EventPublisher.Publish(AppInfo.EventAggregator.GetEvent<ImportStatusEvent>(), new ImportStatusPayload((ImportStatusPayload.Kind)EmbeddedDataReader.ReadInt32(4648)));
                    SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(4652));
                    DownloadButtonsSetter.Set(this, EmbeddedDataReader.ReadInt32(4656) != 0);

                    // A report is added only when the load finished without throwing.
                    DocumentItem report = new DocumentItem();
                    TimestampSetter.Set(report, LocalClock.Now());
                    MessageSetter.Assign(report, token.GetSummary());
                    LogFileSetter.Assign(report, TokenFolder.Get(token));
                    AppInfo.StatusReports.Add(report, EmbeddedDataReader.ReadInt32(4660) != 0);
                }
                catch (OperationCanceledException)
                {
                    SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(4680));
                    await ExportAsync(token);
                    DownloadButtonsSetter.Set(this, EmbeddedDataReader.ReadInt32(4692) != 0);
                }
                catch (Exception ex)
                {
                    // A failure while cancellationTokenSource is set and CancellationState.WasRequested returns
                    // true takes the same path as a cancellation: set the display state, export,
                    // then call DownloadButtonsSetter.
                    if (cancellationTokenSource != null && CancellationState.WasRequested(cancellationTokenSource))
                    {
                        SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(4696));
                        await ExportAsync(token);
                        DownloadButtonsSetter.Set(this, EmbeddedDataReader.ReadInt32(4708) != 0);
                    }
                    else if (!await CheckForUpdatesAsync())
                    {
                        // When CheckForUpdatesAsync returns false, the error is neither logged nor
                        // stored on the token.
                        DownloadButtonsSetter.Set(this, EmbeddedDataReader.ReadInt32(4720) != 0);
                        DownloadTextSetter.Set(this, CatalogueOfflineText.GetText());
                    }
                    else
                    {
                        token.SetError(ex);
                        AppInfo.LogError(ex, ExchangeSetCheckFailedText.GetText(), "", "");
                        // This sets the value that the loop condition reads, so this branch
                        // decides whether another pass runs.
                        RetryingInternetSetter.Set(this, EmbeddedDataReader.ReadInt32(4724) != 0);
                        DownloadButtonsSetter.Set(this, EmbeddedDataReader.ReadInt32(4728) != 0);
                        await ProcessExportAsync();
                        EventPublisher.Publish(AppInfo.EventAggregator.GetEvent<ImportStatusEvent>(), new ImportStatusPayload((ImportStatusPayload.Kind)EmbeddedDataReader.ReadInt32(4740)));
                    }
                }

                // Runs after every pass, whether it succeeded, was cancelled or failed.
                pageIndex += EmbeddedDataReader.ReadInt32(4744);
            }
            while (RetryingInternetReader.Get(this));

            if (pageIndex > EmbeddedDataReader.ReadInt32(4748))
                AppSettings.LastSyncTime = StateHolder030.Invoke();

            // Reached only if no exception escapes the catch blocks, for example from ExportAsync.
            token.Complete();
        }
    }
}
