namespace App
{
    /// <summary>
    /// Message texts of this library.
    /// </summary>
    internal static class Strings
    {
        /// <summary>Placeholder in a download message that the download's description fills.</summary>
        internal const string Token_Title = "{Title}";
    }

    /// <summary>
    /// Message texts of the download responses.
    /// </summary>
    internal static class LRWStringAssets
    {
        internal const string FilenameFormatException = "The file name header does not have the expected format.";
        internal const string ChangedETagException = "The content changed on the server while it was being read.";
    }

    /// <summary>
    /// Texts used by the pricing and import steps.
    /// </summary>
    internal static class ResourceNames
    {
        /// <summary>Currency text of an item that is not priced from the catalogue.</summary>
        internal const string Default = "Default";

        internal const string InvalidOutcome = "The import outcome is not a known value.";
    }
}
