/*
 * Downloads a file over HTTP into a ".part" file that sits beside a ".meta" record. An interrupted
 * download is resumed with a Range request, and the result is moved into place once its MD5
 * matches the expected hash. Both public entry points go through a retry loop with exponentially
 * growing delays. That loop calls the internal routine, which first inspects leftover part and
 * metadata files, then sends a HEAD request to learn the expected hash and length, then sends a
 * GET that streams into the part file. The part and metadata files on disk are the only state
 * carried between attempts, and each attempt reads Retries, RetryDelayFactor, Auth and Headers
 * afresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace App.Checksums
{
    /// <summary>
    /// Keeps only configuration properties and no per-download fields; all download progress lives
    /// in the part and metadata files on disk.
    /// </summary>
    public sealed class ResumableDownloader
    {
        /// <summary>
        /// Specifies the amount of attempts made if a file is unable to download
        /// </summary>
        public int Retries { get; set; } = 3;

        /// <summary>
        /// The factor to use when determining how long to wait before attempting a retry.
        /// The formula is RetryDelayFactor * 2^retryCount
        /// </summary>
        public TimeSpan RetryDelayFactor { get; set; } = TimeSpan.FromSeconds(1);

        /// <summary>
        /// The authentication header to use for authenticating requests with Username/Password
        /// </summary>
        public AuthenticationHeaderValue Auth { get; set; }

        /// <summary>
        /// Additional headers to use when making the request
        /// </summary>
        public Dictionary<string, string> Headers { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Downloads and saves a file from the provided uri. Overwrites existing files.
        /// </summary>
        /// <param name="remote">The remote uri to download the file from</param>
        /// <param name="local">The local location on disk to save the file</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for cancelling the request</param>
        /// <param name="progress">Used to report the current progress of the download</param>
        /// <returns>The response of the download</returns>
        public async Task<HttpResponseMessage> DownloadAsync(Uri remote
                                                           , string local
                                                           , CancellationToken cancellationToken
                                                           , IProgress<DownloadProgress> progress = null)
        {
            // Only the file-name part is checked against Path.GetInvalidFileNameChars; problems in
            // the directory part surface later from the path and file APIs.
            if (Path.GetFileName(local).IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
            {
                // The exception carries only the parameter name, with no message.
                throw new ArgumentException(null, nameof(local));
            }

            // Passing a non-empty name lets the internal routine find leftover part and metadata
            // files before any request, which is what makes resuming possible.
            return await DownloadFileWithRetry(remote, Path.GetDirectoryName(local), Path.GetFileName(local), cancellationToken, progress);
        }

        /// <summary>
        /// Downloads a file into the provided directory, naming it after the response
        /// </summary>
        /// <param name="remote">The remote uri to download the file from</param>
        /// <param name="local">The local directory on disk to save the file in</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for cancelling the request</param>
        /// <param name="progress">Used to report the current progress of the download</param>
        /// <returns>The response of the download</returns>
        public async Task<HttpResponseMessage> DownloadFileAsync(Uri remote
                                                               , string local
                                                               , CancellationToken cancellationToken
                                                               , IProgress<DownloadProgress> progress = null)
        {
            // With an empty name, the part and metadata paths are chosen only after the HEAD
            // response. Metadata therefore stays null and existingLength stays 0, so no Range is
            // sent and any existing part file is truncated and rewritten.
            return await DownloadFileWithRetry(remote, local, string.Empty, cancellationToken, progress);
        }

        /// <summary>
        /// Runs up to Retries attempts and returns the first response that is NotModified or
        /// successful.
        /// </summary>
        private async Task<HttpResponseMessage> DownloadFileWithRetry(Uri remote
                                                                    , string local
                                                                    , string location
                                                                    , CancellationToken cancellationToken
                                                                    , IProgress<DownloadProgress> progress)
        {
            // If Retries is zero or less, the loop never runs and this empty response is returned
            // unchanged.
            HttpResponseMessage response = new HttpResponseMessage();
            int count = 0;
            while (count < Retries)
            {
                if (count > 0)
                {
                    // With the default factor of 1 second and 3 retries, the waits are 2 s before
                    // the second attempt and 4 s before the third. The delay does not observe the
                    // token; cancellation is noticed by the check that follows.
                    await Task.Delay(CalculateRetryDelay(count))
                              .ConfigureAwait(false);
                }
                cancellationToken.ThrowIfCancellationRequested();
                try
                {
                    response = await DownloadFileInternal(remote, local, location, progress, cancellationToken)
                            .ConfigureAwait(false);
                    // NotModified skips EnsureSuccessStatusCode because the internal routine also
                    // returns it when a leftover part file already matches its hash.
                    if (response.StatusCode == HttpStatusCode.NotModified) return response;
                    response.EnsureSuccessStatusCode();
                    return response;
                }
                catch (Exception)
                {
                    // Every failure is swallowed except on the final attempt, where the original
                    // exception is rethrown. This includes HTTP errors and the hash mismatch
                    // thrown below.
                    if (count == Retries - 1) throw;
                }

                count++;
            }
            return response;
        }

        /// <summary>
        /// Performs one attempt. It checks leftover files, sends a HEAD request to record the
        /// expected hash and length, then sends a GET that appends or rewrites the part file and
        /// verifies it.
        /// </summary>
        private async Task<HttpResponseMessage> DownloadFileInternal(Uri remote
                                                                   , string local
                                                                   , string location
                                                                   , IProgress<DownloadProgress> progress
                                                                   , CancellationToken cancellationToken)
        {
            FileInfo partFile = null;
            FileInfo metadataFile = null;
            if (!StringExtensions.IsEmpty(location))
            {
                partFile = new FileInfo(Path.Combine(local, location + ".part"));
                // ChangeExtension replaces only ".part", so "setup.zip.part" pairs with
                // "setup.zip.meta".
                metadataFile = new FileInfo(Path.ChangeExtension(partFile.FullName, ".meta"));
            }

            FileMetadata metadata = null;
            long existingLength = 0;
            // Metadata is used only when both files exist; a metadata file without a part file is
            // ignored here and overwritten after the HEAD request.
            if (metadataFile != null && metadataFile.Exists)
            {
                if (partFile != null && partFile.Exists)
                {
                    metadata = FileMetadata.Load(metadataFile.FullName);
                    if (metadata != null)
                    {
                        existingLength = partFile.Length;
                        // A part file whose MD5 already equals the recorded hash is finished
                        // without any network access.
                        if (IsComplete(partFile, metadata))
                        {
                            CompleteDownload(partFile.FullName, metadataFile.FullName);
                            return new HttpResponseMessage(HttpStatusCode.NotModified);
                        }
                        // A part file longer than the recorded length cannot be a prefix of the
                        // remote file, so both files are removed and the download restarts from
                        // zero.
                        if (metadata.Length > 0 && existingLength > metadata.Length)
                        {
                            partFile.Delete();
                            metadataFile.Delete();
                            metadata = null;
                            existingLength = 0;
                        }
                        // This is reached only after the hash check failed, so a part file of
                        // exactly the recorded length holds wrong content and is discarded.
                        if (metadata != null && existingLength == metadata.Length)
                        {
                            partFile.Delete();
                            metadataFile.Delete();
                            metadata = null;
                            existingLength = 0;
                        }
                    }
                }
            }
            else if (partFile != null && partFile.Exists)
            {
                // A part file without metadata has no hash to verify against, so it is discarded.
                FileHelpers.DeleteWithRetry(partFile.FullName, 3);
            }

            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromMinutes(30);

                // The HEAD request fetches only headers, giving the expected hash and the length,
                // which are written to the metadata file before any body bytes arrive.
                var headRequest = new HttpRequestMessage(HttpMethod.Head, remote);
                headRequest.Headers.Add("Cache-Control", "no-cache");
                if (Auth != null)
                {
                    headRequest.Headers.Authorization = Auth;
                }
                PrepareRequest(headRequest);

                using (var headResponse = await client.SendAsync(headRequest, HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                                                      .ConfigureAwait(false))
                {
                    if (headResponse.StatusCode == HttpStatusCode.NotModified) return headResponse;
                    headResponse.EnsureSuccessStatusCode();

                    // The name comes from Content-Disposition or, failing that, from the URI path,
                    // so a path of /files/setup.zip gives "setup.zip". Path.GetFileName drops any
                    // directory parts a server puts in the header.
                    if (StringExtensions.IsEmpty(location))
                    {
                        location = Path.GetFileName(GetLocationFromResponse(headResponse));
                        if (StringExtensions.IsEmpty(location))
                        {
                            location = Path.GetFileName(remote.LocalPath);
                        }
                        partFile = new FileInfo(Path.Combine(local, location + ".part"));
                        metadataFile = new FileInfo(Path.ChangeExtension(partFile.FullName, ".meta"));
                    }

                    // The value returned by HttpResponseExtensions.GetFileName is stored and later
                    // compared as the expected hash.
                    string hash = HttpResponseExtensions.GetFileName(headResponse);
                    // If the remote content changed since the part was written, resumed bytes
                    // would mix two versions, so the part is dropped and the download starts over.
                    if (metadata != null && metadata.Hash != hash)
                    {
                        FileHelpers.DeleteWithRetry(partFile.FullName, 3);
                        existingLength = 0;
                    }

                    Directory.CreateDirectory(partFile.DirectoryName);
                    // A missing Content-Length is recorded as 0, which disables the too-long check
                    // above on the next attempt.
                    long? length = headResponse.Content.Headers.ContentLength;
                    metadata = new FileMetadata(hash, length.GetValueOrDefault(0));
                    // The metadata is saved before the body is fetched, so a failed attempt leaves
                    // a part and metadata pair that the next attempt can resume from.
                    metadata.Save(metadataFile.FullName);
                }

                var request = new HttpRequestMessage { RequestUri = remote };
                request.Headers.Add("Cache-Control", "no-cache");
                if (Auth != null)
                {
                    request.Headers.Authorization = Auth;
                }
                // A 1000-byte part file gives "bytes=1000-".
                if (existingLength > 0)
                {
                    AddRangeHeader(request, existingLength);
                }
                PrepareRequest(request);

                using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                                                  .ConfigureAwait(false))
                {
                    if (response.StatusCode == HttpStatusCode.NotModified) return response;
                    response.EnsureSuccessStatusCode();

                    // OpenWrite does not truncate; CopyStreamAsync decides from the status code
                    // whether to append or truncate.
                    using (FileStream fileStream = File.OpenWrite(partFile.FullName))
                    {
                        await CopyStreamAsync(response, fileStream, cancellationToken, progress)
                                .ConfigureAwait(false);
                    }

                    // The whole part file is hashed, so bytes kept from earlier attempts are
                    // verified together with the new ones.
                    if (IsComplete(partFile, metadata))
                    {
                        CompleteDownload(partFile.FullName, metadataFile.FullName);
                        return response;
                    }
                    // The part and metadata files are left on disk. The retry loop catches this
                    // exception, and on the next attempt the length checks above discard a
                    // full-length mismatched part.
                    throw new InvalidDataException("The downloaded file does not match its hash.");
                }
            }
        }

        private string GetLocationFromResponse(HttpResponseMessage response)
        {
            if (response.Content.Headers.TryGetValues("content-disposition", out var values))
            {
                // Only the first header value is used. For `attachment; filename="a.pdf"; size=9`,
                // the text after the first '=' is split at ';' and unquoted, giving "a.pdf". With
                // no '=' present, IndexOf gives -1 and the whole value, such as "attachment", is
                // kept.
                string value = values.First();
                return value.Substring(value.IndexOf('=') + 1).Split(';')[0].Trim().Trim('"'); // Seperates cd=...(=)filename.txt, without its quotes and the parameters after it
            }
            return string.Empty;
        }

        /// <summary>
        /// Runs once per request message, so the HEAD and GET each get their own copy of the
        /// configured headers plus Accept. An entry that HttpRequestHeaders.Add rejects throws, and
        /// the retry loop treats that like any other failure.
        /// </summary>
        private void PrepareRequest(HttpRequestMessage request)
        {
            foreach (var header in Headers)
            {
                request.Headers.Add(header.Key, header.Value);
            }
            request.Headers.Add("Accept", "application/octet-stream");
        }

        /// <summary>
        /// Builds "bytes=from-", or "bytes=0-99" when to is 99; the caller here passes only from,
        /// so the range is open-ended.
        /// </summary>
        private static void AddRangeHeader(HttpRequestMessage request, long from, long? to = null)
        {
            var rangeHeader = $"bytes={from}-";
            if (to.HasValue) rangeHeader += to.ToString();
            request.Headers.Add("Range", rangeHeader);
            request.Headers.Add("ContentRange", rangeHeader);
        }

        /// <summary>
        /// The count is a power-of-two shift, so with a 1.5 s factor, count 1 gives 3 s and count 2
        /// gives 6 s.
        /// </summary>
        private TimeSpan CalculateRetryDelay(int retryCount)
        {
            if (retryCount == 0) return TimeSpan.Zero;
            TimeSpan factor = RetryDelayFactor;
            return TimeSpan.FromSeconds(factor.TotalSeconds * (1 << retryCount));
        }

        private async Task CopyStreamAsync(HttpResponseMessage response
                                         , Stream destination
                                         , CancellationToken cancellationToken
                                         , IProgress<DownloadProgress> progress)
        {
            var buffer = new byte[81920];
            // A 206 response appends after the bytes already saved. Any other status means the
            // server sent the whole body, so the file is truncated to avoid leaving old bytes in
            // front of it.
            if (destination.CanSeek)
            {
                if (response.StatusCode == HttpStatusCode.PartialContent) destination.Seek(0, SeekOrigin.End);
                else destination.SetLength(0);
            }

            long? length = response.Content.Headers.ContentLength;
            long total = length.GetValueOrDefault();
            long offset = 0;
            // For Content-Range "bytes 1000-4999/5000", offset is 1000 and total is 4000, the
            // number of bytes expected in this response.
            ContentRangeHeaderValue range = response.Content.Headers.ContentRange;
            if (range != null)
            {
                if (range.HasRange)
                {
                    offset = range.From.GetValueOrDefault(0);
                }
                if (range.HasLength)
                {
                    total = range.Length.GetValueOrDefault(0) - offset;
                }
            }
            progress?.Report(new DownloadProgress(offset, 0, total));

            Stream source = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
            int totalRead = 0;
            int read;
            // Reads in 80 KiB chunks and writes and reports each one. Cancellation is checked
            // after the write, so bytes already received stay in the part file for a later resume.
            while ((read = await source.ReadAsync(buffer, 0, 81920, cancellationToken).ConfigureAwait(false)) != 0)
            {
                destination.Write(buffer, 0, read);
                totalRead += read;
                progress?.Report(new DownloadProgress(offset + read, totalRead, total));
                cancellationToken.ThrowIfCancellationRequested();
            }
            destination.Position = 0;
        }

        /// <summary>
        /// Stripping ".part" gives the target in the same directory, such as "setup.zip". The copy
        /// overwrites an existing target before the part and metadata files are deleted with three
        /// tries each.
        /// </summary>
        private void CompleteDownload(string partPath, string metadataPath)
        {
            string name = Path.GetFileNameWithoutExtension(partPath);
            string target = Path.Combine(Path.GetDirectoryName(partPath), name);
            File.Copy(partPath, target, true);
            FileHelpers.DeleteWithRetry(partPath, 3);
            FileHelpers.DeleteWithRetry(metadataPath, 3);
        }

        /// <summary>
        /// The comparison is an exact, case-sensitive string equality against the uppercase hex
        /// digest.
        /// </summary>
        private bool IsComplete(FileInfo file, FileMetadata metadata)
        {
            return ComputeHash(file) == metadata.Hash;
        }

        private string ComputeHash(FileInfo file)
        {
            string hash = "";
            using (FileStream stream = file.OpenRead())
            {
                // The hex digest has no separators, so bytes 0x0A and 0xFF become "0AFF".
                hash = BitConverter.ToString(MD5.Create().ComputeHash(stream)).Replace("-", "");
            }
            return hash;
        }
    }
}
