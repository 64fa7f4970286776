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
            cancellationTokenSource = CancellationSourceFactory.Create();
            try
            {
                try
                {
                    BusySetter.Set(this, EmbeddedDataReader.ReadInt32(5208) != 0);
                    await ViewModelCatalogue.Get(this).LoadAsync(EmbeddedDataReader.ReadInt32(5212) != 0);
                    await RefreshAsync();
                }
                catch (Exception ex)
                {
                    AppLogger.LogException(ex, ExchangeSetCheckFailed.Get(), "", "");
                }
            }
            finally
            {
                // Repeats the call made before loading, so its effect is undone on every exit
                // path, including when logging throws.
                BusySetter.Set(this, EmbeddedDataReader.ReadInt32(5236) != 0);
            }

            var checker = new UpdateChecker(ViewModelCatalogue.Get(this));
            // Cancellation is checked before the update check, so a cancelled run never reaches
            // the checker's result.
            if (cancellationTokenSource != null && CancellationState.IsRequested(cancellationTokenSource))
            {
                SetDisplayState((ExportStage)EmbeddedDataReader.ReadInt32(5240));
                LoggerFacadeLog.Log(AppLogger.DefaultCategory, StringTable.ReadString(27948), (Category)EmbeddedDataReader.ReadInt32(5244), (Priority)EmbeddedDataReader.ReadInt32(5248));
                CanExecuteNotice.Raise(ViewModelCancelCommand.Get(this));
            }
            else if (UpdateRequirement.IsRequired(checker))
            {
                AppLogger.LogException((Exception)CurrentException.Get(), ExchangeSetCheckFailed.Get(), "", TextAndRegistry.Concat(StringTable.ReadString(28007), ViewModelJustification.Get(this)));
            }
            else
            {
                CheckExchangeSetSafely();
            }
        }
    }
}
