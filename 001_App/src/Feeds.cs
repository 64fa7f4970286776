namespace App
{
    /// <summary>Reads the feed catalogue (FeedSource.Reader). No caller reads a member of it.</summary>
    public interface IFeedReader
    {
    }

    /// <summary>Writes the feed catalogue (FeedSource.Writer). No caller reads a member of it.</summary>
    public interface IFeedWriter
    {
    }

    /// <summary>The feed catalogue over its packed storage; the reader and the writer of FeedSource.</summary>
    public sealed class FeedStore : IFeedReader, IFeedWriter
    {
        public FeedStore(PackedFeedStorage storage)
        {
            Storage = storage;
        }

        public PackedFeedStorage Storage { get; private set; }
    }

    /// <summary>The stored resource of one feed catalogue, with its capacity.</summary>
    public sealed class PackedFeedStorage
    {
        public PackedFeedStorage(ResourceQuery source, string catalogue, ulong capacity)
        {
            Source = source;
            Catalogue = catalogue;
            Capacity = capacity;
        }

        public ResourceQuery Source { get; private set; }

        public string Catalogue { get; private set; }

        public ulong Capacity { get; private set; }
    }

    /// <summary>003's exception formatter under the name the feed source calls.</summary>
    internal static class ExceptionFormatterExtensions
    {
        extension(Lanbezo.Core.Exceptions.ExceptionFormatter)
        {
            public static string Format(System.Exception ex, string activity, string technical)
            {
                return Lanbezo.Core.Exceptions.ExceptionFormatter.FormatLogMessage(ex, activity, technical);
            }
        }
    }

    internal sealed partial class FeedSource
    {
        /// <summary>The catalogue to open: the one named, or the default catalogue when none is.</summary>
        private static string ResolveCatalogue(string name)
        {
            return string.IsNullOrEmpty(name) ? StringTable.ReadString(8862) : name;
        }
    }
}
