/*
 * Turns a list of GeoPoint vertices into GeoCorridor segments, appending each corridor to the
 * shared vertices list and widening the shared bounds rectangle as it goes. BuildSegments emits
 * one corridor per edge. BuildMiteredSegments can merge the two edges around a listed corner into
 * one mitred corridor through the joint that TryComputeIntersection finds. Both use IsNearSegment
 * with snapDistance to compare the first and last points, and that result sets how many points are
 * walked. Split cuts the accumulated bounds by a clip rectangle into up to two pieces built
 * through TryCover. IsWithinLimits screens a ring by extent and winding, and the Contains
 * overloads route point and cell tests to classification helpers.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace Geodesy
{
    public sealed partial class CircleIntersection
    {
        /// <summary>
        /// Compares the two endpoints with each other, not a third point with a segment. It takes
        /// their absolute latitude and longitude differences in degrees and weighs them against a
        /// reach derived from tolerance.
        /// </summary>
        public bool IsNearSegment(GeoPoint start, GeoPoint end, Distance tolerance)
        {
            // When either endpoint fails validation, the result depends only on whether both
            // validity checks agree, compared against a fixed constant.
            if (!GeoPointValid.Test(ref start) || !GeoPointValid.Test(ref end))
            {
                return (GeoPointValid.Test(ref start) == GeoPointValid.Test(ref end) ? 1 : 0) == NumericConstants.GetInt(1276);
            }

            // An invalid tolerance, like a zero one below, ignores start and decides only by
            // whether this intersection contains end.
            if (!DistanceValid.Test(ref tolerance))
            {
                return (CircleIntersectionContains.Test(this, end) ? 1 : 0) == NumericConstants.GetInt(1280);
            }

            if (DistanceEqual.Test(tolerance, Distance.Zero))
            {
                return (CircleIntersectionContains.Test(this, end) ? 1 : 0) == NumericConstants.GetInt(1284);
            }

            // The reach is the tolerance in the unit chosen by a constant, divided by another
            // constant. It is taken as an absolute value, so a negative tolerance gives the same
            // reach as its positive counterpart.
            double reach = AbsoluteValue.Of(DistanceInUnits.Get(ref tolerance, (Distance.Units)NumericConstants.GetInt(1288)) / NumericConstants.GetDouble(1292));
            double longitudeGap;
            double latitudeGap;
            Angle angle = GeoPointLatitude.Get(ref start);
            double startLatitude = AngleDegrees.Get(ref angle);
            angle = GeoPointLatitude.Get(ref end);
            latitudeGap = AbsoluteValue.Of(startLatitude - AngleDegrees.Get(ref angle));
            angle = GeoLongitude.Get(ref start);
            double startLongitude = AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref end);
            longitudeGap = AbsoluteValue.Of(startLongitude - AngleDegrees.Get(ref angle));
            // Large longitude differences are reflected against a constant, so a pair far apart in
            // this coordinate measures as the smaller complement.
            if (longitudeGap > NumericConstants.GetDouble(1300))
            {
                longitudeGap = NumericConstants.GetDouble(1308) - longitudeGap;
            }

            // The latitude difference alone can rule a pair out before the combined test.
            if (latitudeGap - reach > NumericConstants.GetDouble(1316))
            {
                return NumericConstants.GetInt(1324) != 0;
            }

            // The combined test sums the magnitudes of both differences against that of reach.
            if (Magnitude.Of(latitudeGap) + Magnitude.Of(longitudeGap) <= Magnitude.Of(reach))
            {
                return NumericConstants.GetInt(1328) != 0;
            }

            return NumericConstants.GetInt(1332) != 0;
        }

        /// <summary>
        /// Emits one corridor per edge, and the edge from the last counted point wraps back to a
        /// fixed index. When enough points exist and the first and last are not near within
        /// snapDistance, count is reduced, which changes which points the loop reaches.
        /// </summary>
        private void BuildSegments(IList<GeoPoint> points)
        {
            int count = GeoPointIListCounter.Count(points);
            if (count > NumericConstants.GetInt(1336) && !IsNearSegment(GeoPointIListItem.Get(points, NumericConstants.GetInt(1340)), GeoPointIListItem.Get(points, count - NumericConstants.GetInt(1344)), snapDistance))
            {
                count -= NumericConstants.GetInt(1348);
            }

            for (int i = NumericConstants.GetInt(1352); i < count; i += NumericConstants.GetInt(1368))
            {
                GeoPoint from = GeoPointIListItem.Get(points, i);
                // At the last counted index the far end wraps to a fixed index, so the final
                // corridor closes the ring. Every other index pairs with its successor.
                GeoPoint to = GeoPointIListItem.Get(points, (i != count - NumericConstants.GetInt(1356)) ? (i + NumericConstants.GetInt(1360)) : NumericConstants.GetInt(1364));
                CylRect segmentRect = new CylRect(new SPoint(from), new SPoint(to));
                // Each whole segment rectangle, not just its end point, is unioned into bounds.
                bounds = CylRectUnion.Of(ref bounds, ref segmentRect);
                CorridorListAdder.Add(vertices, new GeoCorridor(from, to));
            }
        }

        /// <summary>
        /// Works like BuildSegments but consumes corner indices. Corners outside the trimmed range
        /// are dropped, and duplicates collapse in the HashSet.
        /// </summary>
        private void BuildMiteredSegments(IList<GeoPoint> points, IList<int> cornerIndices)
        {
            IndexRange range = new IndexRange();
            range.Limit = GeoPointIListCounter.Count(points);
            if (range.Limit > NumericConstants.GetInt(1372) && !IsNearSegment(GeoPointIListItem.Get(points, NumericConstants.GetInt(1376)), GeoPointIListItem.Get(points, range.Limit - NumericConstants.GetInt(1380)), snapDistance))
            {
                int reduced = range.Limit - NumericConstants.GetInt(1384);
                range.Limit = reduced;
            }

            HashSet<int> hashSet = IntSetFactory.Create(cornerIndices.Where(range.IsInRange));
            bool previousSkipped = false;
            // Walks back from the last index while each index is a corner, toggling the flag once
            // per corner. The starting flag is the parity of that trailing run: one trailing
            // corner starts it true, two start it false. This keeps the skip pattern consistent
            // across the wrap-around edge. The j >= 0 guard stops the walk when every index is a
            // corner.
            for (int j = range.Limit - 1; j >= 0 && IntSetContains.Test(hashSet, j); j--)
            {
                previousSkipped = !previousSkipped;
            }

            for (int i = NumericConstants.GetInt(1388); i < range.Limit; i += NumericConstants.GetInt(1416))
            {
                // An edge that starts at a corner is skipped when the previous iteration ran. That
                // iteration already emitted a corridor that runs through that corner to the
                // following point.
                if (IntSetContains.Test(hashSet, i) && !previousSkipped)
                {
                    previousSkipped = true;
                    continue;
                }

                // Any emitted edge clears the flag, so the next corner it meets is skipped rather
                // than emitted twice.
                previousSkipped = false;

                // The successor index wraps at the last counted point in the same way as in
                // BuildSegments.
                int nextIndex = ((i != range.Limit - NumericConstants.GetInt(1392)) ? (i + NumericConstants.GetInt(1396)) : NumericConstants.GetInt(1400));
                if (IntSetContains.Test(hashSet, nextIndex))
                {
                    // The point after the corner also wraps, so a corner at the last counted index
                    // pairs with a point near the list's start.
                    int pIdx = ((nextIndex != range.Limit - NumericConstants.GetInt(1404)) ? (nextIndex + NumericConstants.GetInt(1408)) : NumericConstants.GetInt(1412));
                    GeoPoint previous = GeoPointIListItem.Get(points, i);
                    GeoPoint corner = GeoPointIListItem.Get(points, nextIndex);
                    GeoPoint next = GeoPointIListItem.Get(points, pIdx);
                    // On success a single mitred corridor spans previous to next through the
                    // joint. On failure two plain corridors meet at the corner. Either way the
                    // bounds grow only by the points passed to CylRectPointUnion.
                    if (TryComputeIntersection(out var joint, out var isMiter, previous, corner, next))
                    {
                        CorridorListAdder.Add(vertices, new GeoCorridor(joint, previous, next, isMiter));
                        bounds = CylRectPointUnion.Of(ref bounds, new SPoint(next));
                    }
                    else
                    {
                        CorridorListAdder.Add(vertices, new GeoCorridor(previous, corner));
                        bounds = CylRectPointUnion.Of(ref bounds, new SPoint(corner));
                        CorridorListAdder.Add(vertices, new GeoCorridor(corner, next));
                        bounds = CylRectPointUnion.Of(ref bounds, new SPoint(next));
                    }
                }
                else
                {
                    // A plain edge adds only its far point to bounds. Its start was added by an
                    // earlier step or is already covered by the initial bounds.
                    GeoPoint geoPoint = GeoPointIListItem.Get(points, nextIndex);
                    CorridorListAdder.Add(vertices, new GeoCorridor(GeoPointIListItem.Get(points, i), geoPoint));
                    bounds = CylRectPointUnion.Of(ref bounds, new SPoint(geoPoint));
                }
            }
        }

        /// <summary>
        /// Projects each stored corridor to a point through the shared selector, lazily on each
        /// enumeration.
        /// </summary>
        public IEnumerable<GeoPoint> Points => vertices.Select(Selectors.Instance.SelectPoint);

        public IEnumerable<GeoCorridor> Segments => vertices;

        public CylRect Bounds => bounds;

        /// <summary>
        /// True when the selector's flag holds for at least one corridor. Contains(GeoCell) uses it
        /// to choose its test.
        /// </summary>
        public bool HasSegments => vertices.Any(Selectors.Instance.SelectFlag);

        public List<GeodesicLine> Boundaries => LazyGeodesicLines.Get(lazySegments);

        /// <summary>
        /// Returns a count code from constants and fills first and second from the pieces that
        /// CylRectOverlap.Split cuts from bounds by clip. Both outputs start as fresh empty
        /// instances. The longitude of the bounds' center is passed to every TryCover call.
        /// </summary>
        public int Split(out CircleIntersection first, out CircleIntersection second, CylRect clip)
        {
            first = new CircleIntersection();
            second = new CircleIntersection();
            CylRect firstPart = default;
            CylRect secondPart = default;
            int partCount = CylRectOverlap.Split(ref clip, ref firstPart, ref secondPart, ref bounds);
            // Bounds is copied into a local because a property cannot be passed by ref to the
            // helpers.
            CylRect k = Bounds;
            SPoint center = CylRectCenter.Get(ref k);
            double centerCoordinate = SPointLongitudeDegrees.Get(ref center);
            switch (partCount)
            {
                case 0:
                    return NumericConstants.GetInt(1420);
                case 1:
                    k = Bounds;
                    if (CylRectCovers.Test(ref clip, ref k))
                    {
                        // When clip covers the whole bounds, first is this same instance, not a
                        // copy, so later changes to either affect both.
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

                    // If the first piece cannot be covered, the second piece is tried into first.
                    // So first holds whichever piece succeeded, and second stays the fresh empty
                    // instance.
                    if (!TryCover(out first, secondPart, centerCoordinate))
                    {
                        return NumericConstants.GetInt(1444);
                    }

                    return NumericConstants.GetInt(1448);
                default:
                    throw InvalidOperationErrorFactory.Create(ResourceLookup.GetString(108));
            }
        }

        /// <summary>
        /// Screens a point ring in order. There is an early result for too few points, then a
        /// per-edge vertical-angle limit, then the total vertical angle against AngleThreshold. The
        /// northern and southern extents are checked against plus and minus SmoothingFactor. Only a
        /// ring that passes all of these reaches the winding test.
        /// </summary>
        public static bool IsWithinLimits(List<GeoPoint> points)
        {
            int count = GeoPointListCounter.Count(points);
            if (count < NumericConstants.GetInt(1452))
            {
                return NumericConstants.GetInt(1456) != 0;
            }

            CylRect total = default;
            CylRectResetter.Reset(ref total);
            CylRect edgeRect = default;
            for (int i = NumericConstants.GetInt(1460); i < count; i += NumericConstants.GetInt(1484))
            {
                // Picks the previous vertex, substituting count for i at the low end so the first
                // edge wraps to the list's end and the ring is closed.
                int previous = ((i > NumericConstants.GetInt(1464)) ? i : count) - NumericConstants.GetInt(1468);
                CylRectFromGeoCorners.Assign(ref edgeRect, GeoPointListItem.Get(points, previous), GeoPointListItem.Get(points, i));
                Angle angle = CylRectVerticalAngle.Get(ref edgeRect);
                // A single edge whose rectangle spans too large a vertical angle rejects the ring
                // before the totals are built.
                if (AngleDegrees.Get(ref angle) >= NumericConstants.GetDouble(1472))
                {
                    return NumericConstants.GetInt(1480) != 0;
                }

                total = CylRectUnion.Of(ref total, ref edgeRect);
            }

            Angle angle2 = CylRectVerticalAngle.Get(ref total);
            if (AngleDegrees.Get(ref angle2) > AngleThreshold)
            {
                return NumericConstants.GetInt(1488) != 0;
            }

            if (CylRectNorthDegrees.Get(ref total) > SmoothingFactor)
            {
                return NumericConstants.GetInt(1492) != 0;
            }

            if (CylRectSouthDegrees.Get(ref total) < -SmoothingFactor)
            {
                return NumericConstants.GetInt(1496) != 0;
            }

            SPoint center = CylRectCenter.Get(ref total);
            double centerCoordinate = SPointLongitudeDegrees.Get(ref center);
            // The center longitude is shifted by one of two constants depending on which side of a
            // threshold it falls. The shifted value is the reference IsClockwiseGeoRing uses for
            // the final result.
            double shifted = centerCoordinate + ((centerCoordinate >= NumericConstants.GetDouble(1500)) ? NumericConstants.GetDouble(1516) : NumericConstants.GetDouble(1508));
            return IsClockwiseGeoRing(points, shifted);
        }

        public bool Contains(GeoPoint point)
        {
            // Reduces ClassifyPoint's result to a bool by comparing its integer value with one
            // constant, then comparing that match with another.
            return ((int)ClassifyPoint(point) == NumericConstants.GetInt(1524) ? 1 : 0) == NumericConstants.GetInt(1528);
        }

        public bool Contains(GeoCell cell)
        {
            // Without any flagged segment the cell is judged by IntersectsBoundary. Otherwise
            // ContainsArc decides.
            if (!HasSegments)
            {
                return IntersectsBoundary(cell);
            }

            return ContainsArc(cell);
        }
    }
}
