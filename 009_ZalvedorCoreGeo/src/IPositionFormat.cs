using System;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// Represents a <see cref="IPositionFormat" />.
    /// </summary>
    public interface IPositionFormat
    {
        /// <summary>
        /// Formats the position with the specified <see cref="IFormatProvider" />.
        /// </summary>
        /// <param name="latDegs">
        /// The latitude degrees value.
        /// </param>
        /// <param name="lonDegs">
        /// The longitude degrees value.
        /// </param>
        /// <param name="formatProvider">
        /// The format provider.
        /// </param>
        string Format(
            double latDegs,
            double lonDegs,
            IFormatProvider formatProvider);
    }
}
