using System;
using System.Globalization;

namespace App.Embedded
{
    /// <summary>
    /// Proxy: the culture <see cref="Zalvedor.Core.Geo.GeoPoint"/>.ToString hands its formatter,
    /// the current culture (the one <see cref="Zalvedor.Core.Geo.GeoPoint"/>.Parse reads with).
    /// </summary>
    internal sealed class FormatProviderHolder
    {
        internal static IFormatProvider FormatProvider => CultureInfo.CurrentCulture;
    }
}
