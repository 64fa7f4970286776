using System.Globalization;

namespace Zalvedor.Nautical.Ucsx.ExchangeSet
{
    /// <summary>
    /// Version of an exchange set, major.minor.
    /// </summary>
    public sealed class ExchangeSetVersion
    {
        public ExchangeSetVersion(int major, int minor)
        {
            this.Major = major;
            this.Minor = minor;
        }

        public int Major { get; }

        public int Minor { get; }

        public string ToDisplayString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", this.Major, this.Minor);
        }
    }
}
