using System;
using Zalvedor.Core.Geo.Formatting;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// Shared formatter instances for writing positions as text.
    /// </summary>
    public static class PositionFormat
    {
        /// <summary>
        /// Position format invariant by all countries. Of the from -31.281, 117.484
        /// </summary>
        public static IPositionFormat Invariant { get; } = InvariantPositionFormatter.Instance;

        /// <summary>
        /// Degrees of the format dd°dd°N, dd°dd°E
        /// </summary>
        public static DegreePositionFormatter Degrees { get; } = new DegreePositionFormatter();

        /// <summary>
        /// Degrees of the format dd.dd°, dd.dd°
        /// </summary>
        public static SignedDegreePositionFormatter SignedDegrees { get; } = new SignedDegreePositionFormatter();

        /// <summary>
        /// Degrees and Minutes of the format dd°mm.mmm°N, dd°mm.mmm°E
        /// </summary>
        public static MinutePositionFormatter Minutes { get; } = new MinutePositionFormatter();

        /// <summary>
        /// Degrees and Minutes of the format dd°mm.mmm°N, dd°mm.mmm°E
        /// </summary>
        public static MinutePositionFormatter MilliMinutes { get; } = new MinutePositionFormatter(decimalPlaces: 3);

        /// <summary>
        /// Degrees, Minutes and Seconds of the format dd°mm′ss.ss″N, dd°mm′ss.ss″E
        /// </summary>
        public static SecondPositionFormatter Seconds { get; } = new SecondPositionFormatter();

        /// <summary>
        /// Degrees, Minutes and Seconds of the format dd°mm′ss.sss″N, dd°mm′ss.sss″E
        /// </summary>
        public static SecondPositionFormatter CentiSeconds { get; } = new SecondPositionFormatter(decimalPlaces: 3);

        /// <summary>
        /// Default PositionFormat of the format dd°mm′ss.sss″N, dd°mm′ss.sss″E
        /// </summary>
        public static IPositionFormat Default { get; set; } = new SecondPositionFormatter(decimalPlaces: 3);

        public static string Format<TLatLon>(this IPositionFormat format, 
            TLatLon latlon, 
            System.IFormatProvider formatProvider = null) where TLatLon : IFormattablePosition
        {
            // A null provider falls back to the current thread culture, so the decimal separator
            // can vary between machines. Pass CultureInfo.InvariantCulture when the text must be
            // stable.
            return format.Format(latlon.Latitude, latlon.Longitude, formatProvider ?? System.Globalization.CultureInfo.CurrentCulture);
        }

        public static string ToString<TLatLon>(this TLatLon latlon, 
            string format, System.IFormatProvider formatProvider = null) where TLatLon : IFormattablePosition
        {
            return PositionFormatString.ToStringHelper(latlon, format, formatProvider);
        }

        public static string ToString<TLatLon>(this TLatLon latlon,
            IPositionFormat format, System.IFormatProvider formatProvider = null) where TLatLon : IFormattablePosition
        {
            return format.Format(latlon, formatProvider);
        }


    }
}
