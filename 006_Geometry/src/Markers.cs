using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
namespace Geometry
{
    internal sealed class ProxyMarker
    {
        internal static bool Invoke(double value) => double.IsNaN(value);
    }
    internal sealed class MatrixMarker
    {
        internal static bool Invoke(double value) => double.IsPositive(value);
    }
    internal sealed class WeightMarker
    {
        internal static bool Invoke(float value) => float.IsPositive(value);
    }
    internal sealed class LineMarker
    {
        internal static ProjectedPointD Invoke(ProjectedPointD first, ProjectedPointD second) =>
            new ProjectedPointD(System.Math.Max(first.x, second.x), System.Math.Max(first.y, second.y));
    }
    internal sealed class HeightMarker
    {
        internal static ProjectedPointD Invoke(ProjectedPointD first, ProjectedPointD second) =>
            new ProjectedPointD(System.Math.Min(first.x, second.x), System.Math.Min(first.y, second.y));
    }
    internal sealed class BufferMarker
    {
        internal static PixelPointF Invoke(PixelPointF first, PixelPointF second) =>
            new PixelPointF(System.Math.Max(first._x, second._x), System.Math.Max(first._y, second._y));
    }
    internal sealed class ReaderMarker
    {
        internal static PixelPointF Invoke(PixelPointF first, PixelPointF second) =>
            new PixelPointF(System.Math.Min(first._x, second._x), System.Math.Min(first._y, second._y));
    }
    internal sealed class HandlerMarker
    {
        internal static bool ShouldSkip(ref CylRect rect) => rect.IsEmpty;
    }
    internal sealed class SorterMarker
    {
        internal static SPoint Create(double longitude, double latitude) =>
            new SPoint(lat: (int)System.Math.Round(latitude), lon: (int)System.Math.Round(longitude));
    }
    internal sealed class SlotMarker
    {
        internal static double Latitude(in SPoint point) => point.Latitude;
    }
    internal sealed class ProviderMarker
    {
        internal static double Longitude(in SPoint point) => point.Longitude;
    }
}
