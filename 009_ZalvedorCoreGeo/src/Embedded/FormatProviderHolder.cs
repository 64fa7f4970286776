using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace App.Embedded
{
    /// <summary>
    /// Reader of hidden data: the culture that <see cref="Zalvedor.Core.Geo.GeoPoint"/>.ToString
    /// writes with is kept in a manifest resource that is not in the tree, so the first read
    /// fails.
    /// </summary>
    internal static class FormatProviderHolder
    {
        private static IFormatProvider s_formatProvider;

        internal static IFormatProvider FormatProvider => s_formatProvider ??= CultureInfo.GetCultureInfo(ReadResource());

        private static string ReadResource()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(FormatProviderHolder).FullName))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd().Trim();
            }
        }
    }
}
