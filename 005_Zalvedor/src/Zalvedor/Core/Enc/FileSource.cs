/*
 * Builds a chart catalogue from cell files under a root directory and loads cells on demand,
 * keeping per-cell JSON summaries in a separate data directory so later startups can skip parsing.
 * Construction starts a background scan: each cell found on disk is either restored from a summary
 * whose version and newest file write time still match, or parsed fully and a new summary written.
 * Failed cells still join the catalogue with the exception attached. WhenReady completes once
 * every handle is added and an update for the whole world has been raised. Cells marked S63 are
 * read through the license source, which must be set to load them.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Zalvedor.Core.Enc.Iso8211;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.Json;
using Support;

namespace Zalvedor.Core.Enc {
    public sealed partial class FileSource : EncSourceBase, IAuxiliaryFileAccessor {

        /// <summary>
        /// Full path of the chart root. Cache names are made by cutting this prefix off file paths,
        /// so it is never reassigned after construction.
        /// </summary>
        private string encRoot;
        /// <summary>
        /// Null turns off all reading and writing of cache files.
        /// </summary>
        private string dataRoot;
        private ICellLicenseSource s63;
        /// <summary>
        /// Completed by the background scan, either with true or with the exception that stopped
        /// it.
        /// </summary>
        private TaskCompletionSource<bool> ready = new TaskCompletionSource<bool>();

        /// <summary>
        /// Specifies root directories for .000 files (encRoot) and data cache files (dataRoot).
        /// </summary>
        public FileSource(string encRoot, string dataRoot, ICellLicenseSource s63Loader = null, long cacheSizeLimitInCellUnits = 400L)
            : base(cacheSizeLimit: cacheSizeLimitInCellUnits) {
            // Paths are made absolute here so the prefix cut in GetCacheFileName lines up with the
            // full paths the directory scan yields.
            this.encRoot = Path.GetFullPath(encRoot);
            if (dataRoot != null) {
                this.dataRoot = Path.GetFullPath(dataRoot);
                EnsureDataRootSuffixExists();
            }
            s63 = s63Loader;
            // Returns at once. Callers await WhenReady or watch IsReady before relying on the
            // catalogue.
            Startup();
        }

        static readonly JsonSerializerOptions cacheFileSerializationOptions = GetCacheFileSerializationOptions();

        Stream IAuxiliaryFileAccessor.OpenAuxiliaryFile(string name) => OpenAuxiliaryFile(encRoot, name);

        /// <summary>
        /// An exact file under encRoot wins. Otherwise name is used as a search pattern in the top
        /// directory only, and SingleOrDefault throws when more than one file matches.
        /// </summary>
        static Stream OpenAuxiliaryFile(string encRoot, string name) {
            var path = Path.Combine(encRoot, name);
            if (File.Exists(path)) {
                return File.OpenRead(path);
            }

            var match = Directory.EnumerateFiles(encRoot, name).SingleOrDefault();
            if (match != null) {
                return File.OpenRead(match);
            }

            throw new FileNotFoundException("File "+name+" could not be found in path "+encRoot, name);
        }

        public static FileSource Open(string encRoot, string dataRoot, ICellLicenseSource s63 = null) {
            return new FileSource(encRoot, dataRoot, s63);
        }

        /// <summary>
        /// Rolling hash over the characters. Overflow wraps in the default unchecked context, so
        /// results are stable across runs. For "ab": 31*97 + 98 = 3105.
        /// </summary>
        static int GetHashCode(string str) {
            int hash = 0;
            for (int i = 0; i < str.Length; i++) { hash = 31 * hash + str[i]; }
            return hash;
        }

        /// <summary>
        /// Compute a system/content-dependent hash for a given encRoot.
        /// </summary>
        static string GetStorageHashForEncRoot(string encRoot) {
            encRoot = Path.GetFullPath(encRoot);
            var clean = encRoot.ToLowerInvariant();

            // A path that does not start with a separator, such as a drive-letter path, also mixes
            // in its drive's volume label, so the same folder on a different volume gets a
            // different cache directory.
            var systemName = encRoot[0] != Path.DirectorySeparatorChar ? (new DriveInfo(Path.GetPathRoot(encRoot)).VolumeLabel) : string.Empty;

            var hash = GetHashCode(clean) ^ GetHashCode(systemName);

            return hash.ToString(StringTable.GetString(6101));
        }

        /// <summary>
        /// Summaries are kept in the chart root itself.
        /// </summary>
        public static FileSource OpenWrite(string encRoot, ICellLicenseSource s63 = null) {
            return Open(encRoot, encRoot, s63);
        }

        public static FileSource Open(string encRoot, ICellLicenseSource s63 = null) {
            // Summaries go under the local application-data folder, in a subfolder keyed by the
            // hash of the chart root, so each root gets its own cache.
            return Open(
                encRoot: encRoot,
                dataRoot: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VelteRen", GetStorageHashForEncRoot(encRoot).ToLowerInvariant()),
                s63: s63
            );
        }

        public static FileSource OpenRead(string encRoot) {
            // The cast chooses this overload, since a bare null would also fit the overload that
            // takes a string data root.
            return Open(encRoot, (ICellLicenseSource) null);
        }

        static string ToFlatFileName(string str) {
            var invalid = Path.GetInvalidFileNameChars();
            // Each character not allowed in file names, including directory separators, becomes
            // '-', so nested paths flatten into one directory.
            return new String(str.Select(ch => invalid.Contains(ch) ? '-' : ch).ToArray());
        }

        void Startup() {
            Task.Run(DoInitialize_Task);
        }

        void Complete() {
            DoInitialize();
            IsReady = true;
            // Raised before the task completes, so listeners woken by the update see IsReady
            // already true.
            NotifyUpdate(CylRect.WholeWorld);
            ready.TrySetResult(true);
        }

        public override Task WhenReady => ready.Task;

        string GetCacheFileName(string path) {
            if (dataRoot == null) {
                throw new InvalidOperationException();
            }

            // Assumes path lies under encRoot, and the +1 drops the separator. With encRoot
            // "/charts" and path "/charts/A/B.000", this gives "A/B.000", then
            // "A-B.000.cache.json" in dataRoot.
            var relPath = path.Substring(encRoot.Length + 1);
            return Path.Combine(dataRoot, ToFlatFileName(relPath) + ".cache.json");
        }

        CellHandle TryReadCacheFile(string[] files) {
            if (dataRoot == null) {
                return null;
            }

            // The summary is keyed by the last physical file only.
            var filename = files.Last();
            var cachePath = GetCacheFileName(filename);
            if (File.Exists(cachePath)) {
                try {
                    var cache = ReadCacheFile(cachePath);
                    // A summary written under another schema version is ignored, and the cell is
                    // read and the summary rewritten.
                    if (cache.Version != CacheHeader.CurrentVersion) {
                        Log("Cancelling cache read of "+filename+ ": data model is newer than cache. Cache will be updated after file is fully loaded.");
                    } else if (cache.CellName != null) {
                        // Stored and current newest write times must be equal. Any change to any
                        // of the files makes the summary invalid.
                        if (cache.DataModifiedTime2 == data_modified(files))
                            return CellHandle.FromHeader(this, in cache, files);
                        else
                            Log("Cancelling cache read of " + filename + ": data files have changed.");
                    }
                } catch (Exception ex) {
                    // A malformed or unreadable summary only leads to a full read, never to a
                    // failed scan.
                    Log(string.Format("Cancelling cache read of {0}: threw {1}", filename, ex));
                }
            }
            return null;
        }

        static JsonSerializerOptions GetCacheFileSerializationOptions() {
            // IncludeFields is needed because CacheHeader stores its data in public fields, not
            // properties.
            var options = new JsonSerializerOptions { IncludeFields = true };
            options.Converters.AddCoreTypes();
            return options;
        }

        CacheHeader ReadCacheFile(string path) {
            return (CacheHeader)JsonSerializer.Deserialize(
                File.ReadAllText(path),
                typeof(CacheHeader),
                cacheFileSerializationOptions);
            
        }

        void WriteCacheFile(string path, CellHandle info) {
            if (dataRoot == null) {
                return;
            }

            var filename = GetCacheFileName(path);
            // GetCacheFileName yields flat names, so this only ensures dataRoot itself exists.
            var dir = Directory.CreateDirectory(Path.GetDirectoryName(filename));
            File.WriteAllText(filename,
                JsonSerializer.Serialize(
                    new CacheHeader(info),
                    typeof(CacheHeader),
                    cacheFileSerializationOptions));
        }

        /// <summary>
        /// Newest last-write time across all the cell's files, in UTC ticks. An empty array makes
        /// Max throw, and DoInitialize then logs the cell and leaves it out.
        /// </summary>
        static long data_modified(string[] files) {
            return files.Max(path => File.GetLastWriteTimeUtc(path)).Ticks;
        }

        CellHandle ReadWhateverExists(string path, Security security, string[] files) {
            var name = files.Last();
            var last_write_time = data_modified(files);
            var cache = TryReadCacheFile(files);
            if (cache != null) {
                // Repeats the timestamp check done during the summary read, against a handle built
                // from that summary.
                if (last_write_time <= cache.DataModifiedTime) {
                    Log("Using cached state for " + path);
                    return cache;
                }
            }

            Log("Reading " + path + " because there is no suitable cached state.");
            CellHandle ret;
            try {
                var cell = ReadSingleCell(path, files, security, CancellationToken.None);
                var id = new CellIdentity(path, cell.Identity.Version);
                var bb = cell.BoundingBox;
                // The identity is the cell name passed in, paired with the version from the parsed
                // cell.
                ret = new CellHandle(this, id, false, null, files, bb, null, cell.CompilationScale, cell.Identification.ProductSpecification, cell.IntendedUsage, security, last_write_time);
                // A summary is written only after a successful parse, so a cell that fails is
                // parsed again on every startup.
                WriteCacheFile(name, ret);
            } catch (Exception e) {
                ret = new CellHandle(this, new CellIdentity(path, 0, 0), false, path, files, CylRect.Empty, null, -1, 0, IntendedUsage.FromCellName(path), security, last_write_time);
                ret.Exception = e;
            }
            return ret;
        }

        void DoInitialize() {
            var catalog = CellsOnDisk.ScanDirectory(encRoot);
            var infos = new List<CellHandle>();

            foreach (var cell in catalog) {
                var files = cell.GetPhysicalPaths();
                // Files of one cell are handled together. They are read in order and each one is
                // folded into the same store.
                Log($"Cell {cell.CellName} has {files.Length} physical file(s).");
                try {
                    var info = ReadWhateverExists(cell.CellName, cell.Security, files);
                    infos.Add(info);
                } catch (Exception e) {
                    Log($"Cell {cell.CellName} threw {e}");
                }
            }
            // Handles are added in one batch after the whole scan, not one by one.
            AddCells(infos);
        }

        Cell ReadSingleCell(string name, string[] files, Security security, CancellationToken ct) {
            var store = new S57Store();

            foreach (var file in files) {
                ct.ThrowIfCancellationRequested();

                Log(name + " reading single file " + file);

                IRecordReader records = null;
                switch (security) {
                    case Security.None:
                        records = RecordReaderFactory.ReadFile(file);
                        break;
                    case Security.S63:
                        // The license check runs for every file of the cell, so an expired license
                        // stops the read midway.
                        if (s63 == null) { throw new InvalidOperationException("S63 cell requested, but no S63Loader is configured."); }
                        switch (s63.LicenseForCell(name)) {
                            case LicenseState.NotLicensed: throw new NotLicensedException("No license is available for this S-63 encrypted cell. An appropriate S-63 permit.txt must be present in the license configuration directory of this S63Loader.");
                            case LicenseState.Expired: throw new NotLicensedException("S-63 license for this cell configuration is expired.");
                            default:
                                records = s63.Read(file);
                                break;
                        }
                        break;
                }

                // Checked again after the read, so a cancel that came during a slow decrypt or
                // parse stops before the store is updated.
                ct.ThrowIfCancellationRequested();

                if (records != null) {
                    store = store.Update(records, null);
                } else {
                    // Also reached when security is neither None nor S63, since no reader is set
                    // in that case.
                    throw new InvalidDataException("Records empty in file " + file);
                }
            }

            return new Cell(store);
        }

        protected sealed override ICell LoadCell(CellInfoBase cellHandle, CancellationToken ct) {
            // Only handles made by this class carry the paths and security needed to reload a
            // cell.
            if(!(cellHandle is CellHandle cellInfo))
            {
                throw new InvalidOperationException();
            }
            return ReadSingleCell(cellInfo.Identity.Name, cellInfo.Paths, cellInfo.Security, ct);
        }

        public override IAuxiliaryFileAccessor GetAuxiliaryFiles(CellInfoBase cellHandle)
        {
            return this;
        }

        string IAuxiliaryFileAccessor.Namespace { get => "Zalvedor"; }

        /// <summary>
        /// The namespace is ignored. Any name is looked up in the chart root.
        /// </summary>
        public override Stream GetAuxiliaryFile(string auxNamespace, string auxName) {
            return OpenAuxiliaryFile(encRoot, auxName);
        }

        void DoInitialize_Task() {
            try {
                Complete();
            } catch (Exception ex) {
                // The exception reaches callers only through WhenReady. IsReady stays false.
                ready.SetException(ex);
            }
        }

        /// <summary>
        /// The written JSON file has this schema.
        /// </summary>
        struct CacheHeader {
            static readonly int currentVersion;

            // This needs to be written into every cache and checked after reading it. Prevents the program
            // from reading info classes that are too old / new, since they might miss relevant sources of invalidation.
            public int Version;
            public string CellName;
            public int Edition;
            public int Update;
            public bool IsWithdrawn;
            public CylRect BoundingBox;
            public string Title;
            public SPoint[][] BoundingPolygon;
            public int SecurityLevel;
            public long CompilationScale;
            public long DataModifiedTime2;
            public int IntendedUsageCode;
            public byte ProductSpecification;
            public int CatalogueProductSpecification;

            /// <summary>
            /// Holds the same values FromHeader reads back, so a restored handle matches one built
            /// from a parse. The identity is split into name, edition and update by deconstruction.
            /// </summary>
            public CacheHeader(CellHandle c) {
                var info = c.CatalogueEntry;
                Version = CurrentVersion;
                BoundingBox = info.BoundingBox;
                CompilationScale = info.CompilationScale;
                (CellName, Edition, Update) = c.Identity;
                IsWithdrawn = c.IsWithdrawn;
                Title = info.Title;
                BoundingPolygon = info.BoundingPolygon;
                SecurityLevel = (int) c.Security;
                DataModifiedTime2 = c.DataModifiedTime;
                ProductSpecification = c.ProductSpecification;
                IntendedUsageCode = info.IntendedUsage.Code;
                CatalogueProductSpecification = info.ProductSpecification;
            }

            internal static int CurrentVersion => currentVersion;
        }

        /// <summary>
        /// Catalogue entry for one cell. Besides the shared catalogue data, it keeps the physical
        /// files, their newest write time and the security mode needed to reload the cell later.
        /// </summary>
        sealed class CellHandle : CellInfoBase {

            readonly string[] files;
            readonly long modifiedTime;
            readonly Security security;
            
            public CellHandle(
                FileSource source,
                CellIdentity id,
                bool isWithdrawn,
                string title,
                string[] files,
                CylRect bb,
                SPoint[][] boundingPolygon,
                long compilationScale,
                byte productSpecification,
                IntendedUsage intendedUsage,
                Security security,
                long modifiedTime)              
            : base(source,
                new CatalogueEntry(
                id,
                title, 
                compilationScale, 
                bb, 
                boundingPolygon, 
                productSpecification, 
                intendedUsage,
                isWithdrawn)) {
                this.files = files;
                this.modifiedTime = modifiedTime;
                this.security = security;
            }

            public string[] Paths => files;

            public long DataModifiedTime => modifiedTime;

            /// <summary>
            /// For S63 cells the license source is asked on every read, so the result follows
            /// changes to the permits. All other cells are reported as licensed.
            /// </summary>
            public override LicenseState License => Security == Security.S63 ? ((FileSource) Source).s63.LicenseForCell(Identity.Name) : LicenseState.Licensed;

            /// <summary>
            /// Inverse of the CacheHeader constructor. Files come from the current scan, not from
            /// the summary.
            /// </summary>
            public static CellHandle FromHeader(FileSource source, in CacheHeader cached, string[] files) =>
                new CellHandle(
                    source,
                    new CellIdentity(
                        cached.CellName, 
                        cached.Edition, 
                        cached.Update), 
                    cached.IsWithdrawn, 
                    cached.Title, 
                    files, 
                    cached.BoundingBox, 
                    cached.BoundingPolygon, 
                    cached.CompilationScale, 
                    cached.ProductSpecification, 
                    new IntendedUsage((byte)cached.IntendedUsageCode),
                    (Security) cached.SecurityLevel, 
                    cached.DataModifiedTime2
                );

            public Security Security => security;

            internal void SetLoadException(Exception ex) {
                Exception = ex;
            }
        }
    }

}
