using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
namespace Geometry
{
    internal sealed class NaNCheck
    {
        internal static bool IsNaN(double value) => double.IsNaN(value);
    }
    internal sealed class PositiveCheck
    {
        internal static bool IsPositive(double value) => double.IsPositive(value);
    }
    internal sealed class FloatPositiveCheck
    {
        internal static bool IsPositive(float value) => float.IsPositive(value);
    }
    internal sealed class ProjectedMax
    {
        internal static ProjectedPointD Of(ProjectedPointD first, ProjectedPointD second) =>
            new ProjectedPointD(System.Math.Max(first.x, second.x), System.Math.Max(first.y, second.y));
    }
    internal sealed class ProjectedMin
    {
        internal static ProjectedPointD Of(ProjectedPointD first, ProjectedPointD second) =>
            new ProjectedPointD(System.Math.Min(first.x, second.x), System.Math.Min(first.y, second.y));
    }
    internal sealed class PixelMax
    {
        internal static PixelPointF Of(PixelPointF first, PixelPointF second) =>
            new PixelPointF(System.Math.Max(first._x, second._x), System.Math.Max(first._y, second._y));
    }
    internal sealed class PixelMin
    {
        internal static PixelPointF Of(PixelPointF first, PixelPointF second) =>
            new PixelPointF(System.Math.Min(first._x, second._x), System.Math.Min(first._y, second._y));
    }
    internal sealed class EmptyRectFilter
    {
        internal static bool ShouldSkip(ref CylRect rect) => rect.IsEmpty;
    }
    internal sealed class SPointFactory
    {
        internal static SPoint Create(double longitude, double latitude) =>
            new SPoint(lat: (int)System.Math.Round(latitude), lon: (int)System.Math.Round(longitude));
    }
    internal sealed class SPointLatitude
    {
        internal static double Get(in SPoint point) => point.Latitude;
    }
    internal sealed class SPointLongitude
    {
        internal static double Get(in SPoint point) => point.Longitude;
    }
}
