using Zalvedor.Core.Geo;

namespace AutoUpdater
{
    internal sealed class SouthWestCorner
    {
        /// <summary>
        /// The south-west corner.
        /// </summary>
        internal static SPoint Get(ref CylRect bounds) => bounds.Min;
    }

    internal sealed class NorthWestCorner
    {
        /// <summary>
        /// The north-west corner.
        /// </summary>
        internal static SPoint Get(ref CylRect bounds) => new SPoint(bounds.North, bounds.West);
    }

    internal sealed class NorthEastCorner
    {
        /// <summary>
        /// The north-east corner.
        /// </summary>
        internal static SPoint Get(ref CylRect bounds) => bounds.Max;
    }

    internal sealed class SouthEastCorner
    {
        /// <summary>
        /// The south-east corner.
        /// </summary>
        internal static SPoint Get(ref CylRect bounds) => new SPoint(bounds.South, bounds.East);
    }

    internal sealed class BoundsCenter
    {
        internal static SPoint Get(ref CylRect bounds) => bounds.Center;
    }

    internal sealed class PointConverter
    {
        internal static GeoPoint Convert(ref SPoint point) => point.ToGeoPoint();
    }
}
