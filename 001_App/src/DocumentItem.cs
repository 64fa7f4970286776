using System;
using System.Globalization;

namespace App
{
    /// <summary>
    /// An entry of the message log: when it was made, its text and the log file it points at.
    /// Created and Timestamp, LogFile and FilePath name the same values.
    /// </summary>
    public sealed class DocumentItem
    {
        public DateTime Timestamp { get; set; }

        public DateTime Created
        {
            get { return Timestamp; }
            set { Timestamp = value; }
        }

        public string Message { get; set; }

        public string Details { get; set; }

        public string LogFile { get; set; }

        /// <summary>What the run was asked for, and how many entries.</summary>
        public string Summary { get; set; }

        public int ItemCount { get; set; }

        public string FilePath
        {
            get { return LogFile; }
            set { LogFile = value; }
        }

        /// <summary>The heading shown above the message: the time of the entry.</summary>
        public string Title
        {
            get { return Timestamp.ToString(CultureInfo.CurrentCulture); }
        }
    }
}
