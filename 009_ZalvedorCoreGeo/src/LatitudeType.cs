namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// Specifies what type of latitude is used. Geodetic is the default.
    /// </summary>
    public enum LatitudeType
    {
        /// <summary>
        /// Geodetic latitude.
        /// </summary>
        Geodetic,
        /// <summary>
        /// Geocentric latitude.
        /// </summary>
        Geocentric,
        /// <summary>
        /// Parametric latitude.
        /// </summary>
        Parametric
    }
}
