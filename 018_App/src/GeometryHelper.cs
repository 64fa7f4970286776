using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace App
{
    /// <summary>
    /// Route-leg geometry on latitude/longitude points.
    /// </summary>
    internal static class GeometryHelper
    {
        /// <summary>Number of spans an arc leg is drawn with.</summary>
        private const int ArcSpans = 16;

        /// <summary>
        /// The points of a circular arc of the given radius from start to end, turning to the
        /// right (clockwise); a radius shorter than half the chord is taken as half the chord.
        /// </summary>
        internal static List<SPoint> GenerateBasedOnMathematicalPosition(SPoint start, SPoint end, Distance radius)
        {
            GeoPoint from = start.ToGeoPoint(), to = end.ToGeoPoint();
            // Plane coordinates in nautical miles, east and north of the start point.
            double scale = Math.Cos(ConvertAngle.ToRad((from.LatGeodetic.Degrees + to.LatGeodetic.Degrees) / 2)) * 60;
            double ex = NormalizeDegrees(to.Lon.Degrees - from.Lon.Degrees) * scale;
            double ey = (to.LatGeodetic.Degrees - from.LatGeodetic.Degrees) * 60;
            double chord = Math.Sqrt(ex * ex + ey * ey);
            double r = Math.Max(radius.Meters / Distance.MetresPerNauticalMile, chord / 2);
            var points = new List<SPoint>(ArcSpans + 1) { start };
            if (chord > 0)
            {
                // The centre lies on the right of the chord, at the distance that puts both ends
                // on the circle.
                double h = Math.Sqrt(Math.Max(0, r * r - chord * chord / 4));
                double cx = ex / 2 + ey / chord * h, cy = ey / 2 - ex / chord * h;
                double a0 = Math.Atan2(-cy, -cx), a1 = Math.Atan2(ey - cy, ex - cx);
                double sweep = a1 - a0;
                while (sweep > 0) sweep -= 2 * Math.PI;
                for (int i = 1; i < ArcSpans; i++)
                {
                    double a = a0 + sweep * i / ArcSpans;
                    double x = cx + r * Math.Cos(a), y = cy + r * Math.Sin(a);
                    points.Add(SPoint.FromDegs(from.LatGeodetic.Degrees + y / 60, NormalizeDegrees(from.Lon.Degrees + x / scale)));
                }
            }
            points.Add(end);
            return points;
        }

        /// <summary>
        /// Where the span from a to b crosses the antimeridian, taking the shorter way round; null
        /// when it does not cross it.
        /// </summary>
        internal static SPoint? GetAntimeridianCrossing(SPoint a, SPoint b)
        {
            GeoPoint p = a.ToGeoPoint(), q = b.ToGeoPoint();
            double lon1 = p.Lon.Degrees, lon2 = q.Lon.Degrees;
            if (Math.Sign(lon1) == Math.Sign(lon2) || Math.Abs(lon2 - lon1) <= 180)
            {
                return null;
            }
            double toEdge = lon1 > 0 ? 180 - lon1 : 180 + lon1;
            double span = 360 - Math.Abs(lon2 - lon1);
            double lat = p.LatGeodetic.Degrees + (q.LatGeodetic.Degrees - p.LatGeodetic.Degrees) * (span == 0 ? 0 : toEdge / span);
            return SPoint.FromDegs(lat, lon1 > 0 ? 180 : -180);
        }

        /// <summary>
        /// Whether the span from a to b crosses the closed outline or lies inside it. A span split
        /// at the antimeridian has its ±180 end on the side of the start; that end is taken on the
        /// side of the other end, so the span is tested the short way round.
        /// </summary>
        internal static bool Intersection(ref SPoint a, ref SPoint b, IReadOnlyList<SPoint> outline)
        {
            SPoint p = a, q = b;
            if (Math.Abs((long)q.Longitude - p.Longitude) > WgsPrimitives.HalfCircumference)
            {
                if (Math.Abs(p.Longitude) == WgsPrimitives.MaxLon) p = new SPoint(p.Latitude, -p.Longitude);
                else if (Math.Abs(q.Longitude) == WgsPrimitives.MaxLon) q = new SPoint(q.Latitude, -q.Longitude);
            }
            return PolygonMath.SegmentTouches(p, q, outline);
        }

        /// <summary>
        /// The two ends of the span, each moved the distance to its left and to its right, square
        /// to the span's bearing.
        /// </summary>
        internal static IEnumerable<SPoint> GetOffsetPoints(SPoint a, SPoint b, Distance offset)
        {
            IDestinationResult course = new DestinationQuery(a.ToGeoPoint(), b.ToGeoPoint());
            var right = new Bearing(90, AngleUnits.Degs);
            foreach (GeoPoint end in new[] { course.Origin, course.Destination })
            {
                yield return new SPoint(((IDestinationResult)new DestinationQuery(end, course.InitialBearing - right, offset)).Destination);
                yield return new SPoint(((IDestinationResult)new DestinationQuery(end, course.InitialBearing + right, offset)).Destination);
            }
        }

        private static double NormalizeDegrees(double degrees)
        {
            return (degrees + 540.0) % 360.0 - 180.0;
        }
    }

    /// <summary>
    /// Shape tests over one kind of point.
    /// </summary>
    internal abstract class Geometry<T>
    {
        /// <summary>Whether the point lies inside the closed outline.</summary>
        public abstract bool Contains(ref T point, IReadOnlyList<T> outline);
    }

    /// <summary>
    /// Shape tests on latitude/longitude points.
    /// </summary>
    internal sealed class ShapeOps : Geometry<SPoint>
    {
        internal static readonly ShapeOps Default = new ShapeOps();

        public override bool Contains(ref SPoint point, IReadOnlyList<SPoint> outline) => PolygonMath.Contains(outline, point);
    }

    /// <summary>
    /// Units a plain number can be read in as a distance.
    /// </summary>
    internal enum DistanceUnits
    {
        /// <summary>Great-circle arc in radians, one nautical mile being one minute of arc.</summary>
        Radian,
    }

    internal static class DistanceExtensions
    {
        internal static Distance Miles(this double value) => new Distance(value, Distance.Units.Miles);

        internal static Distance ToDistance(this double value, DistanceUnits units)
        {
            switch (units)
            {
                case DistanceUnits.Radian:
                    return Distance.FromMetres(ConvertAngle.ToDeg(value) * 60 * Distance.MetresPerNauticalMile);
                default:
                    throw new ArgumentOutOfRangeException(nameof(units));
            }
        }

        /// <summary>
        /// Each point paired with the next one.
        /// </summary>
        internal static IEnumerable<Tuple<SPoint, SPoint>> SpansEnumeration(this List<SPoint> points)
        {
            for (int i = 0; i < points.Count - 1; i++)
            {
                yield return Tuple.Create(points[i], points[i + 1]);
            }
        }
    }
}
