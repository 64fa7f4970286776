/*
 * Runs a one-shot chart cache build for the given mariner value, tracking it through a
 * LoadOperation and a LoadPageContext that holds state shared with the background callbacks. The
 * steps run in a fixed order: initialization, then ScanFiles and Finish on the thread pool, then
 * adding matching chart entries as records, then awaiting the reporter's RunAsync. The outcome is
 * shown through the display state and a published status report. Cancellation and other exceptions
 * each map to their own state, and the finally block completes the operation and clears the
 * processing flag.
 */
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace App
{
    public sealed partial class AsyncRefreshViewModel : BindableBase
    {
        //Methods
        #region Public Partitions
        #region Automation (OneShot)

        public async void AssembleChartUiV2Cache(string mariner)
        {
            // The closure carries the owner, stopwatch and reporter to ScanFiles, Finish and
            // ProcessResult, which run outside this method's flow.
            var closure = new LoadPageContext();
            closure.owner = this;
            closure.directory = mariner;
            // Created before the try so the catch and finally blocks can always call Cancel, Fail
            // and Complete on it.
            var operation = new LoadOperation(AppSettings.ServerUrl);

            try
            {
                #region Initialization
                var svbodID = EntryKind.GetDBIDForMariner(closure.directory);
                // Publishing true here is paired with the false publish in finally, so the flag is
                // cleared on every exit path, including failures during initialization.
                eventAggregator.GetEvent<ProcessingStateChangedEvent>().Publish(true);
                SetDisplayState(ExportStage.Running);
                AppSettings.ExportPath = CurrentUser;
                // A fresh token source for each run; its token goes to the reporter, and a
                // cancellation that surfaces as OperationCanceledException lands in the cancelled
                // branch.
                cancellationTokenSource = new CancellationTokenSource();
                LogEntries.Clear();
                closure.stopwatch = Stopwatch.StartNew();

                // Progress<T> captures the current synchronization context when constructed, so
                // ProcessResult callbacks are posted back to the context this method started on.
                var progress = new Progress<PageProgress>(closure.ProcessResult);
                #region Create and Initialize Data Sources
                PageSource source = Catalog.Sources.GetSource(svbodID);
                PermitHandle permits = Catalog.GetPermits(svbodID);
                operation.Begin(source, CurrentUser, ShapeXmlConverter.DescribeShape(AppInfo.Settings.HighlightBrush));
                closure.progress = new ScanProgressReporter(source, permits, CurrentUser, LoadMode.Full, progress, cancellationTokenSource.Token, operation);
                // Only the local id gets verbose logging; other sources keep the reporter's
                // default severity.
                if (svbodID == EntryKind.LocalId)
                {
                    closure.progress.Severity = LogSeverity.Verbose;
                }
                #endregion Create and Initialize Data Sources
                #endregion Initialization

                #region Perform Work
                // ScanFiles runs to completion before Finish completes the reporter; the two are
                // awaited one after the other, never in parallel.
                await Task.Run(new Action(closure.ScanFiles));
                await Task.Run(new Action(closure.Finish));

                EntryCollection entries = Catalog.Entries.Find(EntryKind.Charts);
                // A missing charts collection only logs a warning; the run still continues to
                // RunAsync with no added records.
                if (entries == null)
                {
                    AppInfo.Logger.Log(StringTable.ReadString(27643), Category.Warn, Priority.Medium);
                }
                else
                {
                    var records = new List<PageRecord>();
                    // An item needs both the default filter and a catalog match to become a
                    // record, so five filtered items with three matches yield three records.
                    foreach (EntryItem item in entries.Items.Where(Selectors.Default.MatchesFilter))
                    {
                        ResourceQuery match = Catalog.Entries.FindMatch(EntryKind.Charts, item.Name);
                        if (match != null)
                        {
                            var entry = new PageLogEntry(EntryKind.Charts, item.Title, item.Name, match.GetVersion());
                            records.Add(entry);
                        }
                    }
                    closure.progress.AddRecords(records);
                }

                PageContent content = await closure.progress.RunAsync();
                foreach (string message in content.Messages)
                {
                    AppInfo.Logger.Log(message, Category.Info, Priority.None);
                }

                var report = new DocumentItem();
                report.Created = DateTime.Now;
                // Combines CurrentUser with the source's last-updated time, formatted with a
                // string-table pattern in the current culture.
                report.Message = string.Format(CompletedMessageFormat, CurrentUser, source.LastUpdated.ToString(StringTable.ReadString(2092), CultureInfo.CurrentCulture.DateTimeFormat));
                report.Details = operation.Summary;
                AppInfo.StatusReports.Publish(report, true);
                SetDisplayState(ExportStage.Completed);
                #endregion Perform Work
            }
            catch (OperationCanceledException)
            {
                SetDisplayState(ExportStage.Cancelled);
                var cancelled = new DocumentItem();
                cancelled.Created = DateTime.Now;
                cancelled.Message = CancelledMessage;
                AppInfo.StatusReports.Publish(cancelled, true);
                // Cancel comes after the user-facing report; Complete still runs afterwards in
                // finally.
                operation.Cancel();
            }
            catch (Exception ex)
            {
                SetDisplayState(ExportStage.Failed);
                // The exception is logged under the current method's name before the operation
                // records the failure.
                AppInfo.WriteExceptionMessage(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, "", "");
                operation.Fail(ex);
            }
            finally
            {
                // Runs on success, cancellation and failure alike, so every run ends the operation
                // it began.
                operation.Complete();
                eventAggregator.GetEvent<ProcessingStateChangedEvent>().Publish(false);
            }

        }
        #endregion Automation
        #endregion Public Partitions
    }
}
