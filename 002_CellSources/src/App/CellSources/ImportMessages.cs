namespace App.CellSources
{
    /// <summary>
    /// Format strings of <see cref="ExchangeSetExceptionFactory"/>.
    /// </summary>
    internal static class ImportMessages
    {
        internal const string ExchangeSetImporter_VersionMismatch = "The exchange set version {1} does not match the expected version {0}.";

        internal const string ExchangeSetImporter_FileMissing = "The exchange set file {0} is missing.";

        internal const string ExchangeSetImporter_FileGenericException = "The exchange set file {0} could not be imported.";
    }
}
