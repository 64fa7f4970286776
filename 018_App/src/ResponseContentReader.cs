/*
 * Wraps one HTTP response as a download source. The body is either buffered into memory by
 * DownloadAsync or copied into a caller's stream by UploadAsync. Status, length, file name,
 * content type, last-modified time and a custom week header are all read from the response's
 * headers. OpenReadAsync buffers on first use, and OpenWriteAsync also unwraps the first entry of
 * a zip body. Both copy methods take their progress offsets from a Content-Range header, so a
 * resumed partial transfer counts from its start byte, and Dispose releases the buffered body and
 * the response.
 */
namespace App
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;

    internal sealed class ResponseContentReader: IDownloadSource, IDisposable
    {
        /// <summary>
        /// Buffered body, null until DownloadAsync finishes; once set, later downloads return at
        /// once and OpenReadAsync hands back this same instance.
        /// </summary>
        private MemoryStream downloadedContent;
        private HttpResponseMessage response;
        private object syncRoot = new object();

        internal ResponseContentReader(HttpResponseMessage response) => this.response = response;

        public HttpStatusCode StatusCode => this.response.StatusCode;

        public HttpResponseMessage Response
        {
            get => this.response;
            set => this.response = value;
        }

        public async Task<Stream> OpenReadAsync()
        {
            try
            {
                // Buffers lazily with no cancellation or progress; repeated calls return the same
                // stream, so a caller that reads it to the end leaves its position there for the
                // next caller.
                if (this.downloadedContent == null)
                    await this.DownloadAsync(CancellationToken.None, null);
                if (this.downloadedContent == null)
                    throw new InvalidOperationException("Download Not Complete.");
                return this.downloadedContent;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public void ThrowOnError()
        {
            _ = this.StatusCode;
        }

        public async Task<Stream> OpenWriteAsync()
        {
            string mediaType = this.response.Content.Headers.ContentType.MediaType;
            // The body is treated as an archive only when the media type equals one of the two zip
            // constants; any other type returns the buffered body unchanged.
            if (string.Equals(mediaType, Constants.ZipMediaType) || string.Equals(mediaType, Constants.ZipCompressedMediaType))
            {
                Stream archiveStream = await this.OpenReadAsync();
                // Only the first archive entry is decompressed, copied to a fresh memory stream
                // and rewound; any further entries are ignored.
                Stream entryStream = new ZipArchive(archiveStream).Entries.FirstOrDefault().Open();
                MemoryStream content = new MemoryStream();
                entryStream.CopyTo(content);
                content.Position = 0;
                return content;
            }
            return await this.OpenReadAsync();
        }

        public DateTime? LastModified
        {
            get
            {
                if (this.response == null)
                {
                    return null;
                }
                
                DateTimeOffset? lastModified = this.response.Content.Headers.LastModified;
                if (!lastModified.HasValue)
                {
                    return null;
                }
                
                // The header's offset is converted to the machine's local time zone, so the
                // returned DateTime carries no offset.
                return lastModified.Value.LocalDateTime;
            }
        }

        public YearWeek Info
        {
            get
            {
                if (this.response == null)
                    return null;

                if (this.response.Headers.Contains(Constants.LRWMetadataParamName))
                {
                    var vals = this.response.Headers.GetValues(Constants.LRWMetadataParamName);

                    if (vals.Any())
                    {
                        // Only the first value of the metadata header is parsed, with ';' as the
                        // separator.
                        return YearWeek.Parse(vals.First(), ';');
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Complete means a 2xx status, from OK (200) up to but excluding Ambiguous (300); a null
        /// response counts as incomplete.
        /// </summary>
        public bool IsComplete => this.response != null && this.StatusCode >= HttpStatusCode.OK && this.StatusCode < HttpStatusCode.Ambiguous;

        public long? ContentLength => this.response.Content.Headers.ContentLength;

        public string FileName
        {
            get
            {
                IEnumerable<string> vals;
                if (this.response.Headers.TryGetValues(Constants.FileNameParamName, out vals))
                {
                    string fineName = vals.First();
                    // The value must begin with FilenameValueStart, which is cut off; the rest is
                    // trimmed, lower-cased and stripped of double quotes, so "Report.ZIP" in
                    // quotes becomes report.zip, and any other start raises FormatException.
                    if(fineName.StartsWith(Constants.FilenameValueStart))
                    {
                        return fineName.Substring(Constants.FilenameValueStart.Length).Trim().ToLowerInvariant().Replace("\"", "");
                    }
                    else
                    {
                        throw new FormatException(LRWStringAssets.FilenameFormatException);
                    }
                }
                // A missing header yields an empty string rather than null.
                return string.Empty;
            }
        }

        public string ContentType
        {
            get
            {
                IEnumerable<string> vals;
                if (this.response.Content.Headers.TryGetValues(Constants.ContentTypeHeaderName, out vals))
                {
                    return vals.First().Trim().ToLowerInvariant().Replace("\"", "");
                }
                return string.Empty;
            }
        }

        public void Reset()
        {
            // Throws only when the response lacks a 2xx status; a completed response passes
            // through unchanged.
            if (!this.IsComplete)
            {
                throw new InvalidOperationException(LRWStringAssets.ChangedETagException);
            }
        }

        public void Dispose()
        {
            // The buffered body is disposed first, and a null response ends the method early.
            if (this.downloadedContent != null)
                this.downloadedContent.Dispose();
            var response = this.response;
            if (response == null)
                return;
            response.Dispose();
        }

        public async Task DownloadAsync(CancellationToken cancelToken, IProgress<ReadProgress> progress)
        {
            byte[] buffer = new byte[Constants.CopyBufferSize];
            if (this.downloadedContent != null)
                return;
            // Requires a Content-Length header, since .Value throws InvalidOperationException when
            // it is absent.
            long totalSize = this.response.Content.Headers.ContentLength.Value;
            long existingLength = 0;
            ContentRangeHeaderValue range = this.response.Content.Headers.ContentRange;
            // For a partial response, the start offset comes from Content-Range, and the total
            // becomes the remaining bytes: for bytes 1000-4999/5000, existingLength is 1000 and
            // totalSize is 5000 - 1000 = 4000.
            if (range != null)
            {
                if (range.HasRange)
                {
                    existingLength = range.From.GetValueOrDefault(0);
                }

                if (range.HasLength)
                {
                    totalSize = range.Length.GetValueOrDefault(0) - existingLength;
                }
            }
            MemoryStream content = new MemoryStream();
            if (progress != null)
            {
                // An initial report at the resume offset with zero bytes read lets a progress
                // display start from the partial position.
                progress.Report(new ReadProgress(existingLength, 0, totalSize));
            }
            Stream read = await this.response.Content.ReadAsStreamAsync().ConfigureAwait(continueOnCapturedContext: false);
            // Counts bytes read in this call only; adding the resume offset gives the absolute
            // position in each report.
            int fileDownloadCurrent = 0;
            int count;
            while ((count = await read.ReadAsync(buffer, 0, buffer.Length, cancelToken).ConfigureAwait(continueOnCapturedContext: false)) > 0)
            {
                content.Write(buffer, 0, count);
                fileDownloadCurrent += count;
                if (progress != null)
                {
                    progress.Report(new ReadProgress(existingLength + fileDownloadCurrent, fileDownloadCurrent, totalSize));
                }
            }
            // Rewinding before publishing lets OpenReadAsync callers read from the start; the
            // field is set only after the loop ends, so a cancelled or failed read leaves it null.
            content.Position = 0;
            this.downloadedContent = content;
        }

        public async Task UploadAsync(Stream stream, CancellationToken cancelToken, IProgress<ReadProgress> progress)
        {
            byte[] buffer = new byte[Constants.CopyBufferSize];
            // Seeking to the end appends the body after any data already in the target stream,
            // matching a resumed transfer.
            if (stream.CanSeek)
                stream.Seek(0L, SeekOrigin.End);
            long totalSize = this.response.Content.Headers.ContentLength.Value;
            long existingLength = 0;
            ContentRangeHeaderValue range = this.response.Content.Headers.ContentRange;
            if (range != null)
            {
                if (range.HasRange)
                {
                    existingLength = range.From.GetValueOrDefault(0);
                }

                if (range.HasLength)
                {
                    totalSize = range.Length.GetValueOrDefault(0) - existingLength;
                }
            }
            if (progress != null)
            {
                progress.Report(new ReadProgress(existingLength, 0, totalSize));
            }
            Stream read = await this.response.Content.ReadAsStreamAsync().ConfigureAwait(continueOnCapturedContext: false);
            int fileDownloadCurrent = 0;
            int length;
            while ((length = await read.ReadAsync(buffer, 0, buffer.Length, cancelToken).ConfigureAwait(continueOnCapturedContext: false)) > 0)
            {
                stream.Write(buffer, 0, length);
                fileDownloadCurrent += length;
                if (progress != null)
                {
                    progress.Report(new ReadProgress(existingLength + fileDownloadCurrent, fileDownloadCurrent, totalSize));
                }
                // Besides passing the token to ReadAsync, the loop checks it after each written
                // chunk, so cancellation stops before the next read.
                cancelToken.ThrowIfCancellationRequested();
            }
            if (stream.CanSeek)
                stream.Position = 0;
            this.downloadedContent = new MemoryStream();
        }
    }
}
