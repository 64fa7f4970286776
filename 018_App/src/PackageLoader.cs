/*
 * Turns an installer into an InstalledPackage by extracting its package data as a zip archive into
 * the target directory, after rejecting one entry format.
 */
namespace App {
  public sealed class PackageLoader: IPermitResolver {
    public PackageLoader() { }
    public InstalledPackage ResolvePermit(IPackageInstaller installer, string targetDirectory) {
      if (TextComparison.AreEqual(PackageEntryFormat.Read(InstallerDownload.Get(installer)), StringTable.Get(1))) { throw ExceptionFactory.InvalidOperation(StringTable.Get(2964)); }
      System.IO.Compression.ZipArchive archive = ZipArchiveFactory.Create(StreamRewinder.Open(InstallerPackageData.Get(installer), Constants.Get(1196) != 0), (System.IO.Compression.ZipArchiveMode)Constants.Get(1200));
      try { ZipExtraction.ExtractToDirectory(archive, targetDirectory); }
      finally { if (archive != null) { ZipArchiveDisposal.Dispose(archive); }}
      return new InstalledPackage(PackageEntryVersion.Read(InstallerDownload.Get(installer)), targetDirectory);
    }
  }
}
