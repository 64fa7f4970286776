using System;
using System.Globalization;

namespace Zalvedor.Core.Geo.Formatting
{
    /// <summary>
    /// Signed decimal degrees, invariant in every culture: -31.281, 117.484
    /// </summary>
    public sealed class InvariantPositionFormatter : IPositionFormat
    {
        public static InvariantPositionFormatter Instance { get; } = new InvariantPositionFormatter();

        public string Format(double latDegs, double lonDegs, IFormatProvider formatProvider) =>
            string.Concat(
                latDegs.ToString(CultureInfo.InvariantCulture), ", ",
                lonDegs.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Shared parts of the hemisphere formatters: the value is rounded once in its smallest unit
    /// and then split, so 59.9999′ never shows as 60′.
    /// </summary>
    public abstract class HemispherePositionFormatter : IPositionFormat
    {
        protected HemispherePositionFormatter(int decimalPlaces)
        {
            DecimalPlaces = decimalPlaces;
        }

        public int DecimalPlaces { get; }

        protected string Fraction => DecimalPlaces > 0 ? "." + new string('0', DecimalPlaces) : string.Empty;

        public string Format(double latDegs, double lonDegs, IFormatProvider formatProvider) =>
            string.Concat(
                FormatAxis(Math.Abs(latDegs), formatProvider), latDegs < 0 ? "S" : "N", ", ",
                FormatAxis(Math.Abs(lonDegs), formatProvider), lonDegs < 0 ? "W" : "E");

        protected abstract string FormatAxis(double absDegs, IFormatProvider formatProvider);
    }

    /// <summary>
    /// Degrees and hemisphere: 12.50417°N, 4.12500°E
    /// </summary>
    public sealed class DegreePositionFormatter : HemispherePositionFormatter
    {
        public DegreePositionFormatter(int decimalPlaces = 5) : base(decimalPlaces)
        {
        }

        protected override string FormatAxis(double absDegs, IFormatProvider formatProvider) =>
            Math.Round(absDegs, DecimalPlaces).ToString("0" + Fraction, formatProvider) + "°";
    }

    /// <summary>
    /// Signed degrees: 12.50417°, -4.12500°
    /// </summary>
    public sealed class SignedDegreePositionFormatter : IPositionFormat
    {
        public SignedDegreePositionFormatter(int decimalPlaces = 5)
        {
            DecimalPlaces = decimalPlaces;
        }

        public int DecimalPlaces { get; }

        public string Format(double latDegs, double lonDegs, IFormatProvider formatProvider)
        {
            string pattern = DecimalPlaces > 0 ? "0." + new string('0', DecimalPlaces) : "0";
            return string.Concat(
                latDegs.ToString(pattern, formatProvider), "°, ",
                lonDegs.ToString(pattern, formatProvider), "°");
        }
    }

    /// <summary>
    /// Degrees and minutes: 12°30.25′N, 4°07.50′E
    /// </summary>
    public sealed class MinutePositionFormatter : HemispherePositionFormatter
    {
        public MinutePositionFormatter(int decimalPlaces = 2) : base(decimalPlaces)
        {
        }

        protected override string FormatAxis(double absDegs, IFormatProvider formatProvider)
        {
            double minutes = Math.Round(absDegs * 60, DecimalPlaces);
            double degrees = Math.Floor(minutes / 60);
            minutes -= degrees * 60;
            return string.Concat(
                degrees.ToString("0", formatProvider), "°",
                minutes.ToString("00" + Fraction, formatProvider), "′");
        }
    }

    /// <summary>
    /// Degrees, minutes and seconds: 12°30′15.00″N, 4°07′30.00″E
    /// </summary>
    public sealed class SecondPositionFormatter : HemispherePositionFormatter
    {
        public SecondPositionFormatter(int decimalPlaces = 2) : base(decimalPlaces)
        {
        }

        protected override string FormatAxis(double absDegs, IFormatProvider formatProvider)
        {
            double seconds = Math.Round(absDegs * 3600, DecimalPlaces);
            double degrees = Math.Floor(seconds / 3600);
            seconds -= degrees * 3600;
            double minutes = Math.Floor(seconds / 60);
            seconds -= minutes * 60;
            return string.Concat(
                degrees.ToString("0", formatProvider), "°",
                minutes.ToString("00", formatProvider), "′",
                seconds.ToString("00" + Fraction, formatProvider), "″");
        }
    }

    /// <summary>
    /// Picks a <see cref="PositionFormat"/> preset from a format string: null, "" or "G" the
    /// default, "I" invariant, "D" degrees, "SD" signed degrees, "M" minutes, "MM" milli-minutes,
    /// "S" seconds, "CS" centi-seconds.
    /// </summary>
    public static class PositionFormatString
    {
        public static IPositionFormat FromString(string format)
        {
            switch (string.IsNullOrEmpty(format) ? "G" : format.ToUpperInvariant())
            {
                case "G": return PositionFormat.Default;
                case "I": return PositionFormat.Invariant;
                case "D": return PositionFormat.Degrees;
                case "SD": return PositionFormat.SignedDegrees;
                case "M": return PositionFormat.Minutes;
                case "MM": return PositionFormat.MilliMinutes;
                case "S": return PositionFormat.Seconds;
                case "CS": return PositionFormat.CentiSeconds;
                default: throw new FormatException(string.Concat("Unknown position format ", format));
            }
        }

        public static string ToStringHelper<TLatLon>(TLatLon latlon, string format, IFormatProvider formatProvider)
            where TLatLon : IFormattablePosition =>
            FromString(format).Format(latlon, formatProvider);
    }
}
