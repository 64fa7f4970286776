/*
 * FileCache2 keeps one file per key in a folder named after the provider Guid, under a root
 * directory, and tracks keys and their YearWeek versions through a CacheIndex over that folder.
 * Store writes content only when the key has no entry or its stored version IsBefore the new one.
 * Before overwriting, it can move the old file into an archive subfolder, and it passes the
 * version to the index afterwards. OpenEntry returns a read stream when the key is indexed and its
 * file exists, and Stream.Null otherwise. GetEntry, OpenEntry and Store share one lock.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;

using U = System.Guid;








namespace App {
    public sealed class FileCache2 {
        private string directory;
        private U provider;


        /// <summary>
        /// Monitor locks are reentrant, so Store can call GetEntry while it already holds this
        /// lock.
        /// </summary>
        private object syncRoot;


        /// <summary>
        /// False by default; when it is true, Store moves an existing file into the archive folder
        /// before replacing it.
        /// </summary>
        bool retainOldVersions;








        public FileCache2(string rootDirectory, U providerId) {
            syncRoot = new object();
            retainOldVersions = false;


            Provider = providerId;


            // The Guid is rendered in its default 36-character hyphenated form; CreateDirectory
            // does nothing if the folder already exists.
            directory = Path.Combine(rootDirectory, providerId.ToString());
            var info = Directory.CreateDirectory(directory);







        }






        public U Provider {
            get { return provider; }
            private set { provider = value; }
        }


        public bool RetainOldVersions {
            get { return retainOldVersions; }
            set { retainOldVersions = value; }
        }



        #region "private"





        string GetFullPath(string key) {
            return Path.Combine(directory, key);
        }







        /// <summary>
        /// Builds a new CacheIndex over the provider folder on every call; no index instance is
        /// kept between operations.
        /// </summary>
        CacheIndex OpenIndex() {
            return new CacheIndex(directory);
        }
        #endregion






        public bool Contains(string key) {
            return OpenIndex().c42cd4a6d0a88cbedb0cc6f47e412e49e(key);
        }







        public IEnumerable<string> GetKeys() {
            return OpenIndex().c859e1a5f19f6d2ca7f2622b994656136;
        }







        public YearWeek GetEntry(string key) {
            object x = syncRoot;
            bool y = false;
            try {
                // Enter sets y only once the lock is actually taken, so the finally block releases
                // it only if it was acquired.
                Monitor.Enter(x, ref y);
                return OpenIndex().cf6427f6cec98d423b4fc616c21373e93(key);
            }






            finally {
                if (y) {
                    Monitor.Exit(x);
                }
            }
        }







        public Stream OpenEntry(string key) {
            object x = syncRoot;
            bool y = false;
            try {
                Monitor.Enter(x, ref y);
                var storage = OpenIndex();
                if (storage.c42cd4a6d0a88cbedb0cc6f47e412e49e(key)) {
                    var fullPath = GetFullPath(key);
                    if (File.Exists(fullPath)) {
                        return File.OpenRead(fullPath);
                    }
                    // The key is indexed but its file is gone, so the key is passed to this index
                    // call and the caller gets Stream.Null, as for an unknown key.
                    storage.ca984a76cdcaad7d7c04e252801f40c52(key);
                }
                return Stream.Null;
            }






            finally {
                if (y) {
                    Monitor.Exit(x);
                }
            }
        }







        internal void Store(string key, YearWeek version, Stream content) {
            object x = syncRoot;
            bool y = false;
            try {
                Monitor.Enter(x, ref y);
                var meta = GetEntry(key);
                if (meta != null) {
                    // An existing entry that is not before the incoming version leaves the file
                    // and the index untouched.
                    if (!meta.IsBefore(version))
                        return;
                }
                var fullPath = GetFullPath(key);
                if (File.Exists(fullPath)) {
                    if (RetainOldVersions) {
                        ArchiveFile(fullPath);
                    }
                }
                using (FileStream fs = File.Create(fullPath)) {
                    // Rewinds the source so its whole content is copied even if it was read
                    // before; content must therefore be seekable.
                    content.Seek(0, SeekOrigin.Begin);
                    content.CopyTo(fs);
                }
                // The index is updated only after the new file has been written and closed.
                OpenIndex().c167fc618d4fb13da7d5c414721a69c6a(key, version);
            }






            finally {
                if (y) {
                    Monitor.Exit(x);
                }
            }
        }





        void ArchiveFile(string filePath) {
            var archiveFolder = Path.Combine(Path.GetDirectoryName(filePath), StringTable.c810e86b880f25c0d5190962e6690176b(1018));
            Directory.CreateDirectory(archiveFolder);
            var target = Path.Combine(archiveFolder, Path.GetFileName(filePath));
            // File.Move throws when the target exists, so the earlier archived copy is deleted
            // first and only the latest previous version is kept.
            if (File.Exists(target)) {
                File.Delete(target);
            }
            File.Move(filePath, target);
        }
    }






    public sealed class CacheKey {
        private string value;
        public CacheKey(string value) {
            this.value = value;
        }




        /// <summary>
        /// Returns the same StringTable entry for every key, whatever value holds.
        /// </summary>
        public string DisplayName { get { return StringTable.c810e86b880f25c0d5190962e6690176b(1161); } }




        public override string ToString() {
            return value;
        }
    }
}
