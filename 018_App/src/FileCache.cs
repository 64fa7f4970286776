/*
 * Keeps datasets keyed by Guid as "frame_<guid>.dat" files in one directory and serves them as
 * CellFactory objects. Get reads through _cacheData, whose factory _CreateNewCacheData opens the
 * file and parses it. Save writes a new file under tmpFileLck and then drops the Guid's entry from
 * _cacheData, so the next Get parses the fresh file. GetTimestamp reports the write time of the
 * file a loaded object came from.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Threading;
using System.Threading.Tasks;

namespace App
{
    public sealed class FileCache
    {
        private string _cacheDir;
        private object tmpFileLck;
        private ValueCache<Guid, CellFactory> _cacheData;
        private bool _useFileCache;

        public FileCache(string cacheDir)
        {
            tmpFileLck = new object();
            _useFileCache = true;
            _cacheDir = cacheDir;
            if (!Directory.Exists(cacheDir)) {
                var dummy = System.IO.Directory.CreateDirectory(cacheDir);
            }
            // Entries are only created by this factory, so a Get for a Guid with no file throws.
            _cacheData = new ValueCache<Guid, CellFactory>(new Func<Guid, CellFactory>(_CreateNewCacheData));
        }

        public bool IsEnabled {
            get { return _useFileCache; }
            set { _useFileCache = value; }
        }

        private string _getCacheFileName(Guid guId)
        {
            var fn = System.IO.Path.Combine(_cacheDir, "frame_" + guId + ".dat");
            // Recreating the directory on each call lets reads and writes go on after the
            // directory is removed; the call does nothing if it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(fn));
            return fn;
        }

        public bool Exists(Guid guId)
        {
            return File.Exists(_getCacheFileName(guId));
        }

        public CellFactory Get(Guid guId)
        {
            return _cacheData[guId];
        }
        internal FileStream OpenRead(Guid guId) 
        {
            return new FileStream(_getCacheFileName(guId), FileMode.Open, FileAccess.Read, FileShare.Read);
        }
        /// <summary>
        /// Holds the same lock as Save, so a load never reads a file that Save is half way through
        /// writing.
        /// </summary>
        private CellFactory _CreateNewCacheData(Guid guId)
        {
            lock (tmpFileLck)
            {
                var fn = _getCacheFileName(guId);
                if (!File.Exists(fn))
                {
                    throw new InvalidDataException("Could not find cache file of Dataset \"" + KnownFormats.GetKindName(guId) + "\" in " + fn);
                }
                using (FileStream cacheFs = OpenRead(guId)) {
                    var cacheData = CellFactory.LoadFromStream(cacheFs, new CatalogueProvider(guId));
                    // GetTimestamp reads the write time from this FileInfo.
                    cacheData.CacheSource = new FileInfo(fn);
                    return cacheData;
                }
            }
        }
        public void Save(Guid guId, Stream sourceStream)
        {
            lock (tmpFileLck)
            {
                // When disabled, the old file is not renamed and is simply overwritten by
                // FileMode.Create.
                if (_useFileCache) {
                    _invalidateCacheFileIfExists(guId);           
                }
                long startPos = sourceStream.CanSeek ? sourceStream.Position : 0;
                // With i at 0, 3, 6 and 9, the copy is tried four times.
                for (int i = 0; i <= 9; i += 3) {
                    try {
                        using (var targetFs = System.IO.File.Open(_getCacheFileName(guId), FileMode.Create)) {
                            sourceStream.CopyTo(targetFs);
                        }
                        break;
                    }
                    catch (IOException) {
                        // After the fourth failure the IOException goes to the caller; before
                        // that, a seekable source is rewound to where it started and the loop
                        // waits 300 ms.
                        if (i == 9) throw;                 
                        if (sourceStream.CanSeek) sourceStream.Position = startPos;
                        System.Threading.Thread.Sleep(300);
                    }
                }
                // Drops the loaded object so the next Get parses the new file.
                _cacheData.Remove(guId);
            }
        }

        private void _invalidateCacheFileIfExists(Guid guId) {
            var fn = _getCacheFileName(guId);
            // The old data file is renamed to this ".lck" name, after any earlier one is deleted.
            var lockFn = Path.ChangeExtension(fn, ".lck");

            if (File.Exists(fn)) {
                File.Delete(lockFn);
                // Each File call happens at once, but the loop waits until the name is actually
                // gone before going on.
                while (File.Exists(lockFn)) {
                    Thread.Sleep(20);
                }
                File.Move(fn, lockFn);
                while (File.Exists(fn)) {
                    Thread.Sleep(20);
                }
                var fileSecurity = new FileInfo(lockFn).GetAccessControl();
                // Makes the renamed file take its access rules from its parent directory, and
                // keeps its current rules as well.
                fileSecurity.SetAccessRuleProtection(false, true);
                new FileInfo(lockFn).SetAccessControl(fileSecurity);
            }
        }

        internal async Task DeleteAsync(Guid guId) {
            var fileInfo = new FileInfo(_getCacheFileName(guId));
            if (fileInfo.Exists) {
                fileInfo.Delete();
                // Polls every 20 ms until the file is gone, without blocking a thread.
                while (File.Exists(fileInfo.FullName)) {
                    await Task.Delay(20);
                }
            }
        }

        public DateTime? GetTimestamp(Guid guId)
        {
            if (!Exists(guId))
            {
                return null;
            }
            // This may load and parse the file through the factory just to read its timestamp.
            var cacheData = Get(guId);
            if (cacheData.CacheSource == null)
            {
                return null;
            }
            return cacheData.CacheSource.LastWriteTimeUtc;
        }
    }
}
