/*
 * Does plane geometry on an abstract position type. Each position is turned into a pair of doubles
 * by ToCoords, the work is done on those pairs, and results go back through FromCoords. A subclass
 * supplies only those two conversions; vector arithmetic, distances, polygon tests, polyline
 * walking and line intersection are built on them. Polygons and polylines arrive as enumerables of
 * positions, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using static System.Math;

namespace Geometry
{
    public abstract class PlanarSpace<ll>
    {
        /// <summary>
        /// Gives the pair that every other method computes on; the first item acts as the x axis
        /// and the second as the y axis in all formulas below.
        /// </summary>
        protected abstract (double, double) ToCoords(in ll pos);

        /// <summary>
        /// Every position this class derives or returns, including difference vectors, is built
        /// through this conversion.
        /// </summary>
        protected abstract ll FromCoords(double lat, double lon);

        protected ll FromCoords(in (double, double) pos)
        {
            return FromCoords(pos.Item1, pos.Item2);
        }

        /// <summary>
        /// Sums componentwise in coordinate space; virtual so a subclass can replace the round trip
        /// through ToCoords and FromCoords.
        /// </summary>
        protected virtual ll Add(in ll start, in ll stop)
        {
            var fst = ToCoords(start);
            var snd = ToCoords(stop);
            var ret = Add(fst, snd);
            return FromCoords(ret);
        }

        protected static (double, double) Add(in (double, double) start, in (double, double) stop)
        {
            return (start.Item1 + stop.Item1, start.Item2 + stop.Item2);
        }

        /// <summary>
        /// Gives start minus stop, componentwise.
        /// </summary>
        protected virtual ll Subtract(in ll start, in ll stop)
        {
            var fst = ToCoords(start);
            var snd = ToCoords(stop);
            var ret = Subtract(fst, snd);
            return FromCoords(ret);
        }

        protected static (double, double) Subtract(in (double, double) start, in (double, double) stop)
        {
            return (start.Item1 - stop.Item1, start.Item2 - stop.Item2);
        }

        /// <summary>
        /// Multiplies both components, so (2, 3) scaled by 0.5 becomes (1, 1.5).
        /// </summary>
        protected virtual ll Scale(in ll start, double length)
        {
            var fst = ToCoords(start);
            var ret = Scale(fst, length);
            return FromCoords(ret);
        }

        protected static (double, double) Scale(in (double, double) start, double length)
        {
            return (start.Item1 * length, start.Item2 * length);
        }

        /// <summary>
        /// Treats the position as a vector from the coordinate origin.
        /// </summary>
        public double Length(in ll pos)
        {
            return Sqrt(SquaredLength(pos));
        }

        public double SquaredLength(in ll pos)
        {
            var coords = ToCoords(pos);
            return SquaredLength(coords);
        }

        public double Distance(in ll start, in ll stop)
        {
            // The arguments are swapped, but the squared result is the same either way.
            return Sqrt(SquaredDistance(stop, start));
        }

        public double SquaredDistance(in ll start, in ll stop)
        {
            // The difference vector is turned back into a position and converted again in
            // SquaredLength, so it passes through FromCoords and ToCoords once more.
            var dir = Subtract(stop, start);
            return SquaredLength(dir);
        }

        protected static double SquaredLength(in (double, double) pos)
        {
            return pos.Item1 * pos.Item1 + pos.Item2 * pos.Item2;
        }

        protected static double Length(in (double, double) pos)
        {
            return Sqrt(SquaredLength(pos));
        }

        /// <summary>
        /// Converts lazily, one position per step of the caller's enumeration.
        /// </summary>
        protected IEnumerable<(double, double)> ToCoordsSequence(IEnumerable<ll> line)
        {
            foreach (var pos in line)
            {
                yield return ToCoords(pos);
            }
        }

        /// <summary>
        /// For n positions this yields n - 1 adjacent pairs and no closing pair; fewer than two
        /// positions yield nothing.
        /// </summary>
        protected IEnumerable<((double, double), (double, double))> ConsecutivePairs(IEnumerable<ll> line)
        {
            (double, double) last = default;
            (double, double) current = default;
            var first = true;
            foreach (var pos in line)
            {
                if (first)
                {
                    last = current = ToCoords(pos);
                    first = false;
                }
                else
                {
                    last = current;
                    current = ToCoords(pos);
                    yield return (last, current);
                }
            }
        }

        /// <summary>
        /// Computes the cross product of (snd - fst) and (thd - fst); it is positive when thd is
        /// counter-clockwise of the directed edge. For example, (0,0), (1,0), (0,1) gives 1. Values
        /// within 1E-9 of zero become exactly 0, so nearly collinear points count as collinear.
        /// </summary>
        private double TwiceSignedTriangleArea(in ll fstp, in ll sndp, in ll thdp)
        {
            var (fstLat, fstLng) = ToCoords(fstp);
            var (sndLat, sndLng) = ToCoords(sndp);
            var (thdLat, thdLng) = ToCoords(thdp);

            double area = (sndLat - fstLat) * (thdLng - fstLng) - (thdLat - fstLat) * (sndLng - fstLng);
            if (area > 1E-9 || area < -1E-9)
            {
                return area;
            }
            return 0;
        }

        /// <summary>
        /// Counts signed crossings of the polygon edges past the point along the second coordinate.
        /// An edge crossing upward with the point on its left adds one. An edge crossing downward
        /// with the point on its right subtracts one. If the last vertex differs from the first,
        /// the closing edge is also processed. An empty sequence gives 0.
        /// </summary>
        private int WindingNumber(in ll pos, IEnumerable<ll> bounds)
        {
            using (var e = bounds.GetEnumerator())
            {
                if (!e.MoveNext())
                {
                    return 0;
                }
                // Only the point's second coordinate is needed for the crossing test; the first
                // enters through the triangle area.
                var (_, snd) = ToCoords(pos);
                var wn = 0;
                var first = e.Current;
                var firstCoords = ToCoords(first);
                var lpos = first;
                var till = firstCoords;
                bool more;
                do
                {
                    ll rpos;
                    more = e.MoveNext();
                    if (more)
                    {
                        // Each pass handles the edge from rpos (the previous vertex) to lpos (the
                        // current one), while till carries lpos's coordinates into the next pass.
                        rpos = lpos;
                        lpos = e.Current;
                    }
                    else if (till.Item1 == firstCoords.Item1 && till.Item2 == firstCoords.Item2)
                    {
                        // The last vertex repeats the first, so the ring is already closed and no
                        // extra edge is added.
                        break;
                    }
                    else
                    {
                        // Closing edge from the last vertex back to the first.
                        rpos = lpos;
                        lpos = first;
                    }
                    var fromLat = till.Item2;
                    till = ToCoords(lpos);
                    var toLat = till.Item2;
                    // The bounds are half-open: at or below, then strictly above. A vertex exactly
                    // at the point's height is therefore counted for only one of its two edges.
                    if (fromLat <= snd)
                    {
                        if (toLat > snd && TwiceSignedTriangleArea(rpos, lpos, pos) > 0)
                        {
                            wn++;
                        }
                    }
                    else
                    {
                        if (toLat <= snd && TwiceSignedTriangleArea(rpos, lpos, pos) < 0)
                        {
                            wn--;
                        }
                    }
                } while (more);
                return wn;
            }
        }

        /// <summary>
        /// Uses the nonzero rule. An edge whose triangle area with the point rounds to zero is
        /// never counted, so points on such an edge depend on the other edges.
        /// </summary>
        public bool IsInside(in ll pos, IEnumerable<ll> bounds)
        {
            return WindingNumber(pos, bounds) != 0;
        }

        /// <summary>
        /// Gives one trapezoid term (x2 - x1)(y2 + y1) of the shoelace sum.
        /// </summary>
        private double ShoelaceTerm(in ll fstp, in ll sndp)
        {
            var (fstLat, fstLng) = ToCoords(fstp);
            var (sndLat, sndLng) = ToCoords(sndp);

            return (sndLat - fstLat) * (sndLng + fstLng);
        }

        /// <summary>
        /// The sum wraps back to the first vertex, and the result is not halved. The
        /// counter-clockwise unit square (0,0), (1,0), (1,1), (0,1) gives -2. Empty or single-point
        /// input gives 0.
        /// </summary>
        public double Area(IEnumerable<ll> bounds)
        {
            var area = 0.0;

            using (var e = bounds.GetEnumerator())
            {
                if (e.MoveNext())
                {
                    ll newp, fstp = newp = e.Current;

                    while (e.MoveNext())
                    {
                        var oldp = newp;
                        newp = e.Current;
                        area += ShoelaceTerm(oldp, newp);
                    }
                    area += ShoelaceTerm(newp, fstp);
                }
            }

            return area;
        }

        /// <summary>
        /// Works relative to the first vertex. Each step adds the cross product of the previous and
        /// current offsets, which sums to twice the signed area. The closing edge back to the
        /// origin contributes zero, so it needs no extra step. For example, the triangle (0,0),
        /// (2,0), (0,2) gives area 4 and sums 8 and 8. Dividing by 3 * 4 gives (2/3, 2/3).
        /// </summary>
        public ll Centroid<C>(C bounds) where C : IEnumerable<ll>
        {
            var area = 0.0;
            var sumLat = 0.0;
            var sumLng = 0.0;
            var first = true;
            var originLat = 0.0;
            var originLng = 0.0;
            var lastLat = 0.0;
            var lastLng = 0.0;
            var lat = 0.0;
            var lng = 0.0;
            foreach (var pos in bounds)
            {
                (lat, lng) = ToCoords(pos);
                if (first)
                {
                    originLat = lat;
                    originLng = lng;
                    first = false;
                }
                var dLat = lat - originLat;
                var dLng = lng - originLng;
                var cross = lastLat * dLng - dLat * lastLng;
                area += cross;
                sumLat += (lastLat + dLat) * cross;
                sumLng += (lastLng + dLng) * cross;
                lastLat = dLat;
                lastLng = dLng;
            }
            // Degenerate input (one point, two points, collinear points, or none) falls back to
            // the midpoint of the first and last points; empty input yields coordinates (0, 0).
            if (Abs(area) < 1E-9)
            {
                return FromCoords((originLat + lat) / 2, (originLng + lng) / 2);
            }
            var factor = 3 * area;
            return FromCoords(sumLat / factor + originLat, sumLng / factor + originLng);
        }

        /// <summary>
        /// Sums consecutive segment lengths only; no segment from the last point back to the first
        /// is added. Empty or single-point input gives 0.
        /// </summary>
        public double Perimeter<C>(C bounds) where C : IEnumerable<ll>
        {
            var length = 0.0;
            using (var e = bounds.GetEnumerator())
            {
                if (!e.MoveNext())
                {
                    return length;
                }
                var first = ToCoords(e.Current);
                while (e.MoveNext())
                {
                    var newp = ToCoords(e.Current);
                    length += Length(Subtract(newp, first));
                    first = newp;
                }
            }
            return length;
        }

        /// <summary>
        /// Walks the segments, subtracting each length from the remaining distance, and
        /// interpolates inside the segment where the distance runs out. For (0,0), (3,0), (3,4) at
        /// distance 5, 2 remains after the first segment, so the result is (3, 2). Distances past
        /// the end give the last point, and empty input gives default.
        /// </summary>
        public ll PointAtDistance<C>(C bounds, double length) where C : IEnumerable<ll>
        {
            var e = bounds.GetEnumerator();
            if (!e.MoveNext())
            {
                return default;
            }
            var first = ToCoords(e.Current);
            while (e.MoveNext())
            {
                var newp = ToCoords(e.Current);
                var sub = Subtract(newp, first);
                var len = Length(sub);
                if (len >= length)
                {
                    var ratio = length / len;
                    return FromCoords(first.Item1 + ratio * sub.Item1, first.Item2 + ratio * sub.Item2);
                }
                length -= len;
                first = newp;
            }
            return FromCoords(first);
        }

        public ll InteriorPoint<C>(C bounds) where C : IEnumerable<ll>
        {
            // The count shortcuts apply only to inputs that are read-only lists. Two points have
            // zero area, so Centroid returns their midpoint.
            if (bounds is IReadOnlyList<ll> list)
            {
                if (list.Count == 1)
                {
                    return list[0];
                }
                if (list.Count == 2)
                {
                    return Centroid(bounds);
                }
            }
            // Returns the point halfway along the path measured by Perimeter, which lies on the
            // path itself. The input is enumerated twice, so it must be re-enumerable.
            var len = Perimeter(bounds);
            return PointAtDistance(bounds, len / 2);
        }

        /// <summary>
        /// Intersects the infinite lines through each pair, not the segments. Each line is written
        /// as a*x + b*y = c and solved by Cramer's rule. For example, (0,0)-(2,2) and (0,2)-(2,0)
        /// give cd = -8 and the point (1, 1). A zero determinant means parallel or coincident lines
        /// and returns false.
        /// </summary>
        public bool TryIntersect((ll, ll) fst, (ll, ll) snd, out ll intersect)
        {
            var (fstStart, fstStop) = ToCoords(fst.Item1);
            var (fstEnd, fstTop) = ToCoords(fst.Item2);
            var (sndStart, sndStop) = ToCoords(snd.Item1);
            var (sndEnd, sndTop) = ToCoords(snd.Item2);
            var a1 = fstTop - fstStop;
            var b1 = fstStart - fstEnd;
            var c1 = a1 * fstStart + b1 * fstStop;
            var a2 = sndTop - sndStop;
            var b2 = sndStart - sndEnd;
            var c2 = a2 * sndStart + b2 * sndStop;
            var cd = a1 * b2 - a2 * b1;
            if (cd == 0)
            {
                intersect = default;
                return false;
            }
            var latitude = (b2 * c1 - b1 * c2) / cd;
            var longitude = (a1 * c2 - a2 * c1) / cd;
            intersect = FromCoords(latitude, longitude);
            return true;
        }

        /// <summary>
        /// The same computation as TryIntersect, but parallel lines return default with no separate
        /// signal.
        /// </summary>
        public ll Intersect((ll, ll) fst, (ll, ll) snd)
        {
            var (fstStart, fstStop) = ToCoords(fst.Item1);
            var (fstEnd, fstTop) = ToCoords(fst.Item2);
            var (sndStart, sndStop) = ToCoords(snd.Item1);
            var (sndEnd, sndTop) = ToCoords(snd.Item2);
            var a1 = fstTop - fstStop;
            var b1 = fstStart - fstEnd;
            var c1 = a1 * fstStart + b1 * fstStop;
            var a2 = sndTop - sndStop;
            var b2 = sndStart - sndEnd;
            var c2 = a2 * sndStart + b2 * sndStop;
            var cd = a1 * b2 - a2 * b1;
            if (cd == 0)
            {
                return default;
            }
            var latitude = (b2 * c1 - b1 * c2) / cd;
            var longitude = (a1 * c2 - a2 * c1) / cd;
            return FromCoords(latitude, longitude);
        }

        /// <summary>
        /// Gives the perpendicular distance to the infinite line through the two points: the
        /// absolute cross product divided by the line's length.
        /// </summary>
        public double DistanceToLine(in ll pos, in (ll, ll) line)
        {
            var (lat, lng) = ToCoords(pos);
            var (start, stop) = ToCoords(line.Item1);
            var (end, top) = ToCoords(line.Item2);
            var numerator = Abs((top - stop) * lat - (end - start) * lng + end * stop - top * start);
            var denominator = Sqrt(Pow(top - stop, 2) + Pow(end - start, 2));
            return numerator / denominator;
        }

        /// <summary>
        /// Shifts both endpoints along the unit normal (y1 - y2, x2 - x1) / length. A positive
        /// distance moves the line to the left of its direction, so (0,0)-(4,0) offset by 2 becomes
        /// (0,2)-(4,2).
        /// </summary>
        public (ll, ll) OffsetLine(double distance, in (ll, ll) line)
        {
            var (start, stop) = ToCoords(line.Item1);
            var (end, top) = ToCoords(line.Item2);
            var denominator = Sqrt(Pow(stop - top, 2) + Pow(end - start, 2));
            var latitude = (stop - top) / denominator;
            var longitude = (end - start) / denominator;
            var parallelStart = FromCoords(start + distance * latitude, stop + distance * longitude);
            var parallelEnd = FromCoords(end + distance * latitude, top + distance * longitude);
            return (parallelStart, parallelEnd);
        }
    }
}
