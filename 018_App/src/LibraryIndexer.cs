/*
 * Builds an import of chart cells from a catalogue's exchange sets. Rebuild rejects a cell factory
 * whose week is before the catalogue's week, then runs three phases in a fixed order. First, each
 * exchange set's index is read and its entries are sorted into cells keyed by directory, plus
 * loose files that are attached to those cells or held as unmatched references. Second, the cells
 * are grouped by name, ordered by edition and handed to the price applier, or logged as not found.
 * Third, two catalogue files are copied into the file cache, and any references still unmatched
 * are logged as one unassigned cell.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace App
{
    public sealed class LibraryIndexer
    {
        #region Fields

        private readonly ExchangeCatalogue catalogue;
        private readonly CellFactory cellFactory;
        private readonly FileCache2 fileCache;
        private readonly IProgress<ImportProgress> progress;
        private readonly CancellationToken cancellationToken;
        private ImportLogger importLogger;
        /// <summary>
        /// Cells found in the index, keyed by full directory path; rebuilt at the start of each
        /// collection pass, and every list holds at least one cell.
        /// </summary>
        private Dictionary<String, List<ChartCell>> discoveredCellPermits;
        /// <summary>
        /// Files whose directory had no cell, or whose numeric extension matched no cell. Created
        /// once in the constructor and not cleared by Rebuild, so repeat calls on one instance keep
        /// earlier entries.
        /// </summary>
        private Dictionary<String, List<ChartCell.CellFile>> discoveredCellReferences;
        private IPriceApplier priceApplier;
        private global::App.CellSources.ExceptionFactory exceptionFactory;
        #endregion Fields

        #region Constructors

        public LibraryIndexer(ExchangeCatalogue catalogue, CellFactory cellFactory, FileCache2 fileCache, IProgress<ImportProgress> progress, CancellationToken cancellationToken, ImportLogger importLogger, IPriceApplier priceApplier)
        {
            // A default factory is set here; callers can swap it through the property before
            // calling Rebuild.
            ExceptionFactory = new global::App.CellSources.ExchangeSetExceptionFactory();
            this.cancellationToken = cancellationToken;
            this.progress = progress;
            this.catalogue = catalogue;
            discoveredCellReferences = new Dictionary<String, List<ChartCell.CellFile>>();
            this.cellFactory = cellFactory;
            this.fileCache = fileCache;
            this.importLogger = importLogger;
            this.priceApplier = priceApplier;
        }

        #endregion Constructors

        #region Properties

        public global::App.CellSources.ExceptionFactory ExceptionFactory
        {
            get
            {
                return exceptionFactory;
            }
            set
            {
                exceptionFactory = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Phase order matters: ImportData reads the permits HandleCellsExchangeSet fills, and only
        /// references still unmatched after collection reach the unassigned log.
        /// </summary>
        public void Rebuild()
        {
            if (cellFactory == null)
                throw ExceptionFactory.CreateMissingCatalogueError();

            var currentWeek = cellFactory.WeekNumber;
            var catalogueWeek = catalogue.Week;

            // A factory week older than the catalogue week is refused before any file is read;
            // equal weeks pass.
            if (currentWeek.IsBefore(catalogueWeek))
                throw ExceptionFactory.CreateVersionMismatchError(new global::Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetVersion(currentWeek.Year, currentWeek.Week), new global::Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetVersion(catalogueWeek.Year, catalogueWeek.Week));

            try
            {
                HandleCellsExchangeSet();
                ImportData();
                CacheCatalogueFiles();

                if (discoveredCellReferences.Any())
                {
                    // One placeholder cell with an empty directory gathers every leftover
                    // reference, from all directories, so they are logged as a single Unassigned
                    // event.
                    var unassignedCell = new ChartCell("", StringTable.Get(4488));
                    foreach (var references in discoveredCellReferences.Values)
                        unassignedCell.files.AddRange(references);

                    importLogger.LogFileEvent(unassignedCell, ImportLogger.ImportOutcome.Unassigned);
                }
            }
            catch (OperationCanceledException)
            {
                // On cancellation the final state is still reported with the count imported so
                // far, then the exception is rethrown to the caller.
                NotifyProgress(ImportProgress.ImportState.ImportProcessed, importLogger.ImportCount, 0);
                throw;
            }
        }

        private void HandleCellsExchangeSet()
        {
            NotifyProgress(ImportProgress.ImportState.CollectingCells, 0, 1);

            discoveredCellPermits = new Dictionary<string, List<ChartCell>>();
            foreach (var exchangeSet in catalogue.ExchangeSets)
            {
                cancellationToken.ThrowIfCancellationRequested();

                var manifests = LoadIndex(exchangeSet.EncRootPath).CreateViews();
                // The key is false for publishers ending with the table suffix, and false sorts
                // first, so cells are registered before the files that attach to them. This only
                // holds within one exchange set; a file whose cell appears in a later set becomes
                // a reference.
                var orderedManifests = manifests.OrderBy(m => !m.Publisher.EndsWith(StringTable.Get(4511), StringComparison.OrdinalIgnoreCase));
                foreach (var manifest in orderedManifests)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    if (!ShouldProcess(manifest))
                        continue;

                    if (manifest.Publisher.EndsWith(StringTable.Get(4511), StringComparison.OrdinalIgnoreCase))
                        AddCell(manifest, exchangeSet);
                    else
                        AddCellFile(manifest, exchangeSet);
                }
            }
        }

        private void AddCell(PackageManifest manifest, ExchangeSet2 exchangeSet)
        {
            // Identifiers are relative to the exchange set's ENC root; an entry with no directory
            // part is skipped.
            var file = new FileInfo(Path.Combine(exchangeSet.EncRootPath, manifest.Identifier));
            var cellDirectory = file.DirectoryName;
            if (String.IsNullOrEmpty(cellDirectory))
                return;

            var directoryEdition = GetDirectoryIndex(file);
            var edition = ParseNumber(manifest.Keywords);
            ValidateEdition(edition, directoryEdition, file.DirectoryName);

            // Producer takes the first two characters of the file name, so a shorter name throws.
            // An edition of zero marks the cell as cancelled.
            var cell = new ChartCell(file.DirectoryName, file.Name)
            {
                Producer = file.Name.Substring(0, 2),
                FullPath = file.FullName,
                Category = manifest.Category,
                DirectoryEdition = directoryEdition,
                UpdateNumber = ParseSecondNumber(manifest.Keywords),
                UpdateDate = ParseOptionalDate(manifest.Keywords),
                IssueDate = ParseDate(manifest.Keywords),
                Publisher = manifest.Publisher,
                Title = manifest.Title,
                Step = manifest.StepValue.GetValueOrDefault(),
                Minimum = manifest.MinimumValue.GetValueOrDefault(),
                Offset = manifest.OffsetValue.GetValueOrDefault(),
                Maximum = manifest.MaximumValue.GetValueOrDefault(),
                IsCancelled = edition == 0
            };

            if (!discoveredCellPermits.ContainsKey(cellDirectory))
            {
                var collection = new List<ChartCell>();
                collection.Add(cell);
                discoveredCellPermits.Add(cellDirectory, collection);
                return;
            }

            discoveredCellPermits[cellDirectory].Add(cell);
        }

        /// <summary>
        /// Walks up from the file's directory until the parent is named like the file without its
        /// extension (case-insensitive), then parses that directory's name. For
        /// root\CELL0001\5\0\CELL0001.000, "0" has parent "5", and "5" has parent "CELL0001", so it
        /// returns 5. It returns 0 when no ancestor matches, and Int32.Parse throws if the matched
        /// name is not numeric.
        /// </summary>
        internal static Int32 GetDirectoryIndex(FileInfo file)
        {
            var cellName = Path.GetFileNameWithoutExtension(file.Name);
            var di = file.Directory;

            while (di != null && di.Parent != null && !String.Equals(di.Parent.Name, cellName, StringComparison.OrdinalIgnoreCase))
                di = di.Parent;

            if (di == null || di.Parent == null)
                return 0;

            return Int32.Parse(di.Name);
        }

        private void ValidateEdition(int edition, int directoryEdition, string cellDirectory)
        {
            // Zero on either side, a cancelled cell or no edition directory, skips the check;
            // otherwise the keyword edition must equal the directory edition.
            if (edition == 0 || directoryEdition == 0)
                return;

            if (edition != directoryEdition)
                throw new InvalidDataException(StringTable.Get(4518));
        }

        private void AddCellFile(PackageManifest manifest, ExchangeSet2 exchangeSet)
        {
            var file = new FileInfo(Path.Combine(exchangeSet.EncRootPath, manifest.Identifier));
            var cellDirectory = file.DirectoryName;
            if (String.IsNullOrEmpty(cellDirectory))
                return;

            // The cell name is the last backslash-separated path segment that is exactly eight
            // characters long; files whose cell the factory does not know are dropped without
            // logging.
            var cellName = cellDirectory.Split(new[] { '\\' }).LastOrDefault(segment => segment.Length == 8);
            if (cellFactory.FindItem(cellName) == null)
                return;

            var cellFile = new ChartCell.CellFile
            {
                Category = manifest.Category,
                FileName = file.Name,
                Publisher = manifest.Publisher
            };

            if (discoveredCellPermits.ContainsKey(cellDirectory))
            {
                var cells = discoveredCellPermits[cellDirectory];
                // The text after the last dot decides the match. For CELL0001.001 the numeric
                // "001" attaches only to the cell whose name also ends in ".001", compared
                // exactly. A non-numeric extension, as in README.TXT, attaches the same CellFile
                // instance to every cell in the directory.
                var number = cellFile.FileName.Split(new[] { '.' }).Last();

                if (number.All(Char.IsNumber))
                {
                    var matchingCell = cells.FirstOrDefault(c => String.Equals(c.Name.Split(new[] { '.' }).LastOrDefault(), number));
                    if (matchingCell != null)
                    {
                        matchingCell.files.Add(cellFile);
                        return;
                    }

                    // A numeric extension with no matching cell is kept as a reference rather than
                    // being attached to every cell.
                    AddReference(cellDirectory, cellFile);
                    return;
                }

                foreach (var existingCell in cells)
                    existingCell.files.Add(cellFile);
            }
            else
            {
                AddReference(cellDirectory, cellFile);
            }
        }

        private void AddReference(string cellDirectory, ChartCell.CellFile cellFile)
        {
            if (!discoveredCellReferences.ContainsKey(cellDirectory))
            {
                var list = new List<ChartCell.CellFile>();
                list.Add(cellFile);
                discoveredCellReferences.Add(cellDirectory, list);
                return;
            }

            discoveredCellReferences[cellDirectory].Add(cellFile);
        }

        /// <summary>
        /// A missing index file raises the not-found error inside the try, so it reaches callers
        /// wrapped in the import-failure error, as any other read error does. The cursor is
        /// disposed as soon as the NodeCache constructor returns.
        /// </summary>
        private NodeCache LoadIndex(string folder)
        {
            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                var indexPath = Path.Combine(folder, StringTable.Get(4746));
                if (!new FileInfo(indexPath).Exists)
                    throw ExceptionFactory.CreateFileNotFoundError(indexPath);

                using (var cursor = new NodeCursor(File.Open(indexPath, FileMode.Open, FileAccess.Read)))
                {
                    return new NodeCache(cursor);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionFactory.CreateImportFailureError(folder, ex);
            }
        }

        /// <summary>
        /// The index file itself, and entries with the second table suffix, are neither cells nor
        /// cell files.
        /// </summary>
        private static bool ShouldProcess(PackageManifest manifest)
        {
            if (!manifest.Identifier.EndsWith(StringTable.Get(4746), StringComparison.OrdinalIgnoreCase))
                return !manifest.Identifier.EndsWith(StringTable.Get(4769), StringComparison.OrdinalIgnoreCase);

            return false;
        }

        private void ImportData()
        {
            int processedCellInformation, totalCellInformation;

            cancellationToken.ThrowIfCancellationRequested();
            if (priceApplier == null)
                throw ExceptionFactory.CreateNoChartHoldingsError();

            processedCellInformation = 0;
            // The total counts cells, not directories, so progress advances by the size of each
            // name group.
            totalCellInformation = discoveredCellPermits.SelectMany(kvp => kvp.Value).Count();
            NotifyProgress(ImportProgress.ImportState.ImportingCells, 0, totalCellInformation);

            importLogger.WriteImportSummary(catalogue);

            // Directory lists are grouped by the first cell's name, so the same cell found in
            // several directories or exchange sets is applied as one group, ordered by ascending
            // Edition.
            foreach (var group in discoveredCellPermits.Values.GroupBy(cells => cells.First().CellName))
            {
                cancellationToken.ThrowIfCancellationRequested();

                var collected = new List<ChartCell>();
                foreach (var cells in group)
                    collected.AddRange(cells);

                var ordered = collected.OrderBy(c => c.Edition).ToList();
                // The counter grows before the lookup, so not-found groups still advance progress.
                Interlocked.Add(ref processedCellInformation, ordered.Count);

                var entry = cellFactory.FindItem(group.Key);
                if (entry == null)
                {
                    foreach (var cell in ordered)
                        importLogger.LogFileEvent(cell, ImportLogger.ImportOutcome.NotFound);
                }
                else
                {
                    priceApplier.Apply(entry, ordered, cellFactory, importLogger);
                }

                NotifyProgress(ImportProgress.ImportState.ImportingCells, processedCellInformation, totalCellInformation);
            }

            NotifyProgress(ImportProgress.ImportState.ImportProcessed, importLogger.ImportCount, 0);
        }

        private void CacheCatalogueFiles()
        {
            if (catalogue.ExchangeSets.Any())
            {
                // Sorting ascending by Major then Minor and taking Last picks the newest exchange
                // set; among equal versions, the later one in catalogue order wins.
                var latestExchangeSet = catalogue.ExchangeSets.OrderBy(s => s.Version.Major).ThenBy(s => s.Version.Minor).Last();
                using (var exchangeSetStream = File.OpenRead(Path.Combine(latestExchangeSet.EncRootPath, StringTable.Get(4790))))
                {
                    fileCache.Store(StringTable.Get(4790), catalogue.Week, exchangeSetStream);
                }
            }

            // This file is read from the catalogue root and stored even when there are no exchange
            // sets. File.OpenRead throws if it is absent.
            using (var catalogueStream = File.OpenRead(Path.Combine(catalogue.RootPath, StringTable.Get(4811))))
            {
                fileCache.Store(StringTable.Get(4811), catalogue.Week, catalogueStream);
            }
        }

        /// <summary>
        /// Int32.Parse throws when the tag is missing, because ReadTagValue then returns null; the
        /// same holds for ParseSecondNumber.
        /// </summary>
        internal static Int32 ParseNumber(String keywords)
        {
            return Int32.Parse(ReadTagValue(keywords, StringTable.Get(4200)), CultureInfo.InvariantCulture);
        }

        internal static Int32 ParseSecondNumber(String keywords)
        {
            return Int32.Parse(ReadTagValue(keywords, StringTable.Get(4209)), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Unlike ParseDate, a missing tag or a value not in yyyyMMdd form gives null instead of
        /// throwing.
        /// </summary>
        internal static DateTime? ParseOptionalDate(String keywords)
        {
            var result = ReadTagValue(keywords, StringTable.Get(4218));
            DateTime day;

            if (String.IsNullOrEmpty(result) || !DateTime.TryParseExact(result, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
                return null;

            return day;
        }

        internal static DateTime ParseDate(String keywords)
        {
            return DateTime.ParseExact(ReadTagValue(keywords, StringTable.Get(4227)), "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only lines with exactly one '=' count. The key must equal the prefix exactly, case and
        /// spaces included, and the value is trimmed. For "A=1\r\nB= 2 " and prefix "B" the result
        /// is "2". A missing tag returns null; a tag on two lines makes SingleOrDefault throw.
        /// </summary>
        internal static String ReadTagValue(String keywords, String prefix)
        {
            var exps = keywords.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return exps.Select(e => e.Split('=')).Where(es => es.Length == 2 && String.Equals(es[0], prefix)).
                Select(es => es[1].Trim()).SingleOrDefault();
        }

        /// <summary>
        /// Progress is optional; with no reporter the call does nothing.
        /// </summary>
        private void NotifyProgress(ImportProgress.ImportState state, int current = 0, int total = 0)
        {
            if (progress != null)
            {
                progress.Report(new ImportProgress
                {
                    NumberDone = current,
                    TotalToDo = total,
                    State = state
                });
            }
        }

        #endregion Methods
    }
}
