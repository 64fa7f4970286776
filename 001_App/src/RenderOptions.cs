using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
using Zalvedor.Draw;

namespace App
{
    /// <summary>
    /// The chart host's view of the map for one frame: 013's <see cref="Projection"/> (centre, pixel
    /// size, dpi, ground distance per pixel) with the conversions the chart view's drawing code asks
    /// for under its own names.
    /// </summary>
    public sealed class RenderOptions : Projection, IGeoProjection, IPixelConverter, IGeoConverter
    {
        private const double MetresPerInch = 0.0254;

        public RenderOptions(Zalvedor.Draw.Transform transform)
            : base(transform)
        {
        }

        /// <summary>The drawing model's projection (this object).</summary>
        public Projection Projection
        {
            get { return this; }
        }

        /// <summary>The area shown.</summary>
        public CylRect ViewRect
        {
            get { return Bounds; }
        }

        /// <summary>The scale denominator (1 : Scale) of the view at its dpi.</summary>
        public double Scale
        {
            get { return Dpi <= 0 ? 0 : PixelDistance.Meters * Dpi / MetresPerInch; }
        }

        /// <summary>The width of the view in degrees of longitude.</summary>
        public double ViewportWidth
        {
            get
            {
                CylRect rect = ViewRect;
                return rect.IsEmpty ? 0 : WgsPrimitives.ToDegrees((int)Math.Min(rect.HorizontalLength, int.MaxValue));
            }
        }

        /// <summary>
        /// Changes whenever the ground distance per pixel changes, so shapes flattened for another
        /// zoom are flattened again.
        /// </summary>
        public int DetailLevel
        {
            get { return PixelDistance.Meters <= 0 ? 0 : (int)Math.Round(Math.Log(PixelDistance.Meters, 2) * 4); }
        }

        public PixelPointF Convert(GeoPoint point)
        {
            return GeoToPixel(point);
        }

        public bool TryGetPixelPoint(ref PixelPointF pixel, ref GeoPoint point)
        {
            return TryGeoToPixel(ref pixel, ref point);
        }

        /// <summary>The part's ring in pixels; fails when a position has no pixel.</summary>
        public bool TryGetPixelPart(out PixelPartData data, PixelShapePart part)
        {
            var ring = new List<PixelPoint>();
            foreach (GeoPoint geoPoint in part.Points)
            {
                GeoPoint point = geoPoint;
                PixelPointF pixel = default(PixelPointF);
                if (!TryGeoToPixel(ref pixel, ref point))
                {
                    data = null;
                    return false;
                }
                ring.Add(new PixelPoint(pixel));
            }
            data = new PixelPartData(new List<IList<PixelPoint>> { ring });
            return true;
        }

        public PixelPartData GetPixelPart(PixelShapePart part)
        {
            PixelPartData data;
            return TryGetPixelPart(out data, part) ? data : new PixelPartData(new List<IList<PixelPoint>>());
        }

        /// <summary>The segment as a pixel polyline from its start over its midpoint to its end.</summary>
        public bool TryGetPrecisePart(out PrecisePartData data, ISegment segment)
        {
            var polyline = new List<PixelPointF>();
            foreach (GeoPoint geoPoint in new[] { segment.Start, segment.GetMidpoint(), segment.End })
            {
                GeoPoint point = geoPoint;
                PixelPointF pixel = default(PixelPointF);
                if (!TryGeoToPixel(ref pixel, ref point))
                {
                    data = null;
                    return false;
                }
                polyline.Add(pixel);
            }
            data = new PrecisePartData(new List<IList<PixelPointF>> { polyline });
            return true;
        }

        public bool TryProjectSegment(out PrecisePartData data, ISegment segment)
        {
            return TryGetPrecisePart(out data, segment);
        }

        // The geo converter of the tile grid is the standard one; the pixel conversion is this view's.
        ProjectedPoint IGeoConverter.Project(GeoPoint point) => IGeoConverter.Standard.Project(point);
        ProjectedPoint IGeoConverter.Project(SPoint point) => IGeoConverter.Standard.Project(point);
        ProjectedPoint IGeoConverter.Project(EdgeRecord point) => IGeoConverter.Standard.Project(point);
        ProjectedRect IGeoConverter.Project(CylRect rect) => IGeoConverter.Standard.Project(rect);
        double IGeoConverter.WrapValue(double x) => IGeoConverter.Standard.WrapValue(x);
        double IGeoConverter.NormalizeLongitude(double lonDegs) => IGeoConverter.Standard.NormalizeLongitude(lonDegs);
        double IGeoConverter.ComputeMercatorY(double latDegs) => IGeoConverter.Standard.ComputeMercatorY(latDegs);
        double IGeoConverter.ComputeLatitudeScale(double latDegs) => IGeoConverter.Standard.ComputeLatitudeScale(latDegs);
        double IGeoConverter.MeasurePoint(SPoint point) => IGeoConverter.Standard.MeasurePoint(point);
        double IGeoConverter.MeasurePoint(EdgeRecord point) => IGeoConverter.Standard.MeasurePoint(point);

        void IGeoConverter.PixelToGeo(ref SPoint point, ref PixelPointF pixel)
        {
            Convert(ref point, ref pixel);
        }

        void IGeoConverter.ResolveSegment(out double width, out double height, Enum stage, Angle firstLat, Angle secondLat, int level) =>
            IGeoConverter.Standard.ResolveSegment(out width, out height, stage, firstLat, secondLat, level);

        void IGeoConverter.ComputeCylinderBounds(out double width, out double height, Enum stage, Angle firstLat, Angle secondLat, int level) =>
            IGeoConverter.Standard.ComputeCylinderBounds(out width, out height, stage, firstLat, secondLat, level);
    }

    internal static class PixelShapePartExtensions
    {
        /// <summary>
        /// The part's points with every point that falls on the same pixel of the projection as
        /// the point kept before it left out.
        /// </summary>
        public static List<SPoint> Flatten(this PixelShapePart part, Projection projection)
        {
            var result = new List<SPoint>();
            PixelPoint last = default(PixelPoint);
            foreach (GeoPoint point in part.Points)
            {
                var pixel = new PixelPoint(projection.GeoToPixel(point));
                if (result.Count == 0 || !pixel.Equals(last))
                {
                    result.Add(new SPoint(point));
                    last = pixel;
                }
            }
            return result;
        }
    }

    /// <summary>Position to pixel conversions of the chart view's track and overlay drawing.</summary>
    public interface IGeoProjection
    {
        bool TryGeoToPixel(ref PixelPointF pixel, ref GeoPoint point);

        PixelPartData GetPixelPart(PixelShapePart part);

        bool TryProjectSegment(out PrecisePartData data, ISegment segment);
    }

    /// <summary>Position to pixel conversions of the selection shape's drawing.</summary>
    public interface IPixelConverter
    {
        bool TryGetPixelPoint(ref PixelPointF pixel, ref GeoPoint point);

        bool TryGetPixelPart(out PixelPartData data, PixelShapePart part);

        bool TryGetPrecisePart(out PrecisePartData data, ISegment segment);
    }

    /// <summary>The rings of a shape part in whole pixels.</summary>
    public sealed class PixelPartData
    {
        public PixelPartData(IList<IList<PixelPoint>> rings)
        {
            Rings = rings;
        }

        public IList<IList<PixelPoint>> Rings { get; private set; }

        public IEnumerable<IList<PixelPoint>> Paths
        {
            get { return Rings; }
        }
    }

    /// <summary>The polylines of a segment in pixels.</summary>
    public sealed class PrecisePartData
    {
        public PrecisePartData(IList<IList<PixelPointF>> polylines)
        {
            Polylines = polylines;
        }

        public IList<IList<PixelPointF>> Polylines { get; private set; }

        public IEnumerable<IList<PixelPointF>> Paths
        {
            get { return Polylines; }
        }
    }
}
