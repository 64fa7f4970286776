using System;

namespace Zalvedor.Core.Geo
{
	/// <summary>
	/// The WGS84 ellipsoid part of <see cref="GeoPoint"/>: the ellipsoid statics, the latitude
	/// conversions, the public constructors and the names callers use for its members.
	/// </summary>
	public readonly partial struct GeoPoint
	{
		/// <summary>
		/// The length of one degree along the equator, a·π/180 (111 319.49 m).
		/// </summary>
		public const double ArcLengthOfOneDegreeLatitudeAtEquator = 6378137 * Math.PI / 180;

		/// <summary>
		/// WGS84 axes and the coefficients of the meridian arc series
		/// M(φ) = b·(A0·φ − A2·sin2φ + A4·sin4φ − A6·sin6φ), φ in radians. They are the usual
		/// a(1 − e²) series coefficients scaled by b/a, because the series is multiplied by the
		/// semi-minor axis b.
		/// </summary>
		static GeoPoint()
		{
			s_EllipsoidMajor = s_WGS84_Major;
			s_EllipsoidMinor = s_WGS84_Minor;
			s_EllipsoidOblate = EllipsoidOblatenessWGS84;
			s_dEllipsoidExcSqr = EllipsoidFirstEccentricitySquaredWGS84;

			double e2 = s_dEllipsoidExcSqr, e4 = e2 * e2, e6 = e4 * e2, e8 = e6 * e2;
			double scale = s_EllipsoidMinor / s_EllipsoidMajor;
			s_dMAR_A0 = scale * (1 + 3.0 / 4 * e2 + 45.0 / 64 * e4 + 175.0 / 256 * e6 + 11025.0 / 16384 * e8);
			s_dMAR_A2 = scale * (3.0 / 4 * e2 + 15.0 / 16 * e4 + 525.0 / 512 * e6 + 2205.0 / 2048 * e8) / 2;
			s_dMAR_A4 = scale * (15.0 / 64 * e4 + 105.0 / 256 * e6 + 2205.0 / 4096 * e8) / 4;
			s_dMAR_A6 = scale * (35.0 / 512 * e6 + 315.0 / 2048 * e8) / 6;
		}

		public GeoPoint(double lat, double lon, AngleUnits u)
			: this(ConvertAngle.ToDeg(u, lat), ConvertAngle.ToDeg(u, lon))
		{
		}

		public GeoPoint(Angle lat, Angle lon)
			: this(lat.Value, lon.Value)
		{
		}

		public static GeoPoint FromLatLon(double lat, double lon, AngleUnits u) => new GeoPoint(lat, lon, u);

		#region Names used by callers

		public Angle Latitude => LatGeodetic;
		public Angle Longitude => Lon;
		public Angle Lat => LatGeodetic;
		public Angle Lng => Lon;
		public Angle GeocentricLatitude => LatGeocentric;

		/// <summary>
		/// The distance north of the equator along the meridian.
		/// </summary>
		public Distance Altitude => MeridionalArcLength();

		public Distance ArcLength(AngleUnits u) => MeridionalArcLengthPerMeridionalPart(u);

		/// <summary>
		/// A valid point whose longitude lies in -180°..180°.
		/// </summary>
		public bool Normalized => IsValid && _lonDeg >= -180 && _lonDeg <= 180;

		public bool IsDistinct(GeoPoint other, Distance tolerance) => Distinct(other, tolerance);
		public bool IsNear(GeoPoint other, Distance tolerance) => Distinct(other, tolerance) == false;
		public static bool IsInRange(ref GeoPoint point, GeoPoint other, Distance tolerance) => point.Distinct(other, tolerance) == false;

		#endregion

		#region Latitude conversions (degrees in, degrees out)

		private static double QuarterMeridian => new GeoPoint(90, 0).MeridionalArcLength().Value;

		private static double GeodeticToGeocentric(double latDeg) =>
			ConvertAngle.ToDeg(Math.Atan((1 - s_dEllipsoidExcSqr) * Math.Tan(ConvertAngle.ToRad(latDeg))));

		private static double GeocentricToGeodetic(double latDeg) =>
			ConvertAngle.ToDeg(Math.Atan(Math.Tan(ConvertAngle.ToRad(latDeg)) / (1 - s_dEllipsoidExcSqr)));

		private static double GeodeticToParametric(double latDeg) =>
			ConvertAngle.ToDeg(Math.Atan(s_EllipsoidMinor / s_EllipsoidMajor * Math.Tan(ConvertAngle.ToRad(latDeg))));

		private static double ParametricToGeodetic(double latDeg) =>
			ConvertAngle.ToDeg(Math.Atan(s_EllipsoidMajor / s_EllipsoidMinor * Math.Tan(ConvertAngle.ToRad(latDeg))));

		/// <summary>
		/// The meridional (rectifying) latitude: the latitude on a sphere whose meridian has the
		/// ellipsoid's length, so 90° · M(φ) / M(90°).
		/// </summary>
		private static double GeodeticToMeridional(double latDeg) =>
			90 * new GeoPoint(latDeg, 0).MeridionalArcLength().Value / QuarterMeridian;

		private static double LatGeodeticFromMeridional(double latDeg) =>
			InverseMeridionalArcLength(AngleUnits.Degs, new Distance(latDeg / 90 * QuarterMeridian));

		#endregion
	}
}
