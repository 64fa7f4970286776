/*
 * Moves, rotates and recentres a map view kept as an origin point and a heading, and converts
 * between points and pixels. MapPoint and MapBearing are the public entry points: each takes a
 * pixel of the map as its origin, finds which point lies under it, and then either resets the
 * origin directly or calls TraceBoundary. TraceBoundary repeatedly shifts the view until a given
 * point lands under that pixel, then applies a final latitude and longitude correction.
 * UpdateBounds is rerun after every change to origin or heading. ProjectedPoint2 and ClipFlags
 * carry the per-point data used for clipping.
 */
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Geodesy
{
	internal sealed partial class ContourTracer : IGeoPixelTransform, IPixelConverter, IPixelConverter2<SPoint>
	{
		/// <summary>
		/// Shifts the view through CanFit in steps whose size depends on the latitude scale, and
		/// stops early when the pixel gap reaches zero or grows by more than a constant factor over
		/// the previous pass. Finally it subtracts the remaining difference between the point under
		/// mapOrigin and anchor from origin.
		/// </summary>
		private void TraceBoundary(SPoint anchor, PixelPoint mapOrigin)
		{
			UpdateBounds();
			double measure = NumericConstants.GetDouble(9156);

			SPoint anchor1;
			long dLat, dLongPixels, newLat, newLong;
			int zoom;
			PixelPointF pixel;
			PixelSize blockSize = default;
			double w;
			SPoint pivotPoint;
			double distPerScale;
			int zoomOffset;
			PixelSize seekPos = default, shift = default;
			PixelPointF seek;
			GeoPoint c;
			Angle lat;

			for (zoom = NumericConstants.GetInt32(9164); zoom < NumericConstants.GetInt32(9272); zoom += NumericConstants.GetInt32(9268))
			{
				TryToPixel(out pixel, in anchor);
				PixelSizeFromPoints.Assign(ref blockSize, mapOrigin, new PixelPoint(pixel));

				// Once anchor already projects exactly onto mapOrigin, no further shifting is
				// needed.
				if (blockSize._width == 0 && blockSize._height == 0) break;

				w = Power.Of(blockSize._width, NumericConstants.GetDouble(9168)) + Power.Of(blockSize._height, NumericConstants.GetDouble(9176));

				// A gap that grows instead of shrinking means stepping is diverging, so the loop
				// stops and leaves the rest to the correction below.
				if (w > NumericConstants.GetDouble(9184) * measure) break;
				measure = w;

				if (w > NumericConstants.GetDouble(9192))
				{
					// For a large gap, jumping the origin to anchor is used in place of stepping.
					origin = anchor;
					UpdateBounds();
				}
				else
				{
					seek = new PixelPointF(mapOrigin);
					TryFromPixel(out pivotPoint, in seek);

					double latp = NumericConstants.GetDouble(9200);
					c = SPointGeoPoint.Get(ref pivotPoint);
					lat = GeoPointLatitude.Get(ref c);
					double latScale = AbsoluteValue.Of(latp / Cosine.Of(AngleRadians.Get(ref lat)));

					double latb = NumericConstants.GetDouble(9208);
					c = SPointGeoPoint.Get(ref anchor);
					lat = GeoPointLatitude.Get(ref c);
					// The step divisor is chosen from how much the 1/cos latitude factor differs
					// between the point under mapOrigin and anchor; each threshold passed picks a
					// different divisor.
					distPerScale = AbsoluteValue.Of(latScale - AbsoluteValue.Of(latb / Cosine.Of(AngleRadians.Get(ref lat))));

					zoomOffset = NumericConstants.GetInt32(9216);
					if (distPerScale > NumericConstants.GetDouble(9220))
					{
						zoomOffset = NumericConstants.GetInt32(9228);
					}
					else if (distPerScale > NumericConstants.GetDouble(9232))
					{
						zoomOffset = NumericConstants.GetInt32(9240);
					}
					else if (distPerScale > NumericConstants.GetDouble(9244))
					{
						zoomOffset = NumericConstants.GetInt32(9252);
					}

					PixelSizeResetter.Reset(ref seekPos);
					seekPos._width = (blockSize._width + zoomOffset - NumericConstants.GetInt32(9256)) / zoomOffset;
					seekPos._height = (blockSize._height + zoomOffset - NumericConstants.GetInt32(9260)) / zoomOffset;

					// The negated step moves the view back toward anchor; a zero step would make
					// no progress, so the loop ends.
					PixelSizeFromDimensions.Assign(ref shift, -seekPos._width, -seekPos._height);

					if (shift._height == 0 && shift._width == 0) break;

					CanFit(shift, NumericConstants.GetInt32(9264) != 0);
				}
			}

			seek = new PixelPointF(mapOrigin);
			TryFromPixel(out anchor1, in seek);
			dLat = (long)SPointLatitude.Get(ref anchor1) - (long)SPointLatitude.Get(ref anchor);
			double dLong = (double)SPointLongitude.Get(ref anchor1) - (double)SPointLongitude.Get(ref anchor);

			c = SPointGeoPoint.Get(ref anchor);
			lat = GeoPointLatitude.Get(ref c);
			// Scaling by cos of anchor's latitude and dividing by cos of origin's latitude
			// converts the longitude gap to what it spans at the origin's latitude.
			double dLongScaled = dLong * Cosine.Of(AngleRadians.Get(ref lat));

			c = SPointGeoPoint.Get(ref origin);
			lat = GeoPointLatitude.Get(ref c);
			dLongPixels = (long)(dLongScaled / Cosine.Of(AngleRadians.Get(ref lat)));

			newLat = SPointLatitude.Get(ref origin) - dLat;
			newLat = LongRangeClamp.Of(newLat, -MaxLatitudeUnits.Get(), MaxLatitudeUnits.Get());
			newLong = SPointLongitude.Get(ref origin) - dLongPixels;

			// Only one circumference is added or removed, so the result lands in range only when
			// the overshoot is less than a full turn.
			if (newLong > HalfCircumferenceUnits.Get())
			{
				newLong -= CircumferenceUnits.Get();
			}
			else if (newLong < -HalfCircumferenceUnits.Get())
			{
				newLong += CircumferenceUnits.Get();
			}

			origin = new SPoint((int)newLat, (int)newLong);

			UpdateBounds();
		}

		public GeoPoint Origin
		{
			get
			{
				return SPointGeoPoint.Get(ref origin);
			}
		}

		public Bearing Heading
		{
			get
			{
				return heading;
			}
		}

		public void MapBearing(Bearing bearing, PixelPoint mapOrigin)
		{
			// The point under mapOrigin is read before heading changes, so it is found with the
			// old rotation and then kept at that pixel by TraceBoundary.
			if (BearingUnequal.Test(heading, bearing))
			{
				// On the sentinel pixel value there is no pixel to keep fixed, so the view only
				// rotates.
				if (mapOrigin._x == NumericConstants.GetInt32(9276) || mapOrigin._y == NumericConstants.GetInt32(9280))
				{
					heading = bearing;
					UpdateBounds();
					return;
				}

				SPoint p;
				PixelPointF x = new PixelPointF((float)mapOrigin._x, (float)mapOrigin._y);
				TryFromPixel(out p, in x);
				heading = bearing;
				TraceBoundary(p, mapOrigin);
			}
		}

		public void MapPoint(GeoPoint point, PixelPoint mapOrigin)
		{
			if (!GeoPointValid.Test(ref point)) return;
			SPoint p = default;
			SPointFromGeoPoint.Assign(ref p, point);
			// The movement tolerance grows with both distance and scale.
			Distance met = DistanceTimesFactor.Of(distance, scale);

			if (mapOrigin._x == NumericConstants.GetInt32(9284) || mapOrigin._y == NumericConstants.GetInt32(9288))
			{
				// With no pivot pixel, the origin jumps to the point only when it lies far enough
				// from the current origin; smaller moves are ignored.
				if (SPointsApart.Test(ref origin, p, DistanceTimesFactor.Of(met, NumericConstants.GetDouble(9292))))
				{
					origin = p;
					UpdateBounds();
					return;
				}
			}
			else
			{
				SPoint seek;
				PixelPointF x = new PixelPointF((float)mapOrigin._x, (float)mapOrigin._y);
				TryFromPixel(out seek, in x);

				if (SPointsApart.Test(ref seek, p, DistanceTimesFactor.Of(met, NumericConstants.GetDouble(9300))))
				{
					TraceBoundary(p, mapOrigin);
				}
			}
		}

		/// <summary>
		/// These explicit interface members simply forward to the class's own conversion methods.
		/// </summary>
		bool IPixelConverter2<SPoint>.TryToPixel(out PixelPointF pixel, in SPoint point)
		{
			return TryToPixel(out pixel, in point);
		}

		bool IPixelConverter2<SPoint>.TryFromPixel(out SPoint point, in PixelPointF pixel)
		{
			return TryFromPixel(out point, in pixel);
		}

		PixelPointF IPixelConverter2<SPoint>.ToPixel(in SPoint point)
		{
			return ToPixel(in point);
		}

		bool IPixelConverter.TryToPixel(out PixelPointF pixel, in GeoPoint geo)
		{
			return TryToPixel(out pixel, in geo);
		}

		bool IPixelConverter.TryToPixel(out PixelPointF pixel, in SPoint point)
		{
			return TryToPixel(out pixel, in point);
		}

		bool IPixelConverter.TryFromPixel(out SPoint point, in PixelPointF pixel)
		{
			return TryFromPixel(out point, in pixel);
		}

		PixelPointF IPixelConverter.ToPixel(in SPoint point)
		{
			return ToPixel(in point);
		}

		private sealed class ProjectedPoint2
		{
			private SPoint point;
			private long offset;
			private int direction;

			/// <summary>
			/// The offset comes from the longitude and level, and the direction from the latitude
			/// checked against that offset and the clip settings.
			/// </summary>
			public ProjectedPoint2(SPoint point, int level, ClipFlags flags)
			{
				this.point = point;
				offset = ComputeTileIndex(SPointLongitude.Get(ref point), level);
				direction = ComputeOutcode(SPointLatitude.Get(ref point), offset, flags);
			}

			public ProjectedPoint2(int x, long offset, int level, ClipFlags flags)
			{
				// The x value becomes the latitude slot, matching the first constructor, which
				// passes latitude to ComputeOutcode.
				point = new SPoint(x, WrapPixelColumn(offset, level));
				this.offset = offset;
				direction = ComputeOutcode(x, this.offset, flags);
			}

			internal ProjectedPoint2(ProjectedPoint2 other)
			{
				point = other.point;
				offset = other.offset;
				direction = other.direction;
			}

			public SPoint GetPoint()
			{
				return point;
			}

			public long GetOffset()
			{
				return offset;
			}

			public int GetDirection()
			{
				return direction;
			}
		}

		private partial struct ClipFlags
		{
			internal PixelRect Bounds;
			internal CylRect Cylinder;
			internal long MinTileX;
			internal long MinTileY;
			internal int Level;
			internal long Limit;
		}
	}
}
