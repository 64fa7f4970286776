/*
 * Wraps a file on disk as an installable package. PackageData opens a read stream on first use and
 * keeps it, and PackageName hashes that stream to an MD5 hex string. Install closes any open
 * stream and then deletes the file. Dispose only closes the cached stream.
 */
using System;
using System.IO;

namespace App
{
    public sealed class FilePackage : IPackageInstaller, IDisposable
    {
        private string _LocalSourceFileName;

        private Stream _SourceFileStream;

        private readonly PackageEntry _Item;

        public FilePackage(PackageEntry Item, string LocalSourceFileName)
        {

            _Item = Item;

            _LocalSourceFileName = LocalSourceFileName;

        }

        public PackageEntry Download
        {
            get { return _Item; }
        }

        public string PackageName
        {
            get {
                // Hashing reads PackageData to its end and leaves the cached stream there, so the
                // stream is rewound first and every call hashes the whole file.
                using (System.Security.Cryptography.MD5 x = System.Security.Cryptography.MD5.Create()) {
                    this.PackageData.Position = 0;
                    return BitConverter.ToString(x.ComputeHash(this.PackageData)).Replace("-", string.Empty);
                }
            }
        }

        public Stream PackageData
        {
            get
            {
                // The file is opened only on first access. Later callers share the same stream, so
                // its position carries over between them.
                if (_SourceFileStream == null)
                {
                    _SourceFileStream = File.OpenRead(_LocalSourceFileName);
                }

                return _SourceFileStream;
            }
        }

        public void Install()
        {
            FileInfo fiSource = new FileInfo(_LocalSourceFileName);
            
            // The cached stream is closed before deleting, since an open read handle can block
            // removal of the file.
            if (_SourceFileStream != null) _SourceFileStream.Dispose();

            // retryCount takes 0 and then 2, so deletion is tried at most twice. An IOException on
            // the first try is swallowed, and one on the second try is rethrown.
            for (var retryCount = 0; retryCount < 4; retryCount += 2) {

                try
                {

                    // If the file is already gone nothing is deleted, and the loop just runs its
                    // second pass with no effect.
                    if (fiSource.Exists)
                    {
                        fiSource.Delete();
                        break;
                    }

                }
                catch (IOException ex) {
                    
                    if (retryCount == 2) throw ex;

                }
            
            }

        }

        public void Dispose()
        {
            if (_SourceFileStream != null) _SourceFileStream.Dispose();
        }

    }
}
