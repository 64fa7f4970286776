namespace App.Checksums
{
    /// <summary>
    /// One progress report of <see cref="ResumableDownloader"/>.
    /// </summary>
    public sealed class DownloadProgress
    {
        public DownloadProgress(long position, long bytesRead, long totalBytes)
        {
            this.Position = position;
            this.BytesRead = bytesRead;
            this.TotalBytes = totalBytes;
        }

        /// <summary>
        /// Position in the file, counting the bytes of an earlier partial download.
        /// </summary>
        public long Position { get; }

        /// <summary>
        /// Bytes read by this request so far.
        /// </summary>
        public long BytesRead { get; }

        /// <summary>
        /// Bytes this request delivers in all.
        /// </summary>
        public long TotalBytes { get; }
    }
}
