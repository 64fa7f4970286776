using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace App
{
    /// <summary>
    /// Downloads the cells of the given records: their cells join the cell selection's includes, the
    /// catalogue is reconciled again, and the catalogue panel reloads it and fetches what the
    /// reconciliation lists (ReloadAndRefresh).
    /// </summary>
    internal sealed class ChartDownloader
    {
        private static readonly ChartDownloader instance = new ChartDownloader();

        public static ChartDownloader Instance
        {
            get { return instance; }
        }

        /// <summary>True while a download runs.</summary>
        public bool IsRunning { get; private set; }

        public async Task DownloadAsync(IEnumerable<Record> records)
        {
            IsRunning = true;
            try
            {
                EmptyResult selection = AppInfo.Settings.AccentBrush ?? new EmptyResult();
                List<string> includes = selection.Includes.Concat(records.Select(record => record.Part.Name)).Distinct().ToList();
                AppInfo.Settings.AccentBrush = new EmptyResult(selection.Excludes, includes);

                AppInfo.CatalogueSyncService.SyncCatalogue();

                AsyncRefreshViewModel panel = AsyncRefreshViewModel.Current;
                if (panel != null && !DownloadProgress.Current.IsCancelled)
                {
                    panel.IsOpen = true;
                    panel.ReloadAndRefresh();
                }
            }
            finally
            {
                IsRunning = false;
            }
        }
    }

    /// <summary>
    /// The progress of the cell download (018's counters) and its cancel flag: a download that
    /// starts after a cancel was asked for does not run.
    /// </summary>
    internal static class DownloadCancellation
    {
        private static readonly DownloadProgress current = new DownloadProgress();
        private static volatile bool cancelled;

        extension(DownloadProgress)
        {
            public static DownloadProgress Current => current;
        }

        extension(DownloadProgress progress)
        {
            public bool IsCancelled
            {
                get { return cancelled; }
                set { cancelled = value; }
            }
        }
    }

    /// <summary>Fetches the catalogue file from the catalogue server.</summary>
    internal static class CatalogueClient
    {
        /// <summary>
        /// A success saves the catalogue to a temporary file (DownloadPath). An error answer of the
        /// server is a failure with the server's reason; a server that cannot be reached is
        /// unavailable.
        /// </summary>
        public static async Task<DownloadResult> FetchAsync(HttpClient client, string url)
        {
            HttpResponseMessage response;
            try
            {
                response = await client.GetAsync(url);
            }
            catch (HttpRequestException ex)
            {
                return new DownloadResult { Kind = DownloadResult.ResultKind.Unavailable, Message = ex.Message };
            }

            using (response)
            {
                if (!response.IsSuccessStatusCode)
                    return new DownloadResult { Kind = DownloadResult.ResultKind.Failed, Message = response.ReasonPhrase };

                string path = Path.GetTempFileName();
                using (FileStream file = File.Create(path))
                    await response.Content.CopyToAsync(file);

                return new DownloadResult { Success = true, Kind = DownloadResult.ResultKind.Succeeded, DownloadPath = path };
            }
        }
    }

    /// <summary>Whether the program's exchange-set work (the catalogue panel) is running.</summary>
    internal sealed class ApplicationStatus
    {
        private static readonly ApplicationStatus current = new ApplicationStatus();

        public static ApplicationStatus Current
        {
            get { return current; }
        }

        public bool IsBusy()
        {
            AsyncRefreshViewModel panel = AsyncRefreshViewModel.Current;
            return panel != null && panel.IsExchangeSetImportRunning();
        }
    }

    /// <summary>Whether charts are being updated: a cell download or an exchange-set import.</summary>
    internal sealed class ChartUpdateStatus
    {
        private static readonly ChartUpdateStatus current = new ChartUpdateStatus();

        public static ChartUpdateStatus Current
        {
            get { return current; }
        }

        public bool IsBusy()
        {
            ImportViewModel import = ImportViewModel.Current;
            return ChartDownloader.Instance.IsRunning || (import != null && import.IsProcessing);
        }
    }

    /// <summary>
    /// The service addresses of the test dialog. The addresses are not in the tree, so each is
    /// empty and its test fails.
    /// </summary>
    internal static class TestConstants
    {
        public static readonly string IHS_TESTUSM_URL = null;

        public static readonly string ENC_DIGEST_BASE_URL = null;

        public static readonly string GEORECT_URL = null;

        public static readonly string GEORECTENTERPRISE_URL = null;

        public static readonly string IHS_TILE_URL = null;
    }
}
