/*
 * Refreshes the view model's records by downloading filtered items in a loop, repeating while a
 * follow-up check asks for another pass and throwing once an attempt counter passes a limit read
 * from embedded data. RefreshAsync limits the filter to the given records and publishes a received
 * event for each of them. RefreshFilteredAsync builds the filter through the service and, once the
 * loop ends, replaces the session's last result. Both set a display stage, may reset the shared
 * catalogue and then await DownloadAsync; the remaining methods wait before a retry or reload the
 * catalogue and report whether any filtered item exists.
 */
namespace App
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using Microsoft.Practices.Prism.Mvvm;

    public sealed partial class AsyncRefreshViewModel : BindableBase
    {
        private async Task RefreshAsync(List<Record> itemIds, CancelToken query)
        {
            int attempts = EmbeddedDataReader.ReadInt32(4764);
            bool retry;
            do
            {
                SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(4772));
                // The catalogue is cleared only when RetryingInternetReader reports true for this
                // instance, before the filter is rebuilt from it.
                if (RetryingInternetReader.Get(this))
                {
                    ViewModelCatalogue.Get(this).Reset();
                }
                // Only records found both in the catalogue's full reconciliation set and in
                // itemIds are kept, and Intersect yields each of them once, before the app-wide
                // filter applies.
                ItemFilter filter = new ItemFilter(ReconciliationRecords.Get(ServiceReconciliationAll.Get(ViewModelCatalogue.Get(this))).Intersect(itemIds), AppInfo.Current.Filter);
                await DownloadAsync(query, filter);
                // The event goes out for every requested record, including any that the
                // intersection dropped.
                foreach (Record record in itemIds)
                    eventAggregator.GetEvent<RecordReceivedEvent>().Publish(new RecordReceivedMessage { Record = record });
                retry = await CanRefreshAsync(itemIds);
                // The limit is checked on every pass, so even a pass that needs no retry throws
                // once the counter has passed the limit.
                attempts += EmbeddedDataReader.ReadInt32(4792);
                if (attempts > EmbeddedDataReader.ReadInt32(4796))
                {
                    throw StaticInstanceHolder20.Invoke(BuildStoppedText.GetText());
                }
            }
            while (retry);
        }

        private async Task RefreshFilteredAsync(CancelToken query)
        {
            int attempts = EmbeddedDataReader.ReadInt32(4812);
            bool retry;
            do
            {
                SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(4820));
                if (RetryingInternetReader.Get(this))
                {
                    ViewModelCatalogue.Get(this).Reset();
                }
                // Unlike RefreshAsync, the filter is not restricted to any given records.
                ItemFilter filter = ServiceReconciliation.Get(ViewModelCatalogue.Get(this)).CreateFilter(AppInfo.Current.Filter, EmbeddedDataReader.ReadInt32(4824) != 0);
                await DownloadAsync(query, filter);
                retry = await CanRefreshAsync();
                attempts += EmbeddedDataReader.ReadInt32(4844);
                if (attempts > EmbeddedDataReader.ReadInt32(4848))
                {
                    throw StaticInstanceHolder20.Invoke(BuildStoppedText.GetText());
                }
            }
            while (retry);
            // This line runs only when the loop ends without throwing.
            AppInfo.Session.LastResult = new EmptyResult();
        }

        private async Task DelayedCallAsync(int retryIndex)
        {
            // No wait happens at or below this threshold; above it, the delay depends on whether
            // retryIndex is still under a second threshold.
            if (retryIndex > EmbeddedDataReader.ReadInt32(4860))
            {
                try
                {
                    int delay = (retryIndex < EmbeddedDataReader.ReadInt32(4864)) ? EmbeddedDataReader.ReadInt32(4872) : EmbeddedDataReader.ReadInt32(4868);
                    // The token comes from the shared cancellationTokenSource, so cancelling it
                    // ends the wait early.
                    await DelayTask.Delay(delay, SourceToken.Get(cancellationTokenSource)).ConfigureAwait(EmbeddedDataReader.ReadInt32(4876) != 0);
                }
                catch (TaskCanceledException)
                {
                    // Cancelling the wait surfaces as the exception from CancelledExceptionFactory rather than
                    // TaskCanceledException, so callers must catch that instead.
                    throw CancelledExceptionFactory.Create();
                }
            }
        }

        private async Task<bool> HasMatchingItemsAsync()
        {
            SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(4896));
            await ViewModelCatalogue.Get(this).LoadAsync(EmbeddedDataReader.ReadInt32(4900) != 0);
            // The catalogue is reloaded first, so the check sees fresh records.
            return System.Linq.Enumerable.Any<FilterItem>(new ItemFilter(ReconciliationRecords.Get(ServiceReconciliation.Get(ViewModelCatalogue.Get(this))), AppInfo.Current.Filter));
        }

        private async Task<bool> HasIntersectingItemsAsync(List<Record> itemIds)
        {
            SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(4920));
            await ViewModelCatalogue.Get(this).LoadAsync(EmbeddedDataReader.ReadInt32(4924) != 0);
            // As in RefreshAsync, only records also present in itemIds count toward the result.
            return System.Linq.Enumerable.Any<FilterItem>(new ItemFilter(System.Linq.Enumerable.Intersect<Record>(ReconciliationRecords.Get(ServiceReconciliationAll.Get(ViewModelCatalogue.Get(this))), itemIds), AppInfo.Current.Filter));
        }
    }
}
