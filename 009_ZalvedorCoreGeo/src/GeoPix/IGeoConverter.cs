using System;

namespace Zalvedor.Core.Geo.GeoPix
{
    /// <summary>
    /// Conversion between geodetic positions and projected map coordinates. Projected values are
    /// in degree-like units (longitude stays as it is; latitude goes through the projection),
    /// and <see cref="ProjectedPoint"/> holds them in integer coordinate units
    /// (see <see cref="WgsPrimitives"/>).
    /// </summary>
    public interface IGeoConverter
    {
        /// <summary>
        /// Mercator on the WGS84 ellipsoid, up to the latitude where it reaches 180°.
        /// </summary>
        static IGeoConverter Standard { get; } = new GeoConverter(GeoConverter.Kind.Mercator, GeoConverter.MercatorLimit);

        /// <summary>
        /// Equirectangular (latitude as it is), so the poles are included.
        /// </summary>
        static IGeoConverter Extended { get; } = new GeoConverter(GeoConverter.Kind.Equirectangular, 90);

        /// <summary>
        /// Mercator on the WGS84 ellipsoid limited to ±80°.
        /// </summary>
        static IGeoConverter Reduced { get; } = new GeoConverter(GeoConverter.Kind.Mercator, 80);

        ProjectedPoint Project(GeoPoint point);
        ProjectedPoint Project(SPoint point);
        ProjectedPoint Project(EdgeRecord point);
        ProjectedRect Project(CylRect rect);

        /// <summary>
        /// Brings a projected x (longitude) into -180..180.
        /// </summary>
        double WrapValue(double x);

        /// <summary>
        /// Brings a longitude in degrees into -180..180.
        /// </summary>
        double NormalizeLongitude(double lonDegs);

        /// <summary>
        /// Mercator y of a latitude in degrees, within this converter's latitude limit.
        /// </summary>
        double ComputeMercatorY(double latDegs);

        /// <summary>
        /// Projected y of a latitude in degrees in this converter's own projection.
        /// </summary>
        double ComputeLatitudeScale(double latDegs);

        /// <summary>
        /// Projected y of a point.
        /// </summary>
        double MeasurePoint(SPoint point);
        double MeasurePoint(EdgeRecord point);

        /// <summary>
        /// The position at <paramref name="pixel"/>, one pixel being one projected degree with y
        /// growing downwards.
        /// </summary>
        void PixelToGeo(ref SPoint point, ref PixelPointF pixel);

        /// <summary>
        /// Width and height, in projected units, of one cell of the tile grid at
        /// <paramref name="level"/> (2^level cells across) over the latitude band
        /// <paramref name="firstLat"/>..<paramref name="secondLat"/>.
        /// </summary>
        void ResolveSegment(out double width, out double height, Enum stage, Angle firstLat, Angle secondLat, int level);
        void ComputeCylinderBounds(out double width, out double height, Enum stage, Angle firstLat, Angle secondLat, int level);
    }

    /// <summary>
    /// The projections behind <see cref="IGeoConverter.Standard"/>, <see cref="IGeoConverter.Extended"/>
    /// and <see cref="IGeoConverter.Reduced"/>.
    /// </summary>
    public sealed class GeoConverter : IGeoConverter
    {
        public enum Kind
        {
            Mercator,
            Equirectangular
        }

        private static readonly double s_e = Math.Sqrt(GeoPoint.EllipsoidFirstEccentricitySquaredWGS84);

        /// <summary>
        /// The latitude at which WGS84 Mercator reaches y = 180°.
        /// </summary>
        public static readonly double MercatorLimit = new GeoConverter(Kind.Mercator, 90).InverseY(180);

        private readonly Kind _kind;
        private readonly double _maxLat;

        public GeoConverter(Kind kind, double maxLat)
        {
            _kind = kind;
            _maxLat = maxLat;
        }

        public double MaxLatitude => _maxLat;

        public ProjectedPoint Project(GeoPoint point) => new ProjectedPoint(
            WgsPrimitives.ToUnits(WrapValue(point.Lon.Value)),
            WgsPrimitives.ToUnits(ComputeLatitudeScale(point.LatGeodetic.Value)));

        public ProjectedPoint Project(SPoint point) => new ProjectedPoint(
            (int)WgsPrimitives.NormalizeLon(point.LonICU),
            WgsPrimitives.ToUnits(MeasurePoint(point)));

        public ProjectedPoint Project(EdgeRecord point) => Project(point.Point);

        public ProjectedRect Project(CylRect rect) => new ProjectedRect(
            rect.West,
            WgsPrimitives.ToUnits(ComputeLatitudeScale(WgsPrimitives.ToDegrees(rect.North))),
            rect.East,
            WgsPrimitives.ToUnits(ComputeLatitudeScale(WgsPrimitives.ToDegrees(rect.South))));

        public double WrapValue(double x) => NormalizeLongitude(x);

        public double NormalizeLongitude(double lonDegs)
        {
            double lon = Math.IEEERemainder(lonDegs, 360);
            return lon == -180 && lonDegs > 0 ? 180 : lon;
        }

        public double ComputeLatitudeScale(double latDegs) =>
            _kind == Kind.Equirectangular ? Math.Max(-_maxLat, Math.Min(_maxLat, latDegs)) : ComputeMercatorY(latDegs);

        public double ComputeMercatorY(double latDegs)
        {
            double lat = Math.Max(-_maxLat, Math.Min(_maxLat, latDegs));
            double phi = ConvertAngle.ToRad(lat);
            double esin = s_e * Math.Sin(phi);
            return ConvertAngle.ToDeg(Math.Log(Math.Tan(Math.PI / 4 + phi / 2) * Math.Pow((1 - esin) / (1 + esin), s_e / 2)));
        }

        /// <summary>
        /// Latitude of a projected y; the ellipsoidal Mercator is inverted by fixed-point
        /// iteration on the conformal latitude.
        /// </summary>
        public double InverseY(double y)
        {
            double lat;
            if (_kind == Kind.Equirectangular)
            {
                lat = y;
            }
            else
            {
                double t = Math.Exp(-ConvertAngle.ToRad(y));
                double phi = Math.PI / 2 - 2 * Math.Atan(t);
                for (int i = 0; i < 15; i++)
                {
                    double esin = s_e * Math.Sin(phi);
                    double next = Math.PI / 2 - 2 * Math.Atan(t * Math.Pow((1 - esin) / (1 + esin), s_e / 2));
                    if (Math.Abs(next - phi) < 1e-12)
                    {
                        phi = next;
                        break;
                    }
                    phi = next;
                }
                lat = ConvertAngle.ToDeg(phi);
            }
            return Math.Max(-_maxLat, Math.Min(_maxLat, lat));
        }

        public double MeasurePoint(SPoint point) => ComputeLatitudeScale(WgsPrimitives.ToDegrees(point.GeodeticLatICU));

        public double MeasurePoint(EdgeRecord point) => MeasurePoint(point.ToSPoint());

        public void PixelToGeo(ref SPoint point, ref PixelPointF pixel)
        {
            point = SPoint.FromDegs(InverseY(-pixel._y), NormalizeLongitude(pixel._x));
        }

        public void ResolveSegment(out double width, out double height, Enum stage, Angle firstLat, Angle secondLat, int level)
        {
            double cells = Math.Pow(2, level);
            width = 360 / cells;
            height = Math.Abs(ComputeLatitudeScale(secondLat.Value) - ComputeLatitudeScale(firstLat.Value)) / cells;
        }

        public void ComputeCylinderBounds(out double width, out double height, Enum stage, Angle firstLat, Angle secondLat, int level) =>
            ResolveSegment(out width, out height, stage, firstLat, secondLat, level);
    }
}
