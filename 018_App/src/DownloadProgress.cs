namespace App
{
    using System;

    /// <summary>
    /// Holds counters for one download and derives the progress and time left from the byte counts.
    /// Progress is the downloaded fraction, so 400,000 of 1,000,000 bytes gives 0.4. TimeRemaining
    /// divides the bytes left by the byte rate, so 600,000 bytes left at 100,000 bytes per second
    /// gives 6 seconds. A rate of zero gives TimeSpan.Zero and avoids dividing by zero. ToString
    /// lists totals before done counts, as in {10/4, 1000000/400000, 100000, 6}.
    /// </summary>
    public sealed class DownloadProgress
    {
        /// <summary>
        /// Total number of cells to install
        /// </summary>
        /// <value>The total cells.</value>
        public int TotalCells { get; set; }

        /// <summary>
        /// Total number of bytes to download
        /// </summary>
        /// <value>The total bytes.</value>
        public long TotalBytes { get; set; }

        /// <summary>
        /// Number of cells already downloaded
        /// </summary>
        /// <value>The cells downloaded.</value>
        public int CellsDownloaded { get; set; }

        /// <summary>
        /// Number of bytes already downloaded
        /// </summary>
        /// <value>The bytes downloaded.</value>
        public long BytesDownloaded { get; set; }

        /// <summary>
        /// Total number of cells installed so far
        /// </summary>
        /// <value>The cells installed.</value>
        public int CellsInstalled { get; set; }

        /// <summary>
        /// Number of base cells installed so far
        /// </summary>
        /// <value>The base cells installed.</value>
        public int BaseCellsInstalled { get; internal set; }
        
        /// <summary>
        /// Number of updates cells installed so far.
        /// </summary>
        /// <value>The update cells installed.</value>
        public int UpdateCellsInstalled { get; internal set; }

        /// <summary>
        /// The number of bytes, on average, we have found ourselves able
        /// to download over the network in a given second so far
        /// </summary>
        public long BytesDownloadedPerSecond { get; internal set; }

        /// <summary>
        /// Name of the file downloaded last
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets the progress.
        /// </summary>
        /// <value>The progress.</value>
        public double Progress => TotalBytes == 0 ? 0.0f : (double)BytesDownloaded / TotalBytes;

        /// <summary>
        /// Gets an approximation of the time remaining.
        /// </summary>
        /// <value>The time remaining.</value>
        public TimeSpan TimeRemaining => BytesDownloadedPerSecond == 0 ? TimeSpan.Zero : TimeSpan.FromSeconds((double)(TotalBytes - BytesDownloaded) / BytesDownloadedPerSecond);

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString() => $"{{{TotalCells}/{CellsInstalled}, {TotalBytes}/{BytesDownloaded}, {BytesDownloadedPerSecond}, {TimeRemaining.TotalSeconds}}}";
    }
}
