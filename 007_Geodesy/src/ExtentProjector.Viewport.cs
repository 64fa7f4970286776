/*
 * Keeps the state of a viewport projection: pixel bounds around an origin, a geographic center,
 * heading, step count, a 2×2 forward basis (basisA–basisD) with matching jacobian terms, and two
 * clip contexts. RecalculateBounds derives all of this from center, heading, distance and
 * stepCount. Contains instead builds it from a rectangle, with no rotation. MapLevel and CanFit
 * change stepCount or center, then rebuild. Every path rewrites the same fields, so callers must
 * set the inputs before the rebuild runs.
 */
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Geodesy {
	internal sealed partial class ExtentProjector : IPixelConverter2<SPoint>, IGeoPixelTransform, IPixelConverter, IPixelConverter2<EdgeRecord> {
		/// <summary>
		/// Rebuilds every derived field from the current center, heading, distance and stepCount,
		/// and replaces center itself along the way, so it must run after any of these inputs
		/// changes.
		/// </summary>
		void	RecalculateBounds()	{
			pixelBounds._left = origin._x - (pixelSize._width + NumericConstants.GetInt32(10340)) / NumericConstants.GetInt32(10344)	;
			pixelBounds._top = origin._y - (pixelSize._height + NumericConstants.GetInt32(10348)) / NumericConstants.GetInt32(10352)	;
			// Right and bottom come from left and top, so the rectangle spans exactly pixelSize
			// even after integer division truncates the left and top offsets.
			pixelBounds._right = pixelBounds._left + pixelSize._width	;
			pixelBounds._bottom = pixelBounds._top + pixelSize._height	;
			// Sine and cosine of the heading; they rotate both the forward basis and the jacobian
			// below.
			double headingX = BearingSine.Of(ref heading);
			double headingY = BearingCosine.Of(ref heading);
			// The larger of the two pixel dimensions sets the angular reach used for angleX and
			// angleY.
			double diagonal = IntMaximum.Of(pixelSize._width, pixelSize._height) * NumericConstants.GetDouble(10356);
			Distance levelDistance = DistanceTimesFactor.Of(distance, stepCount);
			double eastSpan = DistanceInUnits.Get(ref levelDistance, (Distance.Units)NumericConstants.GetInt32(10364)) / NumericConstants.GetDouble(10368);
			// North and east spans start equal, so the two scales differ only through the divisors
			// from the second bounds pass.
			double northSpan = eastSpan;
			double	scaleX, scaleY, inverseY, inverseX;
			double latitude = SPointLatitudeDegrees.Get(ref center);
			double	boundsX, boundsY;
			// The first bounds pass runs at the current latitude with a zero angle; its results
			// only form ratioX and ratioY.
			ComputeCylinderBounds(out boundsX, out boundsY, ellipsoid, AngleFromDegrees.Create(latitude), Angle.Zero, stepCount);
			double ratioX = eastSpan / boundsX;
			double ratioY = northSpan / boundsY;
			Angle angleX = AngleFromDegrees.Create(ratioX * diagonal);
			Angle angleY = AngleFromDegrees.Create(ratioY * diagonal);
			Angle destination = ComputeDestinationAngle(AngleFromDegrees.Create(latitude), angleX, extent);
			Angle normalized = NormalizeAngleInBounds(AngleFromDegrees.Create(SPointLongitudeDegrees.Get(ref center)), angleY, extent);
			// The second pass overwrites the aspectRatio and baseAngle fields at the destination
			// latitude; these are the divisors used just below.
			ComputeCylinderBounds(out aspectRatio, out baseAngle, ellipsoid, destination, angleX, stepCount);
			// Center is replaced here, so a later rebuild starts from the adjusted point and not
			// from the caller's original.
			center = new SPoint(AngleInUnits.Get(ref destination, (AngleUnits)NumericConstants.GetInt32(10376)),
				AngleInUnits.Get(ref normalized, (AngleUnits)NumericConstants.GetInt32(10380)),
				(AngleUnits)NumericConstants.GetInt32(10384));
			centerAngle = NormalizeLongitude(AngleInUnits.Get(ref destination, (AngleUnits)NumericConstants.GetInt32(10388)));
			pixelSize2 = new PixelSizeF((float)headingX * NumericConstants.GetSingle(10392), -(float)headingY * NumericConstants.GetSingle(10396));
			// scaleX divides the east span by aspectRatio and scaleY the north span by baseAngle;
			// a zero from the bounds pass would give infinite scales and infinite inverses below.
			scaleX = eastSpan / aspectRatio;
			scaleY = northSpan / baseAngle;
			// Forward basis: each term is a scale times a heading term times UnitsPerDegree. The
			// B, C and D terms carry signs that mirror the Y axis.
			basisA	= scaleX * headingX * UnitsPerDegree.Get();
			basisB	= -scaleX * headingY * UnitsPerDegree.Get();
			basisC	= -scaleY * headingY * UnitsPerDegree.Get();
			basisD	= -scaleY * headingX * UnitsPerDegree.Get();
			bounds3 = MergeRects(pixelBounds, new PixelRect(NumericConstants.GetInt32(10400), NumericConstants.GetInt32(10404), NumericConstants.GetInt32(10408), NumericConstants.GetInt32(10412)));
			inverseY = NumericConstants.GetDouble(10416) / scaleY;
			inverseX = NumericConstants.GetDouble(10424) / scaleX;
			// The jacobian keeps the basis's heading pattern, but with inverseX and inverseY in
			// place of the scales and UnitsPerDegree moved to the divisor.
			jacobianXx	= headingX * inverseX / UnitsPerDegree.Get();
			jacobianXy	= -headingY * inverseY / UnitsPerDegree.Get();
			jacobianYx	= -headingY * inverseX / UnitsPerDegree.Get();
			jacobianYy	= -headingX * inverseY / UnitsPerDegree.Get();
			// Collects the magnitudes of the four jacobian entries at constant indices for the
			// maximum lookup.
			double[] coefficients = DoubleArrayFactory.Create(NumericConstants.GetInt32(10432));
			coefficients[NumericConstants.GetInt32(10436)] = AbsoluteValue.Of(jacobianXx);
			coefficients[NumericConstants.GetInt32(10440)] = AbsoluteValue.Of(jacobianXy);
			coefficients[NumericConstants.GetInt32(10444)] = AbsoluteValue.Of(jacobianYx);
			coefficients[NumericConstants.GetInt32(10448)] = AbsoluteValue.Of(jacobianYy);
			DoubleArrayMax.Of(coefficients);
			// Both clip contexts share pixelBounds and the center longitude but use different
			// levels; clipCursor starts on the primary-level one.
			boundsCursor = new ClipContext(this, pixelBounds, primaryLevel, SPointLongitude.Get(ref center));
			rightTiles = new ClipContext(this, pixelBounds, NumericConstants.GetInt32(10452), SPointLongitude.Get(ref center));
			clipCursor = boundsCursor;
			isReady = CheckReady();
		}
		/// <summary>
		/// For an empty rect, returns at once and leaves all state unchanged. Otherwise it fits the
		/// viewport to the rect, zeroes the heading and rewrites every derived field itself,
		/// without calling RecalculateBounds.
		/// </summary>
		public	bool Contains(CylRect rect)	{
			if (CylRectEmpty.Test(ref rect)) {
				return	NumericConstants.GetInt32(10456) != 0;
			}
			double	firstEdge = NormalizeLongitude(CylRectNorthDegrees.Get(ref rect));
			SPoint midpoint = default;
			double verticalStep, horizontalStep;
			Distance span = default;
			double inverseVertical, inverseHorizontal;
			double secondEdge = NormalizeLongitude(CylRectSouthDegrees.Get(ref rect));
			double	middle = (firstEdge + secondEdge) * NumericConstants.GetDouble(10460);
			double	latitudeScale = ComputeLatitudeScale(middle);
			SPoint corner = CylRectCenter.Get(ref rect);
			// The new center pairs the scaled middle latitude with the longitude of the rect's own
			// center.
			SPointFromGeoPoint.Assign(ref midpoint, GeoPointFromNumbers.Create(latitudeScale,
					SPointLongitudeDegrees.Get(ref corner), (AngleUnits)NumericConstants.GetInt32(10468)));
			center = midpoint;
			centerAngle = NormalizeLongitude(SPointLatitudeDegrees.Get(ref center));
			bounds3 = rect;
			// With a zero heading, the basis has no cross terms, which is why basisB, basisC,
			// jacobianXy and jacobianYx are plain constants below.
			heading = Bearing.Zero;
			pixelBounds._left = origin._x - (pixelSize._width + NumericConstants.GetInt32(10472)) / NumericConstants.GetInt32(10476)	;
			pixelBounds._top = origin._y - (pixelSize._height + NumericConstants.GetInt32(10480)) / NumericConstants.GetInt32(10484)	;
			pixelBounds._right = pixelBounds._left + pixelSize._width	;
			pixelBounds._bottom = pixelBounds._top + pixelSize._height	;
			// Degrees per pixel row. For example, a 10-degree north–south spread over 500 rows
			// gives 0.02. A zero pixel height or width makes these steps infinite.
			verticalStep = (NormalizeLongitude(CylRectNorthDegrees.Get(ref bounds3)) - NormalizeLongitude(CylRectSouthDegrees.Get(ref bounds3))) / pixelSize._height;
			horizontalStep = (double)CylRectHorizontalLength.Get(ref bounds3) / (double)UnitsPerDegree.Get() / pixelSize._width;
			DistanceFromValue.Assign(ref span, NumericConstants.GetDouble(10488) * verticalStep, (Distance.Units)NumericConstants.GetInt32(10496));
			Angle latitude;
			double	boundsX, boundsY;
			GeoPoint geoCenter = SPointGeoPoint.Get(ref center);
			latitude = GeoPointLatitude.Get(ref geoCenter);
			ComputeCylinderBounds(out boundsX, out boundsY, ellipsoid, latitude, Angle.Zero, NumericConstants.GetInt32(10500));
			// stepCount is derived here by flooring the span-to-distance ratio times boundsX,
			// rather than being taken from a caller.
			stepCount = FloorToInt.Of(DistanceRatio.Of(span, distance) * boundsX);
			aspectRatio = NumericConstants.GetDouble(10504);
			baseAngle = NumericConstants.GetDouble(10512);
			pixelSize2 = new PixelSizeF(NumericConstants.GetSingle(10520), NumericConstants.GetSingle(10524));
			basisA = horizontalStep * UnitsPerDegree.Get();
			basisB = NumericConstants.GetDouble(10528);
			basisC = NumericConstants.GetDouble(10536);
			basisD = -verticalStep * UnitsPerDegree.Get();
			inverseVertical = NumericConstants.GetDouble(10544) / verticalStep;
			inverseHorizontal = NumericConstants.GetDouble(10552) / horizontalStep;
			jacobianXx = inverseHorizontal / UnitsPerDegree.Get();
			jacobianXy = NumericConstants.GetDouble(10560);
			jacobianYx = NumericConstants.GetDouble(10568);
			jacobianYy = -inverseVertical / UnitsPerDegree.Get();
			boundsCursor = new ClipContext(this, pixelBounds, primaryLevel, SPointLongitude.Get(ref center));
			rightTiles = new ClipContext(this, pixelBounds, NumericConstants.GetInt32(10576), SPointLongitude.Get(ref center));
			clipCursor = boundsCursor;
			isReady = CheckReady();
			return	NumericConstants.GetInt32(10580) != 0;
		}
		/// <summary>
		/// The result depends on no field, so isReady is the same after every rebuild.
		/// </summary>
		bool CheckReady()	{
			return	NumericConstants.GetInt32(10584) != 0;
		}
		public	PixelRect PixelViewport	{
			get {
				return	pixelBounds;
			}
		}
		public	int ZoomLevel	{
			get {
				return	stepCount;
			}
		}
		/// <summary>
		/// Does nothing when the level is unchanged. An anchor coordinate equal to the constant
		/// takes the plain rebuild path. Otherwise the anchor pixel is converted while stepCount
		/// still holds the old level, and TraceBoundary then works from that point at the new
		/// level.
		/// </summary>
		public	void MapLevel(int level, PixelPoint anchor) {
			if (stepCount != level) {
				if (anchor._x == NumericConstants.GetInt32(10588) || anchor._y == NumericConstants.GetInt32(10592)) {
					stepCount = level;
					RecalculateBounds();
				} else {
					SPoint anchorPoint;
					PixelPointF anchorPixel = new PixelPointF(anchor);
					bool converted = TryFromPixel(out anchorPoint, ref anchorPixel);
					stepCount = level;
					TraceBoundary(anchorPoint, anchor);
				}
			}
		}
		/// <summary>
		/// Treats size as a pixel offset from origin, converts that pixel to a geographic point and
		/// recenters there before rebuilding. A zero width or height skips all of this and returns
		/// the other constant.
		/// </summary>
		public	bool	CanFit(PixelSize size, bool force)	{
			if (size._width != 0) {
				if (size._height != 0) {
					SPoint newCenter;
					PixelPointF target = new PixelPointF((float)(origin._x + size._width), (float)(origin._y + size._height));
					bool converted = TryFromPixel(out newCenter, ref target);
					center = newCenter;
					RecalculateBounds();
					return	NumericConstants.GetInt32(10596) != 0;
				}
			}
			return	NumericConstants.GetInt32(10600) != 0;
		}
	}
}
