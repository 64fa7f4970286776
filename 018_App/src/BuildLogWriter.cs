/*
 * Gathers a text report in memory and writes it to disk only when Finish is called. The
 * constructor picks a directory, which defaults to one under the desktop, and creates it if it is
 * missing. It then names the file from the local time to the minute plus a fixed suffix. Each
 * logging method appends labelled lines whose texts come from StringTable, all under one lock.
 * LogFileList and LogMessage raise the counters that Finish writes out with the closing time.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace App {
    public sealed class BuildLogWriter : ITaskObserver {
        #region Private Members

        private string _filePath;
        /// <summary>
        /// Counts each logged cell, each of its files and each message. For example, one cell with
        /// three files plus two messages gives 6.
        /// </summary>
        private int _entryCount;
        /// <summary>
        /// Counts cells only. Their files add to _entryCount but never here.
        /// </summary>
        private int _cellCount;
        /// <summary>
        /// Most entries take several Append calls, so one lock around each method keeps an entry's
        /// lines together when observers call from more than one thread.
        /// </summary>
        private readonly object _locker = new object();
        private readonly StringBuilder _reportContents = new StringBuilder();

        #endregion

        #region Construction

        internal BuildLogWriter() : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "S57", "S63", "CATALOG.031")) {
        }

        public BuildLogWriter(string basePath) {
            string nextAvailableName = basePath;
            // CreateDirectory also makes any missing parent folders, so the default nested path
            // works on a fresh desktop.
            if (!new DirectoryInfo(nextAvailableName).Exists) {
                Directory.CreateDirectory(nextAvailableName);
            }

            string suffix = DateTimeOffset.Now.ToString("yyyyMMdd_HHmm", CultureInfo.InvariantCulture).Replace(':', '_');
            // The suffix follows the timestamp with no separator or extension. Two writers created
            // in the same minute for the same directory share one path, and the later Finish
            // replaces the earlier file.
            suffix = string.Concat(suffix, "S63_EXCHANGE_SET");
            FilePath = Path.Combine(nextAvailableName, suffix);
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the path of the log file.
        /// </summary>
        public string FilePath {
            get {
                return _filePath;
            }
            private set {
                _filePath = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Adds a copied item with its source and destination to the log.
        /// </summary>
        /// <param name="item">Item copied.</param>
        /// <param name="source">Source of the copy.</param>
        /// <param name="destination">Destination of the copy.</param>
        public void LogFileCopy(CellFactory item, string source, string destination) {
            lock (_locker) {
                _reportContents.Append(StringTable.Get(5745));
                _reportContents.AppendLine(DateTimeOffset.Now.ToString(StringTable.Get(5776), CultureInfo.InvariantCulture));
                _reportContents.Append(StringTable.Get(7854));
                _reportContents.AppendLine(source);
                _reportContents.Append(StringTable.Get(7891));
                _reportContents.Append(string.Concat(item.WeekNumber.ToString(), StringTable.Get(6521)));
                DateTime timestamp = item.UpdateDate;
                // ToLocalTime converts a UTC or unspecified-kind value and leaves a Local one
                // unchanged, so the update date shows in the same clock as the log's own
                // timestamps.
                timestamp = timestamp.ToLocalTime();
                _reportContents.AppendLine(timestamp.ToString(StringTable.Get(5776), CultureInfo.InvariantCulture));
                _reportContents.Append(StringTable.Get(7916));
                // A null or empty destination prints a fixed table text instead of a blank line.
                _reportContents.AppendLine(string.IsNullOrEmpty(destination) ? StringTable.Get(7945) : destination);
            }
        }

        /// <summary>
        ///     Adds a chart cell and its files to the log.
        /// </summary>
        /// <param name="cell">Cell to log.</param>
        public void LogFileList(ChartCell cell) {
            lock (_locker) {
                _reportContents.Append(StringTable.Get(5895));
                _reportContents.AppendLine(string.Format(StringTable.Get(6020), cell.CellName, cell.Edition));
                // A cell adds one to both counters; each of its files then adds one to _entryCount
                // alone.
                _cellCount++;
                _entryCount++;
                foreach (ChartCell.CellFile file in cell.files) {
                    _reportContents.Append(StringTable.Get(5974));
                    _reportContents.AppendLine(file.FileName);
                    _entryCount++;
                }
            }
        }

        /// <summary>
        ///     Adds a message to the log.
        /// </summary>
        /// <param name="message">Message to add.</param>
        public void LogMessage(string message) {
            lock (_locker) {
                _reportContents.Append(StringTable.Get(7952));
                _reportContents.AppendLine(message);
                _entryCount++;
            }
        }

        /// <summary>
        /// Appends the totals and end time, then writes the whole buffer. The buffer is not
        /// cleared, so a second call writes everything again with a second footer.
        /// </summary>
        public void Finish() {
            lock (_locker) {
                _reportContents.AppendLine();
                _reportContents.Append(StringTable.Get(7975));
                _reportContents.Append(StringTable.Get(8010));
                _reportContents.Append(_entryCount.ToString());
                _reportContents.Append(StringTable.Get(6089));
                _reportContents.Append(_cellCount.ToString());
                _reportContents.AppendLine(StringTable.Get(6114));
                _reportContents.Append(StringTable.Get(6188));
                _reportContents.AppendLine(DateTimeOffset.Now.ToString(StringTable.Get(5776), CultureInfo.InvariantCulture));
                // WriteAllText replaces any existing file. If it throws, the exception leaves the
                // method and the buffer keeps its contents.
                File.WriteAllText(FilePath, _reportContents.ToString());
            }
        }

        /// <summary>
        /// The table format receives key as argument 0 and value as argument 1. Unlike LogMessage,
        /// this adds nothing to the counters.
        /// </summary>
        public void LogKeyValue(string key, string value) {
            lock (_locker) {
                _reportContents.AppendFormat(StringTable.Get(8029), key, value);
                _reportContents.AppendLine();
            }
        }

        public void LogLine(string line) {
            lock (_locker) {
                _reportContents.AppendLine(line);
            }
        }

        /// <summary>
        /// Begin only marks a start time in the buffer. It writes no file and changes no counter.
        /// </summary>
        public void Begin() {
            lock (_locker) {
                _reportContents.AppendLine();
                _reportContents.AppendLine(StringTable.Get(8066));
                _reportContents.AppendLine(DateTimeOffset.Now.ToString(StringTable.Get(5776), CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Only the exception's Message is recorded. Nothing reaches disk until Finish runs.
        /// </summary>
        public void Fail(Exception exception) {
            lock (_locker) {
                _reportContents.AppendLine();
                _reportContents.AppendLine(StringTable.Get(8103));
                _reportContents.AppendLine(DateTimeOffset.Now.ToString(StringTable.Get(5776), CultureInfo.InvariantCulture));
                _reportContents.Append(StringTable.Get(6289));
                _reportContents.AppendLine(exception.Message);
            }
        }

        #endregion
    }
}
