using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zalvedor.Core.Enc.Exchange;

namespace App
{
    /// <summary>
    /// An S-57/S-63 exchange set to import, read through 005's <see cref="ExchangeSet"/>: the files
    /// its CATALOG.031 lists, and any zip file beside them (a packed set, which is not read).
    /// </summary>
    public sealed class ImportReader
    {
        public ImportReader(string path)
        {
            Path = path;
            Set = ExchangeSet.Open(path);
            if (Set == null)
                throw new InvalidDataException(string.Format("No exchange set was found in {0}.", path));

            var entries = new List<ImportEntry>();
            Catalog031 catalog = Set.GetCatalog();
            if (catalog != null)
                entries.AddRange(catalog.Select(entry => new ImportEntry(entry.File, true)));
            if (Directory.Exists(path))
                entries.AddRange(Directory.GetFiles(path, "*.zip").Select(file => new ImportEntry(System.IO.Path.GetFileName(file), false)));
            Entries = entries;
        }

        public string Path { get; private set; }

        public ExchangeSet Set { get; private set; }

        public IReadOnlyList<ImportEntry> Entries { get; private set; }

        public int EntryCount
        {
            get { return Entries.Count; }
        }

        /// <summary>The cell files: base cells (.000) and their updates (.001 on).</summary>
        public IEnumerable<ImportEntry> Cells
        {
            get { return Entries.Where(entry => entry.IsCell); }
        }

        public int CellCount
        {
            get { return Cells.Count(entry => entry.FileName.EndsWith(".000", StringComparison.OrdinalIgnoreCase)); }
        }

        /// <summary>The issue week of the set (its serial file).</summary>
        public string DataSetVersion
        {
            get { return Set.Week; }
        }

        public string ProducerName
        {
            get { return Set.DataServerId; }
        }

        /// <summary>The full path of a listed file.</summary>
        public string GetFullPath(ImportEntry entry)
        {
            return System.IO.Path.Combine(Set.EncRoot, entry.FileName.Replace('\\', System.IO.Path.DirectorySeparatorChar));
        }
    }

    /// <summary>A file of an exchange set.</summary>
    public sealed class ImportEntry
    {
        public ImportEntry(string fileName, bool isSupported)
        {
            FileName = fileName;
            IsSupported = isSupported;
        }

        public string FileName { get; private set; }

        public bool IsSupported { get; private set; }

        public bool IsCell
        {
            get
            {
                string extension = System.IO.Path.GetExtension(FileName);
                int number;
                return IsSupported && extension.Length == 4 && int.TryParse(extension.Substring(1), out number);
            }
        }

        /// <summary>The cell name: the file name without folder and extension.</summary>
        public string CellName
        {
            get { return System.IO.Path.GetFileNameWithoutExtension(FileName.Replace('\\', '/').Split('/').Last()); }
        }
    }

    /// <summary>What an import did: the cell files copied and those left out.</summary>
    public sealed class ImportCompletedArgs : EventArgs
    {
        public int Imported { get; set; }

        public int Skipped { get; set; }
    }

    /// <summary>
    /// Imports the cell files of an exchange set into the chart store's folder. A cell is taken when
    /// it is licensed or already held; others are logged and skipped.
    /// </summary>
    public sealed class ImportProgressTask
    {
        private readonly ImportReader reader;
        private readonly HashSet<string> existingCells;
        private readonly HashSet<string> licensedCells;
        private readonly IProgress<ImportStage> progress;
        private readonly CancellationToken token;
        private readonly ImportLogWriter log;

        public ImportProgressTask(ImportReader reader, IEnumerable<string> existingCells, IEnumerable<string> licensedCells, IProgress<ImportStage> progress, CancellationToken token, ImportLogWriter log, CatalogueStore chartStore)
        {
            this.reader = reader;
            this.existingCells = new HashSet<string>(existingCells ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);
            this.licensedCells = new HashSet<string>(licensedCells ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);
            this.progress = progress;
            this.token = token;
            this.log = log;
            ChartStore = chartStore;
        }

        public CatalogueStore ChartStore { get; private set; }

        public ImportCompletedArgs CompletedArgs { get; set; }

        /// <summary>The folder the cells are copied to.</summary>
        public static string CellFolder
        {
            get { return Path.Combine(AppDirectories.DataFolder, "ENC_ROOT"); }
        }

        public void Execute()
        {
            List<ImportEntry> cells = reader.Cells.ToList();
            progress.Report(new ImportStage(ImportStage.StageKind.Scanning, 0, cells.Count));

            progress.Report(new ImportStage(ImportStage.StageKind.Preparing, 0, 0));
            List<ImportEntry> wanted = new List<ImportEntry>();
            foreach (ImportEntry cell in cells)
            {
                token.ThrowIfCancellationRequested();
                if (licensedCells.Contains(cell.CellName) || existingCells.Contains(cell.CellName))
                {
                    wanted.Add(cell);
                }
                else
                {
                    log.Log(string.Format("Skipped {0}: the cell is not licensed.", cell.FileName));
                    if (CompletedArgs != null)
                        CompletedArgs.Skipped++;
                }
                progress.Report(new ImportStage(ImportStage.StageKind.Indexing, wanted.Count, cells.Count));
            }

            progress.Report(new ImportStage(ImportStage.StageKind.Importing, 0, wanted.Count));
            int done = 0;
            foreach (ImportEntry cell in wanted)
            {
                token.ThrowIfCancellationRequested();
                string target = Path.Combine(CellFolder, cell.FileName.Replace('\\', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(reader.GetFullPath(cell), target, true);
                log.Log(string.Format("Imported {0}.", cell.FileName));
                done++;
                if (CompletedArgs != null)
                    CompletedArgs.Imported++;
                progress.Report(new ImportStage(ImportStage.StageKind.Importing, done, wanted.Count));
            }

            log.Log(string.Format("Import of {0} completed: {1} files imported.", reader.Path, done));
        }
    }

    /// <summary>The log file of one import.</summary>
    public sealed class ImportLogWriter
    {
        private readonly object sync = new object();
        private StreamWriter writer;

        public ImportLogWriter(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; private set; }

        public void Log(string message)
        {
            lock (sync)
            {
                if (writer == null)
                {
                    string folder = Path.GetDirectoryName(FilePath);
                    if (!string.IsNullOrEmpty(folder))
                        Directory.CreateDirectory(folder);
                    writer = new StreamWriter(FilePath, true);
                }

                writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, message);
            }
        }

        public void LogCancelled()
        {
            Log("The import was cancelled.");
        }

        public void LogError(Exception error)
        {
            Log("The import failed: " + error);
        }

        public void Close()
        {
            lock (sync)
            {
                if (writer != null)
                {
                    writer.Dispose();
                    writer = null;
                }
            }
        }
    }

    /// <summary>How a folder scan loads the pages.</summary>
    public enum LoadMode
    {
        Full,
        Incremental
    }

    /// <summary>How much a folder scan logs.</summary>
    public enum LogSeverity
    {
        Normal,
        Verbose
    }

    /// <summary>A file found by a folder scan.</summary>
    public sealed class ScanEntry
    {
        private ScanEntry(string path)
        {
            Path = path;
        }

        public static ScanEntry FromPath(string path)
        {
            return new ScanEntry(path);
        }

        public string Path { get; private set; }

        /// <summary>The cell name: the file name without its extension.</summary>
        public string Name
        {
            get { return System.IO.Path.GetFileNameWithoutExtension(Path); }
        }
    }

    /// <summary>
    /// Scans a mariner's folder against a catalogue: each file found counts as a step, and a file
    /// whose cell the catalogue lists is taken. Progress is reported as pages.
    /// </summary>
    public sealed class ScanProgressReporter
    {
        private readonly CellFactory source;
        private readonly IProgress<PageProgress> progress;
        private readonly CancellationToken token;
        private readonly List<ScanEntry> entries = new List<ScanEntry>();
        private readonly List<PageRecord> records = new List<PageRecord>();
        private int total;
        private int done;

        public ScanProgressReporter(CellFactory source, PermitHandle permits, string user, LoadMode mode, IProgress<PageProgress> progress, CancellationToken token, LoadOperation operation)
        {
            this.source = source;
            this.progress = progress;
            this.token = token;
            Permits = permits;
            User = user;
            Mode = mode;
            Operation = operation;
            Severity = LogSeverity.Normal;
        }

        public PermitHandle Permits { get; private set; }

        public string User { get; private set; }

        public LoadMode Mode { get; private set; }

        public LoadOperation Operation { get; private set; }

        public LogSeverity Severity { get; set; }

        /// <summary>The files taken so far.</summary>
        public IReadOnlyList<ScanEntry> Entries
        {
            get { return entries; }
        }

        public void SetTotal(int count)
        {
            total = count;
            done = 0;
            progress.Report(new PageProgress(PageProgress.BuildState.Preparing, 0, total));
        }

        /// <summary>Counts the file and takes it when the catalogue lists its cell.</summary>
        public bool TryAdd(ScanEntry entry)
        {
            token.ThrowIfCancellationRequested();
            done++;
            bool exists = source != null && source.FindItem(entry.Name) != null;
            if (exists)
                entries.Add(entry);
            progress.Report(new PageProgress(PageProgress.BuildState.Building, done, total));
            return exists;
        }

        public void Complete()
        {
            progress.Report(new PageProgress(PageProgress.BuildState.Built, done, total));
        }

        /// <summary>The catalogue's pages to take along with the scanned files.</summary>
        public void AddRecords(IEnumerable<PageRecord> pages)
        {
            records.AddRange(pages);
        }

        /// <summary>
        /// Takes the pages, one step each, and gives back the log lines: one per page that is logged,
        /// then the count of files and pages taken.
        /// </summary>
        public Task<PageContent> RunAsync()
        {
            return Task.Run(() =>
            {
                var messages = new List<string>();
                int count = 0;
                foreach (PageRecord page in records)
                {
                    token.ThrowIfCancellationRequested();
                    count++;
                    if (page is PageLogEntry)
                        messages.Add(page.ToString());
                    progress.Report(new PageProgress(PageProgress.BuildState.Downloading, count, records.Count));
                }

                progress.Report(new PageProgress(PageProgress.BuildState.Built, count, records.Count));
                messages.Add(string.Format("{0} files and {1} pages taken for {2}.", entries.Count, count, User));
                return new PageContent(messages);
            }, token);
        }

        /// <summary>Whether the path holds an exchange set (ENC_ROOT or CATALOG.031).</summary>
        public static bool IsExchangeSetPath(string path)
        {
            return ExchangeSet.Open(path) != null;
        }
    }

    /// <summary>A catalogue's manufacturer data as a reflected member lists it.</summary>
    public sealed class ManufacturerData
    {
        public string Title { get; set; }
    }

    /// <summary>A member listing manufacturer data.</summary>
    public sealed class ReflectedMember
    {
        public ReflectedMember(IEnumerable<ManufacturerData> manufacturerData)
        {
            ManufacturerData = manufacturerData.ToList();
        }

        public IEnumerable<ManufacturerData> ManufacturerData { get; private set; }
    }

    /// <summary>A series of charts, found under its path.</summary>
    public interface ISeries
    {
        string Path { get; }
    }
}
