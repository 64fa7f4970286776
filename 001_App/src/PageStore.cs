using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Logging;

namespace App
{
    /// <summary>A page the chart cache build takes: the catalogue, the chart's title and name, and its version.</summary>
    public class PageRecord
    {
        public PageRecord(Guid kind, string title, string name, string version)
        {
            Kind = kind;
            Title = title;
            Name = name;
            Version = version;
        }

        public Guid Kind { get; private set; }

        public string Title { get; private set; }

        public string Name { get; private set; }

        public string Version { get; private set; }
    }

    /// <summary>A page the build also writes to the log, as "name version title".</summary>
    public sealed class PageLogEntry : PageRecord
    {
        public PageLogEntry(Guid kind, string title, string name, string version)
            : base(kind, title, name, version)
        {
        }

        public override string ToString()
        {
            return string.Join(" ", Name, Version, Title);
        }
    }

    /// <summary>What a build run gives back: its log lines.</summary>
    public sealed class PageContent
    {
        public PageContent(IEnumerable<string> messages)
        {
            Messages = messages.ToList();
        }

        public IReadOnlyList<string> Messages { get; private set; }
    }

    /// <summary>The status line a fetch reports to.</summary>
    public sealed class FetchContext
    {
        private readonly Action<string> post;

        public FetchContext(Action<string> post)
        {
            this.post = post;
        }

        public void Report(string status)
        {
            post(status);
        }
    }

    /// <summary>Writes status lines to the program's log.</summary>
    public sealed class StatusSink
    {
        public void Post(string status)
        {
            AppLogger.DefaultCategory.Log(status, Category.Info, Priority.None);
        }
    }

    public enum PageLoadResult
    {
        Success,
        NotFound
    }

    /// <summary>The local page store in the data folder: the cells (018's cell files) it holds.</summary>
    public sealed class PageCursor
    {
        public PageCursor(string folder)
        {
            Folder = folder;
            Cells = new List<ChartCell>();
        }

        public string Folder { get; private set; }

        public IReadOnlyList<ChartCell> Cells { get; private set; }

        /// <summary>Loads every cell file under the folder; a store without its folder is not found.</summary>
        public Task<PageLoadResult> LoadAsync()
        {
            return Task.Run(() =>
            {
                if (!Directory.Exists(Folder))
                    return PageLoadResult.NotFound;
                Cells = Directory.EnumerateFiles(Folder, "*.ucsx", SearchOption.AllDirectories).Select(ChartCell.Load).ToList();
                return PageLoadResult.Success;
            });
        }
    }

    /// <summary>Opens the page store of a folder.</summary>
    public sealed class PageCursorFactory
    {
        public PageCursor Open(string folder)
        {
            return new PageCursor(folder);
        }
    }

    /// <summary>How the chart cache is built.</summary>
    public sealed class BuildOptions
    {
        public LoadMode Mode { get; set; }
    }

    internal static class HttpClientExtensions
    {
        extension(HttpClient client)
        {
            public Task<HttpResponseMessage> GetResponseAsync(Uri uri) => client.GetAsync(uri);
        }
    }

    /// <summary>The reconciliation's records as the refresh filter.</summary>
    internal static class ReconciliationFilterExtensions
    {
        extension(ReconciliationSet set)
        {
            /// <summary>The licensed records to fetch, or every pending one, that the filter permits.</summary>
            public ItemFilter CreateFilter(IEntryFilter filter, bool licensedOnly) =>
                new ItemFilter(licensedOnly ? set.Records : set.PendingRecords, filter);
        }
    }
}
