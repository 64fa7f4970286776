/*
 * Builds a closed ring of points around a geodesic line and wraps it in a CircleIntersection.
 * ComputeEndSide gives a SidePoints entry: an axis point plus one offset point on each side of it.
 * ComputeStartSide reuses it on the reversed line. Subdivide then fills the shared sides list in
 * order from start to end, adding midpoints where a straight chord strays too far from the offset.
 * BuildBuffer walks the Near points forward and the Far points backward, adding arcs around the
 * ends for some load states. Pairwise is a separate extension that yields consecutive pairs.
 */
using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Geodesy
{
    public static class RouteBuffer
    {
        /// <summary>
        /// Sets how many points Arc yields and divides Arc's sweep into equal steps, so changing it
        /// changes both arc density and step size.
        /// </summary>
        private static readonly int ArcSegments = NumericConstants.GetInt32(300);

        public static CircleIntersection BuildBuffer(GeodesicLine line, Distance width, LoadState state)
        {
            // The width divided by a constant; this one distance is used for the side offsets and
            // for the end extensions below.
            var offset = DistanceDividedBy.Of(width, NumericConstants.GetDouble(0));
            GeodesicLine axis;
            List<SidePoints> sides;
            List<GeoPoint> points;
            GeoPoint end;
            Bearing bearing;
            Distance length;
            // For this state the axis is lengthened by offset at both ends: back from MinPoint
            // along the reverse of NorthBearing, and on from MaxPoint along SouthBearing.
            if ((int)state == NumericConstants.GetInt32(8))
            {
                var start = line.MinPoint;
                bearing = line.NorthBearing;
                var extendedStart = new GeodesicLine(start, OppositeBearing.Of(ref bearing), offset).MaxPoint;
                end = new GeodesicLine(line.MaxPoint, line.SouthBearing, offset).MaxPoint;
                axis = new GeodesicLine(extendedStart, end);
                length = axis.ComputeLength();
                // If the lengthened axis has this exact length, no sides are built and a shape
                // from the bounds around MinPoint with radius offset is returned instead.
                if (DistanceMeters.Get(ref length) == NumericConstants.GetDouble(12))
                {
                    return CircleIntersection.FromBounds(new CylRect(new SPoint(line.MinPoint), offset));
                }
            }
            else
            {
                axis = line;
            }
            sides = new List<SidePoints>();
            // Only a start side with a valid Near lets the end side be tried. Otherwise sides
            // stays short and the count check below decides the result.
            var first = ComputeStartSide(axis, offset);
            if (GeoPointValid.Test(ref first.Near))
            {
                sides.Add(first);
                var last = ComputeEndSide(axis, offset);
                if (GeoPointValid.Test(ref last.Near))
                {
                    // Subdivide adds any midpoints and then last itself, so sides runs in order
                    // from the start of the axis to its end.
                    Subdivide(sides, last, offset);
                }
            }
            // Too few sides to form a ring gives an empty point list rather than a degenerate
            // shape.
            if (sides.Count < NumericConstants.GetInt32(20))
            {
                return new CircleIntersection((IList<GeoPoint>)new List<GeoPoint>());
            }

            points = new List<GeoPoint>(sides.Count * NumericConstants.GetInt32(24) + (int)state == NumericConstants.GetInt32(28) ? ArcSegments * NumericConstants.GetInt32(36) : NumericConstants.GetInt32(32));

            // Ring order is Near points from start to end, an optional arc around the axis end,
            // Far points from end to start, then an optional arc around the start. Each step
            // begins near where the one before it stopped.
            points.AddRange(sides.Select(side => side.Near));
            if ((int)state == NumericConstants.GetInt32(40))
            {
                // The arc turns around axis.MaxPoint starting from the last Near point, joining
                // the Near side to the reversed Far side.
                points.AddRange(Arc(sides.Last().Near, axis.MaxPoint));
            }
            points.AddRange(sides.Select(side => side.Far).Reverse());
            if ((int)state == NumericConstants.GetInt32(44))
            {
                // The arc turns around axis.MinPoint starting from the first Far point, leading
                // back toward the first Near point.
                points.AddRange(Arc(sides.First().Far, axis.MinPoint));
            }
            return new CircleIntersection((IList<GeoPoint>)points);
        }

        /// <summary>
        /// Lazily yields ArcSegments points at the distance of start from center, each one step of
        /// bearing past the one before. The start point itself is never yielded. The code runs only
        /// when the caller enumerates, as AddRange does.
        /// </summary>
        private static IEnumerable<GeoPoint> Arc(GeoPoint start, GeoPoint center)
        {
            var radiusLine = new GeodesicLine(center, start);
            var radius = radiusLine.ComputeLength();
            var bearing = radiusLine.NorthBearing;
            var step = new Bearing(NumericConstants.GetDouble(11620) / ArcSegments, (AngleUnits)NumericConstants.GetInt32(11628));

            for (int index = NumericConstants.GetInt32(11632); index < ArcSegments; index += NumericConstants.GetInt32(11648))
            {
                bearing = BearingSum.Of(bearing, step);
                var spoke = new GeodesicLine(center, bearing, radius);
                yield return spoke.MaxPoint;
            }
        }

        /// <summary>
        /// Places offset points at line.MaxPoint, one on each side, at bearings formed by
        /// subtracting and adding constant angles to SouthBearing. A reference point is placed at
        /// MaxPoint's longitude, with its latitude picked by comparing MaxPoint's latitude to a
        /// constant.
        /// </summary>
        private static SidePoints ComputeEndSide(GeodesicLine line, Distance width)
        {
            Distance halfChord = default(Distance);
            GeoPoint pole;
            Bearing rightBearing;
            GeodesicLine right;
            Bearing leftBearing;
            GeodesicLine left;
            var point = line.MaxPoint;
            var angle = GeoPointLatitude.Get(ref point);
            double poleLatitude = AngleDegrees.Get(ref angle) > NumericConstants.GetDouble(52) ? NumericConstants.GetDouble(68) : NumericConstants.GetDouble(60);
            point = line.MaxPoint;
            angle = GeoLongitude.Get(ref point);
            pole = GeoPointFromNumbers.Create(poleLatitude, AngleDegrees.Get(ref angle), (AngleUnits)NumericConstants.GetInt32(76));
            point = line.MaxPoint;
            // This step applies only when MaxPoint is not close to the reference point but
            // MinPoint is.
            if (!GeoPointsClose.Test(ref point, pole, width))
            {
                point = line.MinPoint;
                if (GeoPointsClose.Test(ref point, pole, width))
                {
                    point = line.MaxPoint;
                    while (!GeoPointsClose.Test(ref point, pole, width) && DistanceGreater.Test(line.ComputeLength(), DistanceSum.Of(width, DistanceFromMeters.Create(NumericConstants.GetDouble(80)))))
                    {
                        // Each pass rebuilds the line from MinPoint with its length cut by width.
                        // The loop ends once MaxPoint comes close or the length is no longer above
                        // width plus a margin.
                        line = new GeodesicLine(line.MinPoint, line.NorthBearing, DistanceDifference.Of(line.ComputeLength(), width));
                        point = line.MaxPoint;
                    }
                }
            }
            point = line.MaxPoint;
            if (!GeoPointsClose.Test(ref point, pole, width))
            {
                angle = GeoPointLatitude.Get(ref pole);
                var poleDegrees = AngleDegrees.Get(ref angle);
                point = line.MaxPoint;
                angle = GeoPointLatitude.Get(ref point);
                var difference = AbsoluteValue.Of(poleDegrees - AngleDegrees.Get(ref angle));
                // halfChord grows in proportion to the gap in latitude degrees between MaxPoint
                // and the reference point. limit scales that value, and width is cut down to limit
                // when it is larger.
                DistanceFromValue.Assign(ref halfChord, difference * NumericConstants.GetDouble(88), (Distance.Units)NumericConstants.GetInt32(96));
                var limit = DistanceTimesFactor.Of(FactorTimesDistance.Of(NumericConstants.GetDouble(100), halfChord), NumericConstants.GetDouble(108));
                if (DistanceGreater.Test(width, limit))
                {
                    width = limit;
                }
            }
            rightBearing = BearingDifference.Of(line.SouthBearing, BearingFromDegrees.Create(NumericConstants.GetDouble(116)));
            right = new GeodesicLine(line.MaxPoint, rightBearing, width);
            if (!right.HasValidEnds)
            {
                // The retry starts from a fraction of the width and keeps dividing. The second
                // break stops it once the distance drops below a fixed number of meters, even if
                // the ends are still invalid.
                var rightDistance = DistanceDividedBy.Of(width, NumericConstants.GetDouble(124));
                // This loop is entered only when the full-width line lacks valid ends. It repeats with
                // a rescaled distance until the line has valid ends or the distance check passes.
                while (true)
                {
                    right = new GeodesicLine(line.MaxPoint, rightBearing, rightDistance);
                    if (right.HasValidEnds)
                    {
                        break;
                    }
                    if (DistanceLess.Test(rightDistance, DistanceFromMeters.Create(NumericConstants.GetDouble(132))))
                    {
                        break;
                    }
                    rightDistance = DistanceDividedBy.Of(rightDistance, NumericConstants.GetDouble(140));
                }
            }
            leftBearing = BearingSum.Of(line.SouthBearing, new Bearing(NumericConstants.GetDouble(148), (AngleUnits)NumericConstants.GetInt32(156)));
            left = new GeodesicLine(line.MaxPoint, leftBearing, width);
            if (!left.HasValidEnds)
            {
                // Same retry as the right side, with its own divisor and floor.
                var leftDistance = DistanceDividedBy.Of(width, NumericConstants.GetDouble(160));
                while (true)
                {
                    left = new GeodesicLine(line.MaxPoint, leftBearing, leftDistance);
                    if (left.HasValidEnds)
                    {
                        break;
                    }
                    if (DistanceLess.Test(leftDistance, DistanceFromMeters.Create(NumericConstants.GetDouble(168))))
                    {
                        break;
                    }
                    leftDistance = DistanceDividedBy.Of(leftDistance, NumericConstants.GetDouble(176));
                }
            }
            // If only one side has valid ends, the missing offset falls back to the axis point, so
            // both fields are always set.
            if (right.HasValidEnds || left.HasValidEnds)
            {
                return new SidePoints(line.MaxPoint, right.HasValidEnds ? right.MaxPoint : line.MaxPoint, left.HasValidEnds ? left.MaxPoint : line.MaxPoint);
            }
            // The parameterless SidePoints leaves its points at their defaults. Callers find this
            // case by testing Near with GeoPointValid.
            return new SidePoints();
        }

        /// <summary>
        /// Holds an axis point (Start) and the two offset points beside it. The fields are plain
        /// fields so they can be passed by ref to the GeoPoint helpers.
        /// </summary>
        private sealed class SidePoints
        {
            internal SidePoints(GeoPoint Start, GeoPoint near, GeoPoint far)
            {
                this.Start = Start;
                Near = near;
                Far = far;
            }
            internal SidePoints()
            {
            }

            internal void SwapNearFar()
            {
                var temp = Near;
                Near = Far;
                Far = temp;
            }

            internal GeoPoint Near;
            internal GeoPoint Start;
            internal GeoPoint Far;
        }

        /// <summary>
        /// Running ComputeEndSide on the reversed line puts the offsets at the original MinPoint.
        /// Reversing the direction also flips the sides, so the swap puts Near back on the same
        /// side as the end side's Near.
        /// </summary>
        private static SidePoints ComputeStartSide(GeodesicLine line, Distance width)
        {
            var side = ComputeEndSide(new GeodesicLine(line.MaxPoint, line.MinPoint), width);
            side.SwapNearFar();
            return side;
        }

        /// <summary>
        /// Refines the offset recursively by halving the chord between the last stored side and
        /// side. Points are appended only in axis order, which keeps the ring from crossing itself.
        /// </summary>
        private static void Subdivide(List<SidePoints> sides, SidePoints side, Distance width)
        {
            var chord = new GeodesicLine(sides.Last().Start, side.Start);
            var half = new GeodesicLine(chord.MinPoint, chord.Center());
            var middle = ComputeEndSide(half, width);

            Distance deviation;
            // Chords above the upper length set deviation to the full width, so they are usually
            // split. Chords below the lower length set it to zero, so they are accepted without
            // measuring.
            if (DistanceGreater.Test(chord.ComputeLength(), new Distance(NumericConstants.GetDouble(184), (Distance.Units)NumericConstants.GetInt32(192))))
            {
                deviation = width;
            }
            else if (DistanceLess.Test(chord.ComputeLength(), new Distance(NumericConstants.GetDouble(196), (Distance.Units)NumericConstants.GetInt32(204))))
            {
                deviation = Distance.Zero;
            }
            else
            {
                var nearChord = new GeodesicLine(sides.Last().Near, side.Near);
                var nearHalf = new GeodesicLine(nearChord.MinPoint, nearChord.Center());
                // Measures how far the offset point at the axis midpoint sits from the midpoint of
                // the straight Near chord. The cosine of the angle to the axis keeps only the part
                // of that gap along the axis bearing.
                var offsetLine = new GeodesicLine(middle.Near, nearHalf.MaxPoint);
                var offsetLength = offsetLine.ComputeLength();
                var turn = BearingDifference.Of(offsetLine.NorthBearing, half.SouthBearing);
                var projected = DistanceTimesFactor.Of(offsetLength, BearingCosine.Of(ref turn));
                deviation = DistanceAbsolute.Of(ref projected);
            }

            var latitude = GeoPointLatitude.Get(ref middle.Start);
            var degrees = AbsoluteValue.Of(AngleDegrees.Get(ref latitude));
            // The tolerance factor is fixed below the lower latitude and above the upper one, and
            // changes linearly in between.
            double tolerance
                = degrees < NumericConstants.GetDouble(208) ? NumericConstants.GetDouble(264)
                : degrees > NumericConstants.GetDouble(216) ? NumericConstants.GetDouble(256)
                : (degrees - NumericConstants.GetDouble(224)) * NumericConstants.GetDouble(232) / NumericConstants.GetDouble(240) + NumericConstants.GetDouble(248);

            if (DistanceLess.Test(deviation, DistanceTimesFactor.Of(width, tolerance))
                || DistanceLess.Test(deviation, DistanceFromMeters.Create(NumericConstants.GetDouble(272))))
            {
                // Within tolerance, the middle point is still kept when the deviation is above
                // both a fraction of the tolerance and a fixed minimum. This keeps visible bends
                // without adding points on nearly straight parts.
                if (DistanceGreater.Test(deviation, DistanceTimesFactor.Of(DistanceTimesFactor.Of(width, tolerance), NumericConstants.GetDouble(280))))
                {
                    if (DistanceGreater.Test(deviation, DistanceFromMeters.Create(NumericConstants.GetDouble(288))))
                    {
                        sides.Add(middle);
                    }
                }
                sides.Add(side);
            }
            else
            {
                // The first half is refined before the second, so the points still come out in
                // order.
                Subdivide(sides, middle, width);
                Subdivide(sides, side, width);
            }
        }

        /// <summary>
        /// Yields each element paired with the one before it, such as (a,b),(b,c) for a,b,c. An
        /// empty or one-element source yields nothing. The using block disposes the enumerator even
        /// if the caller stops early.
        /// </summary>
        public static IEnumerable<(PairItem, PairItem)> Pairwise<PairItem>(this IEnumerable<PairItem> source)
        {
            using (var enumerator = source.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                {
                    yield break;
                }
                var previous = enumerator.Current;
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    yield return (previous, current);
                    previous = current;
                }
            }
        }
    }
}
