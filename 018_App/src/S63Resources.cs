namespace App
{
    /// <summary>
    /// Message texts for reading exchange (.ucsx) files.
    /// </summary>
    internal static class S63Resources
    {
        internal const string RSCorruptUCSX = "The exchange file '{0}' is corrupt.";
        internal const string RSCNSDirectory = "The cell directory '{0}' does not exist.";
        internal const string RSUnableToFindOrOpenUCSX = "Unable to find or open an exchange file in '{0}'.";
    }
}
