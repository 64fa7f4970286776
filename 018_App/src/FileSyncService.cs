/*
 * Pulls a permit document and its files from a remote client into a local file store. ImportAsync
 * requests the document, gives up when the response status equals either of two values from
 * Constants, and passes the received stream to ImportStreamAsync. ImportStreamAsync compares each
 * incoming record with the stored one by name, update date and hash, and sends changed records to
 * ImportRecordAsync. ImportRecordAsync keeps a two-line sidecar file (hash, expected length) next
 * to a partial file so a later call can append to it. Once the MD5 matches, it imports the file
 * and deletes both.
 */
using System;
using App.Checksums;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace App
{
    public sealed class FileSyncService
    {
        /// <summary>
        /// Its Client issues every load request here: the document request, the per-file metadata
        /// request and the sized content request.
        /// </summary>
        private readonly IHashService _hashService;

        public FileSyncService(IHashService hashService)
        {
            _hashService = hashService;
        }

        public async Task<bool> ImportAsync(IFileStore source, Guid id)
        {
            var existing = source.GetDocument(id);
            // With no stored document, since stays null, so the request carries no last-update
            // time.
            DateTime? since = existing == null ? (DateTime?)null : existing.LastUpdate;
            using (var download = await _hashService.Client.LoadFileAsync(EventBuilder.CreateFlaggedItem(id, since, source.FullRefresh), CancellationToken.None).ConfigureAwait(false))
            {
                download.Reset();
                // Returning false here leaves the store untouched, the same result as a document
                // with no changes.
                if ((int)download.StatusCode == Constants.Get(5044) || (int)download.StatusCode == Constants.Get(5048))
                {
                    return false;
                }

                await download.DownloadAsync(CancellationToken.None, null).ConfigureAwait(false);
                var stream = await download.OpenWriteAsync();
                return await ImportStreamAsync(source, id, stream).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive, so the sidecar hash must be in exactly the
        /// form ComputeMd5 produces.
        /// </summary>
        private bool IsComplete(FileInfo fileInfo, FileDigest digest)
        {
            return string.Equals(ComputeMd5(fileInfo), digest.Md5);
        }

        private async Task<bool> ImportRecordAsync(IFileStore source, Guid id, Permit record)
        {
            // The directory is created before the path check, so it can exist even when the record
            // is rejected.
            var directory = Path.Combine(source.RootDirectory, StringTable.Get(148), id.ToString());
            Directory.CreateDirectory(directory);
            long size = Constants.Get(5100);
            var filePath = Path.Combine(directory, record.NiceName);
            // A name that resolves outside the directory, such as one containing "..", is skipped
            // and the record counts as unchanged.
            if (!IsWithinDirectory(directory, filePath))
            {
                return false;
            }

            var digestPath = filePath + StringTable.Get(11514);
            var fileInfo = new FileInfo(filePath);
            var digestFileInfo = new FileInfo(digestPath);
            FileDigest digest = null;

            // Without a sidecar, a leftover file cannot be verified, so it is deleted and the
            // download starts at the initial size.
            if (!digestFileInfo.Exists)
            {
                if (fileInfo.Exists)
                {
                    fileInfo.Delete();
                }
            }
            else if (fileInfo.Exists)
            {
                // The partial file's length becomes the requested size unless a branch below
                // resets it.
                size = fileInfo.Length;
                digest = ReadDigest(digestPath);
                if (digest != null)
                {
                    if (IsComplete(fileInfo, digest))
                    {
                        LoadDocument(source, id, record, filePath, digestPath);
                        return true;
                    }

                    // For example, with a recorded length of 1000 and 1200 bytes on disk, the file
                    // has overrun, so both files are dropped and the download restarts. An
                    // exact-length file that failed the hash is dropped the same way.
                    if (digest.Length > Constants.Get(5108) && size > digest.Length)
                    {
                        fileInfo.Delete();
                        digestFileInfo.Delete();
                        digest = null;
                        size = Constants.Get(5112);
                    }
                    else if (size == digest.Length)
                    {
                        fileInfo.Delete();
                        digestFileInfo.Delete();
                        digest = null;
                        size = Constants.Get(5116);
                    }
                }
            }

            using (var download = await _hashService.Client.LoadFileAsync(EventBuilder.CreateTaggedItem(id, record.NiceName), CancellationToken.None).ConfigureAwait(false))
            {
                download.Reset();
                // The server's hash is taken from FileName, or from ContentType when FileName is
                // empty.
                var md5 = download.FileName;
                if (string.IsNullOrEmpty(md5))
                {
                    md5 = download.ContentType;
                }

                if (digest != null)
                {
                    // A changed server hash makes the partial bytes stale, so the file is deleted.
                    // The sidecar is overwritten just below.
                    if (digest.Md5 != md5)
                    {
                        fileInfo.Delete();
                        digest = null;
                        size = Constants.Get(5132);
                    }
                }

                // The sidecar is rewritten on every call, and ReadDigest accepts only exactly
                // these two lines.
                var lines = new string[2];
                lines[0] = md5;
                lines[1] = download.ContentLength.GetValueOrDefault(Constants.Get(5148)).ToString();
                File.WriteAllLines(digestPath, lines, Encoding.UTF8);
            }

            // Re-reading makes the digest reflect the freshly written hash and length rather than
            // the earlier values.
            digest = ReadDigest(digestPath);
            using (var download = await _hashService.Client.LoadFileAsync(EventBuilder.CreateSizedItem(id, record.NiceName, (long?)size), CancellationToken.None).ConfigureAwait(false))
            {
                download.Reset();
                Directory.CreateDirectory(directory);
                Directory.CreateDirectory(fileInfo.DirectoryName);
                // Append places the received bytes after any partial content kept from an earlier
                // call.
                using (var stream = new FileStream(filePath, FileMode.Append))
                {
                    await download.UploadAsync(stream, CancellationToken.None, null).ConfigureAwait(false);
                }

                if (IsComplete(fileInfo, digest))
                {
                    LoadDocument(source, id, record, filePath, digestPath);
                    return true;
                }

                // On a mismatch, the partial file and sidecar stay on disk for the next call.
                return false;
            }
        }

        private static bool IsWithinDirectory(string directory, string filePath)
        {
            // The trailing separator stops "/a/b" from matching "/a/bc/x". The prefix check
            // ignores case.
            var basePath = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The local file and its sidecar are deleted after import, so a successful record leaves
        /// nothing to resume.
        /// </summary>
        private PermitDocument LoadDocument(IFileStore source, Guid id, Permit record, string filePath, string digestPath)
        {
            var path = DocumentPath.FromFile(filePath);
            var document = source.ImportDocument(id, record, path);
            File.Delete(filePath);
            File.Delete(digestPath);
            return document;
        }

        private string ComputeMd5(FileInfo fileInfo)
        {
            var hash = "";
            using (var stream = fileInfo.OpenRead())
            {
                hash = BitConverter.ToString(MD5.Create().ComputeHash(stream)).Replace(StringTable.Get(1562), "");
            }

            return hash;
        }

        private FileDigest ReadDigest(string digestPath)
        {
            // Any line count other than two yields null. A non-numeric second line makes
            // long.Parse throw.
            var lines = File.ReadAllLines(digestPath);
            if (lines.Length != 2)
            {
                return null;
            }

            var digest = new FileDigest();
            digest.Md5 = lines[0];
            digest.Length = long.Parse(lines[1]);
            return digest;
        }

        private async Task<bool> ImportStreamAsync(IFileStore source, Guid id, Stream stream)
        {
            var incoming = PermitDocument.Load(stream);
            var existing = source.GetDocument(id);
            if (existing == null)
            {
                existing = new PermitDocument();
            }

            var changed = false;
            foreach (var record in incoming.Permits)
            {
                // Records are matched by NiceName, and the first stored match is used.
                var current = existing.Permits.FirstOrDefault(p => p.NiceName == record.NiceName);
                if (current != null && current.UpdateDate == record.UpdateDate && current.PermitHash == record.PermitHash)
                {
                    continue;
                }

                // Records are imported one at a time. The |= keeps changed true once any import
                // succeeds.
                changed |= await ImportRecordAsync(source, id, record);
            }

            // Stored records whose name is missing from the incoming document are removed from the
            // store.
            foreach (var removed in existing.Permits.ExceptUsing(incoming.Permits, (a, b) => a.NiceName == b.NiceName))
            {
                await source.RemoveAsync(id, removed.NiceName);
                changed = true;
            }

            if (changed)
            {
                // The incoming document replaces the stored one as a whole, not merged record by
                // record.
                source.SaveDocument(id, incoming);
            }

            return changed;
        }

        private sealed class FileDigest
        {
            public string Md5 { get; set; }

            public long Length { get; set; }
        }
    }
}
