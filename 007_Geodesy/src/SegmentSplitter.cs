/*
 * Produces, one per NextSegment call, pairs made of one corridor from each of two corridor paths
 * along with the point that ends each corridor, returning null once no pairs remain. The
 * constructor picks a pairing strategy once from the sizes of the two paths and builds what that
 * strategy needs: either blocks of corridors with a bounding rectangle each, or a spatial
 * collection of one path's segments. NextSegment keeps its position in the index fields and the
 * candidates list between calls, so a caller repeats it until null. CreateSpan turns the current
 * pair of indexes into the returned span.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zalvedor.Core.Geo;

namespace Geodesy
{
    internal sealed class SegmentSplitter
    {
        /// <summary>
        /// Fixed once the constructor finishes; it selects which branch of NextSegment runs on
        /// every call.
        /// </summary>
        private readonly SplitState state;
        private readonly GeoPoint firstEnd;
        private readonly GeoPoint secondEnd;
        /// <summary>
        /// Cursors into firstCorridors and secondCorridors that NextSegment moves between calls and
        /// CreateSpan reads, so both must be valid indexes whenever CreateSpan runs.
        /// </summary>
        private int firstIndex;
        private int secondIndex;
        /// <summary>
        /// Cursors into firstRanges and secondRanges, used only by the Ranged branch.
        /// </summary>
        private int firstRangeIndex;
        private int secondRangeIndex;
        /// <summary>
        /// Created by BuildSegments over one of the two paths and queried by the Collecting and
        /// Scanning branches with rectangles from the other path.
        /// </summary>
        private Geometry.BoundedCollection<GeoSegment> segmentIndex;
        /// <summary>
        /// Segments found by the latest region query that have not yet been handed out; NextSegment
        /// returns them one per call, from the front, before it moves to the next corridor.
        /// </summary>
        private List<GeoSegment> candidates;
        private readonly List<GeoCorridor> firstCorridors;
        private readonly List<GeoCorridor> secondCorridors;
        private readonly List<SegmentRange> firstRanges;
        private readonly List<SegmentRange> secondRanges;
        /// <summary>
        /// The list segmentIndex was filled from, kept so that a segment returned by a query can be
        /// turned back into a corridor index with IndexOf.
        /// </summary>
        private List<GeoSegment> segments;

        internal SegmentSplitter(List<GeoCorridor> first, GeoPoint firstEnd, List<GeoCorridor> second, GeoPoint secondEnd)
        {
            firstCorridors = first;
            this.firstEnd = firstEnd;
            secondCorridors = second;
            this.secondEnd = secondEnd;
            firstIndex = NumericConstants.GetInt32(7220);
            firstRangeIndex = NumericConstants.GetInt32(7224);
            secondIndex = NumericConstants.GetInt32(7228);
            secondRangeIndex = NumericConstants.GetInt32(7232);
            candidates = new List<GeoSegment>();
            state = ChooseState(firstCorridors, secondCorridors);

            switch (state)
            {
                case SplitState.Ranged:
                    BuildRanges(ref firstRanges, firstCorridors, this.firstEnd);
                    BuildRanges(ref secondRanges, secondCorridors, this.secondEnd);
                    // Ranged is kept only when both range lists reach their minimum sizes;
                    // otherwise the state is replaced, and the ranges already built are left
                    // unused by the new branch.
                    if (firstRanges.Count >= NumericConstants.GetInt32(7236) && secondRanges.Count >= NumericConstants.GetInt32(7240))
                        break;
                    state = (SplitState)NumericConstants.GetInt32(7244);
                    break;

                case SplitState.Collecting:
                    // The second path is indexed here, so NextSegment queries with the first
                    // path's corridors; BuildSegments has to run before the loop because it
                    // creates both segments and segmentIndex.
                    BuildSegments(secondCorridors, this.secondEnd);
                    foreach (GeoSegment segment in segments)
                        segmentIndex.Add(segment);
                    break;

                case SplitState.Scanning:
                    // Mirror of the case above: the first path is indexed and NextSegment queries
                    // with the second path's corridors.
                    BuildSegments(firstCorridors, this.firstEnd);
                    foreach (GeoSegment segment in segments)
                        segmentIndex.Add(segment);
                    break;

                case SplitState.Done:
                    break;

                default:
                    // Reached only if ChooseState yields a value outside the four named states.
                    throw new InvalidOperationException(ResourceLookup.GetString(1263));
            }
        }

        internal SegmentSpan NextSegment()
        {
            switch (state)
            {
                case SplitState.Done:
                    // A fixed value in firstIndex marks the first call, which places both cursors
                    // at their starting positions.
                    if (firstIndex == NumericConstants.GetInt32(7020))
                    {
                        firstIndex = NumericConstants.GetInt32(7024);
                        secondIndex = NumericConstants.GetInt32(7028);
                        return CreateSpan();
                    }
                    // Nested walk: secondIndex steps through the second path, and when it runs
                    // past the end, firstIndex steps and secondIndex restarts, so each first
                    // corridor is paired with the second path in turn.
                    secondIndex += NumericConstants.GetInt32(7032);
                    if (secondIndex < secondCorridors.Count)
                        return CreateSpan();
                    firstIndex += NumericConstants.GetInt32(7036);
                    if (firstIndex < firstCorridors.Count)
                    {
                        secondIndex = NumericConstants.GetInt32(7040);
                        return CreateSpan();
                    }
                    return null;

                case SplitState.Ranged:
                    if (firstIndex == NumericConstants.GetInt32(7044))
                    {
                        firstIndex = NumericConstants.GetInt32(7048);
                        secondIndex = NumericConstants.GetInt32(7052);
                        firstRangeIndex = NumericConstants.GetInt32(7056);
                        secondRangeIndex = NumericConstants.GetInt32(7060);
                        return CreateSpan();
                    }
                    // Inside the current pair of ranges the same nested walk runs, bounded by each
                    // range's End instead of the list length.
                    secondIndex += NumericConstants.GetInt32(7064);
                    if (secondIndex < secondRanges[secondRangeIndex].End)
                        return CreateSpan();
                    firstIndex += NumericConstants.GetInt32(7068);
                    if (firstIndex < firstRanges[firstRangeIndex].End)
                    {
                        secondIndex = secondRanges[secondRangeIndex].Begin;
                        return CreateSpan();
                    }
                    // Looks for the next pair of ranges whose rectangles intersect and starts the
                    // walk at both ranges' Begin; pairs that do not intersect are skipped whole,
                    // so none of their corridor pairs is ever returned. When secondRangeIndex
                    // passes the end, firstRangeIndex advances and secondRangeIndex restarts.
                    while (true)
                    {
                        secondRangeIndex += NumericConstants.GetInt32(7072);
                        if (secondRangeIndex < secondRanges.Count)
                        {
                            CylRect firstRect = firstRanges[firstRangeIndex].Rect;
                            CylRect secondRect = secondRanges[secondRangeIndex].Rect;
                            if (CylRectsIntersect.Test(ref firstRect, ref secondRect))
                            {
                                firstIndex = firstRanges[firstRangeIndex].Begin;
                                secondIndex = secondRanges[secondRangeIndex].Begin;
                                return CreateSpan();
                            }
                            continue;
                        }
                        firstRangeIndex += NumericConstants.GetInt32(7076);
                        if (firstRangeIndex >= firstRanges.Count)
                            break;
                        secondRangeIndex = NumericConstants.GetInt32(7080);
                    }
                    return null;

                case SplitState.Collecting:
                    // Candidates left over from an earlier query are handed out first, before the
                    // first cursor moves.
                    if (candidates != null && candidates.Any())
                    {
                        // List.IndexOf compares through GeoSegment's IEquatable Equals and gives
                        // the first position it matches.
                        secondIndex = segments.IndexOf(candidates.First());
                        ListItemRemover.RemoveAt(candidates, NumericConstants.GetInt32(7084));
                        return CreateSpan();
                    }
                    while (true)
                    {
                        firstIndex += NumericConstants.GetInt32(7100);
                        if (firstIndex >= firstCorridors.Count)
                            return null;

                        // The query rectangle ends at the following corridor's End, or at firstEnd
                        // for the last corridor, the same rule CreateSpan uses.
                        GeoPoint next = firstIndex == firstCorridors.Count - NumericConstants.GetInt32(7088)
                            ? firstEnd
                            : firstCorridors[firstIndex + NumericConstants.GetInt32(7092)].End;
                        CylRect rect = firstCorridors[firstIndex].ToCylRect(next);
                        // ToList copies the query result so that the remaining candidates can be
                        // handed out over later calls.
                        candidates = segmentIndex.QueryRegion(ref rect).ToList();
                        // Corridors whose query finds nothing are skipped within this same call,
                        // so one call may advance the cursor several times.
                        if (candidates.Any())
                        {
                            secondIndex = segments.IndexOf(candidates.First());
                            ListItemRemover.RemoveAt(candidates, NumericConstants.GetInt32(7096));
                            return CreateSpan();
                        }
                    }

                // Mirror of Collecting with the roles swapped: the second cursor walks its path
                // and each candidate sets firstIndex.
                case SplitState.Scanning:
                    if (candidates != null && candidates.Any())
                    {
                        firstIndex = segments.IndexOf(candidates.First());
                        ListItemRemover.RemoveAt(candidates, NumericConstants.GetInt32(7104));
                        return CreateSpan();
                    }
                    while (true)
                    {
                        secondIndex += NumericConstants.GetInt32(7120);
                        if (secondIndex >= secondCorridors.Count)
                            return null;

                        GeoPoint next = secondIndex == secondCorridors.Count - NumericConstants.GetInt32(7108)
                            ? secondEnd
                            : secondCorridors[secondIndex + NumericConstants.GetInt32(7112)].End;
                        CylRect rect = secondCorridors[secondIndex].ToCylRect(next);
                        candidates = segmentIndex.QueryRegion(ref rect).ToList();
                        if (candidates.Any())
                        {
                            firstIndex = segments.IndexOf(candidates.First());
                            ListItemRemover.RemoveAt(candidates, NumericConstants.GetInt32(7116));
                            return CreateSpan();
                        }
                    }

                default:
                    throw InvalidArgumentFactory.Create(ResourceLookup.GetString(1263));
            }
        }

        /// <summary>
        /// Each end point is taken from the following corridor, and is the path's end point when the
        /// current corridor is the last one.
        /// </summary>
        private SegmentSpan CreateSpan()
        {
            // Both cursors must be valid indexes here, since indexing a List outside its range
            // throws ArgumentOutOfRangeException.
            return new SegmentSpan(
                firstIndex,
                firstCorridors[firstIndex],
                firstIndex + NumericConstants.GetInt32(7124) < firstCorridors.Count ? firstCorridors[firstIndex + NumericConstants.GetInt32(7124)].End : firstEnd,
                secondIndex,
                secondCorridors[secondIndex],
                secondIndex + NumericConstants.GetInt32(7128) < secondCorridors.Count ? secondCorridors[secondIndex + NumericConstants.GetInt32(7128)].End : secondEnd);
        }

        private SplitState ChooseState(List<GeoCorridor> first, List<GeoCorridor> second)
        {
            // The product is taken in double so that large paths cannot overflow int; for example,
            // 100000 corridors on each side give 1e10, beyond the int range.
            double product = (double)first.Count * (double)second.Count;
            if (product <= NumericConstants.GetDouble(7132))
                return (SplitState)NumericConstants.GetInt32(7140);
            if (product <= NumericConstants.GetDouble(7144))
                return (SplitState)NumericConstants.GetInt32(7152);
            // When both paths have the same count, this first branch is chosen.
            if (!(first.Count < second.Count))
                return (SplitState)NumericConstants.GetInt32(7156);
            return (SplitState)NumericConstants.GetInt32(7160);
        }

        private void BuildRanges(ref List<SegmentRange> ranges, List<GeoCorridor> corridors, GeoPoint end)
        {
            int count = corridors.Count;
            // Blocks hold about the square root of the path length; for 50 corridors the root 7.07
            // truncates to 7, to which the constant is added.
            int rangeSize = (int)SquareRoot.Of(count) + NumericConstants.GetInt32(7164);
            ranges = new List<SegmentRange>();
            int filled = NumericConstants.GetInt32(7168);
            SegmentRange range = new SegmentRange(NumericConstants.GetInt32(7172));
            for (int k = NumericConstants.GetInt32(7176); k < count; k += NumericConstants.GetInt32(7200))
            {
                // Once the current range holds rangeSize corridors, it is closed and a new range
                // starts at k.
                if (filled >= rangeSize)
                {
                    // At k equal to 0 the initial range is replaced without being stored.
                    if (k != 0)
                        ranges.Add(range);
                    range = new SegmentRange(k);
                    filled = NumericConstants.GetInt32(7180);
                }
                CylRect rangeRect = range.Rect;
                GeoCorridor corridor = corridors[k];
                CylRect corridorRect = corridor.ToCylRect(k == count - NumericConstants.GetInt32(7184)
                    ? end
                    : corridors[k + NumericConstants.GetInt32(7188)].End);
                // The range rectangle grows to cover every corridor added, so the intersection
                // test in NextSegment covers all of the range's corridors.
                range.Rect = CylRectUnion.Of(ref rangeRect, ref corridorRect);
                // Rewritten on every step, so after the last corridor it marks the range's limit;
                // NextSegment treats End as exclusive because it walks while index is below End.
                range.End = k + NumericConstants.GetInt32(7192);
                filled += NumericConstants.GetInt32(7196);
            }
            // Stores the range that was still being filled when the loop ended.
            ranges.Add(range);
        }

        private void BuildSegments(List<GeoCorridor> corridors, GeoPoint end)
        {
            int count = corridors.Count;
            segments = new List<GeoSegment>();
            CylRect bounds = default;
            // The rectangle is reset before the first union so that only the segments' boxes shape
            // the overall bounds.
            CylRectResetter.Reset(ref bounds);
            for (int i = NumericConstants.GetInt32(7204); i < count; i += NumericConstants.GetInt32(7216))
            {
                GeoCorridor corridor = corridors[i];
                GeoPoint next;
                if (i != count - NumericConstants.GetInt32(7208))
                    next = corridors[i + NumericConstants.GetInt32(7212)].End;
                else
                    next = end;
                segments.Add(new GeoSegment(corridor, next));

                GeoSegment last = segments.Last();
                CylRect lastRect = last.BoundingBox;
                bounds = CylRectUnion.Of(ref bounds, ref lastRect);
            }
            // The collection is created with the bounds of every segment; the constructor then
            // adds the segments to it.
            segmentIndex = new Geometry.BoundedCollection<GeoSegment>(bounds);
        }

        /// <summary>
        /// Result of one NextSegment call: StartVertex and StartPoint come from the first path and
        /// EndVertex and EndPoint from the second, as filled in by CreateSpan.
        /// </summary>
        internal sealed class SegmentSpan
        {
            private int startIndex;
            private GeoCorridor startVertex;
            private GeoPoint startPoint;
            private int endIndex;
            private GeoCorridor endVertex;
            private GeoPoint endPoint;

            public SegmentSpan(int startIndex, GeoCorridor startVertex, GeoPoint startPoint, int endIndex, GeoCorridor endVertex, GeoPoint endPoint)
            {
                this.startIndex = startIndex;
                this.startVertex = startVertex;
                this.startPoint = startPoint;
                this.endIndex = endIndex;
                this.endVertex = endVertex;
                this.endPoint = endPoint;
            }

            public GeoCorridor StartVertex
            {
                get { return startVertex; }
            }

            public GeoPoint StartPoint
            {
                get { return startPoint; }
            }

            public GeoCorridor EndVertex
            {
                get { return endVertex; }
            }

            public GeoPoint EndPoint
            {
                get { return endPoint; }
            }
        }

        /// <summary>
        /// A block of consecutive corridor indexes from Begin up to, but not including, End, with a
        /// rectangle that covers all of them.
        /// </summary>
        private struct SegmentRange
        {
            public SegmentRange(int begin)
            {
                this = default(SegmentRange);
                Begin = begin;
                End = End;
            }

            public CylRect Rect { get; set; }

            public int Begin { get; set; }

            public int End { get; set; }
        }

        /// <summary>
        /// One corridor with the point that ends it, stored in the spatial collection through its
        /// BoundingBox.
        /// </summary>
        private struct GeoSegment : Geometry.IBounded, IEquatable<GeoSegment>
        {
            private readonly GeoCorridor corridor;
            private GeoPoint next;
            private readonly CylRect boundingBox;

            public GeoSegment(GeoCorridor corridor, GeoPoint next)
            {
                this.corridor = corridor;
                this.next = next;
                // The box is computed once here, so BoundingBox reads never recompute it.
                boundingBox = corridor.ToCylRect(next);
            }

            public CylRect BoundingBox
            {
                get { return boundingBox; }
            }

            public bool Equals(GeoSegment other)
            {
                if (corridor.AlmostEquals(other.corridor, Distance.Zero))
                    return NumericConstants.GetInt32(11920) != 0;
                if (GeoPointsClose.Test(ref next, other.next, Distance.Zero))
                    return NumericConstants.GetInt32(11924) != 0;
                return NumericConstants.GetInt32(11928) != 0;
            }
        }

        /// <summary>
        /// Each value selects a NextSegment branch: Done pairs every corridor with every other,
        /// Ranged pairs only within intersecting ranges, Collecting queries the indexed second path
        /// with the first, and Scanning does the reverse.
        /// </summary>
        private enum SplitState
        {
            Done = 0,
            Ranged = 1,
            Collecting = 2,
            Scanning = 3,
        }
    }
}
