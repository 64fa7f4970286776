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
            int pageIndex = EmbeddedDataReader.ReadInt32(4604);
            StaticHolder061.Invoke(this, EmbeddedDataReader.ReadDouble(4608));
            StaticInstanceHolder79.Invoke(this, CanvasHolder.Invoke());
            CancelToken token = new CancelToken(AppSettings.TempFolder);
            cancellationTokenSource = StateHolder062.Invoke();
            SingletonHolder0222.Apply(InstanceHolder061.Invoke(this));

            do
            {
                try
                {
                    if (StateHolder094.Invoke(this))
                        await PollBuildAsync(pageIndex);

                    InstanceHolder003.Apply(AppInfo.EventAggregator.GetEvent<ImportStatusEvent>(), new ImportStatusPayload((ImportStatusPayload.Kind)EmbeddedDataReader.ReadInt32(4628)));

                    // With null pages, settings are loaded instead of builds.
                    if (pages != null)
                        await LoadBuildsAsync(pages, token);
                    else
                        await LoadSettingsAsync(token);

                    InstanceHolder003.Apply(AppInfo.EventAggregator.GetEvent<ImportStatusEvent>(), new ImportStatusPayload((ImportStatusPayload.Kind)EmbeddedDataReader.ReadInt32(4648)));
                    SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(4652));
                    StaticHolder012.Invoke(this, EmbeddedDataReader.ReadInt32(4656) != 0);

                    // The report is filed only after the load finished without throwing.
                    DocumentItem report = new DocumentItem();
                    ThrottleController.Apply(report, StateHolder047.Invoke());
                    SingletonHolder0982.Apply(report, token.GetSummary());
                    SingletonHolder119.Apply(report, InstanceHolder066.Apply(token));
                    AppInfo.StatusReports.Add(report, EmbeddedDataReader.ReadInt32(4660) != 0);
                }
                catch (OperationCanceledException)
                {
                    SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(4680));
                    await ExportAsync(token);
                    StaticHolder012.Invoke(this, EmbeddedDataReader.ReadInt32(4692) != 0);
                }
                catch (Exception ex)
                {
                    // A failure while cancellationTokenSource is set and LaneHolder.Apply returns
                    // true takes the same path as a cancellation: set the display state, export,
                    // then call StaticHolder012.
                    if (cancellationTokenSource != null && LaneHolder.Apply(cancellationTokenSource))
                    {
                        SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(4696));
                        await ExportAsync(token);
                        StaticHolder012.Invoke(this, EmbeddedDataReader.ReadInt32(4708) != 0);
                    }
                    else if (!await CheckForUpdatesAsync())
                    {
                        StaticHolder012.Invoke(this, EmbeddedDataReader.ReadInt32(4720) != 0);
                        StaticInstanceHolder79.Invoke(this, StaticHolder042.Invoke());
                    }
                    else
                    {
                        token.SetError(ex);
                        AppInfo.LogError(ex, SingletonHolder0362.Invoke(), "", "");
                        SharedHolder110.Invoke(this, EmbeddedDataReader.ReadInt32(4724) != 0);
                        StaticHolder012.Invoke(this, EmbeddedDataReader.ReadInt32(4728) != 0);
                        await ProcessExportAsync();
                        InstanceHolder003.Apply(AppInfo.EventAggregator.GetEvent<ImportStatusEvent>(), new ImportStatusPayload((ImportStatusPayload.Kind)EmbeddedDataReader.ReadInt32(4740)));
                    }
                }

                // pageIndex advances after every pass, whether it succeeded, was cancelled or
                // failed.
                pageIndex += EmbeddedDataReader.ReadInt32(4744);
            }
            while (StateHolder094.Invoke(this));

            // LastSyncTime changes only when pageIndex ends above the value read here; otherwise
            // the previous time stays.
            if (pageIndex > EmbeddedDataReader.ReadInt32(4748))
                AppSettings.LastSyncTime = StateHolder030.Invoke();

            // An exception thrown inside a catch block, such as from ExportAsync, leaves the loop
            // before this point, so the token is not completed.
            token.Complete();
        }
    }
}
