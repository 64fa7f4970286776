/*
 * Draws projected edges and polygon outlines into an IPathWriter, clipped to the current bounds.
 * ClipEdge splits an edge recursively at a point interpolated in geographic space. Each half is
 * either handed to the RectLineClipper, split again or dropped, depending on recursion depth, how
 * far the projected split point bends away from the straight chord, and which side of that bend
 * the clip bounds lie on. AppendClipped gathers consecutive projected points into a caller-owned
 * list, adds boundary crossing points, and flushes each run through EmitPolygon. The caller keeps
 * that list across successive calls so a run can span many segments. Both paths read the shared
 * origin field; ClipEdge also reads clipMode.
 */
using System.Collections.Generic;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

// ReSharper disable once CheckNamespace
namespace Geodesy
{
    internal sealed partial class ContourTracer: IGeoPixelTransform, IPixelConverter, IPixelConverter2<SPoint>
    {
        /// <summary>
        /// The depth argument limits recursion and shrinks on each split. The value a computed
        /// below is passed to the recursive calls as their tolerance, so each level compares
        /// against the bend measured by its parent.
        /// </summary>
        private void ClipEdge(ref IPathWriter writer, RectLineClipper clipper, PixelLocator start, PixelLocator end, double tolerance, int depth)
		{
			PixelRectF t = default;
			PixelRectF aa = default;

			// While g is true, no segment is written directly at this level; the edge can only be
			// split further or dropped.
			var g = IsSameTile(LocatorScreenPoint.Get(start), LocatorScreenPoint.Get(end),
				SPointLongitude.Get(ref origin));

			// At or below the depth floor the edge is drawn straight, or skipped when g holds.
			if (depth <= NumericConstants.GetInt32(7944))
			{
				if (!g)
				{
					clipper.ClipLine(ref writer, start.PixelPosition, end.PixelPosition);
				}
				return;
			}

			var p1 = start.PixelPosition;
			var p1X = p1._x;
			var p1Y = start.PixelPosition._y;
			var p2X = end.PixelPosition._x;
			var p2Y = end.PixelPosition._y;
			// d combines powers of the pixel-space x and y differences and serves as a length
			// measure of the chord.
			var d = Power.Of(p2X - p1X, NumericConstants.GetDouble(7948)) + Power.Of(p2Y - p1Y, NumericConstants.GetDouble(7956));

			if (d < NumericConstants.GetDouble(7964) && depth < NumericConstants.GetInt32(7972))
			{
				if (!g)
				{
					clipper.ClipLine(ref writer, start.PixelPosition, end.PixelPosition);
				}
				return;
			}

			// The split point is interpolated between the geographic locations and then projected,
			// so it follows the curve rather than the straight pixel line.
			PixelLocator m = new PixelLocator(clipper.Target.Interpolate(LocatorGeoLocation.Get(start), LocatorGeoLocation.Get(end)), this);

			if (g)
			{
				if (depth < NumericConstants.GetInt32(7976))
				{
					int h, i;
					SPoint t28 = LocatorScreenPoint.Get(start);
					h = SPointLongitude.Get(ref t28);
					t28 = LocatorScreenPoint.Get(end);
					i = SPointLongitude.Get(ref t28);
					var j = AbsDelta(h, i);
					// When the longitude difference falls outside the allowed band, the edge is
					// dropped instead of split.
					if (j < (uint)NumericConstants.GetInt32(7980) || j > (uint)(NumericConstants.GetInt32(7984) * UnitsPerDegree.Get() - NumericConstants.GetInt32(7988)))
					{
						return;
					}
				}
				ClipEdge(ref writer, clipper, start, m, tolerance, depth - NumericConstants.GetInt32(7992));
				ClipEdge(ref writer, clipper, m, end, tolerance, depth - NumericConstants.GetInt32(7996));
				return;
			}

			// t1 is computed from the chord endpoints; it is compared with the projected split
			// point pm to measure the bend.
			var t1X = (p1X + p2X) / NumericConstants.GetDouble(8000);
			var t1Y = (p1Y + p2Y) / NumericConstants.GetDouble(8008);
			var pmX = m.PixelPosition._x;
			var pmY = m.PixelPosition._y;
			var pcl = NumericConstants.GetInt32(8016) != 0;
			var pcr = NumericConstants.GetInt32(8020) != 0;
			PixelRectFFromPixelRect.Assign(ref t, clipMode.Bounds);
			// If pm coincides with t1 there is no line to test corners against, so pcl and pcr
			// keep their initial values.
			if (pmX != t1X || pmY != t1Y)
			{
				var n = NumericConstants.GetInt32(8024);
				// Each corner of the bounds is tested for which side of the line through t1 and pm
				// it lies on, and the sign results are OR-ed into n. One pattern of n enables one
				// half and the other pattern enables the other half, depending on the side where
				// p1 lies.
				n |= ExtentProjector.SignOf((t._top - t1Y) * (pmX - t1X) - (t._left - t1X) * (pmY - t1Y));
				n |= ExtentProjector.SignOf((t._top - t1Y) * (pmX - t1X) - (t._right - t1X) * (pmY - t1Y));
				n |= ExtentProjector.SignOf((t._bottom - t1Y) * (pmX - t1X) - (t._left - t1X) * (pmY - t1Y));
				n |= ExtentProjector.SignOf((t._bottom - t1Y) * (pmX - t1X) - (t._right - t1X) * (pmY - t1Y));
				if (n == NumericConstants.GetInt32(8028))
				{
					var v = (p1Y - t1Y) * (pmX - t1X) - (p1X - t1X) * (pmY - t1Y);
					if (v < NumericConstants.GetDouble(8036))
					{
						pcr = NumericConstants.GetInt32(8044) != 0;
					}
					else if (v > NumericConstants.GetDouble(8048))
					{
						pcl = NumericConstants.GetInt32(8056) != 0;
					}
				}
				else if (n == NumericConstants.GetInt32(8032))
				{
					var v = (p1Y - t1Y) * (pmX - t1X) - (p1X - t1X) * (pmY - t1Y);
					if (v < NumericConstants.GetDouble(8060))
					{
						pcl = NumericConstants.GetInt32(8068) != 0;
					}
					else if (v > NumericConstants.GetDouble(8072))
					{
						pcr = NumericConstants.GetInt32(8080) != 0;
					}
				}
			}

			// a is a power of the cross product of pm - t1 with the chord, divided by d capped by
			// a constant, which gives a bend measure that stays bounded for long chords.
			var a = Power.Of((pmX - t1X) * (p1Y - p2Y) - (pmY - t1Y) * (p1X - p2X), NumericConstants.GetDouble(8084)) / DoubleMinMax.Min(d, NumericConstants.GetDouble(8092));

			if (depth < NumericConstants.GetInt32(8100) && a < tolerance)
			{
				// The bounds are widened by a margin derived from the square root of a, so a half
				// is only rejected when its bend cannot reach back into the view.
				PixelRectFCopy.Assign(ref aa, t);
				var r = (float)(SquareRoot.Of(a) * NumericConstants.GetDouble(8104));
				aa = PixelRectFWiden.Of(aa, new PixelRectF(r, r, r, r));
				if (pcl)
				{
					var t16 = start.PixelPosition;
					var t17 = m.PixelPosition;
					// A half whose two endpoints both lie beyond the same edge of the widened
					// bounds cannot cross them, so it is disabled.
					if (t16._y < aa._top && t17._y < aa._top || t16._x < aa._left && t17._x < aa._left || t16._x > aa._right && t17._x > aa._right || t16._y > aa._bottom && t17._y > aa._bottom)
					{
						pcl = NumericConstants.GetInt32(8112) != 0;
					}
				}
				if (pcr)
				{
					var t18 = end.PixelPosition;
					var t19 = m.PixelPosition;
					if (t18._y < aa._top && t19._y < aa._top || t18._x < aa._left && t19._x < aa._left || t18._x > aa._right && t19._x > aa._right || t18._y > aa._bottom && t19._y > aa._bottom)
					{
						pcr = NumericConstants.GetInt32(8116) != 0;
					}
				}
			}

			// When both the bend and the tolerance fall within these limits, the enabled halves
			// are drawn straight with no further splitting.
			if (a < NumericConstants.GetDouble(8120) && tolerance < NumericConstants.GetDouble(8128) && tolerance >= NumericConstants.GetDouble(8136))
			{
				if (!g)
				{
					if (pcl)
					{
						clipper.ClipLine(ref writer, start.PixelPosition, m.PixelPosition);
					}
					if (pcr)
					{
						clipper.ClipLine(ref writer, m.PixelPosition, end.PixelPosition);
					}
				}
				return;
			}

			if (pcl)
			{
				if (pcr)
				{
					// Comparing distances from pm to each endpoint decides which half has its
					// depth divided and which has it decremented, so the two halves get different
					// depth budgets.
					if (Power.Of(pmX - p1X, NumericConstants.GetDouble(8144)) + Power.Of(pmY - p1Y, NumericConstants.GetDouble(8152)) < Power.Of(pmX - p2X, NumericConstants.GetDouble(8160)) + Power.Of(pmY - p2Y, NumericConstants.GetDouble(8168)))
					{
						ClipEdge(ref writer, clipper, start, m, a, depth / NumericConstants.GetInt32(8176));
						ClipEdge(ref writer, clipper, m, end, a, depth - NumericConstants.GetInt32(8180));
						return;
					}
					ClipEdge(ref writer, clipper, start, m, a, depth - NumericConstants.GetInt32(8184));
					ClipEdge(ref writer, clipper, m, end, a, depth / NumericConstants.GetInt32(8188));
					return;
				}
				ClipEdge(ref writer, clipper, start, m, a, depth - NumericConstants.GetInt32(8192));
				return;
			}
			if (pcr)
			{
				ClipEdge(ref writer, clipper, m, end, a, depth - NumericConstants.GetInt32(8196));
			}
		}

		/// <summary>
		/// In the default unchecked context a wrapped int difference still casts to the correct
		/// unsigned magnitude, for example first = int.MinValue and second = int.MaxValue gives
		/// 4294967295.
		/// </summary>
		private static uint AbsDelta(int first, int second)
		{
			if (first < second)
			{
				return (uint)(second - first);
			}

			return (uint)(first - second);
		}

		private void AppendClipped(ref IPathWriter writer, List<SPoint> points, ProjectedPoint2 previous, ProjectedPoint2 current, ClipFlags flags)
		{
			// An offset jump larger than HalfCircumferenceUnits is treated as wrapping around the
			// cylinder. On that path the inside end is clipped to the cylinder: an exit closes and
			// flushes the run, and an entry starts a new run with the clip point and the current
			// point.
			if (LongMagnitude.Of(current.GetOffset() - previous.GetOffset()) > HalfCircumferenceUnits.Get())
			{
				if (current.GetDirection() == 0 || previous.GetDirection() == 0)
				{
					if (previous.GetDirection() == 0)
					{
						var g = ClipToCylinder(ref previous, ref current, flags);
						SPointListAdder.Add(points, g);
						EmitPolygon(ref writer, points);
						SPointListClearer.Clear(points);
					}

					if (current.GetDirection() == 0)
					{
						var h = ClipToCylinder(ref current, ref previous, flags);
						SPointListAdder.Add(points, h);
						SPointListAdder.Add(points, current.GetPoint());
					}
				}
				return;
			}

			// Directions sharing a set bit mean both points lie outside on a common side, so the
			// segment adds nothing.
			if ((current.GetDirection() & previous.GetDirection()) == 0)
			{
				if (previous.GetDirection() != 0)
				{
					var i = GetAppliableOffset(ref current, ref previous, previous.GetDirection(), ref flags);
					// The entry point is kept only if the current point is inside or the entry
					// point itself has an outcode of zero.
					if (current.GetDirection() == 0 || ComputeOutcode(SPointLatitude.Get(ref i), ComputeTileIndex(SPointLongitude.Get(ref i), SPointLongitude.Get(ref origin)), flags) == 0)
					{
						SPointListAdder.Add(points, i);
					}
				}

				if (current.GetDirection() != 0)
				{
					var j = GetAppliableOffset(ref previous, ref current, current.GetDirection(), ref flags);
					if (previous.GetDirection() == 0 || ComputeOutcode(SPointLatitude.Get(ref j), ComputeTileIndex(SPointLongitude.Get(ref j), SPointLongitude.Get(ref origin)), flags) == 0)
					{
						SPointListAdder.Add(points, j);
					}

					// Leaving the bounds ends the run: it is flushed and the list is cleared for
					// the next entry.
					EmitPolygon(ref writer, points);
					SPointListClearer.Clear(points);
					return;
				}

				SPointListAdder.Add(points, current.GetPoint());
			}
		}

		private void EmitPolygon(ref IPathWriter writer, List<SPoint> points)
		{
			// Runs with too few points are left in the list unwritten.
			if (SPointListCounter.Count(points) < NumericConstants.GetInt32(8200))
			{
				return;
			}
			// The writer is told how many points follow before the segments are added.
			writer.ExtendLast(SPointListCounter.Count(points));
			PixelPointF p;
			PixelPointF q;

			var sp = SPointListItem.Get(points, NumericConstants.GetInt32(8204));
			ProjectPoint(out p, ref sp);
			var j = NumericConstants.GetInt32(8208);
			while (j < SPointListCounter.Count(points))
			{
				sp = SPointListItem.Get(points, j);
				ProjectPoint(out q, ref sp);
				// Each segment starts at the previous projected point, so the points are joined
				// into one continuous chain.
				writer.AddSegment(p, q);
				p = q;
				j += NumericConstants.GetInt32(8212);
			}
		}
	}
}
