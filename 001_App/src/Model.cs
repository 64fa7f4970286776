using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zalvedor.Core.Geo;

namespace App
{
    /// <summary>Where a cell stands for the user.</summary>
    public enum ModeKind
    {
        Available,
        Held,
        Licensed,
        OutOfDate,
        Pinned
    }

    public enum TravelMode
    {
        None,
        Special
    }

    /// <summary>One edition record of a catalogue entry; records of the same part and edition are equal.</summary>
    public sealed class Record : IEquatable<Record>
    {
        public Record(CatalogueEntry entry, Chart part, int edition)
        {
            Entry = entry;
            Part = part;
            Edition = edition;
        }

        public CatalogueEntry Entry { get; private set; }

        public Chart Part { get; private set; }

        public int Edition { get; private set; }

        public bool Equals(Record other)
        {
            return other != null && Equals(other.Part, Part) && other.Edition == Edition;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Record);
        }

        public override int GetHashCode()
        {
            return (Part == null ? 0 : Part.GetHashCode()) ^ Edition;
        }
    }

    /// <summary>A catalogue entry: key, title and its edition records.</summary>
    public sealed class CatalogueEntry : CvcPoints
    {
        public CatalogueEntry(string key, string title)
            : base(key, title)
        {
            Key = key;
            Records = new List<Record>();
        }

        public string Key { get; private set; }

        public List<Record> Records { get; private set; }

        /// <summary>The 018 catalogue cell the entry was made from.</summary>
        public IMetric Metric { get; set; }

        /// <summary>The entry's kind: the id of the provider (format) of its cell.</summary>
        public EntryDescriptor Descriptor
        {
            get { return new EntryDescriptor(Metric == null || Metric.Provider == null ? Guid.Empty : Metric.Provider.Id); }
        }
    }

    /// <summary>The kind of a catalogue entry.</summary>
    public struct EntryDescriptor
    {
        public EntryDescriptor(Guid kind)
        {
            Kind = kind;
        }

        public Guid Kind { get; private set; }
    }

    /// <summary>A chart part, named by its cell code.</summary>
    public sealed class Chart : IEquatable<Chart>
    {
        public Chart(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool Equals(Chart other)
        {
            return other != null && other.Name == Name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Chart);
        }

        public override int GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }
    }

    /// <summary>A route as read from a route file: its steps.</summary>
    public sealed class RouteResponse
    {
        public RouteResponse(IEnumerable<RouteStep> legs)
        {
            Legs = legs.ToList();
        }

        public IReadOnlyList<RouteStep> Legs { get; private set; }
    }

    public sealed class RouteStep
    {
        public enum SegmentKind
        {
            Closed,
            Open
        }

        public RouteStep(GeoPoint startPoint, GeoPoint endPoint, SegmentKind kind)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            Kind = kind;
        }

        public GeoPoint StartPoint { get; private set; }

        public GeoPoint EndPoint { get; private set; }

        public SegmentKind Kind { get; private set; }
    }

    /// <summary>Progress of loading pages: a state and a count done of a total.</summary>
    public sealed class PageProgress
    {
        public enum BuildState
        {
            Waiting,
            Preparing,
            Downloading,
            Building,
            Built,
            Stopped
        }

        public PageProgress(BuildState state, int completed, int total)
        {
            State = state;
            Completed = completed;
            Total = total;
        }

        public BuildState State { get; private set; }

        public int Completed { get; private set; }

        public int Total { get; private set; }

        /// <summary>The count done, shown in the waiting and downloading texts.</summary>
        public int Position
        {
            get { return Completed; }
        }

        public bool IsInProgress
        {
            get { return State != BuildState.Built && State != BuildState.Stopped; }
        }
    }

    /// <summary>Progress of an import: its stage and a count done of a total.</summary>
    public sealed class ImportStage
    {
        public enum StageKind
        {
            Scanning,
            Preparing,
            Indexing,
            Importing
        }

        public ImportStage(StageKind kind, int completed, int total)
        {
            Kind = kind;
            Completed = completed;
            Total = total;
        }

        public StageKind Kind { get; private set; }

        public int Completed { get; private set; }

        public int Total { get; private set; }

        /// <summary>False while the total is not known yet.</summary>
        public bool IsDeterminate
        {
            get { return Total > 0; }
        }
    }

    /// <summary>A cancellation scope for a run, with its working folder and summary.</summary>
    public sealed class CancelToken
    {
        private readonly List<string> lines = new List<string>();

        public CancelToken(string folder)
        {
            Folder = folder;
        }

        public string Folder { get; private set; }

        public void Append(string line)
        {
            lines.Add(line);
        }

        public string GetSummary()
        {
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>The number of entries the run was prepared with.</summary>
        public int Count { get; private set; }

        public Exception Error { get; private set; }

        public bool IsCompleted { get; private set; }

        /// <summary>Records what the run asks for: the entries' count, the selected files and the region.</summary>
        public void Prepare(EntryCollection entries, ItemFilter options, string region)
        {
            Count = options.Count();
            Append(region);
            foreach (FilterItem item in options)
                Append(item.Name);
        }

        public string Describe()
        {
            return GetSummary();
        }

        public void SetError(Exception ex)
        {
            Error = ex;
            Append(ex.Message);
        }

        public void Reset()
        {
            lines.Clear();
            Count = 0;
            Error = null;
            IsCompleted = false;
        }

        public void Complete()
        {
            IsCompleted = true;
        }
    }

    /// <summary>A license piece or permit entry.</summary>
    public sealed class EntryItem
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Item { get; set; }

        public string Description { get; set; }

        public string Title { get; set; }

        public DateTime ActivationDate { get; set; }

        public DateTime ExpiryDate { get; set; }
    }

    /// <summary>Items of the chart set passing a filter.</summary>
    public sealed class ItemFilter : IEnumerable<FilterItem>
    {
        private readonly List<FilterItem> items;

        public ItemFilter(IEnumerable<FilterItem> items)
        {
            this.items = items.ToList();
        }

        /// <summary>The records whose catalogue entry the filter permits, not yet fetched.</summary>
        public ItemFilter(IEnumerable<Record> records, IEntryFilter filter)
        {
            items = records
                .Where(record => record.Entry.Metric != null && filter.Matches(record.Entry.Metric))
                .Select(record => new FilterItem(record.Part.Name, 0, 0.0))
                .ToList();
        }

        public double AverageProgress
        {
            get { return items.Count == 0 ? 0.0 : items.Average(item => item.Progress); }
        }

        public IEnumerator<FilterItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class FilterItem
    {
        public FilterItem(string name, long length, double progress)
        {
            Name = name;
            Length = length;
            Progress = progress;
        }

        public string Name { get; private set; }

        public long Length { get; private set; }

        public double Progress { get; private set; }
    }
}
