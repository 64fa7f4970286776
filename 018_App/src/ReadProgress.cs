using System;
using System.Globalization;

namespace App
{
    /// <summary>
    /// BytesRead is the most recent chunk, while TotalBytesRead is the running sum, which is
    /// measured against TotalBytes.
    /// </summary>
    internal sealed class ReadProgress
    {
        private long _bytesRead;
        private long _totalBytesRead;
        private long _totalBytes;

        internal ReadProgress(long bytesRead, long totalBytesRead, long totalBytes)
        {
            TotalBytes = totalBytes;
            TotalBytesRead = totalBytesRead;
            BytesRead = bytesRead;
        }

        public long BytesRead
        {
            get { return _bytesRead; }
            private set { _bytesRead = value; }
        }

        public long TotalBytesRead
        {
            get { return _totalBytesRead; }
            private set { _totalBytesRead = value; }
        }

        public long TotalBytes
        {
            get { return _totalBytes; }
            private set { _totalBytes = value; }
        }

        /// <summary>
        /// Only the running total and the overall size appear in the text; BytesRead is not shown.
        /// Both are divided with integer division, so partial units are dropped.
        /// </summary>
        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentCulture, StringTable.Get(8948),
                TotalBytesRead / Constants.GetInt64(2708),
                TotalBytes / Constants.GetInt64(2716));
        }
    }
}
