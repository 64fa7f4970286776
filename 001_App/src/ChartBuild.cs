using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace App
{
    /// <summary>
    /// One chart-cache load against the chart server: begun for a catalogue, a folder and a region,
    /// then cancelled, failed or completed. Its summary lists what happened, in order.
    /// </summary>
    public sealed class LoadOperation
    {
        private readonly List<string> lines = new List<string>();

        public LoadOperation(string serverUrl)
        {
            ServerUrl = serverUrl;
        }

        public string ServerUrl { get; private set; }

        public bool IsCancelled { get; private set; }

        public Exception Error { get; private set; }

        public bool IsCompleted { get; private set; }

        public string Summary
        {
            get { return string.Join(Environment.NewLine, lines); }
        }

        public void Begin(PageSource source, string folder, string region)
        {
            lines.Add(string.Join(" ", ServerUrl, folder, region));
        }

        public void Cancel()
        {
            IsCancelled = true;
        }

        public void Fail(Exception ex)
        {
            Error = ex;
            lines.Add(ex.Message);
        }

        public void Complete()
        {
            IsCompleted = true;
        }
    }

    /// <summary>
    /// The exchange-set work of the catalogue panel. The selected cells' versions that 018's plan lists
    /// (the reconciliation's <see cref="UpdateSummary.CreateReport(bool)"/>) are fetched from the chart
    /// server and unpacked into the page store by 018's <see cref="PackageLoader"/>; a build then makes
    /// the exchange set of the selected cells, held and fetched, in the panel's export folder with 018's
    /// <see cref="PackageBuilder"/> (its metadata written by ReportExporter). An update only fetches.
    /// </summary>
    public sealed class ChartBuildSession
    {
        private readonly PageCursor cursor;
        private readonly FetchContext context;
        private readonly string exportFolder;
        private string name;
        private LoadMode mode;

        /// <summary>The last two numbers are the store's first page and page step; they are kept as given.</summary>
        public ChartBuildSession(PageCursor cursor, FetchContext context, string exportFolder, int firstPage, int pageStep)
        {
            this.cursor = cursor;
            this.context = context;
            this.exportFolder = exportFolder;
            FirstPage = firstPage;
            PageStep = pageStep;
        }

        public int FirstPage { get; private set; }

        public int PageStep { get; private set; }

        public void Configure(string name, LoadMode mode)
        {
            this.name = name;
            this.mode = mode;
        }

        public async Task BuildAsync(ItemFilter options, CancellationToken token, CancelToken request, IProgress<DownloadProgress> progress)
        {
            HashSet<string> names = new HashSet<string>(options.Select(item => item.Name));
            ICatalogueSyncService service = AppInfo.CatalogueSyncService;
            // 018 cleans the folder first (Active) only where an exchange set stands; a fresh folder is built into as it is.
            ToggleState clean = PackageBuilder.HasBlockingContent(exportFolder) ? ToggleState.Active : ToggleState.Inactive;
            var builder = new PackageBuilder(service.CatalogueStore.GetSource(EntryKind.Primary), service.GetPermit(EntryKind.Primary),
                exportFolder, clean, null, token, new BuildLogWriter(request.Folder));
            foreach (ChartCell cell in cursor.Cells.Where(cell => names.Contains(cell.Name)))
                builder.AddCell(cell);
            foreach (InstalledPackage package in await FetchAsync(names, token, request, progress))
                builder.OnNext(package);
            await builder.RunAsync();
        }

        public Task UpdateAsync(ItemFilter options, CancellationToken token, CancelToken request)
        {
            return FetchAsync(new HashSet<string>(options.Select(item => item.Name)), token, request, null);
        }

        /// <summary>Fetches the planned versions of the named cells and unpacks each into the page store.</summary>
        private async Task<List<InstalledPackage>> FetchAsync(HashSet<string> names, CancellationToken token, CancelToken request, IProgress<DownloadProgress> progress)
        {
            List<PackageEntry> entries = AppInfo.CatalogueSyncService.Reconciliation.Summary.CreateReport().Where(entry => names.Contains(entry.Name)).ToList();
            long totalBytes = entries.Sum(entry => entry.Size), bytes = 0;
            var server = new ChartServer.PackageServer(AppSettings.ServerUrl);
            var packages = new List<InstalledPackage>();
            foreach (PackageEntry entry in entries)
            {
                token.ThrowIfCancellationRequested();
                string file = await server.DownloadAsync(entry.Name, entry.Kind.Major, entry.Kind.Minor, request.Folder, token);
                bytes += new FileInfo(file).Length;
                using (var installer = new FilePackage(entry, file))
                {
                    packages.Add(new PackageLoader().ResolvePermit(installer, Path.Combine(cursor.Folder, entry.Name, entry.Kind.ToString())));
                    installer.Install();
                }
                request.Append(entry.Name);
                context.Report(entry.Name);
                if (progress != null)
                    progress.Report(new DownloadProgress { FileName = entry.Name, TotalCells = entries.Count, CellsDownloaded = packages.Count,
                        CellsInstalled = packages.Count, TotalBytes = totalBytes, BytesDownloaded = bytes });
            }
            return packages;
        }

        public override string ToString()
        {
            return string.Concat(name, " (", mode, ") ", cursor.Folder);
        }
    }
}
