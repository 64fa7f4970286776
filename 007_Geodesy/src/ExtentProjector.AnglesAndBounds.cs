/*
 * Turns pixel positions into cylindrical units and keeps angles inside a bounding rectangle.
 * Measurement, longitude normalising, latitude scaling and cylinder bounds are handed straight to
 * the projector field. ConvertPixelToTile applies origin, the basisA–basisD matrix, center and
 * centerAngle to one pixel. MergeRects shifts the window and pixelBounds by the raster size,
 * unions them, and converts the four corners with ConvertPixelToTile. It then reads edges from
 * corners chosen by heading, and clamps and wraps them into a CylRect. The Bounds properties
 * return stored rectangles without computing anything.
 */
namespace Geodesy {
	using Zalvedor.Core.Geo;
	using GPPF = Zalvedor.Core.Geo.GeoPix.PixelPointF;
	using GPR = Zalvedor.Core.Geo.GeoPix.PixelRect;

	internal sealed partial class ExtentProjector : IPixelConverter2<SPoint>, IGeoPixelTransform, IPixelConverter, IPixelConverter2<EdgeRecord> {
		/// <summary>
		/// Like the other one-line private methods here, this only forwards to projector, so its
		/// result is whatever projector produces.
		/// </summary>
		private void ComputeCylinderBounds(out double colSize, out double rowSize, ProcessingStage stage, Angle minLat, Angle maxLat, int startingPixel) {
			projector.ComputeCylinderBounds(out colSize, out rowSize, stage, minLat, maxLat, startingPixel);
		}

		/// <summary>
		/// North and south are turned from units into degrees. A margin is taken as the larger of
		/// the scaled north–south span and the offset, then scaled again. The angle is clamped
		/// between south plus the margin and north minus it, and each of those limits is first
		/// bounded by a fixed value.
		/// </summary>
		private static Angle ComputeDestinationAngle(Angle angle, Angle offset, CylRect bounds) {
			double upper = (double)CylRectNorth.Get(ref bounds) / (double)UnitsPerDegree.Get();
			double lower = (double)CylRectSouth.Get(ref bounds) / (double)UnitsPerDegree.Get();
			double span = Maximum.Of((upper - lower) * NumericConstants.GetDouble(10000), AngleInUnits.Get(ref offset, (AngleUnits)NumericConstants.GetInt32(10008))) * NumericConstants.GetDouble(10012);
			double maxVal = Maximum.Of(upper - span, NumericConstants.GetDouble(10020));
			double minVal = DoubleMinMax.Min(lower + span, NumericConstants.GetDouble(10028));
			return AngleFromDegrees.Create(RangeClamp.Of(AngleInUnits.Get(ref angle, (AngleUnits)NumericConstants.GetInt32(10036)), minVal, maxVal));
		}

		private static Angle NormalizeAngleInBounds(Angle angle, Angle offset, CylRect bounds) {
			// Bounds as wide as or wider than CircumferenceUnits already take in every longitude, so the angle
			// is returned as it is.
			if (CylRectHorizontalLength.Get(ref bounds) < CircumferenceUnits.Get()) {
				// West and east are turned into degrees in the same way as north and south are in
				// ComputeDestinationAngle.
				double divisor = (double)CylRectWest.Get(ref bounds) / (double)UnitsPerDegree.Get();
				double lat3 = (double)CylRectEast.Get(ref bounds) / (double)UnitsPerDegree.Get();
				// The correction added to west minus east depends on whether west is below east,
				// so a rectangle whose west value exceeds its east gets a different term. The
				// offset is floored at a fixed value before the larger of the two is taken.
				double r2 = Maximum.Of((divisor - lat3 + (divisor < lat3 ? NumericConstants.GetDouble(10048) : NumericConstants.GetDouble(10040))) * NumericConstants.GetDouble(10056), Maximum.Of(AngleInUnits.Get(ref offset, (AngleUnits)NumericConstants.GetInt32(10064)), NumericConstants.GetDouble(10068))) * NumericConstants.GetDouble(10076);
				double r3 = divisor - r2;
				double r4 = lat3 + r2;
				double r9 = AngleInUnits.Get(ref angle, (AngleUnits)NumericConstants.GetInt32(10084));
				SPoint mid = CylRectCenter.Get(ref bounds);
				// An angle farther than a fixed distance from the center longitude is shifted by a
				// fixed step before clamping. It is shifted down when it is above a fixed value
				// and up otherwise.
				if (AbsoluteValue.Of(r9 - SPointLongitudeDegrees.Get(ref mid)) > NumericConstants.GetDouble(10088)) {
					if (r9 > NumericConstants.GetDouble(10096)) {
						r9 -= NumericConstants.GetDouble(10104);
					} else {
						r9 += NumericConstants.GetDouble(10112);
					}
				}
				r9 = RangeClamp.Of(r9, r4, r3);
				// After clamping, one fixed step at most brings a value that lies outside the
				// fixed range back inside.
				if (r9 > NumericConstants.GetDouble(10120)) {
					r9 -= NumericConstants.GetDouble(10128);
				} else if (r9 < NumericConstants.GetDouble(10136)) {
					r9 += NumericConstants.GetDouble(10144);
				}
				return AngleFromDegrees.Create(r9);
			}
			return angle;
		}
		private double MeasurePoint(SPoint sp) {
			return projector.MeasurePoint(sp);
		}
		private double MeasurePoint(EdgeRecord edge) {
			return projector.MeasurePoint(edge);
		}
		private double NormalizeLongitude(double r) {
			return projector.NormalizeLongitude(r);
		}
		private double ComputeLatitudeScale(double r) {
			return projector.ComputeLatitudeScale(r);
		}
		/// <summary>
		/// Despite their names, the second output comes from the longitude-like first coordinate,
		/// and the first from the latitude-scaled second one.
		/// </summary>
		private void ConvertPixelToTile(out long xMax, out long yMax, GPPF pix) {
			double diff_x = pix._x - origin._x,
				   diff_y = pix._y - origin._y;
			// The pixel offset from origin is multiplied by the 2x2 basis. One row is added to the
			// center longitude in units, and the other is divided into degrees and added to
			// centerAngle.
			double dbl_xa = SPointLongitude.Get(ref center) + basisA * diff_x + basisB * diff_y;
			double dbl_x = centerAngle + (basisC * diff_x + basisD * diff_y) / UnitsPerDegree.Get();
			double dbl_x10 = ComputeLatitudeScale(dbl_x) * UnitsPerDegree.Get();
			double num_xc = RangeClamp.Of(dbl_xa, NumericConstants.GetDouble(10152), NumericConstants.GetDouble(10160)), num_x10 = RangeClamp.Of(dbl_x10, NumericConstants.GetDouble(10168), NumericConstants.GetDouble(10176));
			// A negative value is negated, adjusted and truncated, then negated back. Because the
			// cast to long truncates toward zero, this handles both signs as mirror images.
			yMax = num_xc < NumericConstants.GetDouble(10184) ? -(long)(-num_xc + NumericConstants.GetDouble(10200)) : (long)(num_xc + NumericConstants.GetDouble(10192));
			xMax = num_x10 < NumericConstants.GetDouble(10208) ? -(long)(-num_x10 + NumericConstants.GetDouble(10224)) : (long)(num_x10 + NumericConstants.GetDouble(10216));
		}

		#region Corner Query Properties
		/// <summary>
		/// The rectangle is returned as stored in the field; no conversion is done on read.
		/// </summary>
		public CylRect ViewBounds {
			get { return bounds3; }
		}

		public CylRect OuterBounds {
			get { return clipCursor.cylBounds; }
		}
		public CylRect InnerBounds {
			get { return rightTiles.cylBounds; }
		}
		public CylRect MergeRects(GPR wnd, GPR rasterSize) {
			// The window and pixelBounds are each shifted by rasterSize and then unioned, so the
			// corners cover both.
			GPR iExt = PixelRectShift.Of(wnd, rasterSize);
			GPR b3 = PixelRectShift.Of(pixelBounds, rasterSize);
			GPR ext = PixelRectUnion.Of(iExt, b3);
			GPPF[] fc = PixelPointFArrayFactory.Create(NumericConstants.GetInt32(10232));
			fc[NumericConstants.GetInt32(10236)] = new GPPF((float)ext._left, (float)ext._top);
			fc[NumericConstants.GetInt32(10240)] = new GPPF((float)ext._right, (float)ext._top);
			fc[NumericConstants.GetInt32(10244)] = new GPPF((float)ext._right, (float)ext._bottom);
			fc[NumericConstants.GetInt32(10248)] = new GPPF((float)ext._left, (float)ext._bottom);
			long[] fa_xOut = LongArrayFactory.Create(NumericConstants.GetInt32(10252)), fa_yOut = LongArrayFactory.Create(NumericConstants.GetInt32(10256));
			// Each corner gets its own pair of outputs; the x array later supplies left and right,
			// and the y array supplies top and bottom.
			for (int i2 = NumericConstants.GetInt32(10260); i2 < NumericConstants.GetInt32(10268); i2 += NumericConstants.GetInt32(10264)) {
				ConvertPixelToTile(out fa_xOut[i2], out fa_yOut[i2], fc[i2]);
			}

			// The starting corner comes from the heading divided by a fixed step and subtracted
			// from a fixed value. One result is then remapped to a fixed index.
			int sec = NumericConstants.GetInt32(10272) - (int)(BearingInUnits.Get(ref heading, (AngleUnits)NumericConstants.GetInt32(10276)) / NumericConstants.GetDouble(10280));
			if (sec == NumericConstants.GetInt32(10288)) {
				sec = NumericConstants.GetInt32(10292);
			}
			// Each later edge reads the next corner. The index advances by a fixed step, or jumps
			// to a fixed index at the end, so the four edges come from successive corners starting
			// at the one picked by heading.
			long left = fa_xOut[sec];
			if (sec == NumericConstants.GetInt32(10296)) {
				sec = NumericConstants.GetInt32(10304);
			} else {
				sec += NumericConstants.GetInt32(10300);
			}
			long top = fa_yOut[sec];
			if (sec == NumericConstants.GetInt32(10308)) {
				sec = NumericConstants.GetInt32(10316);
			} else {
				sec += NumericConstants.GetInt32(10312);
			}
			long right = fa_xOut[sec];
			if (sec == NumericConstants.GetInt32(10320)) {
				sec = NumericConstants.GetInt32(10328);
			} else {
				sec += NumericConstants.GetInt32(10324);
			}
			long bottom = fa_yOut[sec];

			// The top is held below center plus the value from HalfCircleUnits, and the bottom
			// above center minus it, each brought inward by a fixed margin.
			long upperLimit = SPointLongitude.Get(ref center) + HalfCircleUnits.Get() - NumericConstants.GetInt32(10332), lowerLimit = SPointLongitude.Get(ref center) - HalfCircleUnits.Get() + NumericConstants.GetInt32(10336);
			if (top > upperLimit) {
				top = upperLimit;
			}
			if (bottom < lowerLimit) {
				bottom = lowerLimit;
			}
			// Left and right are clamped rather than wrapped, so a window past the edge is cut at
			// the MaxLatitudeLong limit and does not fold round.
			left = LongRangeClamp.Of(left, -MaxLatitudeLong.Get(), MaxLatitudeLong.Get());
			right = LongRangeClamp.Of(right, -MaxLatitudeLong.Get(), MaxLatitudeLong.Get());
			// The top and bottom are shifted by CircumferenceUnits steps until they fall within plus or minus
			// the HalfCircleUnits value. These are while loops, so a value several steps out of
			// range is still brought back.
			while (top > HalfCircleUnits.Get()) {
				top -= CircumferenceUnits.Get();
			}
			while (top < -HalfCircleUnits.Get()) {
				top += CircumferenceUnits.Get();
			}
			while (bottom > HalfCircleUnits.Get()) {
				bottom -= CircumferenceUnits.Get();
			}
			while (bottom < -HalfCircleUnits.Get()) {
				bottom += CircumferenceUnits.Get();
			}
			// The long edges are narrowed to int only after the clamping and wrapping above.
			return CylRectFromUnits.Create((int)left, (int)right, (int)top, (int)bottom);
		}
		#endregion
	}
}
