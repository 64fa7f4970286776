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
    /// The local page store of the chart cache: a list of the pages fetched, one name a line, in
    /// the file the session is made for. A build writes the selected pages; an update adds the
    /// selected pages the store does not hold yet.
    /// </summary>
    public sealed class ChartBuildSession
    {
        private readonly PageCursor cursor;
        private readonly FetchContext context;
        private readonly string pageName;
        private string name;
        private LoadMode mode;

        /// <summary>The last two numbers are the store's first page and page step; they are kept as given.</summary>
        public ChartBuildSession(PageCursor cursor, FetchContext context, string pageName, int firstPage, int pageStep)
        {
            this.cursor = cursor;
            this.context = context;
            this.pageName = pageName;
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

        public Task BuildAsync(ItemFilter options, CancellationToken token, CancelToken request, IProgress<DownloadProgress> progress)
        {
            return Task.Run(() => Write(options.Select(item => item.Name), token, request, false), token);
        }

        public Task UpdateAsync(ItemFilter options, CancellationToken token, CancelToken request)
        {
            return Task.Run(() => Write(options.Select(item => item.Name), token, request, true), token);
        }

        private void Write(IEnumerable<string> pages, CancellationToken token, CancelToken request, bool append)
        {
            HashSet<string> held = append && File.Exists(pageName)
                ? new HashSet<string>(File.ReadAllLines(pageName))
                : new HashSet<string>();
            var written = new List<string>();
            foreach (string page in pages)
            {
                token.ThrowIfCancellationRequested();
                if (held.Add(page))
                {
                    written.Add(page);
                    request.Append(page);
                    context.Report(page);
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(pageName));
            if (append)
                File.AppendAllLines(pageName, written);
            else
                File.WriteAllLines(pageName, written);
        }

        public override string ToString()
        {
            return string.Concat(name, " (", mode, ") ", cursor.Folder);
        }
    }
}
