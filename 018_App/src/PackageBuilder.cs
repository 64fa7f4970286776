/*
 * Collects chart cells, groups them by cell name, and copies them into a build output folder.
 * Cells arrive through AddCell, CopyTree or OnNext and each name gets one PackageNode, guarded by
 * a lock. RunAsync then prepares the output folder once, optionally cleaning earlier output, and
 * checks free disk space against the summed size of all candidate files. It copies each selected
 * cell's files under ENC_ROOT and finally writes catalogue, metadata, edition, permit and support
 * files. A cancelled run deletes the known output entries and releases packages queued by OnNext
 * before the cancellation is rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace App
{
    public sealed class PackageBuilder : IPackageBuilderBase
    {
        /// <summary>
        /// Holds one node per distinct cell name. AddCell changes it only under nodesLock, while
        /// RunAsync and the export steps read it without taking the lock.
        /// </summary>
        internal List<PackageNode> nodes;
        private BuildLogWriter logWriter;
        private readonly IProgress<BuildProgress> progress;
        private readonly CancellationToken cancellationToken;
        private readonly string outputDirectory;
        /// <summary>
        /// Set once EnsureOutputDirectory has finished. It is checked both outside and inside
        /// prepareLock, so the clean-and-create work runs at most once.
        /// </summary>
        private bool outputPrepared;
        /// <summary>
        /// Only ToggleState.Active makes EnsureOutputDirectory delete earlier build output before
        /// the blocking-content check.
        /// </summary>
        private ToggleState mode;
        /// <summary>
        /// Starts as an empty list so CopyPermits works when SetSources was never called.
        /// SetSources swaps in the caller's sequence, which is enumerated at copy time.
        /// </summary>
        private IEnumerable<IPermitInfo> permits;
        private object prepareLock;
        private object nodesLock;
        /// <summary>
        /// Packages received through OnNext. Their Release is deferred until FlushPendingPackages
        /// runs, either after the copy loop or during cancellation cleanup.
        /// </summary>
        private List<InstalledPackage> pendingPackages;
        /// <summary>
        /// Used only as the total in the Parse progress report raised by AddCell. It stays zero
        /// until SetDepthLimit is called.
        /// </summary>
        private int depthLimit;
        /// <summary>
        /// True only while the cancellation handler runs CleanOutput. The delete helpers then skip
        /// ThrowIfCancellationRequested on the already cancelled token, so they still remove
        /// output.
        /// </summary>
        private bool cleaningUp;

        /// <summary>
        /// Defaults to no progress sink, a token that never cancels, and a new BuildLogWriter.
        /// </summary>
        public PackageBuilder(CellFactory theCatalogue, FileCache2 supplementsStore, string outputDirectory,
            ToggleState mode = ToggleState.Active) : this(theCatalogue, supplementsStore, outputDirectory, mode, null, CancellationToken.None,
                new BuildLogWriter()) { }

        /// <summary>
        /// ExportPartialPermits starts false and the permit list starts empty. FormatOptions and
        /// Type keep their default values until set, and both steer RunAsync.
        /// </summary>
        public PackageBuilder(CellFactory theCatalogue, FileCache2 supplementsStore, string outputDirectory,
            ToggleState mode, IProgress<BuildProgress> progress, CancellationToken cancellationToken, BuildLogWriter logWriter)
        {
            nodes = new List<PackageNode>();
            ExportPartialPermits = false;
            permits = new List<IPermitInfo>();
            prepareLock = new object();
            nodesLock = new object();
            pendingPackages = new List<InstalledPackage>();
            SupplementsStore = supplementsStore;
            this.outputDirectory = outputDirectory;
            this.cancellationToken = cancellationToken;
            TheCatalogue = theCatalogue;
            this.progress = progress;
            this.logWriter = logWriter;
            this.mode = mode;
        }

        private CellFactory TheCatalogue { get; set; }

        private FileCache2 SupplementsStore { get; set; }

        /// <summary>
        /// Any non-default value adds an update-number folder level below each edition folder in
        /// ProcessEntryAsync. The value is also passed to the metadata exporter.
        /// </summary>
        public Toggle FormatOptions { get; set; }

        /// <summary>
        /// The default value turns on unresolved-node warnings and latest-chain selection in
        /// RunAsync. IntegratedUcsx also writes a catalogue file under Cat.
        /// </summary>
        public ToggleState2 Type { get; set; }

        /// <summary>
        /// When true, CopyPermits also writes a second permit document, filtered to the cells held
        /// by this builder.
        /// </summary>
        public bool ExportPartialPermits { get; set; }

        /// <summary>
        /// If cleaning or the blocking check throws, outputPrepared stays false, so a later call
        /// tries the whole preparation again.
        /// </summary>
        public void EnsureOutputDirectory()
        {
            if (!this.outputPrepared)
            {
                lock (this.prepareLock)
                {
                    if (!this.outputPrepared)
                    {
                        if (this.mode == ToggleState.Active)
                        {
                            // CleanOutput returns false when any of its deletions fails, and that
                            // stops preparation with a localized error.
                            if (!this.CleanOutput(this.outputDirectory))
                            {
                                throw new Exception(StringTable.Get(7118));
                            }
                        }
                        // After a successful clean the checked entries are gone, so in Active mode
                        // this mainly catches an output folder that is itself named ENC_ROOT. In
                        // other modes any existing entry of that kind blocks the run.
                        if (HasBlockingContent(this.outputDirectory))
                        {
                            throw new Exception(StringTable.Get(7197));
                        }
                        Directory.CreateDirectory(this.outputDirectory);
                        this.outputPrepared = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the path is itself a folder named ENC_ROOT, or when it directly
        /// contains an ENC_ROOT or Cat subfolder or a SIGNATURE.001 or SpreadingMeta.001 file.
        /// Names are compared case-insensitively and only one level deep. Null, empty or
        /// nonexistent paths return false. Example: a folder holding cat\ returns true, but one
        /// holding only data\cat\ returns false.
        /// </summary>
        public static bool HasBlockingContent(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            if (!directoryInfo.Exists)
            {
                return false;
            }
            if (string.Equals(directoryInfo.Name, "ENC_ROOT", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // The nested negations below form an OR chain. Any earlier match falls through to the
            // final return true, and the SpreadingMeta test decides the result only when nothing
            // earlier matched.
            DirectoryInfo[] directories = directoryInfo.GetDirectories();
            if (!directories.Any(d => string.Equals(d.Name, "ENC_ROOT", StringComparison.OrdinalIgnoreCase)))
            {
                if (!directories.Any(d => string.Equals(d.Name, "Cat", StringComparison.OrdinalIgnoreCase)))
                {
                    if (!directoryInfo.GetFiles().Any(f => string.Equals(f.Name, "SIGNATURE.001", StringComparison.OrdinalIgnoreCase)))
                    {
                        return directoryInfo.GetFiles().Any(f => string.Equals(f.Name, "SpreadingMeta.001", StringComparison.OrdinalIgnoreCase));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Walks the whole tree depth-first with an explicit stack and adds every file whose name
        /// matches the localized cell file name, at any depth. A missing root makes
        /// EnumerateFileSystemInfos throw DirectoryNotFoundException. Cancellation is checked
        /// before each entry.
        /// </summary>
        public void CopyTree(string rootDirectory)
        {
            this.cancellationToken.ThrowIfCancellationRequested();
            this.ReportProgress(BuildProgress.BuildState.CopyCells, 0, 0, "");
            Stack<string> directoryStack = new Stack<string>();
            directoryStack.Push(rootDirectory);
            while (directoryStack.Any())
            {
                foreach (FileSystemInfo current in new DirectoryInfo(directoryStack.Pop()).EnumerateFileSystemInfos("*", SearchOption.TopDirectoryOnly))
                {
                    this.cancellationToken.ThrowIfCancellationRequested();
                    if (current as DirectoryInfo != null)
                    {
                        directoryStack.Push(current.FullName);
                    }
                    else if (current as FileInfo != null)
                    {
                        // The name must match exactly, ignoring case, and all other files in the
                        // tree are skipped.
                        if (string.Compare(current.Name, StringTable.Get(4319), StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            this.AddCell(ChartCell.Load(current.FullName));
                        }
                    }
                }
            }
        }

        public void SetSources(IEnumerable<IPermitInfo> sources)
        {
            this.permits = sources;
        }

        /// <summary>
        /// Loads the cell from disk and hands it to the ChartCell overload, so the same grouping
        /// and edition rules apply.
        /// </summary>
        internal bool AddCell(string path)
        {
            return this.AddCell(ChartCell.Load(path));
        }

        /// <summary>
        /// Groups cells by an ordinal, case-sensitive name match. A cell for a known name joins
        /// that node. Otherwise a new node is created and kept only if it accepts the cell. The
        /// result is whatever TryAddCandidate returns, and the lock serializes concurrent calls
        /// from CopyTree or OnNext.
        /// </summary>
        public bool AddCell(ChartCell cell)
        {
            this.cancellationToken.ThrowIfCancellationRequested();
            lock (this.nodesLock)
            {
                PackageNode node = this.nodes.FirstOrDefault(n => string.Equals(n.CellName, cell.Name));
                if (node != null)
                {
                    // An edition number of zero is treated as missing. The cell takes the edition
                    // of the node's first ordered candidate and is marked as inherited. Example:
                    // existing edition 5 plus an incoming cell with 0 gives edition 5 with
                    // EditionInherited true. A cell that starts a new node keeps its zero.
                    if (cell.EditionNumber == 0)
                    {
                        cell.EditionInherited = new bool?(true);
                        cell.EditionNumber = node.OrderedCandidates.First().EditionNumber;
                    }
                    return node.TryAddCandidate(cell);
                }
                PackageNode newNode = new PackageNode(cell.Name, this.TheCatalogue);
                if (newNode.TryAddCandidate(cell))
                {
                    // Reported before the new node is added, so NumberDone counts only the
                    // candidates of earlier nodes, and TotalToDo is the value from SetDepthLimit.
                    this.ReportProgress(BuildProgress.BuildState.Parse, this.nodes.SelectMany(n => n.OrderedCandidates).Count(), this.depthLimit, cell.Name);
                    this.nodes.Add(newNode);
                    return true;
                }
                return false;
            }
        }

        public void SetDepthLimit(int limit)
        {
            this.depthLimit = limit;
        }

        /// <summary>
        /// Fails at once when no cells were added. Order matters: the folder is prepared and disk
        /// space checked before any copy, and cell files are copied before metadata, permits and
        /// support files are written. The returned log holds warnings only for the default Type.
        /// Exceptions other than cancellation propagate without any cleanup.
        /// </summary>
        public async Task<WarningLog> RunAsync()
        {
            if (!this.nodes.Any())
            {
                throw new Exception(StringTable.Get(11588));
            }
            WarningLog result = new WarningLog();
            if (this.Type == default(ToggleState2))
            {
                // Each node without a single latest base produces one warning, but such nodes are
                // still processed below through SelectLatestChain.
                this.GetUnresolvedNodeWarnings().ToList().ForEach(result.AddWarning);
            }
            this.EnsureOutputDirectory();
            this.cancellationToken.ThrowIfCancellationRequested();
            if (!this.HasEnoughDiskSpace())
            {
                // Integer division truncates to whole mebibytes. Example: an estimate of 3,500,000
                // bytes is reported as 3.
                long requiredMegaBytes = this.EstimateRequiredSize() / 1048576L;
                throw new Exception(string.Concat(
                    "Not enough disk space in output location to run this build, at least ",
                    requiredMegaBytes.ToString(),
                    " estimated in Mega Bytes, and we might need more."));
            }
            // Counts every candidate, but the default Type may copy fewer through
            // SelectLatestChain, so done can end below total.
            int total = this.nodes.SelectMany(n => n.OrderedCandidates).Count();
            try
            {
                this.ReportProgress(BuildProgress.BuildState.Parse, 0, total, "");
                int done = 0;
                foreach (PackageNode node in this.nodes)
                {
                    IEnumerable<ChartCell> cells;
                    if (this.Type == default(ToggleState2))
                    {
                        // With a single latest base, every candidate is copied in order. Otherwise
                        // only the chain from SelectLatestChain is copied, which can be empty and
                        // copy nothing for that node.
                        cells = node.HasSingleLatestBase ? node.OrderedCandidates : this.SelectLatestChain(node);
                    }
                    else
                    {
                        cells = node.OrderedCandidates;
                    }
                    foreach (ChartCell cell in cells)
                    {
                        this.cancellationToken.ThrowIfCancellationRequested();
                        await this.ProcessEntryAsync(cell).ConfigureAwait(false);
                        this.logWriter.LogFileList(cell);
                        done++;
                        this.ReportProgress(BuildProgress.BuildState.Parse, done, total, "");
                    }
                }
                // Packages from OnNext are released only after all selected cell files have been
                // copied.
                this.FlushPendingPackages();
                this.ReportProgress(BuildProgress.BuildState.Clean, 0, 0, "");
                this.cancellationToken.ThrowIfCancellationRequested();
                if (this.Type == ToggleState2.IntegratedUcsx)
                {
                    // The path is output/Cat/<localized name>. CreateDirectory does nothing if the
                    // folder already exists.
                    string catalogueFile = Path.Combine(this.outputDirectory, "Cat", StringTable.Get(11805));
                    Directory.CreateDirectory(Path.GetDirectoryName(catalogueFile));
                    File.WriteAllText(catalogueFile, StringTable.Get(11828));
                }
                this.ReportProgress(BuildProgress.BuildState.MetaData, 0, 0, "");
                this.cancellationToken.ThrowIfCancellationRequested();
                this.WriteMetadata();
                this.ReportProgress(BuildProgress.BuildState.SpreadMeta, 0, 0, "");
                this.cancellationToken.ThrowIfCancellationRequested();
                // The same option gates both the spreading metadata here and the edition and
                // version files written after the Final report.
                if (this.TheCatalogue.Options.IncludeSpreadMeta)
                {
                    this.WriteSpreadMeta();
                }
                this.ReportProgress(BuildProgress.BuildState.Final, 6, 0, "");
                if (this.TheCatalogue.Options.IncludeSpreadMeta)
                {
                    this.WriteEditionFiles();
                }
                this.CopyPermits();
                this.CopySupportFiles();
                this.ReportProgress(BuildProgress.BuildState.Final, done, 0, "");
            }
            catch (OperationCanceledException)
            {
                // cleaningUp is raised around CleanOutput because the token is already cancelled.
                // Without it, the first ThrowIfCancellationRequested inside the delete helpers
                // would throw again before anything was removed. The CleanOutput result is
                // ignored, and the original cancellation is rethrown.
                this.ReportProgress(BuildProgress.BuildState.CleanUp, 0, 0, "");
                this.cleaningUp = true;
                this.CleanOutput(this.outputDirectory);
                this.cleaningUp = false;
                this.FlushPendingPackages();
                throw;
            }
            return result;
        }

        /// <summary>
        /// Keeps only candidates with the highest edition number and groups consecutive ones while
        /// each next minor is one above the previous. It returns the first group whose first cell
        /// has an update application date. Example: in candidate order, minors 0,1,2,4 give [0,1,2]
        /// and [4], and if cell 0 has the date, [0,1,2] is returned. If no group qualifies, it
        /// returns an empty sequence.
        /// </summary>
        private IEnumerable<ChartCell> SelectLatestChain(PackageNode node)
        {
            int maxDepth = node.OrderedCandidates.Max(c => c.EditionNumber);
            IEnumerable<ChartCell> latest = node.OrderedCandidates.Where(c => c.EditionNumber == maxDepth);
            IEnumerable<ChartCell> chain = CommonExtensions.ChunkWhile<ChartCell>(latest, (previous, next) => next.Edition.Minor == previous.Edition.Minor + 1)
                .FirstOrDefault(chunk => chunk.First().HasUpdateApplicationDate);
            return chain ?? Enumerable.Empty<ChartCell>();
        }

        /// <summary>
        /// Clearing after release means a flush during cancellation that follows the normal flush
        /// finds the list empty and releases nothing twice.
        /// </summary>
        private void FlushPendingPackages()
        {
            foreach (InstalledPackage package in this.pendingPackages)
            {
                package.Release();
            }
            this.pendingPackages.Clear();
        }

        /// <summary>
        /// Lazy iterator; RunAsync turns it into a list before adding each warning.
        /// </summary>
        private IEnumerable<string> GetUnresolvedNodeWarnings()
        {
            foreach (PackageNode node in this.nodes.Where(n => !n.HasSingleLatestBase))
            {
                yield return string.Concat(StringTable.Get(11923), node.CellName, StringTable.Get(11934));
            }
        }

        /// <summary>
        /// Writes the catalogue's Edition and Version strings to two localized file names in the
        /// output root, overwriting any existing files, and logs each path.
        /// </summary>
        private void WriteEditionFiles()
        {
            string editionPath = Path.Combine(this.outputDirectory, StringTable.Get(7318));
            File.WriteAllText(editionPath, this.TheCatalogue.Edition);
            this.logWriter.LogMessage(editionPath);
            string versionPath = Path.Combine(this.outputDirectory, StringTable.Get(7333));
            File.WriteAllText(versionPath, this.TheCatalogue.Version);
            this.logWriter.LogMessage(versionPath);
        }

        /// <summary>
        /// Does nothing without a progress sink. The parameter named phase becomes NumberDone and
        /// progressValue becomes TotalToDo, so callers pass (done, total). A new BuildProgress is
        /// created for every report.
        /// </summary>
        private void ReportProgress(BuildProgress.BuildState state, int phase = 0, int progressValue = 0, string text = "")
        {
            if (this.progress != null)
            {
                IProgress<BuildProgress> iprogress = this.progress;
                BuildProgress buildProgress = new BuildProgress();
                buildProgress.NumberDone = phase;
                buildProgress.TotalToDo = progressValue;
                buildProgress.State = state;
                buildProgress.LastFile = text;
                iprogress.Report(buildProgress);
            }
        }

        /// <summary>
        /// Outside cleanup it throws on a cancelled token before deleting anything. Only these
        /// known entries directly under the directory are removed; other content there is left
        /// alone.
        /// </summary>
        private bool CleanOutput(string directory)
        {
            if (!this.cleaningUp)
            {
                this.cancellationToken.ThrowIfCancellationRequested();
            }
            this.ReportProgress(BuildProgress.BuildState.Clean, 0, 0, "");
            // Non-short-circuit & makes every delete run even after an earlier one fails; the
            // result is true only if all six succeed. A missing folder or file counts as already
            // deleted.
            return (this.DeleteFile(Path.Combine(directory, "ENC_ROOT", StringTable.Get(7348)))
                    & this.DeleteDirectory(Path.Combine(directory, "Cat"))
                    & this.DeleteFile(Path.Combine(directory, "SIGNATURE.001")))
                & this.DeleteFile(Path.Combine(directory, "SpreadingMeta.001"))
                & this.DeleteDirectory(Path.Combine(directory, "ENC_ROOT"))
                & this.DeleteDirectory(Path.Combine(directory, "Inf"));
        }

        /// <summary>
        /// A missing folder counts as already deleted. The tree is walked with an explicit stack
        /// and each file is removed through DeleteFile before a recursive Directory.Delete removes
        /// what remains. Any exception, including cancellation outside cleanup or an access error
        /// rethrown by DeleteFile, becomes false.
        /// </summary>
        private bool DeleteDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                return true;
            }
            try
            {
                Stack<string> stack = new Stack<string>();
                stack.Push(path);
                while (stack.Any())
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(stack.Pop());
                    if (directoryInfo.Exists)
                    {
                        foreach (FileSystemInfo current in directoryInfo.EnumerateFileSystemInfos("*", SearchOption.TopDirectoryOnly))
                        {
                            if (!this.cleaningUp)
                            {
                                this.cancellationToken.ThrowIfCancellationRequested();
                            }
                            if (current as DirectoryInfo != null)
                            {
                                stack.Push(current.FullName);
                            }
                            else
                            {
                                // The result is ignored here; the recursive Directory.Delete below
                                // gets another chance at anything left behind.
                                this.DeleteFile(current.FullName);
                            }
                        }
                    }
                }
                Directory.Delete(path, true);
                while (File.Exists(path))
                {
                    Thread.Sleep(200);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A missing file counts as success. After deleting, it blocks and polls every 200 ms until
        /// File.Exists reports false. UnauthorizedAccessException propagates to the caller, and any
        /// other failure returns false.
        /// </summary>
        private bool DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                while (File.Exists(path))
                {
                    Thread.Sleep(200);
                }
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                throw;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds output/ENC_ROOT/&lt;producer&gt;/&lt;cell name&gt;/&lt;edition&gt;, with
        /// /&lt;update&gt; appended when FormatOptions is non-default. Example: producer AB, cell
        /// X1, edition 4 and update 2 give ENC_ROOT/AB/X1/4/2. Only file names are kept, so two
        /// source files with the same name write to the same target.
        /// </summary>
        private async Task ProcessEntryAsync(ChartCell cell)
        {
            this.cancellationToken.ThrowIfCancellationRequested();
            string targetDirectory;
            if (this.FormatOptions != default(Toggle))
            {
                targetDirectory = Path.Combine(new string[]
                {
                    this.outputDirectory,
                    "ENC_ROOT",
                    cell.ProducerCode,
                    cell.Name,
                    cell.EditionNumber.ToString(),
                    cell.UpdateNumber.ToString()
                });
            }
            else
            {
                targetDirectory = Path.Combine(new string[]
                {
                    this.outputDirectory,
                    "ENC_ROOT",
                    cell.ProducerCode,
                    cell.Name,
                    cell.EditionNumber.ToString()
                });
            }
            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }
            foreach (string file in cell.FileNames)
            {
                string target = Path.Combine(targetDirectory, Path.GetFileName(file));
                await this.CopyFileAsync(file, target).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Creates any missing parent folder, then streams the source into a new or truncated
        /// destination. Both streams are disposed even when the copy fails.
        /// </summary>
        private async Task CopyFileAsync(string sourcePath, string destinationPath)
        {
            string directoryName = Path.GetDirectoryName(destinationPath);
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            using (FileStream source = new FileStream(sourcePath, FileMode.Open, FileAccess.Read))
            using (FileStream destination = new FileStream(destinationPath, FileMode.Create, FileAccess.Write))
            {
                await source.CopyToAsync(destination);
            }
        }

        /// <summary>
        /// Every node is passed to the exporter, including candidates that SelectLatestChain
        /// skipped. Any exporter failure is rethrown with the original as the inner exception.
        /// </summary>
        private void WriteMetadata()
        {
            try
            {
                string metadataPath = Path.Combine(this.outputDirectory, "ENC_ROOT", "MetaData.001");
                ReportExporter exporter = new ReportExporter();
                exporter.ExportToFile(metadataPath, this.nodes, this.TheCatalogue, this.FormatOptions);
                this.logWriter.LogMessage(metadataPath);
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to create/enqueue a UCSX 0.01 Metadata file", ex);
            }
        }

        /// <summary>
        /// The record works out its own file path from the output directory, and that path is then
        /// used for saving and logging.
        /// </summary>
        private void WriteSpreadMeta()
        {
            try
            {
                TrackRecord record = new TrackRecord(this.TheCatalogue, this.Type);
                string recordPath = record.FormatValue(this.outputDirectory);
                record.SaveTo(recordPath);
                this.logWriter.LogMessage(recordPath);
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to create/enqueue a UCSX 0.01  SpreadingMeta file", ex);
            }
        }

        /// <summary>
        /// Permits without text are only logged. A permit with text is written to Inf/&lt;localized
        /// folder&gt;/&lt;safe permit name&gt;/&lt;localized file&gt;, where the name is the permit
        /// name without its extension. With ExportPartialPermits, the parsed permit is cut down to
        /// items whose cell name matches a node and written to a parallel folder. Any failure,
        /// parse errors included, is wrapped in one exception.
        /// </summary>
        private void CopyPermits()
        {
            try
            {
                if (this.permits.Any())
                {
                    foreach (IPermitInfo permit in this.permits)
                    {
                        if (string.IsNullOrEmpty(permit.PermitTxt))
                        {
                            this.logWriter.LogKeyValue(permit.Name, "UcsxFile");
                        }
                        else
                        {
                            string path = Path.Combine(this.outputDirectory, "Inf", StringTable.Get(7538), FileNameHelper.MakeSafe(Path.GetFileNameWithoutExtension(permit.Name)));
                            Directory.CreateDirectory(path);
                            File.WriteAllText(Path.Combine(path, StringTable.Get(7547)), permit.PermitTxt);
                            this.logWriter.LogKeyValue(permit.Name, StringTable.Get(7568));
                            if (this.ExportPartialPermits)
                            {
                                // Names use default string equality, the same ordinal comparison
                                // AddCell uses for grouping.
                                IEnumerable<string> nodeNames = this.nodes.Select(n => n.CellName).Distinct();
                                string path2 = Path.Combine(this.outputDirectory, "Inf", StringTable.Get(7625), FileNameHelper.MakeSafe(Path.GetFileNameWithoutExtension(permit.Name)));
                                DocumentPath document = DocumentPath.Parse(permit.PermitTxt);
                                IEnumerable<ReportItem> items = document.Items.Where(item => nodeNames.Contains(item.Cell.Name));
                                // The original EntryCount is kept even when the filter removed
                                // items.
                                DocumentPath partial = new DocumentPath(document.EntryCount, items, false);
                                Directory.CreateDirectory(path2);
                                File.WriteAllText(Path.Combine(path2, StringTable.Get(7547)), partial.Serialize());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to move the all overlapping cells and the permit files into the resource directory", ex);
            }
        }

        /// <summary>
        /// Copies two fixed entries from the supplements store into the Cat folder. A missing entry
        /// makes RunAsync fail at this last step.
        /// </summary>
        private void CopySupportFiles()
        {
            this.CopyCatalogueResource("SupportFiles", "Cat/11111111.010");
            this.CopyCatalogueResource("ProductSpecifications", "Cat/S63_EDCS_V1_3.dft");
        }

        /// <summary>
        /// The destination is combined with the output directory and its folder is created first.
        /// Every failure, including the missing-entry check, is rethrown with both names in the
        /// message and the cause as the inner exception.
        /// </summary>
        private void CopyCatalogueResource(string source, string destination)
        {
            try
            {
                string targetPath = Path.Combine(this.outputDirectory, destination);
                Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
                if (!this.SupplementsStore.Contains(source))
                {
                    throw new Exception("Unable to retrieve, resource found in catalog: " + source);
                }
                Stream stream = this.SupplementsStore.OpenEntry(source);
                using (FileStream fileStream = File.Create(targetPath))
                {
                    stream.CopyTo(fileStream);
                }
            }
            catch (Exception inner)
            {
                throw new Exception(string.Concat(
                    "Unable to transform resource source: ",
                    source,
                    ", destination: ",
                    destination), inner);
            }
        }

        /// <summary>
        /// Finds the ready drive whose name matches the output folder's root, ignoring case, and
        /// requires strictly more free bytes than EstimateRequiredSize. Example: 10 GB free against
        /// a 2 GB estimate passes. When no ready drive matches, the check passes without
        /// estimating.
        /// </summary>
        private bool HasEnoughDiskSpace()
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(this.outputDirectory);
            long? freeSpace = null;
            string rootName = directoryInfo.Root.FullName;
            foreach (DriveInfo driveInfo in DriveInfo.GetDrives().Where(d => d.IsReady))
            {
                if (string.Compare(driveInfo.Name, rootName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    freeSpace = new long?(driveInfo.TotalFreeSpace);
                }
            }
            if (freeSpace.HasValue)
            {
                long requiredSize = this.EstimateRequiredSize();
                return freeSpace.GetValueOrDefault() > requiredSize & freeSpace.HasValue;
            }
            return true;
        }

        /// <summary>
        /// Adds up the on-disk length of every file of every candidate in every node, so the result
        /// can exceed what a latest-chain build copies. A missing source file makes FileInfo.Length
        /// throw FileNotFoundException.
        /// </summary>
        private long EstimateRequiredSize()
        {
            return this.nodes.SelectMany(n => n.OrderedCandidates)
                       .SelectMany(c => c.FileNames)
                       .Sum(f => new FileInfo(f).Length);
        }

        /// <summary>
        /// Marks the package as considered and adds its manifest through AddCell, ignoring whether
        /// the cell was accepted. The package is then queued for release after the build.
        /// </summary>
        public void OnNext(InstalledPackage package)
        {
            package.IsConsidered = true;
            this.AddCell(package.Manifest);
            this.pendingPackages.Add(package);
        }
    }
}
