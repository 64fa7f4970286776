using System;

namespace App
{
    /// <summary>
    /// Texts of the S-102 metadata update check: the request address built from the check's
    /// arguments, and the fixed response. They are not in the tree: both throw.
    /// </summary>
    internal static class Messages
    {
        internal static string UkhoFetchS102MetadataRequest(string version, string productType, Version productVersion, string productId, string issueDate)
        {
            throw new NotSupportedException("Messages.UkhoFetchS102MetadataRequest: not in the tree");
        }

        internal static string UkhoFetchS102MetadataResponse => throw new NotSupportedException("Messages.UkhoFetchS102MetadataResponse: not in the tree");
    }
}
