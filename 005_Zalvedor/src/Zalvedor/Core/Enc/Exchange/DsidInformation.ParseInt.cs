using System;
using System.Globalization;

namespace Zalvedor.Core.Enc.Exchange
{
    public partial struct DsidInformation
    {
        /// <summary>
        /// Digits only; anything else throws FormatException.
        /// </summary>
        private static int ParseInt(ReadOnlySpan<char> val)
            => int.Parse(val.Trim(), NumberStyles.None, CultureInfo.InvariantCulture);
    }
}
