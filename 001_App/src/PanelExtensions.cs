using System.Globalization;
using System.Threading.Tasks;

namespace App
{
    /// <summary>
    /// The two panels the button bar drives, under the names it uses: the catalogue panel is the
    /// exchange-set update/export view model, the exchange-set panel is the import view model.
    /// </summary>
    internal static class PanelExtensions
    {
        extension(AsyncRefreshViewModel panel)
        {
            public static AsyncRefreshViewModel Instance => AsyncRefreshViewModel.Current;

            public void SetOpen(bool open) => panel.IsOpen = open;

            /// <summary>Opens the panel, reloads the catalogue and fetches every cell the reconciliation lists.</summary>
            public Task DownloadAsync()
            {
                panel.IsOpen = true;
                panel.ReloadAndRefresh();
                return Task.CompletedTask;
            }

            /// <summary>Opens the panel and runs the export (the export command).</summary>
            public void BuildExchangeSet()
            {
                panel.IsOpen = true;
                ((System.Windows.Input.ICommand)panel.StartExportCommand).Execute(null);
            }
        }

    }

    /// <summary>The import view model as the exchange-set panel.</summary>
    internal static class ExchangeSetPanelExtensions
    {
        extension(ImportViewModel panel)
        {
            public static ImportViewModel Instance => ImportViewModel.Current;

            public void SetOpen(bool open) => panel.IsOpen = open;

            /// <summary>Opens the panel and looks for an exchange set on a removable drive.</summary>
            public void ImportExchangeSet()
            {
                panel.IsOpen = true;
                panel.AutoDetectImport();
            }
        }

    }

    /// <summary>018's download counters under the names the export dialog reads.</summary>
    internal static class DownloadProgressExtensions
    {
        extension(DownloadProgress progress)
        {
            public int CurrentCell => progress.CellsDownloaded;

            public int Total => progress.TotalCells;

            public DownloadPhase State =>
                progress.BytesDownloaded < progress.TotalBytes ? DownloadPhase.Downloading
                : progress.CellsInstalled < progress.TotalCells ? DownloadPhase.Installing
                : DownloadPhase.Installed;
        }
    }

    /// <summary>Where a download stands, from its counters.</summary>
    public enum DownloadPhase
    {
        Downloading,
        Installing,
        Installed
    }
}
