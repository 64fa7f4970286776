/*
 * Draws projected geographic lines into a path writer by refining them adaptively. ScanSegment
 * interpolates a geographic midpoint through the clipper's target, projects it, and measures how
 * far it bends from the straight pixel chord. It then either clips straight pieces into the writer
 * or recurses on the halves with a smaller depth budget and the measured deviation as the next
 * tolerance. AddIntersectionPoints collects boundary crossings and inside points into a
 * caller-owned list and flushes each finished run through EmitOutline. Every method reads the
 * shared center longitude, and ScanSegment also reads boundsCursor.pixelBounds.
 */
using System.Collections.Generic;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Geodesy
{
	internal sealed partial class ExtentProjector : IPixelConverter2<SPoint>, IGeoPixelTransform, IPixelConverter, IPixelConverter2<EdgeRecord>
	{
		/// <summary>
		/// The depth parameter is a recursion budget. Each recursive call passes a depth made by
		/// subtracting from or dividing the current depth by a configured constant, and the check
		/// on depth is what eventually ends the recursion.
		/// </summary>
		void ScanSegment(ref IPathWriter writer, RectLineClipper clipper, ProjectedMapPoint start, ProjectedMapPoint end, double tolerance, int depth)
		{
			// When the endpoints lie far apart around the center longitude, the segment is never
			// clipped directly here. It is only split further or dropped.
			bool spansWrap = IsFarAwayFrom(MapPointProjected.Get(start), MapPointProjected.Get(end), SPointLongitude.Read(ref center));

			// Once the budget is used up, the straight chord is emitted as the final
			// approximation, unless the segment wraps.
			if (depth <= NumericConstants.GetInt32(9632))
			{
				if (!spansWrap)
					clipper.ClipLine(ref writer, start.PixelPoint, end.PixelPoint);

				return;
			}

			double startX = start.PixelPoint._x;

			PixelPointF startPixel = start.PixelPoint;
			double startY = startPixel._y;

			PixelPointF endPixel = end.PixelPoint;
			double endX = endPixel._x;

			PixelPointF endPixelForY = end.PixelPoint;
			double endY = endPixelForY._y;

			// This distance measure also serves as the divisor of the deviation computed further
			// down.
			double distance = Power.Compute(endX - startX, NumericConstants.GetDouble(9636)) + Power.Compute(endY - startY, NumericConstants.GetDouble(9644));

			// A chord that is already short stops early, but only below a depth limit.
			if (distance < NumericConstants.GetDouble(9652) && depth < NumericConstants.GetInt32(9660))
			{
				if (!spansWrap)
					clipper.ClipLine(ref writer, start.PixelPoint, end.PixelPoint);

				return;
			}

			// The midpoint is taken in geographic terms from the target, so it follows the
			// target's curve rather than the pixel chord.
			GeoPoint midGeo = clipper.Target.Interpolate(MapPointGeo.Get(start), MapPointGeo.Get(end));

			var mid = new ProjectedMapPoint(midGeo, projector.Project(midGeo), this);

			double chordMidX;
			double chordMidY;
			double midX;
			double midY;

			if (spansWrap)
			{
				// At low depth, a wrapping segment is discarded when its endpoint X difference is
				// below a minimum or above a span derived from UnitsPerDegree. Otherwise both
				// halves are rescanned.
				if (depth < NumericConstants.GetInt32(9664))
				{
					ProjectedPoint projected = MapPointProjected.Get(start);
					int startWrap = ProjectedPointX.Read(ref projected);
					projected = MapPointProjected.Get(end);

					// For example, endpoint X values 3 and -5 give a difference of 8.
					uint wrapDistance = AbsoluteDifference(startWrap, ProjectedPointX.Read(ref projected));
					if (wrapDistance < (uint)NumericConstants.GetInt32(9668) || wrapDistance > (uint)(NumericConstants.GetInt32(9672) * UnitsPerDegree.Read() - NumericConstants.GetInt32(9676)))
						return;
				}

				ScanSegment(ref writer, clipper, start, mid, tolerance, depth - NumericConstants.GetInt32(9680));
				ScanSegment(ref writer, clipper, mid, end, tolerance, depth - NumericConstants.GetInt32(9684));

				return;
			}

			chordMidX = (startX + endX) / NumericConstants.GetDouble(9688);
			chordMidY = (startY + endY) / NumericConstants.GetDouble(9696);

			PixelPointF midPixel = mid.PixelPoint;
			midX = midPixel._x;
			midY = mid.PixelPoint._y;

			// Both halves start with constant flags that the culling tests below may flip.
			bool drawFirst = (byte)NumericConstants.GetInt32(9704) != 0;
			bool drawSecond = (byte)NumericConstants.GetInt32(9708) != 0;

			PixelRectF bounds = default(PixelRectF);
			PixelRectFFromPixelRect.Set(ref bounds, boundsCursor.pixelBounds);

			// When the projected midpoint is off the chord midpoint, each bounds corner is tested
			// against the line through those two points, and the SignOf results are OR-ed into
			// sides.
			if (midX != chordMidX || midY != chordMidY)
			{
				int sides = NumericConstants.GetInt32(9712);
				sides |= SignOf((bounds._top - chordMidY) * (midX - chordMidX) - (bounds._left - chordMidX) * (midY - chordMidY));
				sides |= SignOf((bounds._top - chordMidY) * (midX - chordMidX) - (bounds._right - chordMidX) * (midY - chordMidY));
				sides |= SignOf((bounds._bottom - chordMidY) * (midX - chordMidX) - (bounds._left - chordMidX) * (midY - chordMidY));
				sides |= SignOf((bounds._bottom - chordMidY) * (midX - chordMidX) - (bounds._right - chordMidX) * (midY - chordMidY));

				// For the two configured side patterns, the start point's side of the same line
				// decides which half's flag changes. The two branches mirror each other.
				if (sides == NumericConstants.GetInt32(9716))
				{
					// Cross-product sign example: start (0,0), chord midpoint (2,0), midpoint
					// (2,1) gives 0*0 - (-2)*1 = 2.
					double side = (startY - chordMidY) * (midX - chordMidX) - (startX - chordMidX) * (midY - chordMidY);

					if (side < NumericConstants.GetDouble(9724))
						drawSecond = (byte)NumericConstants.GetInt32(9732) != 0;
					else if (side > NumericConstants.GetDouble(9736))
						drawFirst = (byte)NumericConstants.GetInt32(9744) != 0;
				}
				else if (sides == NumericConstants.GetInt32(9720))
				{
					double side = (startY - chordMidY) * (midX - chordMidX) - (startX - chordMidX) * (midY - chordMidY);

					if (side < NumericConstants.GetDouble(9748))
						drawFirst = (byte)NumericConstants.GetInt32(9756) != 0;
					else if (side > NumericConstants.GetDouble(9760))
						drawSecond = (byte)NumericConstants.GetInt32(9768) != 0;
				}
			}

			// The cross product of (midpoint minus chord midpoint) and (start minus end) measures
			// the bend. For example, (0,1) with (-4,0) gives 0*0 - 1*(-4) = 4. Its power is
			// divided by the larger of distance and a constant floor.
			double deviation = Power.Compute((midX - chordMidX) * (startY - endY) - (midY - chordMidY) * (startX - endX), NumericConstants.GetDouble(9772)) / DoubleMinMax.Max(distance, NumericConstants.GetDouble(9780));

			// When the bend is under tolerance at low depth, a half is culled if both of its
			// points lie beyond the same edge of the bounds. Those bounds are widened by a margin
			// scaled from the square root of the deviation.
			if (depth < NumericConstants.GetInt32(9788) && deviation < tolerance)
			{
				PixelRectF inflatedBounds = default(PixelRectF);
				PixelRectFCopy.Set(ref inflatedBounds, bounds);
				float margin = (float)(SquareRoot.Compute(deviation) * NumericConstants.GetDouble(9792));
				inflatedBounds = PixelRectFWiden.Compute(inflatedBounds, new PixelRectF(margin, margin, margin, margin));

				if (drawFirst)
				{
					if (start.PixelPoint._y < inflatedBounds._top && mid.PixelPoint._y < inflatedBounds._top || start.PixelPoint._x < inflatedBounds._left && mid.PixelPoint._x < inflatedBounds._left || start.PixelPoint._x > inflatedBounds._right && mid.PixelPoint._x > inflatedBounds._right || start.PixelPoint._y > inflatedBounds._bottom && mid.PixelPoint._y > inflatedBounds._bottom)
						drawFirst = (byte)NumericConstants.GetInt32(9800) != 0;
				}

				if (drawSecond)
				{
					if (end.PixelPoint._y < inflatedBounds._top && mid.PixelPoint._y < inflatedBounds._top || end.PixelPoint._x < inflatedBounds._left && mid.PixelPoint._x < inflatedBounds._left || end.PixelPoint._x > inflatedBounds._right && mid.PixelPoint._x > inflatedBounds._right || end.PixelPoint._y > inflatedBounds._bottom && mid.PixelPoint._y > inflatedBounds._bottom)
						drawSecond = (byte)NumericConstants.GetInt32(9804) != 0;
				}
			}

			// When the curve is flat enough and the tolerance falls in the accepted range, the
			// flagged halves are clipped as straight lines and the scan stops.
			if (deviation < NumericConstants.GetDouble(9808) && tolerance < NumericConstants.GetDouble(9816))
			{
				if (tolerance >= NumericConstants.GetDouble(9824))
				{
					if (!spansWrap)
					{
						if (drawFirst)
							clipper.ClipLine(ref writer, start.PixelPoint, mid.PixelPoint);

						if (drawSecond)
							clipper.ClipLine(ref writer, mid.PixelPoint, end.PixelPoint);
					}

					return;
				}
			}

			// Of the two halves, the one whose start-side distance measure is smaller has its
			// depth divided, and the other has its depth reduced by subtraction.
			if (drawFirst && drawSecond)
			{
				if (Power.Compute(midX - startX, NumericConstants.GetDouble(9832)) + Power.Compute(midY - startY, NumericConstants.GetDouble(9840)) < Power.Compute(midX - endX, NumericConstants.GetDouble(9848)) + Power.Compute(midY - endY, NumericConstants.GetDouble(9856)))
					{
						ScanSegment(ref writer, clipper, start, mid, deviation, depth / NumericConstants.GetInt32(9864));
						ScanSegment(ref writer, clipper, mid, end, deviation, depth - NumericConstants.GetInt32(9868));
						return;
					}

				ScanSegment(ref writer, clipper, start, mid, deviation, depth - NumericConstants.GetInt32(9872));
				ScanSegment(ref writer, clipper, mid, end, deviation, depth / NumericConstants.GetInt32(9876));
				return;
			}

			if (drawFirst)
			{
				ScanSegment(ref writer, clipper, start, mid, deviation, depth - NumericConstants.GetInt32(9880));
				return;
			}

			if (drawSecond)
				ScanSegment(ref writer, clipper, mid, end, deviation, depth - NumericConstants.GetInt32(9884));
		}

		/// <summary>
		/// The difference is taken in int before the cast, so it can wrap for operands of opposite
		/// sign and large magnitude.
		/// </summary>
		private static uint AbsoluteDifference(int first, int second)
		{
			return (uint)(first < second ? second - first : first - second);
		}

		/// <summary>
		/// GetZoom acts as a bitmask here: zero marks a point that is appended as-is, and a shared
		/// nonzero bit between the two points adds nothing.
		/// </summary>
		void AddIntersectionPoints(ref IPathWriter writer, List<ProjectedPoint> points, ClipPosition previous, ClipPosition current, ref ClipContext context)
		{
			// A timestamp jump larger than HalfCircumferenceUnits is handled as a wrap. An inside
			// previous point closes the run with an exit point and flushes it, and an inside
			// current point opens a new run with an entry point.
			if (LongMagnitude.Compute(current.GetTimestamp() - previous.GetTimestamp()) > HalfCircumferenceUnits.Read())
			{
				if (current.GetZoom() == 0 || previous.GetZoom() == 0)
				{
					if (previous.GetZoom() == 0)
					{
						ProjectedPoint exitPoint = IntersectWithBoundary(previous, current, ref context);
						ProjectedPointListAdder.Add(points, exitPoint);
						EmitOutline(ref writer, points);
						ProjectedPointListClearer.Clear(points);
					}

					if (current.GetZoom() == 0)
					{
						ProjectedPoint entryPoint = IntersectWithBoundary(current, previous, ref context);
						ProjectedPointListAdder.Add(points, entryPoint);
						ProjectedPointListAdder.Add(points, current.GetPosition());
					}
				}

				return;
			}

			ProjectedPoint crossing;

			if ((current.GetZoom() & previous.GetZoom()) != 0)
				return;

			// The crossing toward the previous point's boundary is kept if the current point is
			// inside or the crossing, wrapped around the center, has a zero outcode.
			if (previous.GetZoom() != 0)
			{
				crossing = ComputeCrossingPoint(current, previous, previous.GetZoom(), ref context);

				if (current.GetZoom() == 0 || ComputeOutcode(ProjectedPointY.Read(ref crossing), WrapLongitude(ProjectedPointX.Read(ref crossing), SPointLongitude.Read(ref center)), ref context) == 0)
					ProjectedPointListAdder.Add(points, crossing);
			}

			// Leaving the region ends a run, so the crossing is added and the list is flushed and
			// cleared.
			if (current.GetZoom() != 0)
			{
				crossing = ComputeCrossingPoint(previous, current, current.GetZoom(), ref context);

				if (previous.GetZoom() == 0 || ComputeOutcode(ProjectedPointY.Read(ref crossing), WrapLongitude(ProjectedPointX.Read(ref crossing), SPointLongitude.Read(ref center)), ref context) == 0)
					ProjectedPointListAdder.Add(points, crossing);

				EmitOutline(ref writer, points);
				ProjectedPointListClearer.Clear(points);
			}
			else
				ProjectedPointListAdder.Add(points, current.GetPosition());
		}

		/// <summary>
		/// Runs shorter than a threshold are skipped. Otherwise the writer is extended by the point
		/// count, and consecutive points are projected and written pairwise. The list is left
		/// intact, so callers clear it.
		/// </summary>
		void EmitOutline(ref IPathWriter writer, List<ProjectedPoint> points)
		{
			if (ProjectedPointListCounter.Count(points) < NumericConstants.GetInt32(9888))
				return;

			writer.ExtendLast(ProjectedPointListCounter.Count(points));
			PixelPointF previousPixel, currentPixel;
			ProjectedPoint point = ProjectedPointListItem.Get(points, NumericConstants.GetInt32(9892));
			ProjectToPixel(out previousPixel, ref point);

			for (int index = NumericConstants.GetInt32(9896); index < ProjectedPointListCounter.Count(points); index += NumericConstants.GetInt32(9900))
			{
				point = ProjectedPointListItem.Get(points, index);
				ProjectToPixel(out currentPixel, ref point);
				writer.AddSegment(previousPixel, currentPixel);
				previousPixel = currentPixel;
			}
		}
	}
}
