/*
 * Brings Guid-keyed entries into a FileCache, either by fetching them through the blob store's
 * client or by reading a local file. The download is a conditional request based on the timestamp
 * the cache holds for that Guid. Both paths serialize cache writes through one static semaphore
 * and hand the actual write to WriteEntry on a thread pool thread. ParseGuid works out a Guid from
 * a file name prefix, or, when the name parses as a date, from the file's content.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace App;
public sealed partial class ArchiveStore
{
    private readonly IBlobStore? _clients;

    public ArchiveStore(IBlobStore clientsBuilder)
    {
        _clients = clientsBuilder;
    }

    public ArchiveStore()
    {
        _clients = FrameBuffer.Buffer;
    }

    /// <summary>
    /// Static, so all ArchiveStore instances share it and only one cache write runs at a time
    /// across both load paths.
    /// </summary>
    private static readonly SemaphoreSlim UcsxGate = new(1);

    /// <summary>
    /// Returns false when the source reports NotModified for the cached timestamp, and true once
    /// fresh content has been written to the cache. Throws if no blob store was supplied.
    /// </summary>
    public async Task<bool> ContainsGuidAsync(FileCache index, Guid guid)
    {
        if (_clients == null)
        {
            throw new InvalidOperationException(StringTable.Get(12825));
        }

        DateTime? lastUpdate = index.GetTimestamp(guid);

        using (IDownloadSource source = await _clients.Client.LoadFileAsync(EventBuilder.CreateTimedItem(guid, lastUpdate), CancellationToken.None).ConfigureAwait(false))
        {
            source.Reset();
            if (source.StatusCode == HttpStatusCode.NotModified)
            {
                return false;
            }

            await source.DownloadAsync(CancellationToken.None, null).ConfigureAwait(false);

            // The gate is taken only after the download finishes, so downloads can overlap while
            // cache writes stay one at a time.
            await UcsxGate.WaitAsync();
            try
            {
                Stream stream = await source.OpenWriteAsync();
                await WriteToCacheAsync(index, guid, stream, lastUpdate).ConfigureAwait(false);
            }
            finally
            {
                UcsxGate.Release();
            }
        }

        return true;
    }

    private async Task WriteToCacheAsync(
        FileCache index,
        Guid guid,
        Stream stream,
        DateTime? timestamp)
    {
        await Task.Run(() => WriteEntry(index, guid, stream, timestamp)).ConfigureAwait(false);
    }

    /// <summary>
    /// For a matching extension, the first archive entry whose name ends with the table string is
    /// copied into a MemoryStream rewound to 0. The copy is needed because the archive and its file
    /// stream are disposed on return. Other paths are opened directly. The caller owns the returned
    /// stream.
    /// </summary>
    private static Stream GetUcsStreamFrom(string path)
    {
        if (Path.GetExtension(path).EndsWith(StringTable.Get(2225), StringComparison.OrdinalIgnoreCase))
        {
            using FileStream fileStream = File.OpenRead(path);
            using ZipArchive zipArchive = new(fileStream);
            ZipArchiveEntry? entryEntry = zipArchive.Entries.Where(e => e.FullName.EndsWith(StringTable.Get(10358), StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            // The capacity comes from the entry's uncompressed length, cast to int.
            MemoryStream buffer = new((int)entryEntry.Length);
            Stream stream = entryEntry.Open();
            try
            {
                stream.CopyTo(buffer);
                buffer.Seek(0L, SeekOrigin.Begin);
                return buffer;
            }
            finally
            {
                stream?.Dispose();
            }
        }

        return File.OpenRead(path);
    }

    public async Task LoadGuidAsync(FileCache index, string path)
    {
        await Task.Run(async () =>
        {
            using (Stream stream = GetUcsStreamFrom(path))
            {
                Guid guid = ReadGuidFromStream(stream);
                await UcsxGate.WaitAsync();
                try
                {
                    await WriteToCacheAsync(index, guid, stream, index.GetTimestamp(guid)).ConfigureAwait(false);
                }
                finally
                {
                    UcsxGate.Release();
                }
            }
        });
    }

    /// <summary>
    /// A missing or blank attribute passes. Otherwise the text must parse as a Guid equal to the
    /// expected one, or the method throws.
    /// </summary>
    private static void ReadAssert(Guid guid, XmlReader rdr)
    {
        string iso = rdr.GetAttribute(StringTable.Get(9845));
        if (!string.IsNullOrWhiteSpace(iso))
        {
            if (new Guid(iso) != guid)
            {
                throw new InvalidOperationException(StringTable.Get(9949));
            }
        }
    }

    public static Guid? ParseGuid(string path)
    {
        string extension = Path.GetExtension(path);
        if (extension.EndsWith(StringTable.Get(2225), StringComparison.OrdinalIgnoreCase) ||
            extension.EndsWith(StringTable.Get(10358), StringComparison.OrdinalIgnoreCase))
        {
            string name = Path.GetFileNameWithoutExtension(path);
            // A name with the separator yields a Guid only if the text before the first separator
            // is 36 characters, the hyphenated Guid form of 32 hex digits plus 4 hyphens, and the
            // Guid is enabled in KnownFormats. Any other prefix length ends at the final null.
            if (name.Contains(StringTable.Get(10367)))
            {
                string uuid = name.Substring(0, name.IndexOf(StringTable.Get(10367)));
                if (uuid.Length == 36)
                {
                    Guid g = new Guid(uuid);
                    if (KnownFormats.IsEnabled(g))
                    {
                        return g;
                    }

                    return null;
                }
            }
            else
            {
                // A name without the separator must match the table date format exactly. Only then
                // is the file opened and its Guid read from the content.
                if (!DateTime.TryParseExact(name, StringTable.Get(6393), CultureInfo.CurrentCulture, DateTimeStyles.AdjustToUniversal, out DateTime dt))
                {
                    return null;
                }

                using (Stream stream = GetUcsStreamFrom(path))
                {
                    return ReadGuidFromStream(stream);
                }
            }
        }

        return null;
    }

    public enum EntryKind2
    {
        Unknown = 0,
        Archive = 1,
        Plain = 2,
    }
}
