/*
 * Refreshes a chart page store and runs the related status, export and reload steps.
 * FetchPageAsync prepares the request from cell entries, the filter and the coverage shape, and
 * stops early on an empty filter or a failed cursor load. It then either updates the stored
 * buildState or replaces it with a new ChartBuildSession that reports download progress. The
 * shared cancellationTokenSource and buildState carry state between calls, and the incremental
 * path relies on a session already held in buildState.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Mvvm;

namespace App
{
    public sealed partial class AsyncRefreshViewModel : BindableBase
    {
        #region private

        /// <summary> Fetches the selected entries and builds or updates the local page store. </summary>
        private async Task FetchPageAsync(CancelToken request, ItemFilter options)
        {
            CancellationToken token = cancellationTokenSource.Token;
            // Throws OperationCanceledException before Prepare or any logging if cancellation was
            // already requested.
            token.ThrowIfCancellationRequested();

            request.Prepare(Catalog.Entries.OfKind(EntryKind.Cell), options, ShapeXmlConverter.DescribeShape(AppLogger.Settings.CoverageArea));

            // Checked after Prepare, so an empty filter ends the fetch without logging, loading
            // the cursor or touching buildState.
            if (!options.Any())
            {
                return;
            }

            var context = new FetchContext(AppLogger.StatusSink.Post);

            DateTime? lastUpdated = Catalog.LastUpdated;
            if (lastUpdated.HasValue)
            {
                AppLogger.DefaultCategory.Log(
                    string.Concat(StringTable.ReadString(27758), lastUpdated.Value.ToString(StringTable.ReadString(392), CultureInfo.InvariantCulture.DateTimeFormat)),
                    (Category)EmbeddedDataReader.ReadInt32(5056),
                    (Priority)EmbeddedDataReader.ReadInt32(5060));
            }

            AppLogger.DefaultCategory.Log(
                string.Concat(StringTable.ReadString(27845), BuildStatusText()),
                (Category)EmbeddedDataReader.ReadInt32(5064),
                (Priority)EmbeddedDataReader.ReadInt32(5068));

            PageCursor cursor = AppLogger.CursorFactory.Open(AppDirectories.DataFolder);
            // Any result other than Success returns quietly, leaving LastRefresh and buildState
            // unchanged.
            if (await cursor.LoadAsync() != PageLoadResult.Success)
            {
                return;
            }

            // Set after the store loads but before building, so it records when the build started,
            // in local time.
            LastRefresh = DateTime.Now;

            if (IsIncremental)
            {
                IsFullRebuild = EmbeddedDataReader.ReadInt32(5080) != 0;
                // Reuses the existing session, so IsIncremental must only be true once buildState
                // holds a session.
                await buildState.UpdateAsync(options, cancellationTokenSource.Token, request);
            }
            else
            {
                // Replaces any earlier session; its two integer arguments come from embedded data.
                buildState = new ChartBuildSession(cursor, context, ExportPath, EmbeddedDataReader.ReadInt32(5092), EmbeddedDataReader.ReadInt32(5096));
                buildState.Configure(StringTable.ReadString(27892), AppLogger.Options.Mode);

                // Progress<T> captures the current SynchronizationContext, so ApplyDownloadProgress is
                // raised on the thread that called FetchPageAsync.
                var progress = new Progress<DownloadProgress>(ApplyDownloadProgress);
                await buildState.BuildAsync(options, cancellationTokenSource.Token, request, progress);
            }

            // Reached only when the build or update finishes without throwing.
            AppLogger.DefaultCategory.Log(
                StringTable.ReadString(27899),
                (Category)EmbeddedDataReader.ReadInt32(5108),
                (Priority)EmbeddedDataReader.ReadInt32(5112));
        }

        /// <summary> Checks whether the chart service answers with the expected status. </summary>
        private async Task<bool> IsServiceReachableAsync()
        {
            var response = await httpClient.GetResponseAsync(AppLogger.Service.StatusUri);
            // The status code is cast to int and compared with a number read from embedded data;
            // exceptions from the request are not caught here.
            return (int)response.StatusCode == EmbeddedDataReader.ReadInt32(5132);
        }

        /// <summary> Publishes the export status, submits a report and runs the export. </summary>
        private async Task RunExportAsync(CancelToken request)
        {
            AppLogger.Events.GetEvent<RefreshEvent>().Publish(new StatusMessage((StatusMessage.StatusKind)EmbeddedDataReader.ReadInt32(5144)));

            request.Reset();

            var report = new StatusReport();
            report.Timestamp = DateTime.Now;
            // Summary and ItemCount are read after Reset, so the report reflects the request's
            // reset state.
            report.Summary = request.Describe();
            report.ItemCount = request.Count;
            AppLogger.Reports.Submit(report, EmbeddedDataReader.ReadInt32(5148) != 0);

            // The export starts only after the report has been submitted.
            await ProcessExportAsync();
        }

        /// <summary> Reloads the data on a background thread. </summary>
        private async Task ReloadInBackgroundAsync()
        {
            ProgressValue = EmbeddedDataReader.ReadDouble(5168);
            // ProgressValue is set on the calling thread first, then Reload runs on a thread-pool
            // thread.
            await Task.Run(new Action(Reload));
        }

        #endregion
    }
}
