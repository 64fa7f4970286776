namespace Support
{
    /// <summary>
    /// Names of the files of an exchange set.
    /// </summary>
    internal static class FileAndFolderNames
    {
        internal const string ENC_ROOT = "ENC_ROOT";
        internal const string CATALOG = "CATALOG.031";
        /// <summary>
        /// The catalogue relative to a folder path, appended to it.
        /// </summary>
        internal const string CATALOG_RELATIVE = "/" + CATALOG;
    }
}
