namespace App {
  public sealed class PackageLoader: IPermitResolver {
    public PackageLoader() { }
    /// <summary>
    /// Checks the installer's package before opening it, throws if the check fails, then extracts
    /// the archive into the target folder.
    /// </summary>
    public InstalledPackage ResolvePermit(IPackageInstaller installer, string targetDirectory) {
      if (InstanceHolder043.Invoke(JsonSerializerCache.Apply(Holder1332.Apply(installer)), StringTable.Get(1))) { throw ExceptionFactory.Invoke(StringTable.Get(2964)); }
      System.IO.Compression.ZipArchive archive = QueryPlanner.Invoke(StreamFactory.Open(InstanceHolder140.Apply(installer), Constants.Get(1196) != 0), (System.IO.Compression.ZipArchiveMode)Constants.Get(1200));
      // The archive is released in the finally block, so it is closed even when extraction throws.
      try { LabelStyle.Invoke(archive, targetDirectory); }
      finally { if (archive != null) { StaticHolder57.Apply(archive); }}
      return new InstalledPackage(PaymentHolder.Apply(Holder1332.Apply(installer)), targetDirectory);
    }
  }
}
