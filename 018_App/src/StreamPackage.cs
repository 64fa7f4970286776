/*
 * Wraps a stream supplied by the caller as an installable package. PackageName hashes that stream
 * to an MD5 hex string. Install and Dispose both just dispose the stream, so PackageName cannot
 * read it after either call.
 */
using System.IO;

namespace App
{
    public sealed class StreamPackage : System.IDisposable, IPackageInstaller
    {
        private Stream _packageData;

        private PackageEntry _Download;

        public PackageEntry Download
        {
            get { return _Download; }
            private set { _Download = value; }
        }

        public Stream PackageData
        {
            get { return _packageData; }
            private set { _packageData = value; }
        }

        public string PackageName {
            get {
                // A seekable stream is rewound first, so every call hashes the whole stream.
                using (System.Security.Cryptography.MD5 x = System.Security.Cryptography.MD5.Create()) {
                    // A stream that cannot seek is hashed from its current position, so a second
                    // call hashes only what is left.
                    if (this.PackageData.CanSeek) this.PackageData.Position = 0;
                    return System.BitConverter.ToString(x.ComputeHash(this.PackageData)).Replace("-", string.Empty);
                }
            }
        }

        public void Install()
        {
            Stream pds = _packageData;
            // When the constructor was given a null stream, Install does nothing.
            if (pds == null) return;
            pds.Dispose();
        }

        public void Dispose()
        {
            Stream pds = _packageData;
            if (pds == null) return;
            pds.Dispose();
        }

        public StreamPackage(PackageEntry Item, Stream GetData)
        {
            this.Download = Item;
            this.PackageData = GetData;
        }

    }
}
