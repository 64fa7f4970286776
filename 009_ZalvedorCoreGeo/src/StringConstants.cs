using Zalvedor.Core.Geo.Formatting;

namespace Zalvedor.Core.Geo
{
    public static class StringConstants
    {
        /// <summary>
        /// Degrees, minutes and seconds written with the prime symbols ′ and ″.
        /// </summary>
        public static IPositionFormat UsePrimedSymbols { get; } = new SecondPositionFormatter(decimalPlaces: 3);
    }
}
