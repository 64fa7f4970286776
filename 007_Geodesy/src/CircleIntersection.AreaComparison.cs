/*
 * Compares CircleIntersection shapes, whose boundaries are lists of GeoCorridor entries in the
 * field vertices, with each corridor's End point used as a boundary vertex. ComputeVisibility
 * walks pairs of sample points, classifies points between them with ClassifyPoint and IsDecided,
 * and for decided cases finds the boundary edge that matches the pair within snapDistance, then
 * picks a flag from that edge's bearing. ContainsArea lines up two boundaries by rotating one
 * against the other and comparing corridors with AlmostEquals. IntersectsArea screens with
 * bounding rectangles and a span-by-span boundary check, then classifies the vertices of each
 * shape against the other, alternating between them. Loop bounds, strides and boolean results are
 * all read through NumericConstants.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace Geodesy
{
    public sealed partial class CircleIntersection
    {
        /// <summary>
        /// Builds a list of flags from the sample points. A sample appends nothing when its
        /// midpoint is decided but the cell centre is not, so the list can be shorter than the
        /// number of samples visited.
        /// </summary>
        private List<bool> ComputeVisibility(GeoCell origin, List<GeoPoint> samples)
        {
            List<bool> result = BoolListFactory.Create();
            for (int sample = NumericConstants.GetInt(1800); sample < GeoPointListCounter.Count(samples); sample += NumericConstants.GetInt(1892))
            {
                // The midpoint between the earlier sample and the current one is classified
                // against this shape. That result chooses the branch for this sample.
                GeoPoint midpoint = origin.Interpolate(
                    GeoPointListItem.Get(samples, sample - NumericConstants.GetInt(1804)), GeoPointListItem.Get(samples, sample));
                Containment containment = ClassifyPoint(midpoint);

                if (IsDecided(containment))
                {
                    // A decided midpoint is checked again at the centre of the cell between the
                    // earlier sample and the midpoint. Only when that centre is decided too does
                    // the edge search run.
                    GeoPoint center = origin.CellBetween(
                        GeoPointListItem.Get(samples, sample - NumericConstants.GetInt(1808)), midpoint).Center();

                    if (IsDecided(ClassifyPoint(center)))
                    {
                        // hit starts at a sentinel constant and keeps it when no edge matches. The
                        // test after the loop uses that sentinel to tell "no edge found" from a
                        // real index.
                        int hit = NumericConstants.GetInt(1812);
                        int index = NumericConstants.GetInt(1816);

                        while (index < CorridorListCounter.Count(vertices))
                        {
                            GeoPoint start = CorridorListItem.Get(vertices, index).End;
                            // The modulo pairs each corridor with a later neighbour. Near the end
                            // of the list it wraps back to the front, so the closing edge is
                            // tested too.
                            GeoPoint end = CorridorListItem.Get(vertices, (index + NumericConstants.GetInt(1820)) % CorridorListCounter.Count(vertices)).End;

                            bool forward;
                            // Each flag compares the edge's endpoints with the two samples in one
                            // orientation, within snapDistance. The forward flag is settled by the
                            // start point alone when it is close to the earlier sample.
                            if (!GeoPointsClose.Test(ref start, GeoPointListItem.Get(samples, sample - NumericConstants.GetInt(1824)), snapDistance))
                            {
                                forward = (GeoPointsClose.Test(ref end, GeoPointListItem.Get(samples, sample), snapDistance) ? 1 : 0)
                                    == NumericConstants.GetInt(1828);
                            }
                            else
                            {
                                forward = NumericConstants.GetInt(1832) != 0;
                            }

                            bool backward;
                            if (GeoPointsClose.Test(ref start, GeoPointListItem.Get(samples, sample), snapDistance))
                            {
                                backward = NumericConstants.GetInt(1844) != 0;
                            }
                            else
                            {
                                backward = (GeoPointsClose.Test(ref end, GeoPointListItem.Get(samples, sample - NumericConstants.GetInt(1836)), snapDistance) ? 1 : 0)
                                    == NumericConstants.GetInt(1840);
                            }

                            // Both flags are computed before this test, so the non-short-circuit |
                            // changes nothing. The break keeps the first matching edge in list
                            // order.
                            if (forward | backward)
                            {
                                hit = index;
                                break;
                            }
                            index += NumericConstants.GetInt(1848);
                        }

                        if (hit == NumericConstants.GetInt(1852))
                        {
                            BoolListAdder.Add(result, NumericConstants.GetInt(1856) != 0);
                        }
                        else
                        {
                            GeoPoint edgeStart = CorridorListItem.Get(vertices, hit).End;
                            GeoPoint edgeEnd = CorridorListItem.Get(vertices, (hit + NumericConstants.GetInt(1860)) % CorridorListCounter.Count(vertices)).End;

                            // Once an edge is found, its north bearing compared with a fixed
                            // degree threshold chooses which of two flags is appended.
                            if (BearingDegreesLess.Test(new GeodesicLine(edgeStart, edgeEnd).NorthBearing,
                                    BearingFromDegrees.Create(NumericConstants.GetDouble(1864))))
                            {
                                BoolListAdder.Add(result, NumericConstants.GetInt(1872) != 0);
                            }
                            else
                            {
                                BoolListAdder.Add(result, NumericConstants.GetInt(1876) != 0);
                            }
                        }
                    }
                }
                else if ((int)containment == NumericConstants.GetInt(1880))
                {
                    BoolListAdder.Add(result, NumericConstants.GetInt(1884) != 0);
                }
                else
                {
                    BoolListAdder.Add(result, NumericConstants.GetInt(1888) != 0);
                }
            }
            return result;
        }

        /// <summary>
        /// Maps a Containment to decided or not by its integer value. The cast to uint makes a
        /// single comparison test a whole range: with a non-negative bound, -1 becomes 4294967295
        /// and fails the first test. The second test shifts by a constant to check another range,
        /// and any value outside both ranges throws.
        /// </summary>
        public static bool IsDecided(Containment containment)
        {
            int value = (int)containment;
            if ((uint)value <= (uint)NumericConstants.GetInt(1896))
            {
                return NumericConstants.GetInt(1912) != 0;
            }
            if ((uint)(value - NumericConstants.GetInt(1900)) <= (uint)NumericConstants.GetInt(1904))
            {
                return NumericConstants.GetInt(1908) != 0;
            }
            // The exception message is a resource string formatted with the offending value.
            throw InvalidOperationExceptionFactory.Create(ValueFormatter.Format(ResourceLookup.GetString(221), containment));
        }

        /// <summary>
        /// Compares this boundary with other's by trying every rotation offset of other's corridor
        /// list against a fixed anchor corridor of this one.
        /// </summary>
        public bool ContainsArea(CircleIntersection other, Distance tolerance)
        {
            List<GeoCorridor> own = vertices;
            List<GeoCorridor> others = other.vertices;
            // Boundaries with different corridor counts are settled here, before any geometry is
            // compared.
            if (CorridorListCounter.Count(others) != CorridorListCounter.Count(own))
            {
                return NumericConstants.GetInt(1916) != 0;
            }

            for (int count = CorridorListCounter.Count(own), offset = NumericConstants.GetInt(1920); offset < count; offset += NumericConstants.GetInt(1944))
            {
                GeoPoint candidate = CorridorListItem.Get(others, offset).End;
                GeoCorridor anchor = CorridorListItem.Get(own, NumericConstants.GetInt(1924));

                // Offsets whose candidate vertex is close to the anchor are skipped. The first
                // offset that is not close ends the method inside this block, whether or not a
                // corridor matches.
                if (!GeoPointsClose.Test(ref candidate, anchor.End, tolerance))
                {
                    for (int index = NumericConstants.GetInt(1928); index < count; index += NumericConstants.GetInt(1936))
                    {
                        GeoCorridor ownCorridor = CorridorListItem.Get(own, index);
                        // Reads other's list rotated by offset. With count 5, offset 3 and index
                        // 4, (3 + 4) % 5 gives corridor 2.
                        GeoCorridor otherCorridor = CorridorListItem.Get(others, (offset + index) % count);
                        if (ownCorridor.AlmostEquals(otherCorridor, tolerance))
                        {
                            return NumericConstants.GetInt(1932) != 0;
                        }
                    }
                    return NumericConstants.GetInt(1940) != 0;
                }
            }
            return NumericConstants.GetInt(1948) != 0;
        }

        /// <summary>
        /// Decides whether two shapes overlap, trying cheap checks before the vertex-by-vertex
        /// walk.
        /// </summary>
        public bool IntersectsArea(CircleIntersection other)
        {
            CylRect rect = Bounds;
            // Both shapes' bounds are tested for an exact north edge value, and the same is done
            // for the south edge below. A match on both shapes returns at once, ahead of the
            // rectangle test.
            if (CylRectNorthDegrees.Get(ref rect) == NumericConstants.GetDouble(1952))
            {
                rect = other.Bounds;
                if (CylRectNorthDegrees.Get(ref rect) == NumericConstants.GetDouble(1960))
                {
                    return NumericConstants.GetInt(1984) != 0;
                }
            }

            rect = Bounds;
            if (CylRectSouthDegrees.Get(ref rect) == NumericConstants.GetDouble(1968))
            {
                rect = other.Bounds;
                if (CylRectSouthDegrees.Get(ref rect) == NumericConstants.GetDouble(1976))
                {
                    return NumericConstants.GetInt(1984) != 0;
                }
            }

            rect = Bounds;
            CylRect otherRect = other.Bounds;
            // Disjoint bounding rectangles end the test without looking at any vertex.
            if (!CylRectsIntersect.Test(ref rect, ref otherRect))
            {
                return NumericConstants.GetInt(1988) != 0;
            }
            if (IsWithinTolerance(this, other))
            {
                return NumericConstants.GetInt(1992) != 0;
            }

            CircleIntersection first = this;
            CircleIntersection second = other;
            int firstCount = CorridorListCounter.Count(first.vertices);
            int secondCount = CorridorListCounter.Count(second.vertices);

            // Each walk starts with a stride derived from its vertex count, so early steps spread
            // across the boundary before the stride shrinks.
            int firstStep = firstCount / NumericConstants.GetInt(1996) + NumericConstants.GetInt(2000);
            int secondStep = secondCount / NumericConstants.GetInt(2004) + NumericConstants.GetInt(2008);

            // The visited arrays ensure each vertex is classified only once, and the seen counters
            // record how many have been done.
            bool[] firstVisited = BoolArrayFactory.Create(firstCount);
            bool[] secondVisited = BoolArrayFactory.Create(secondCount);

            int firstSeen = NumericConstants.GetInt(2012);
            int secondSeen = NumericConstants.GetInt(2016);
            bool firstTouched = NumericConstants.GetInt(2020) != 0;
            bool secondTouched = NumericConstants.GetInt(2024) != 0;

            int firstIndex = NumericConstants.GetInt(2028);
            int secondIndex = NumericConstants.GetInt(2032);

            while (true)
            {
                if (!firstVisited[firstIndex])
                {
                    // Each vertex of the first shape is classified against the second. One
                    // containment value returns at once. Another marks the first shape as touched,
                    // and returns only if the second shape was already touched.
                    Containment containment = second.ClassifyPoint(CorridorListItem.Get(first.vertices, firstIndex).End);
                    if ((int)containment == NumericConstants.GetInt(2036))
                    {
                        return NumericConstants.GetInt(2044) != 0;
                    }
                    if ((int)containment == NumericConstants.GetInt(2040))
                    {
                        if (secondTouched)
                        {
                            return NumericConstants.GetInt(2048) != 0;
                        }
                        firstTouched = NumericConstants.GetInt(2052) != 0;
                    }
                    firstVisited[firstIndex] = NumericConstants.GetInt(2056) != 0;
                    firstSeen += NumericConstants.GetInt(2060);
                }

                if (!secondVisited[secondIndex])
                {
                    // Mirrors the block above, classifying each vertex of the second shape against
                    // the first.
                    Containment containment = first.ClassifyPoint(CorridorListItem.Get(second.vertices, secondIndex).End);
                    if ((int)containment == NumericConstants.GetInt(2064))
                    {
                        return NumericConstants.GetInt(2072) != 0;
                    }
                    if ((int)containment == NumericConstants.GetInt(2068))
                    {
                        if (firstTouched)
                        {
                            return NumericConstants.GetInt(2076) != 0;
                        }
                        secondTouched = NumericConstants.GetInt(2080) != 0;
                    }
                    secondVisited[secondIndex] = NumericConstants.GetInt(2084) != 0;
                    secondSeen += NumericConstants.GetInt(2088);
                }

                // Returns only after every vertex of both shapes has been classified without an
                // early return. Apart from the early returns this is the only exit from the loop.
                if (firstSeen == firstCount && secondSeen == secondCount)
                {
                    return NumericConstants.GetInt(2092) != 0;
                }

                firstIndex += firstStep;
                // When the index runs past the end it is moved back by the count plus an offset
                // taken from the stride, and the stride is then reduced. Later passes therefore
                // land on vertices that earlier passes skipped.
                if (firstIndex >= firstCount)
                {
                    firstIndex += firstStep / NumericConstants.GetInt(2096) - firstCount;
                    firstStep = (firstStep + NumericConstants.GetInt(2100)) / NumericConstants.GetInt(2104);
                }

                secondIndex += secondStep;
                if (secondIndex >= secondCount)
                {
                    secondIndex += secondStep / NumericConstants.GetInt(2108) - secondCount;
                    secondStep = (secondStep + NumericConstants.GetInt(2112)) / NumericConstants.GetInt(2116);
                }
            }
        }

        /// <summary>
        /// Walks the spans that SegmentSplitter produces from both boundaries, starting at each
        /// list's first End point. The result is set only when some intersecting span has all four
        /// endpoint pairings within a fixed metre tolerance. First() throws on an empty vertex
        /// list.
        /// </summary>
        private bool IsWithinTolerance(CircleIntersection first, CircleIntersection other)
        {
            Distance tolerance = DistanceFromMeters.Create(NumericConstants.GetDouble(2120));
            var splitter = new SegmentSplitter(
                first.vertices, first.vertices.First().End,
                other.vertices, other.vertices.First().End);

            for (SegmentSplitter.SegmentSpan span = splitter.NextSegment(); span != null; span = splitter.NextSegment())
            {
                // Spans whose corridors do not intersect are skipped without any distance test.
                if (GeoCorridor.Intersects(span.StartVertex, span.StartPoint, span.EndVertex, span.EndPoint))
                {
                    GeoPoint point = span.StartVertex.End;
                    if (GeoPointsClose.Test(ref point, span.EndVertex.End, tolerance))
                    {
                        point = span.StartPoint;
                        if (GeoPointsClose.Test(ref point, span.EndVertex.End, tolerance))
                        {
                            point = span.StartVertex.End;
                            if (GeoPointsClose.Test(ref point, span.EndPoint, tolerance))
                            {
                                point = span.StartPoint;
                                if (GeoPointsClose.Test(ref point, span.EndPoint, tolerance))
                                {
                                    return NumericConstants.GetInt(2128) != 0;
                                }
                            }
                        }
                    }
                }
            }
            return NumericConstants.GetInt(2132) != 0;
        }

        /// <summary>
        /// Reports whether any vertex of first satisfies ContainsChecker.ContainsVertex with other
        /// as its polygon. Any stops at the first match and returns false for an empty list.
        /// </summary>
        private bool AnyVertexMatches(CircleIntersection first, CircleIntersection other)
        {
            var checker = new ContainsChecker();
            checker.Polygon = other;
            return first.vertices.Any(checker.ContainsVertex);
        }
    }
}
