using System;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Mvvm;

namespace App
{
    public sealed partial class AsyncRefreshViewModel : BindableBase
    {
        /// <summary>
        /// The button bar's download (CataloguePanel.DownloadAsync): loads the catalogue and fetches
        /// the records its reconciliation lists. Async void, so no caller can await this or observe its failures.
        /// Load and refresh errors are caught and logged below, so the steps after the finally
        /// still run.
        /// </summary>
        internal async void ReloadAndRefresh()
        {
            cancellationTokenSource = StateHolder062.Invoke();
            try
            {
                try
                {
                    InstanceHolder020.Invoke(this, EmbeddedDataReader.ReadInt32(5208) != 0);
                    await CatalogHolder.Invoke(this).LoadAsync(EmbeddedDataReader.ReadInt32(5212) != 0);
                    await RefreshAsync();
                }
                catch (Exception ex)
                {
                    AppLogger.LogException(ex, StaticInstanceHolder55.Invoke(), "", "");
                }
            }
            finally
            {
                // Repeats the call made before loading, so its effect is undone on every exit
                // path, including when logging throws.
                InstanceHolder020.Invoke(this, EmbeddedDataReader.ReadInt32(5236) != 0);
            }

            var checker = new UpdateChecker(CatalogHolder.Invoke(this));
            // Cancellation is checked before the update check, so a cancelled run never reaches
            // the checker's result.
            if (cancellationTokenSource != null && LaneHolder.Call(cancellationTokenSource))
            {
                SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(5240));
                StaticInstanceHolder54.Call(AppLogger.DefaultCategory, StringTable.ReadString(27948), (Category)EmbeddedDataReader.ReadInt32(5244), (Priority)EmbeddedDataReader.ReadInt32(5248));
                SingletonHolder0222.Call(InstanceHolder061.Invoke(this));
            }
            else if (InstanceHolder110.Call(checker))
            {
                AppLogger.LogException((Exception)CurrentException.Invoke(), StaticInstanceHolder55.Invoke(), "", SingletonHolder050.Invoke(StringTable.ReadString(28007), SharedHolder072.Invoke(this)));
            }
            else
            {
                RunSafely2();
            }
        }
    }
}
