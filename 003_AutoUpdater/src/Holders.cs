using Zalvedor.Core.Geo;

namespace AutoUpdater
{
    internal sealed class FirstBoundsPoint
    {
        /// <summary>
        /// The south-west corner.
        /// </summary>
        internal static SPoint Get(ref CylRect bounds) => bounds.Min;
    }

    internal sealed class SecondBoundsPoint
    {
        /// <summary>
        /// The north-west corner.
        /// </summary>
        internal static SPoint Get(ref CylRect bounds) => new SPoint(bounds.North, bounds.West);
    }

    internal sealed class ThirdBoundsPoint
    {
        /// <summary>
        /// The north-east corner.
        /// </summary>
        internal static SPoint Get(ref CylRect bounds) => bounds.Max;
    }

    internal sealed class FourthBoundsPoint
    {
        /// <summary>
        /// The south-east corner.
        /// </summary>
        internal static SPoint Get(ref CylRect bounds) => new SPoint(bounds.South, bounds.East);
    }

    internal sealed class FifthBoundsPoint
    {
        internal static SPoint Get(ref CylRect bounds) => bounds.Center;
    }

    internal sealed class PointConverter
    {
        internal static GeoPoint Convert(ref SPoint point) => point.ToGeoPoint();
    }
}
