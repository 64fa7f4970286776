/*
 * Declares a disposable contract for a transferable file: HTTP-style response metadata, streams
 * for reading or writing, async download and upload with cancellation and progress reporting, and
 * a reset.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace App
{
    using System.IO;
    using System.Net;

    internal interface IDownloadSource : IDisposable
    {
        HttpStatusCode StatusCode { get; }
        /// <summary>
        /// Nullable, so an implementation can report that no length is known.
        /// </summary>
        long? ContentLength { get; }
        DateTime? LastModified { get; }
        YearWeek Info { get; }
        string FileName { get; }
        string ContentType { get; }
        bool IsComplete { get; }
        Task<Stream> OpenReadAsync();
        Task<Stream> OpenWriteAsync();
        Task DownloadAsync(CancellationToken cancellationToken, IProgress<ReadProgress> progress);
        Task UploadAsync(Stream stream, CancellationToken cancellationToken, IProgress<ReadProgress> progress);
        void Reset();
    }
}
