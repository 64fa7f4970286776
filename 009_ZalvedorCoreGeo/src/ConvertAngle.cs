using System;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// Converts angle values between <see cref="AngleUnits"/> and degrees.
    /// </summary>
    public static class ConvertAngle
    {
        /// <summary>
        /// Mils per full circle (NATO).
        /// </summary>
        public const double MilsPerCircle = 6400;

        /// <summary>
        /// Degrees in one unit of <paramref name="u"/>.
        /// </summary>
        public static double DegreesPerUnit(AngleUnits u)
        {
            switch (u)
            {
                case AngleUnits.Degs: return 1;
                case AngleUnits.Mins: return 1.0 / 60;
                case AngleUnits.Secs: return 1.0 / 3600;
                case AngleUnits.Rads: return 180 / Math.PI;
                case AngleUnits.Mils: return 360 / MilsPerCircle;
                default: throw new ArgumentOutOfRangeException(nameof(u), u, null);
            }
        }

        /// <summary>
        /// Converts <paramref name="value"/> given in <paramref name="u"/> to degrees.
        /// </summary>
        public static double ToDeg(AngleUnits u, double value) => u == AngleUnits.Degs ? value : value * DegreesPerUnit(u);

        /// <summary>
        /// Converts radians to degrees.
        /// </summary>
        public static double ToDeg(double rad) => rad * (180 / Math.PI);

        /// <summary>
        /// Converts degrees to the unit <paramref name="u"/>.
        /// </summary>
        public static double FromDeg(AngleUnits u, double deg) => u == AngleUnits.Degs ? deg : deg / DegreesPerUnit(u);

        /// <summary>
        /// Converts degrees to radians.
        /// </summary>
        public static double ToRad(double deg) => deg * (Math.PI / 180);
    }
}
