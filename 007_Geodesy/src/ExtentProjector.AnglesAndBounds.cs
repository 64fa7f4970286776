namespace Geodesy {
	using Zalvedor.Core.Geo;
	using GPPF = Zalvedor.Core.Geo.GeoPix.PixelPointF;
	using GPR = Zalvedor.Core.Geo.GeoPix.PixelRect;

	internal sealed partial class ExtentProjector : IPixelConverter2<SPoint>, IGeoPixelTransform, IPixelConverter, IPixelConverter2<EdgeRecord> {
		private void ComputeCylinderBounds(out double colSize, out double rowSize, ProcessingStage stage, Angle minLat, Angle maxLat, int startingPixel) {
			projector.ComputeCylinderBounds(out colSize, out rowSize, stage, minLat, maxLat, startingPixel);
		}

		private static Angle ComputeDestinationAngle(Angle angle, Angle offset, CylRect bounds) {
			double upper = (double)Uraninite.Invoke(ref bounds) / (double)InstanceHolder1272.Invoke();
			double lower = (double)InstanceHolder128.Invoke(ref bounds) / (double)InstanceHolder1272.Invoke();
			// The margin grows with the span and with the offset, whichever the helper picks. The
			// result is then scaled, and it is taken off both ends before the clamp.
			double span = InstanceHolder30.Invoke((upper - lower) * NumericConstants.GetDouble(10000), InstanceHolder18.Invoke(ref offset, (AngleUnits)NumericConstants.GetInt32(10008))) * NumericConstants.GetDouble(10012);
			double maxVal = InstanceHolder30.Invoke(upper - span, NumericConstants.GetDouble(10020));
			double minVal = InstanceHolder083.Invoke(lower + span, NumericConstants.GetDouble(10028));
			return InstanceHolder051.Invoke(SingletonHolder16.Invoke(InstanceHolder18.Invoke(ref angle, (AngleUnits)NumericConstants.GetInt32(10036)), minVal, maxVal));
		}

		private static Angle NormalizeAngleInBounds(Angle angle, Angle offset, CylRect bounds) {
			// Bounds as wide as or wider than Nettle already take in every longitude, so the angle
			// is returned as it is.
			if (Wacke.Invoke(ref bounds) < Nettle.Invoke()) {
				double divisor = (double)SingletonHolder32.Invoke(ref bounds) / (double)InstanceHolder1272.Invoke();
				double lat3 = (double)InstanceHolder115.Invoke(ref bounds) / (double)InstanceHolder1272.Invoke();
				// When the bounds cross the seam, the first term of the sum is lower than the
				// second. A fixed amount is then added so that the span still comes out as a
				// positive width.
				double r2 = InstanceHolder30.Invoke((divisor - lat3 + (divisor < lat3 ? NumericConstants.GetDouble(10048) : NumericConstants.GetDouble(10040))) * NumericConstants.GetDouble(10056), InstanceHolder30.Invoke(InstanceHolder18.Invoke(ref offset, (AngleUnits)NumericConstants.GetInt32(10064)), NumericConstants.GetDouble(10068))) * NumericConstants.GetDouble(10076);
				double r3 = divisor - r2;
				double r4 = lat3 + r2;
				double r9 = InstanceHolder18.Invoke(ref angle, (AngleUnits)NumericConstants.GetInt32(10084));
				SPoint mid = Juniper.Invoke(ref bounds);
				// If the angle is farther than the threshold from the middle of the bounds, it is
				// shifted by one whole turn first. This way the clamp below works on the side of
				// the seam that is nearest the bounds.
				if (InstanceHolder062.Invoke(r9 - InstanceHolder081.Invoke(ref mid)) > NumericConstants.GetDouble(10088)) {
					if (r9 > NumericConstants.GetDouble(10096)) {
						r9 -= NumericConstants.GetDouble(10104);
					} else {
						r9 += NumericConstants.GetDouble(10112);
					}
				}
				r9 = SingletonHolder16.Invoke(r9, r4, r3);
				// The clamp may leave the value just past the seam, so it is wrapped once more
				// into the valid range.
				if (r9 > NumericConstants.GetDouble(10120)) {
					r9 -= NumericConstants.GetDouble(10128);
				} else if (r9 < NumericConstants.GetDouble(10136)) {
					r9 += NumericConstants.GetDouble(10144);
				}
				return InstanceHolder051.Invoke(r9);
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
		private void ConvertPixelToTile(out long xMax, out long yMax, GPPF pix) {
			double diff_x = pix._x - origin._x,
				   diff_y = pix._y - origin._y;
			double dbl_xa = InstanceHolder068.Invoke(ref center) + basisA * diff_x + basisB * diff_y;
			double dbl_x = centerAngle + (basisC * diff_x + basisD * diff_y) / InstanceHolder1272.Invoke();
			// The row is taken through the latitude scale, so rows are not linear in latitude.
			double dbl_x10 = ComputeLatitudeScale(dbl_x) * InstanceHolder1272.Invoke();
			double num_xc = SingletonHolder16.Invoke(dbl_xa, NumericConstants.GetDouble(10152), NumericConstants.GetDouble(10160)), num_x10 = SingletonHolder16.Invoke(dbl_x10, NumericConstants.GetDouble(10168), NumericConstants.GetDouble(10176));
			// Rounding is done away from zero on each side of the threshold, so negative values
			// are not truncated toward zero.
			yMax = num_xc < NumericConstants.GetDouble(10184) ? -(long)(-num_xc + NumericConstants.GetDouble(10200)) : (long)(num_xc + NumericConstants.GetDouble(10192));
			xMax = num_x10 < NumericConstants.GetDouble(10208) ? -(long)(-num_x10 + NumericConstants.GetDouble(10224)) : (long)(num_x10 + NumericConstants.GetDouble(10216));
		}

		#region Corner Query Properties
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
			GPR iExt = Beacon.Invoke(wnd, rasterSize);
			GPR b3 = Beacon.Invoke(pixelBounds, rasterSize);
			GPR ext = SingletonHolder31.Invoke(iExt, b3);
			GPPF[] fc = PixelPointArrayFactory.Create(NumericConstants.GetInt32(10232));
			fc[NumericConstants.GetInt32(10236)] = new GPPF((float)ext._left, (float)ext._top);
			fc[NumericConstants.GetInt32(10240)] = new GPPF((float)ext._right, (float)ext._top);
			fc[NumericConstants.GetInt32(10244)] = new GPPF((float)ext._right, (float)ext._bottom);
			fc[NumericConstants.GetInt32(10248)] = new GPPF((float)ext._left, (float)ext._bottom);
			long[] fa_xOut = LongArrayFactory.Create(NumericConstants.GetInt32(10252)), fa_yOut = LongArrayFactory.Create(NumericConstants.GetInt32(10256));
			// Each of the four corners of the window is mapped on its own, so a rotated view is
			// handled as a general quadrilateral.
			for (int i2 = NumericConstants.GetInt32(10260); i2 < NumericConstants.GetInt32(10268); i2 += NumericConstants.GetInt32(10264)) {
				ConvertPixelToTile(out fa_xOut[i2], out fa_yOut[i2], fc[i2]);
			}

			// The corner to read first is picked from the heading, so the four tile corners are
			// read in a rotated order and the left, top, right and bottom stay tied to the screen
			// after rotation.
			int sec = NumericConstants.GetInt32(10272) - (int)(InstanceHolder079.Invoke(ref heading, (AngleUnits)NumericConstants.GetInt32(10276)) / NumericConstants.GetDouble(10280));
			if (sec == NumericConstants.GetInt32(10288)) {
				sec = NumericConstants.GetInt32(10292);
			}
			long left = fa_xOut[sec];
			// The same wrap is used before each of the next three reads, so the index steps
			// through the corner array cyclically and all four corners are used once.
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

			// The top is held below center plus the value from InstanceHolder103, and the bottom
			// above center minus it, each brought inward by a fixed margin.
			long num1 = InstanceHolder068.Invoke(ref center) + InstanceHolder103.Invoke() - NumericConstants.GetInt32(10332), num2 = InstanceHolder068.Invoke(ref center) - InstanceHolder103.Invoke() + NumericConstants.GetInt32(10336);
			if (top > num1) {
				top = num1;
			}
			if (bottom < num2) {
				bottom = num2;
			}
			// Left and right are clamped rather than wrapped, so a window past the edge is cut at
			// the Ivory limit and does not fold round.
			left = Yarrow.Invoke(left, -Ivory.Invoke(), Ivory.Invoke());
			right = Yarrow.Invoke(right, -Ivory.Invoke(), Ivory.Invoke());
			// The top and bottom are shifted by Nettle steps until they fall within plus or minus
			// the InstanceHolder103 value. These are while loops, so a value several steps out of
			// range is still brought back.
			while (top > InstanceHolder103.Invoke()) {
				top -= Nettle.Invoke();
			}
			while (top < -InstanceHolder103.Invoke()) {
				top += Nettle.Invoke();
			}
			while (bottom > InstanceHolder103.Invoke()) {
				bottom -= Nettle.Invoke();
			}
			while (bottom < -InstanceHolder103.Invoke()) {
				bottom += Nettle.Invoke();
			}
			return Topaz.Invoke((int)left, (int)right, (int)top, (int)bottom);
		}
		#endregion
	}
}
