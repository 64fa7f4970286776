/*
 * Holds a geographic position as geodetic latitude and longitude in degrees, and uses NaN in both
 * fields to mark an invalid point. Factories turn geodetic, geocentric, parametric, meridional or
 * Cartesian input into geodetic degrees before the private constructor range-checks and normalizes
 * them; the properties convert back out. Parsing passes one iterator down TryParse →
 * GetGeoDistance → GetAngle → GetGeoNumber → GetSymbol, and each step consumes tokens through a
 * CharacterSubstitutionTable. The meridional arc and its Newton inverse evaluate the same series
 * on the static ellipsoid coefficients.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using App.Embedded;
using Zalvedor.Core.Geo.Formatting;
using Zalvedor.Core.Parsing;

namespace Zalvedor.Core.Geo
{
	/// <summary>
	/// Primitive <see cref="T:double"/> values of
	/// <see cref="P:GeoPoint.LatGeodetic"/> and <see cref="P:GeoPoint.Lon"/>
	/// as type <see cref="T:Angle"/>.
	/// </summary>
	[TypeConverter(typeof(Formatting.GeoPointConverter))]
	public readonly partial struct GeoPoint : IFormattable, IEquatable<GeoPoint>, IFormattablePosition
	{
		private readonly double _latGeodeticDeg, _lonDeg;

		/// <summary>
		/// NaN inputs fail every comparison, so they land in the invalid branch; latitude must be
		/// within ±90 and longitude within −180..360.
		/// </summary>
		private GeoPoint(double latGeodetic, double lon)
		{
			// The assignment of an invalid GeoPoint is
			// (double.NaN, double.NaN).

			if (latGeodetic >= -90 && latGeodetic <= 90 && lon >= -180 && lon <= 360)
			{
				// Longitudes above 180 are moved down by a full turn, so 270 becomes −90 and 360
				// becomes 0; 180 itself is kept.
				if (lon > 180) //ease of initialization from string parsing to normalize values below ±180°
				{
					lon -= 360;
				}
				_latGeodeticDeg = latGeodetic;
				_lonDeg = lon;
			}
			else
			{
				_latGeodeticDeg = _lonDeg = double.NaN;
			}
		}
		#region Initialization

		public static GeoPoint FromGeodetic(Angle latGeodetic, Angle lon) => new GeoPoint
		(
			latGeodetic.Value,
			lon.Value
		);
		/// <summary>
		/// Both values are converted from unit u to degrees first, so radian input such as (π/2, π)
		/// becomes (90, 180) before the range check.
		/// </summary>
		public static GeoPoint FromGeodetic(double latGeodetic, double lon, AngleUnits u = AngleUnits.Degs) => new GeoPoint
		(
			ConvertAngle.ToDeg(u, latGeodetic),
			ConvertAngle.ToDeg(u, lon)
		);

		public static GeoPoint FromGeocentric(Angle latGeocentric, Angle lon) => new GeoPoint
		(
			GeocentricToGeodetic(latGeocentric.Value),
			lon.Value
		);
		public static GeoPoint FromGeocentric(double latGeocentric, double lon, AngleUnits u) => new GeoPoint
		(
			GeocentricToGeodetic(ConvertAngle.ToDeg(u, latGeocentric)),
			ConvertAngle.ToDeg(u, lon)
		);

		public static GeoPoint FromParametric(Angle latParametric, Angle lon) => new GeoPoint
		(
			ParametricToGeodetic(latParametric.Value),
			lon.Value
		);
		public static GeoPoint FromParametric(double latParametric, double lon, AngleUnits u) => new GeoPoint
		(
			ParametricToGeodetic(ConvertAngle.ToDeg(u, latParametric)),
			ConvertAngle.ToDeg(u, lon)
		);

		public static GeoPoint FromMeridional(Angle latMeridional, Angle lon) => new GeoPoint
		(
			LatGeodeticFromMeridional(latMeridional.Value),
			lon.Value
		);
		public static GeoPoint FromMeridional(double latMeridional, double lon, AngleUnits u) => new GeoPoint
		(
			LatGeodeticFromMeridional(ConvertAngle.ToDeg(u, latMeridional)),
			ConvertAngle.ToDeg(u, lon)
		);
		/// <summary>
		/// The point goes through LatLonGeodeticFromCartesian, so the result still passes the
		/// constructor's range check and can come back invalid.
		/// </summary>
		public static GeoPoint FromCartesianParametric(Vector3D xyz) => LatLonGeodeticFromCartesian(xyz);
		public static GeoPoint FromCartesianParametric(double x, double y, double z) => FromCartesianParametric
		(
			new Vector3D
			(
				x, y, z
			)
		);
		#endregion
		/// <summary>
		/// Two NaN inputs fail the constructor's range check, which yields the (NaN, NaN) pair.
		/// </summary>
		public static GeoPoint Invalid => new GeoPoint(double.NaN, double.NaN);
		/// <summary>
		/// Only latitude is tested, because the constructor sets both fields to NaN together.
		/// </summary>
		public bool IsValid => double.IsNaN(_latGeodeticDeg) == false;

		/// <summary>
		/// The unchecked block lets the multiply-add wrap on overflow instead of throwing in a
		/// checked build. Multiplying before the longitude is added makes (a, b) and (b, a) hash
		/// differently in general.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = 17;
				hashCode = (hashCode * 486187739) + LatGeodetic.Value.GetHashCode();
				hashCode = (hashCode * 486187739) + Lon.Value.GetHashCode();

				return hashCode;
			}
		}
		#region Geodetic Constants And Properties

		public static double EllipsoidFirstEccentricitySquaredWGS84 => 0.0066943799901413165;
		public static double EllipsoidMajorWGS84 => 6378137;
		public static double EllipsoidMinorWGS84 => 6356752.3142;
		public static double EllipsoidOblatenessWGS84 => 298.25722356;
		
		/// <summary>
		/// These static ellipsoid values are shared by every GeoPoint. s_EllipsoidMinor scales the
		/// meridional arc series, and s_dEllipsoidExcSqr is the e² used by the Cartesian and
		/// per-part conversions.
		/// </summary>
		static double	s_EllipsoidMajor,   // aka Equatorial Major/Semi-Major Axis, 
						s_EllipsoidMinor,   // aka Meridional Minor/Semi-Minor Axis, 
						s_EllipsoidOblate,

						s_WGS84_Major = EllipsoidMajorWGS84,
						s_WGS84_Minor = EllipsoidMinorWGS84,

						s_dEllipsoidExcSqr;
		
		// Subscript 0...
		static double s_dMAR_A0;
		// Subscript 2...
		static double s_dMAR_A2;
		// Subscript 4...
		static double s_dMAR_A4;
		// Subscript 6...
		static double s_dMAR_A6;

		/// <summary>
		/// Each angle property returns Angle.Invalid for an invalid point rather than wrapping NaN;
		/// the other latitude kinds are derived from the stored geodetic degrees on every read.
		/// </summary>
		public Angle LatGeodetic =>
			// Latitude in Degrees, ϕd.
			IsValid ? new Angle(_latGeodeticDeg) : Angle.Invalid;

		public Angle LatMeridional =>
			IsValid ? new Angle(GeodeticToMeridional(_latGeodeticDeg)) : Angle.Invalid;

		public Angle LatGeocentric =>
			IsValid ? new Angle(GeodeticToGeocentric(_latGeodeticDeg)) : Angle.Invalid;

		public Angle LatParametric =>
			IsValid ? new Angle(GeodeticToParametric(_latGeodeticDeg)) : Angle.Invalid;

		public Angle Lon =>
			// Longitude in Degrees, ϑd.
			IsValid ? new Angle(_lonDeg) : Angle.Invalid;

		public CartesianParametricCoordinate CartesianParametric() => CartesianFromLatLonGeodetic();

		/// <summary>
		/// Evaluates b·(A0·φ − A2·sin2φ + A4·sin4φ − A6·sin6φ) on |φ| in radians and then restores
		/// the sign, so −30° gives the negated value of 30°.
		/// </summary>
		public Distance MeridionalArcLength()
		{
			var latRads = LatGeodetic.Convert(AngleUnits.Rads);

			var isNegative = latRads < 0;

			if (isNegative == true)
			{
				latRads = -latRads;
			}

			var sinDoubled = Math.Sin(2 * latRads);
			var sinFour = Math.Sin(4 * latRads);
			var sinSix = Math.Sin(6 * latRads);

			var first = s_dMAR_A0 * latRads;
			var second = s_dMAR_A2 * sinDoubled;
			var third = s_dMAR_A4 * sinFour;
			var fourth = s_dMAR_A6 * sinSix;

			var total = s_EllipsoidMinor * (first - second + third - fourth);

			return new Distance(isNegative ? -total : total, Distance.Units.Metre);
		}

		/// <summary>
		/// Inverts MeridionalArcLength by Newton iteration on the same series. The first guess is
		/// the arc divided by the arc of one degree at the equator, so it is in degrees. The sign
		/// is stripped first and restored at the end, and the result is converted from degrees into
		/// eUnits.
		/// </summary>
		public static double InverseMeridionalArcLength(AngleUnits eUnits, Distance dArcLength)
		{
			double dValue = dArcLength.Value;
			bool bSignBit = dValue < 0;
			if (bSignBit == true)
			{
				dValue = -dValue;
			}

			double dInitial = dValue / (ArcLengthOfOneDegreeLatitudeAtEquator * 1);
			const double dDiff = 0.00001;

			// i steps by 5 up to 95, so at most 20 Newton steps run; if none gets within the
			// tolerance, the last estimate is returned without the 90° clamp.
			for (var i = 0; i < 100; i += 5)
			{
				var x = Math.Sin(2 * ConvertAngle.ToRad(dInitial));
				var y = Math.Sin(4 * ConvertAngle.ToRad(dInitial));
				var z = Math.Sin(6 * ConvertAngle.ToRad(dInitial));
				var locDValue = s_EllipsoidMinor *
					((s_dMAR_A0 * ConvertAngle.ToRad(dInitial)) - (s_dMAR_A2 * x) + (s_dMAR_A4 * y) - (s_dMAR_A6 * z));

				// The error is taken against the series value recomputed for the current guess;
				// convergence needs its magnitude below 0.00001.
				var difference = dValue - locDValue;

				if (Math.Abs(difference) < dDiff)
				{
					// The clamp caps overshoot from arcs reaching past the pole, so a converged
					// result never exceeds 90° in magnitude.
					if (dInitial > 90)
					{
						dInitial = 90;
					}
					if (bSignBit == true)
					{
						dInitial = -dInitial;
					}
					if (eUnits != AngleUnits.Degs)
					{
						return ConvertAngle.FromDeg(eUnits, dInitial);
					}
					return dInitial;
				}

				var sinD = Math.Sin(ConvertAngle.ToRad(dInitial));
				// The factor (1 - e² sin²φ)^(3/2) / (a(1 - e²)) is the reciprocal of the
				// meridional radius of curvature, so multiplying the arc error by it turns the
				// error into a latitude step; a·π/180 in place of a gives the step in degrees.
				var eSinSquared = 1 - (EllipsoidFirstEccentricitySquaredWGS84 * sinD * sinD);
				var third_nor = eSinSquared * Math.Sqrt(eSinSquared);
				var nor = third_nor / (ArcLengthOfOneDegreeLatitudeAtEquator * (1 - EllipsoidFirstEccentricitySquaredWGS84));
				var dot = difference * nor;

				dInitial += dot;
			}
			if (bSignBit == true)
			{
				dInitial = -dInitial;
			}
			if (eUnits != AngleUnits.Degs)
			{
				return ConvertAngle.FromDeg( eUnits, dInitial );
			}
			return dInitial;
		}

		/// <summary>
		/// At the equator cos is 1 and sin is 0, so the value equals
		/// ArcLengthOfOneDegreeLatitudeAtEquator. It falls with cos φ to 0 at the poles and is
		/// scaled by 1/√(1 − e² sin² φ).
		/// </summary>
		public Distance MeridionalArcLengthPerMeridionalPart(AngleUnits eMeridionalPartUnit)
		{
			Distance dOut = default;

			var cos = LatGeodetic.Cos;
			var sin = LatGeodetic.Sin;

			var locdO = ArcLengthOfOneDegreeLatitudeAtEquator * cos / Math.Sqrt(1 - s_dEllipsoidExcSqr * sin * sin);
			dOut.Set(locdO, Distance.Units.Metre);

			if (eMeridionalPartUnit != AngleUnits.Degs)
			{
				return new Distance(ConvertAngle.ToDeg(eMeridionalPartUnit, ConvertAngle.ToRad(dOut.Value)), Distance.Metre);
			}
			return dOut;
		}
		#endregion
		#region Formatting

		/// <summary>
		/// Formats with primed symbols and the provider held by FormatProviderHolder.
		/// </summary>
		public override string ToString() => PositionFormat.Format
		(
			StringConstants.UsePrimedSymbols,
			this,
			FormatProviderHolder.FormatProvider);

		/// <summary>
		/// Throws ArgumentException, with the input appended to the message, when TryParse fails; a
		/// null table falls back to the Euro table inside TryParse.
		/// </summary>
		public static GeoPoint Parse(
			string inputString, CharacterSubstitutionTable table)
		{
			if (!TryParse(inputString, out var gp, table))
			{
				throw new ArgumentException(
					string.Concat("Invalid GeoPoint ", inputString));
			}
			return gp;
		}

		/// <summary>
		/// One iterator is threaded through every helper, so latitude must come first, then an
		/// optional latitude label, then longitude. Text left after the longitude is not checked.
		/// </summary>
		public static bool TryParse(string inputString, out GeoPoint gp, CharacterSubstitutionTable table)
		{
			int i = 0;
			if (table == null)
			{
				table = CharacterSubstitutionTable.EuroTable;
			}

			var latitude = GetGeoDistance(true, inputString, ref i, table);
			if (!latitude.IsValid)
			{
				gp = Invalid;
				return false;
			}

			GetSymbol(CharacterSubstitutionTable.TokenType.LatitudeLabel, inputString, ref i, table);

			var longitude = GetGeoDistance(false, inputString, ref i, table);
			if (!longitude.IsValid)
			{
				gp = Invalid;
				return false;
			}

			// Range is re-checked in degrees here, so a parsed longitude such as 270 is rejected
			// instead of being wrapped by the constructor.
			if (Math.Abs(latitude.Convert(AngleUnits.Degs)) > 90 || Math.Abs(longitude.Convert(AngleUnits.Degs)) > 180)
			{
				gp = Invalid;
				return false;
			}

			gp = new GeoPoint
			(
				latitude.Convert(AngleUnits.Degs),
				longitude.Convert(AngleUnits.Degs)
			);
			return true;
		}

		/// <summary>
		/// Consumes an optional prefix and a latitude or longitude marker, then the angle, then an
		/// optional hemisphere token. A hemisphere of the wrong axis, such as east after a
		/// latitude, invalidates the result.
		/// </summary>
		static Angle GetGeoDistance(bool isLat, string inputString,
			ref int iterator, CharacterSubstitutionTable table)
		{
			var asVector3D = new Angle();

			GetSymbol(CharacterSubstitutionTable.TokenType.GeoPrefix, inputString, ref iterator, table);
			GetSymbol(isLat ? CharacterSubstitutionTable.TokenType.Latitude : CharacterSubstitutionTable.TokenType.Longitude, inputString, ref iterator, table);

			var geoPrefix = GetSymbol(CharacterSubstitutionTable.TokenType.PlusOrMinus, inputString, ref iterator, table);

			var locAngle = GetAngle(inputString, ref iterator, table);

			if (locAngle.IsValid == false)
			{
				asVector3D.Invalidate( );
				return asVector3D;
			}

			var geoIdentifier = table.IdentifierParser(inputString, ref iterator);

			if (geoIdentifier.HasValue)
			{
				if (isLat &&
					geoIdentifier != CharacterSubstitutionTable.TokenType.Northerly &&
					geoIdentifier != CharacterSubstitutionTable.TokenType.Southerly)
				{
					asVector3D.Invalidate();
					return asVector3D;
				}
				if (isLat == false &&
					geoIdentifier != CharacterSubstitutionTable.TokenType.Easterly &&
					geoIdentifier != CharacterSubstitutionTable.TokenType.Westerly)
				{
					asVector3D.Invalidate();
					return asVector3D;
				}
				// South and west negate the angle; if GetAngle already negated it, the two
				// negations cancel.
				if (geoIdentifier == CharacterSubstitutionTable.TokenType.Southerly ||
					geoIdentifier == CharacterSubstitutionTable.TokenType.Westerly)
				{
					locAngle *= -1;
				}
			}
			return locAngle;
		}
		/// <summary>
		/// Reads degrees, then minutes, then seconds, each followed by its own label. Seconds are
		/// tried only when the minutes had no fraction, so a decimal minute value ends the angle.
		/// </summary>
		static Angle GetAngle(string inputString, ref int iterator, CharacterSubstitutionTable table)
		{
			var geoPrefix = GetSymbol( CharacterSubstitutionTable.TokenType.AngleGroup1, inputString, ref iterator, table);

			if (!GetGeoNumber
			(
				CharacterSubstitutionTable.TokenType.AngleLabel,
				inputString, ref iterator, table, out var value, out var _)
			)	
			{
				var invalid = new Angle();
				invalid.Invalidate();

				return invalid;
			}

			var asAngle = new Angle(value, AngleUnits.Degs);

			if (GetGeoNumber
			(
				CharacterSubstitutionTable.TokenType.AngleMinuteLabel,
				inputString, ref iterator, table, out var minutes, out var minutesHadDecimal))
			{
				asAngle += new Angle(minutes, AngleUnits.Mins);
				if (minutesHadDecimal == false)
				{
					if (GetGeoNumber
					(
						CharacterSubstitutionTable.TokenType.AngleSecondLabel,
						inputString, ref iterator, table, out var seconds, out var _
					))
					{
						asAngle += new Angle(seconds, AngleUnits.Secs);
					}
				}
			}
			// A matched AngleGroup1 token negates the whole degree, minute and second sum, not
			// only the degrees.
			if (geoPrefix)
			{
				asAngle *= -1;
			}
			return asAngle;
		}
		/// <summary>
		/// Reads the run of digits at iterator. An empty run, or one too long for int, makes
		/// int.TryParse fail, so the method returns false with NaN and leaves iterator where it
		/// was.
		/// </summary>
		static bool GetGeoNumber(CharacterSubstitutionTable.TokenType identifier, string inputString,
			ref int iterator, CharacterSubstitutionTable table, out double value, out bool hadDecimal)
		{
			var locRgx = new string(inputString
				.Skip(iterator)
				.TakeWhile(char.IsDigit)
				.ToArray());

			hadDecimal = false;
			if (int.TryParse(locRgx, out var x))
			{
				iterator += locRgx.Length;
				var geoPrefix = GetSymbol(CharacterSubstitutionTable.TokenType.DecimalPrefix, inputString, ref iterator, table);
#pragma warning disable IDE0059 // Value assigned is unnecessary
				GetSymbol(CharacterSubstitutionTable.TokenType.DecimalGroup, inputString, ref iterator, table);
				GetSymbol(CharacterSubstitutionTable.TokenType.DecimalGroup2, inputString, ref iterator, table);
#pragma warning restore IDE0059

				var locGeo = GetSymbol(identifier, inputString, ref iterator, table);
				var geoExp = GetSymbol(CharacterSubstitutionTable.TokenType.ExponentialPrefix, inputString, ref iterator, table);

				// After a decimal token, the digits "12" and trailing "5" are joined with the
				// DecimalToken character, parsed under the current culture, and hadDecimal is set.
				// If the fraction is empty, the token stays consumed and the integer part is
				// returned.
				if (GetSymbol(CharacterSubstitutionTable.TokenType.DecimalToken, inputString, ref iterator, table))
				{
					var trailing = new string(inputString
						.Skip(iterator)
						.TakeWhile(char.IsDigit)
						.ToArray());

					if (double.TryParse(trailing,
						NumberStyles.Number, CultureInfo.CurrentCulture, out _))
					{
						var metaPlusDecimal = string.Concat(locRgx, CharacterSubstitutionTable.TokenType.DecimalToken.AsChar(), trailing);
						value = double.Parse(metaPlusDecimal, NumberStyles.Number, CultureInfo.CurrentCulture);

						hadDecimal = true;

						iterator += trailing.Length;
#pragma warning disable IDE0059 // Value assigned is unnecessary
						// Skips the same separators, unit label and exponent marker after the
						// fraction that were skipped after the integer part.
						geoPrefix = GetSymbol(CharacterSubstitutionTable.TokenType.DecimalPrefix, inputString, ref iterator, table);
						GetSymbol(CharacterSubstitutionTable.TokenType.DecimalGroup, inputString, ref iterator, table);
						GetSymbol(CharacterSubstitutionTable.TokenType.DecimalGroup2, inputString, ref iterator, table);
						locGeo = GetSymbol(identifier, inputString, ref iterator, table);
						locGeo = GetSymbol(CharacterSubstitutionTable.TokenType.ExponentialPrefix, inputString, ref iterator, table);
#pragma warning restore IDE0059
						return true;
					}
				}
				value = x;
				return true;
			}
			value = double.NaN;
			return false;
		}
		/// <summary>
		/// Callers treat the result as whether the token matched; iterator is passed by ref so the
		/// table can move it past what it consumes.
		/// </summary>
		static bool GetSymbol(CharacterSubstitutionTable.TokenType token, string inputString, ref int iterator, CharacterSubstitutionTable table) =>
			table.ApplyAndIterateTo(token, inputString, ref iterator);
		#endregion
		#region Equality

		/// <summary>
		/// Compares the stored degrees exactly. Two invalid points are equal to each other and
		/// unequal to any valid point, so == still holds for invalid points even though NaN never
		/// equals NaN.
		/// </summary>
		public bool Equals(GeoPoint other)
		{
			if (IsValid && other.IsValid)
			{
				return _latGeodeticDeg == other._latGeodeticDeg && _lonDeg == other._lonDeg;
			}
			if (IsValid)
			{
				return false;
			}
			return other.IsValid == false;
		}

		public override bool Equals(object other) => other is GeoPoint point && Equals(point);
		public static bool operator ==(GeoPoint left, GeoPoint right) => left.Equals(right);
		public static bool operator !=(GeoPoint left, GeoPoint right) => left.Equals(right) == false;
		public bool Identical(GeoPoint other) => Equals(other);

		/// <summary>
		/// Invalid points count as distinct only when exactly one of them is invalid; an invalid or
		/// zero tolerance falls back to exact equality.
		/// </summary>
		public bool Distinct(GeoPoint other, Distance tolerance)
		{
			if (IsValid == false || other.IsValid == false)
			{
				return IsValid != other.IsValid;
			}

			if (tolerance.IsValid == false)
			{
				return Equals(other) == false;
			}
			
			if (tolerance == Distance.Zero)
			{
				return Equals(other) == false;
			}
			
			// 222222 metres gives a tolerance of 2 in degrees; the sign of the tolerance is
			// dropped.
			var toleranceInDegs = Math.Abs(tolerance.Convert(Distance.Units.Metre) / 111111);

			double locdLatDiff, locdLonDiff, locdLatHigh, locdVertex;
			locdLatDiff = Math.Abs(LatGeodetic.Value - other.LatGeodetic.Value);

			locdLonDiff = Math.Abs(Lon.Value - other.Lon.Value);

			// Wraps across the antimeridian: longitudes 179 and −179 differ by 358, which is taken
			// as 2.
			if (locdLonDiff > 180)
			{
				locdLonDiff = 360D - locdLonDiff;
			}

			if (LatGeodetic.Value >= other.LatGeodetic.Value)
			{
				locdLatHigh = LatGeodetic.Value;
			}
			else
			{
				locdLatHigh = other.LatGeodetic.Value;
			}


			// The cosine of the larger latitude lies between 0 and 1 for latitudes within ±90 and
			// shrinks the longitude gap toward the poles.
			locdVertex = Math.Cos(ConvertAngle.ToRad(locdLatHigh));

			// A latitude gap beyond tolerance alone proves distinctness. Because the cosine is at
			// most 1, an unweighted sum within tolerance proves closeness. Only the remaining case
			// uses the weighted sum. For example, with tolerance 2, a latitude gap of 1.5 and a
			// longitude gap of 0.8 at latitude 60 give 1.5 + 0.5·0.8 = 1.9, so the points are not
			// distinct.
			if (locdLatDiff - toleranceInDegs > 0.00000000000000001)
			{
				return true;
			}
			else if (locdLatDiff + locdLonDiff <= toleranceInDegs)
			{
				return false;
			}
			else
			{
				return locdLatDiff + (locdVertex * locdLonDiff) > toleranceInDegs;
			}
		}
		#endregion
		#region Calculations

		/// <summary>
		/// Scaling √(x² + y²) by √(1 − e²) before atan2 undoes the tan β = tan φ·b/a step of
		/// CartesianFromLatLonGeodetic when e² matches that ratio. atan2 keeps the quadrant, so
		/// longitude stays within ±180 after conversion from radians.
		/// </summary>
		private static GeoPoint LatLonGeodeticFromCartesian<T>(T point) where T : IVector3D<double>
		{
			double dPart = Math.Sqrt(point.X * point.X + point.Y * point.Y);
			double dLatRadians = Math.Atan2(point.Z, dPart * Math.Sqrt(1 - s_dEllipsoidExcSqr));
			double dLonRadians = Math.Atan2(point.Y, point.X);

			return FromGeodetic(dLatRadians, dLonRadians, AngleUnits.Rads);
		}
		/// <summary>
		/// Builds a point on the unit sphere from the parametric latitude β: (cos β cos λ, cos β
		/// sin λ, sin β), so the equator at λ = 0 gives (1, 0, 0). An invalid point yields an
		/// invalidated coordinate instead.
		/// </summary>
		private CartesianParametricCoordinate CartesianFromLatLonGeodetic()
		{
			CartesianParametricCoordinate asPoint = default;
			if (IsValid == false)
			{
				asPoint.Invalidate();
				return asPoint;
			}
			var latParametric = Math.Atan(LatGeodetic.Tan * (EllipsoidMinorWGS84 / EllipsoidMajorWGS84));
			var n = Math.Cos(latParametric);

			double 	x = n * Lon.Cos,
					y = n * Lon.Sin,
					z = Math.Sin(latParametric);

			return new CartesianParametricCoordinate(x, y, z);
		}
		#endregion
		#region IFormattable

		string IFormattable.ToString(string format, IFormatProvider formatProvider) =>
			PositionFormatString.ToStringHelper( this, format, formatProvider );

		/// <summary>
		/// Passes a null provider, which leaves the choice of provider to ToStringHelper.
		/// </summary>
		public string ToString(string format) =>
			PositionFormatString.ToStringHelper( this, format, null );

		#endregion
		#region IFormattablePosition
		/// <summary>
		/// These expose the raw degree fields, so an invalid point reports NaN here while the Angle
		/// properties report Angle.Invalid.
		/// </summary>
		double IFormattablePosition.Latitude => _latGeodeticDeg;
		double IFormattablePosition.Longitude => _lonDeg;
		#endregion
	}
}
