using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace Geodesy
{
    public sealed partial class CircleIntersection
    {
        public bool IsNearSegment(GeoPoint start, GeoPoint end, Distance tolerance)
        {
            // Invalid points or an invalid or zero tolerance end the test before any angle
            // arithmetic.
            if (!InstanceHolder085.Invoke(ref start) || !InstanceHolder085.Invoke(ref end))
            {
                return (InstanceHolder085.Invoke(ref start) == InstanceHolder085.Invoke(ref end) ? 1 : 0) == NumericConstants.GetInt(1276);
            }

            if (!Jasperoid.Invoke(ref tolerance))
            {
                return (SharedHolder02.Call(this, end) ? 1 : 0) == NumericConstants.GetInt(1280);
            }

            if (InstanceHolder113.Invoke(tolerance, Distance.Zero))
            {
                return (SharedHolder02.Call(this, end) ? 1 : 0) == NumericConstants.GetInt(1284);
            }

            // The tolerance is converted to one fixed unit and scaled, so reach is on the same
            // scale as the angle differences.
            double reach = InstanceHolder062.Invoke(InstanceHolder003.Invoke(ref tolerance, (Distance.Units)NumericConstants.GetInt(1288)) / NumericConstants.GetDouble(1292));
            double cross;
            double dot;
            Angle angle = Velvet.Invoke(ref start);
            double lonA0 = Zeolite.Invoke(ref angle);
            angle = Velvet.Invoke(ref end);
            dot = InstanceHolder062.Invoke(lonA0 - Zeolite.Invoke(ref angle));
            angle = Dolomite.Invoke(ref start);
            double latA2 = Zeolite.Invoke(ref angle);
            angle = Dolomite.Invoke(ref end);
            cross = InstanceHolder062.Invoke(latA2 - Zeolite.Invoke(ref angle));
            // Large Dolomite differences are reflected against a constant, so a pair far apart in
            // this coordinate measures as the smaller complement.
            if (cross > NumericConstants.GetDouble(1300))
            {
                cross = NumericConstants.GetDouble(1308) - cross;
            }

            // The Velvet difference alone can rule a pair out before the combined test.
            if (dot - reach > NumericConstants.GetDouble(1316))
            {
                return NumericConstants.GetInt(1324) != 0;
            }

            // The combined test sums Hazel of both differences against Hazel of reach.
            if (Hazel.Invoke(dot) + Hazel.Invoke(cross) <= Hazel.Invoke(reach))
            {
                return NumericConstants.GetInt(1328) != 0;
            }

            return NumericConstants.GetInt(1332) != 0;
        }

        private void BuildSegments(IList<GeoPoint> points)
        {
            int count = Onyx.Call(points);
            // The ring is shortened by one point only when it is longer than the threshold and
            // IsNearSegment rejects the first and last points as a pair. The closing edge below
            // then joins the new last point to the first.
            if (count > NumericConstants.GetInt(1336) && !IsNearSegment(InstanceHolder123.Call(points, NumericConstants.GetInt(1340)), InstanceHolder123.Call(points, count - NumericConstants.GetInt(1344)), snapDistance))
            {
                count -= NumericConstants.GetInt(1348);
            }

            for (int i = NumericConstants.GetInt(1352); i < count; i += NumericConstants.GetInt(1368))
            {
                GeoPoint from = InstanceHolder123.Call(points, i);
                // For the last index the end point is a fixed constant index rather than i plus
                // one step. This closes the ring.
                GeoPoint to = InstanceHolder123.Call(points, (i != count - NumericConstants.GetInt(1356)) ? (i + NumericConstants.GetInt(1360)) : NumericConstants.GetInt(1364));
                CylRect segmentRect = new CylRect(new SPoint(from), new SPoint(to));
                bounds = InstanceHolder26.Invoke(ref bounds, ref segmentRect);
                InstanceHolder086.Call(vertices, new GeoCorridor(from, to));
            }
        }

        /// <summary>
        /// Builds the same ring as BuildSegments, but joins the edges around each listed corner
        /// through TryComputeIntersection.
        /// </summary>
        private void BuildMiteredSegments(IList<GeoPoint> points, IList<int> cornerIndices)
        {
            IndexRange range = new IndexRange();
            range.Limit = Onyx.Call(points);
            if (range.Limit > NumericConstants.GetInt(1372) && !IsNearSegment(InstanceHolder123.Call(points, NumericConstants.GetInt(1376)), InstanceHolder123.Call(points, range.Limit - NumericConstants.GetInt(1380)), snapDistance))
            {
                int reduced = range.Limit - NumericConstants.GetInt(1384);
                range.Limit = reduced;
            }

            // Corner indices outside the trimmed range are dropped, and duplicates collapse in the
            // set.
            HashSet<int> hashSet = InstanceHolder120.Invoke(cornerIndices.Where(range.IsInRange));
            bool previousSkipped = false;
            for (int j = range.Limit - 1; j >= 0 && InstanceHolder006.Call(hashSet, j); j--)
            {
                previousSkipped = !previousSkipped;
            }

            for (int i = NumericConstants.GetInt(1388); i < range.Limit; i += NumericConstants.GetInt(1416))
            {
                // An edge that starts at a corner is skipped when the previous iteration ran. That
                // iteration already emitted a corridor that runs through that corner to the
                // following point.
                if (InstanceHolder006.Call(hashSet, i) && !previousSkipped)
                {
                    previousSkipped = true;
                    continue;
                }

                previousSkipped = false;

                int nextIndex = ((i != range.Limit - NumericConstants.GetInt(1392)) ? (i + NumericConstants.GetInt(1396)) : NumericConstants.GetInt(1400));
                if (InstanceHolder006.Call(hashSet, nextIndex))
                {
                    int pIdx = ((nextIndex != range.Limit - NumericConstants.GetInt(1404)) ? (nextIndex + NumericConstants.GetInt(1408)) : NumericConstants.GetInt(1412));
                    GeoPoint previous = InstanceHolder123.Call(points, i);
                    GeoPoint corner = InstanceHolder123.Call(points, nextIndex);
                    GeoPoint next = InstanceHolder123.Call(points, pIdx);
                    // On success a single mitred corridor spans previous to next through the
                    // joint. On failure two plain corridors meet at the corner. Either way the
                    // bounds grow only by the points passed to InstanceHolder45.
                    if (TryComputeIntersection(out var joint, out var isMiter, previous, corner, next))
                    {
                        InstanceHolder086.Call(vertices, new GeoCorridor(joint, previous, next, isMiter));
                        bounds = InstanceHolder45.Invoke(ref bounds, new SPoint(next));
                    }
                    else
                    {
                        InstanceHolder086.Call(vertices, new GeoCorridor(previous, corner));
                        bounds = InstanceHolder45.Invoke(ref bounds, new SPoint(corner));
                        InstanceHolder086.Call(vertices, new GeoCorridor(corner, next));
                        bounds = InstanceHolder45.Invoke(ref bounds, new SPoint(next));
                    }
                }
                else
                {
                    GeoPoint geoPoint = InstanceHolder123.Call(points, nextIndex);
                    InstanceHolder086.Call(vertices, new GeoCorridor(InstanceHolder123.Call(points, i), geoPoint));
                    bounds = InstanceHolder45.Invoke(ref bounds, new SPoint(geoPoint));
                }
            }
        }

        public IEnumerable<GeoPoint> Points => vertices.Select(Selectors.Instance.SelectPoint);

        public IEnumerable<GeoCorridor> Segments => vertices;

        public CylRect Bounds => bounds;

        public bool HasSegments => vertices.Any(Selectors.Instance.SelectFlag);

        public List<GeodesicLine> Boundaries => InstanceHolder004.Call(lazySegments);

        public int Split(out CircleIntersection first, out CircleIntersection second, CylRect clip)
        {
            first = new CircleIntersection();
            second = new CircleIntersection();
            CylRect firstPart = default;
            CylRect secondPart = default;
            int partCount = InstanceHolder55.Invoke(ref clip, ref firstPart, ref secondPart, ref bounds);
            CylRect k = Bounds;
            SPoint center = Juniper.Invoke(ref k);
            // The centre comes from the whole area's bounds and is computed once. Every part is
            // covered against the same reference.
            double centerCoordinate = InstanceHolder081.Invoke(ref center);
            switch (partCount)
            {
                case 0:
                    return NumericConstants.GetInt(1420);
                case 1:
                    k = Bounds;
                    if (InstanceHolder088.Invoke(ref clip, ref k))
                    {
                        // The clip covers the whole area, so the result is this same instance
                        // rather than a copy.
                        first = this;
                        return NumericConstants.GetInt(1424);
                    }

                    if (!TryCover(out first, firstPart, centerCoordinate))
                    {
                        return NumericConstants.GetInt(1428);
                    }

                    return NumericConstants.GetInt(1432);
                case 2:
                    if (TryCover(out first, firstPart, centerCoordinate))
                    {
                        if (!TryCover(out second, secondPart, centerCoordinate))
                        {
                            return NumericConstants.GetInt(1436);
                        }

                        return NumericConstants.GetInt(1440);
                    }

                    // If the first part cannot be covered, the second part is tried into first.
                    // This way first always holds the covered part.
                    if (!TryCover(out first, secondPart, centerCoordinate))
                    {
                        return NumericConstants.GetInt(1444);
                    }

                    return NumericConstants.GetInt(1448);
                default:
                    // More than two parts from the rectangle split is treated as an error.
                    throw InstanceHolder64.Invoke(ResourceLookup.GetString(108));
            }
        }

        /// <summary>
        /// Checks are made cheapest first: point count, each edge, the union's angle, its two
        /// extents, and finally orientation.
        /// </summary>
        public static bool IsWithinLimits(List<GeoPoint> points)
        {
            int count = SharedHolder120.Call(points);
            if (count < NumericConstants.GetInt(1452))
            {
                return NumericConstants.GetInt(1456) != 0;
            }

            CylRect total = default;
            // The total is reset before any union, so the first edge is not merged with a default
            // rectangle.
            CylRectResetter.Reset(ref total);
            CylRect edgeRect = default;
            for (int i = NumericConstants.GetInt(1460); i < count; i += NumericConstants.GetInt(1484))
            {
                // For the first index the previous point wraps to the last one, so the closing
                // edge is checked as well.
                int previous = ((i > NumericConstants.GetInt(1464)) ? i : count) - NumericConstants.GetInt(1468);
                InstanceHolder10.Invoke(ref edgeRect, InstanceHolder124.Call(points, previous), InstanceHolder124.Call(points, i));
                Angle angle = Harbor.Invoke(ref edgeRect);
                if (Zeolite.Invoke(ref angle) >= NumericConstants.GetDouble(1472))
                {
                    return NumericConstants.GetInt(1480) != 0;
                }

                // An edge joins the running total only after its own angle has passed the check.
                total = InstanceHolder26.Invoke(ref total, ref edgeRect);
            }

            Angle angle2 = Harbor.Invoke(ref total);
            if (Zeolite.Invoke(ref angle2) > AngleThreshold)
            {
                return NumericConstants.GetInt(1488) != 0;
            }

            if (InstanceHolder061.Invoke(ref total) > SmoothingFactor)
            {
                return NumericConstants.GetInt(1492) != 0;
            }

            if (SingletonHolder27.Invoke(ref total) < -SmoothingFactor)
            {
                return NumericConstants.GetInt(1496) != 0;
            }

            SPoint center = Juniper.Invoke(ref total);
            double centerCoordinate = InstanceHolder081.Invoke(ref center);
            // The centre coordinate is moved by one of two constants, depending on which side of
            // the threshold it lies, before the orientation test.
            double shifted = centerCoordinate + ((centerCoordinate >= NumericConstants.GetDouble(1500)) ? NumericConstants.GetDouble(1516) : NumericConstants.GetDouble(1508));
            return IsClockwiseGeoRing(points, shifted);
        }

        public bool Contains(GeoPoint point)
        {
            // True only for one ClassifyPoint outcome.
            return ((int)ClassifyPoint(point) == NumericConstants.GetInt(1524) ? 1 : 0) == NumericConstants.GetInt(1528);
        }

        public bool Contains(GeoCell cell)
        {
            if (!HasSegments)
            {
                // An area without segments falls back to a boundary intersection test.
                return IntersectsBoundary(cell);
            }

            return ContainsArc(cell);
        }
    }
}
