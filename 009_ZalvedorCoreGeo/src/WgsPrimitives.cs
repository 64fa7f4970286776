namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// Integer coordinate units (ICU) of <see cref="SPoint"/> and <see cref="CylRect"/>: 10^7 per
    /// degree, the coordinate multiplication factor of S-57 cells, so ±180° fits in an int.
    /// </summary>
    public static class WgsPrimitives
    {
        public const int UnitsPerDegree = 10000000;
        public const int MaxLat = 90 * UnitsPerDegree;
        public const int MaxLon = 180 * UnitsPerDegree;
        public const long HalfCircumference = MaxLon;
        public const long Circumference = 2 * HalfCircumference;

        public static int ToUnits(double degrees) => (int)System.Math.Round(degrees * UnitsPerDegree);
        public static double ToDegrees(long units) => (double)units / UnitsPerDegree;

        /// <summary>
        /// Brings a longitude into -180°..180°; 180° itself stays 180°.
        /// </summary>
        public static long NormalizeLon(long units)
        {
            units %= Circumference;
            if (units > HalfCircumference) units -= Circumference;
            else if (units < -HalfCircumference) units += Circumference;
            return units;
        }

        /// <summary>
        /// How far east <paramref name="to"/> lies from <paramref name="from"/>, 0 up to (not
        /// including) the circumference.
        /// </summary>
        public static long EastwardOffset(long from, long to)
        {
            long d = (to - from) % Circumference;
            return d < 0 ? d + Circumference : d;
        }
    }
}
