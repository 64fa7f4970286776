using System;
using System.Globalization;

namespace App
{
    /// <summary>
    /// Texts of the S-102 metadata update check. They are not in the tree: both are read from the
    /// hidden string table at slots of their own (the real slots are unknown), and the request is
    /// that format filled with the check's arguments in order.
    /// </summary>
    internal static class Messages
    {
        internal static string UkhoFetchS102MetadataRequest(string version, string productType, Version productVersion, string productId, string issueDate)
        {
            return string.Format(CultureInfo.InvariantCulture, StringTable.Get(12856), version, productType, productVersion, productId, issueDate);
        }

        internal static string UkhoFetchS102MetadataResponse => StringTable.Get(12872);
    }
}
