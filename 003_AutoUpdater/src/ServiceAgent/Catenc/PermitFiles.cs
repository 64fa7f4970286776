namespace ServiceAgent.Catenc
{
    /// <summary>
    /// A permit file redeemed for a key (<see cref="AutoUpdater.IAvcsService.KeyToPermit"/>).
    /// </summary>
    public sealed class CatencKeyPermitFile
    {
    }

    /// <summary>
    /// The permit data store of <see cref="AutoUpdater.IAvcsService"/>.
    /// </summary>
    public sealed class CatencKeyPermitFileStore
    {
    }
}
