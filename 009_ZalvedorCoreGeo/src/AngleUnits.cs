namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// Specifies the unit of an angle.
    /// </summary>
    public enum AngleUnits
    {
        /// <summary>
        /// Angle in degrees.
        /// </summary>
        Degs,
        /// <summary>
        /// Angle in minutes.
        /// </summary>
        Mins,
        /// <summary>
        /// Angle in seconds.
        /// </summary>
        Secs,
        /// <summary>
        /// Angle in radians.
        /// </summary>
        Rads,
        /// <summary>
        /// Angle in Mils.
        /// </summary>
        Mils,
        /// <summary>
        /// Names used by callers for the same units.
        /// </summary>
        Degrees = Degs,
        Degree = Degs,
        Decimal = Degs,
        Circle360 = Degs,
        RAD = Rads
    }
}
