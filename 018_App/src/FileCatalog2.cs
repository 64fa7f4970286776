/*
 * Fetches a remote file based on the store's cached timestamp and, when new content comes back,
 * reads it as text and writes it into a DiskCache stamped with the current UTC time. WriteRecord
 * writes a local text file into the same store. MD5 helpers compare a file's hash with a two-line
 * record that holds a hash and a length.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace App
{
    public sealed class FileCatalog2
    {
        private readonly IHashService _hashService;

        public FileCatalog2(IHashService hashService)
        {
            _hashService = hashService;
        }

        public static FileCatalog2 Create()
        {
            return new FileCatalog2(null);
        }

        public async Task<bool> CheckFileAsync(DiskCache store, string key)
        {
            // The cached timestamp, which may be null, is passed together with the key to build
            // the request.
            DateTime? cachedTimestamp = store.GetCachedTimestamp();
            using (IDownloadSource source = await _hashService.Client.LoadFileAsync(EventBuilder.CreateMessageItem(cachedTimestamp, key), CancellationToken.None).ConfigureAwait(false))
            {
                source.Reset();
                // NotModified and NotFound both return false and leave the store unchanged; any
                // other status downloads the body and writes it to the store.
                if (source.StatusCode == HttpStatusCode.NotModified || source.StatusCode == HttpStatusCode.NotFound)
                    return false;

                await source.DownloadAsync(CancellationToken.None, null).ConfigureAwait(false);
                // The write is stamped with DateTime.UtcNow at the time of writing, not with any
                // time taken from the response.
                await WriteStreamAsync(store, await source.OpenWriteAsync(), DateTime.UtcNow).ConfigureAwait(false);
                return true;
            }
        }

        private bool LocalFileMatches(FileInfo file, FileEntry entry)
        {
            return ComputeMd5(file) == entry.Md5;
        }

        public void WriteRecord(DiskCache store, DateTime timestamp, string path)
        {
            string content = File.ReadAllText(path);
            AppendEntry(store, timestamp, content);
        }

        public void AppendEntry(DiskCache store, DateTime timestamp, string content)
        {
            store.Write(content, timestamp);
        }

        private string ComputeMd5(FileInfo file)
        {
            string hash = "";
            using (FileStream stream = file.OpenRead())
            {
                // BitConverter.ToString gives hex byte pairs joined by hyphens; a string-table
                // value is then removed from that text before it is compared with the stored hash.
                hash = BitConverter.ToString(MD5.Create().ComputeHash(stream)).Replace(StringTable.Get(1562), "");
            }
            return hash;
        }

        private FileEntry ReadEntry(string path)
        {
            string[] lines = File.ReadAllLines(path);
            // A file without exactly two lines yields null, and a second line that is not a number
            // makes long.Parse throw.
            if (lines.Length != 2)
                return null;

            FileEntry entry = new FileEntry();
            entry.Md5 = lines[0];
            entry.Length = long.Parse(lines[1]);
            return entry;
        }

        private async Task WriteStreamAsync(DiskCache store, Stream source, DateTime timestamp)
        {
            using (TextReader reader = new StreamReader(source))
            {
                string content = await reader.ReadToEndAsync();
                store.Write(content, timestamp);
            }
        }

        private sealed class FileEntry
        {
            public string Md5 { get; set; }
            public long Length { get; set; }
        }
    }
}
