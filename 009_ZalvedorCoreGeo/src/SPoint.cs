using System;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// Compact geodetic position in integer coordinate units (see <see cref="WgsPrimitives"/>).
    /// X is the longitude and Y the latitude.
    /// </summary>
    public readonly struct SPoint : IEquatable<SPoint>
    {
        private readonly int _lat, _lon;

        /// <summary>
        /// Latitude and longitude in integer coordinate units.
        /// </summary>
        public SPoint(int lat, int lon)
        {
            _lat = lat;
            _lon = lon;
        }

        public SPoint(double lat, double lon, AngleUnits u)
            : this(WgsPrimitives.ToUnits(ConvertAngle.ToDeg(u, lat)), (int)WgsPrimitives.NormalizeLon(WgsPrimitives.ToUnits(ConvertAngle.ToDeg(u, lon))))
        {
        }

        public SPoint(GeoPoint p) : this(p.LatGeodetic.Value, p.Lon.Value, AngleUnits.Degs)
        {
        }

        public static SPoint FromDegs(double lat, double lon) => new SPoint(lat, lon, AngleUnits.Degs);

        public int GeodeticLatICU => _lat;
        public int LonICU => _lon;
        public int Latitude => _lat;
        public int Longitude => _lon;
        /// <summary>Longitude in degrees.</summary>
        public double Lng => WgsPrimitives.ToDegrees(_lon);
        public int X => _lon;
        public int Y => _lat;

        public GeoPoint GeoPoint => ToGeoPoint();
        public GeoPoint G => ToGeoPoint();

        public GeoPoint ToGeoPoint() => GeoPoint.FromGeodetic(WgsPrimitives.ToDegrees(_lat), WgsPrimitives.ToDegrees(_lon));

        public bool Equals(SPoint other) => _lat == other._lat && _lon == other._lon;
        public override bool Equals(object obj) => obj is SPoint p && Equals(p);
        public override int GetHashCode() => HashCode.Combine(_lat, _lon);
        public static bool operator ==(SPoint a, SPoint b) => a.Equals(b);
        public static bool operator !=(SPoint a, SPoint b) => a.Equals(b) == false;

        public override string ToString() => string.Concat(_lat.ToString(), ",", _lon.ToString());
    }
}
