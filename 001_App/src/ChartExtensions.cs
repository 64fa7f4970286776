using Zalvedor.Draw;
using Zalvedor.Draw.Cvc;

namespace App
{
    /// <summary>The chart style under the name the chart view sets.</summary>
    internal static class ChartStyleExtensions
    {
        extension(MapStyle style)
        {
            /// <summary>The sea colour behind the chart: the style's depth shading colour.</summary>
            public MarkerCategory Background
            {
                get { return style.DepthShadingColour; }
                set { style.DepthShadingColour = value; }
            }
        }
    }
}

namespace Zalvedor.Nautical.FrameworkExt
{
    /// <summary>Limits of the selection rectangle.</summary>
    internal static class Constanten
    {
        /// <summary>The smallest height of a view: one minute of latitude, in coordinate units.</summary>
        public const long MinViewHeight = Zalvedor.Core.Geo.WgsPrimitives.UnitsPerDegree / 60;
    }
}

namespace App
{
    internal static class GeoPointExtensions
    {
        /// <summary>Whether both latitude and longitude differ by at most the tolerance, in degrees.</summary>
        public static bool IsNearlyEqualTo(this Zalvedor.Core.Geo.GeoPoint point, Zalvedor.Core.Geo.GeoPoint other, double tolerance)
        {
            return System.Math.Abs(point.Latitude.Degrees - other.Latitude.Degrees) <= tolerance &&
                   System.Math.Abs(point.Longitude.Degrees - other.Longitude.Degrees) <= tolerance;
        }
    }
}
