using System;
using System.Text;

namespace App.Services
{
    internal static class UrlHelper
    {
        /// <summary>
        /// Percent-encodes the value for a URL, leaving the characters of keep as they are,
        /// e.g. Encode("a b/c", "/") gives "a%20b/c".
        /// </summary>
        internal static string Encode(string value, string keep)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            foreach (char c in value)
            {
                if (keep != null && keep.IndexOf(c) >= 0)
                {
                    builder.Append(c);
                }
                else
                {
                    builder.Append(Uri.EscapeDataString(c.ToString()));
                }
            }
            return builder.ToString();
        }
    }
}
