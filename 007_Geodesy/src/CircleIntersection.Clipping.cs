/*
 * Clips a chain of corridor segments, each with an integer outcode, against the edges of a clip
 * window, one edge per pass of the outer loop. A pass walks the current chain and writes kept
 * segments, split pieces and clip-edge vertices into two scratch lists kept index-aligned. Curved
 * segments (HasMidPoint) are split with ComputeIntersections or ComputeIntersectionRange; straight
 * ones are split by linear interpolation in degrees. After each pass the scratch lists and the
 * inputs swap roles, so the next edge clips the previous edge's output. AppendClippedVertices adds
 * vertices along the clip edge and can mark the pass as closed.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace Geodesy
{
public sealed partial class CircleIntersection
{
/// <summary>
/// Clips the segment chain against each window edge flagged in combinedOutcode, one edge per pass.
/// Each pass reads corridors and outcodes and writes the two output lists, which must stay
/// index-aligned: every segment added to _outputList is followed by exactly one code added to
/// _outputList2. corridors is replaced through ref. If no vertex survives, it becomes the result of
/// CorridorListFactory.Create().
/// </summary>
private void ClipPolylineToBounds(ref List<GeoCorridor> corridors, List<int> outcodes, int combinedOutcode, CircleIntersection.ClipBounds bounds)
{
// A zero combined outcode means no edge needs clipping, so the method returns with corridors
// untouched and nothing allocated.
if (combinedOutcode == 0)
  return;

// Both scratch lists are presized to a constant multiple of the input count, because one input
// segment can emit several pieces plus clip-edge vertices.
List<GeoCorridor> _outputList = SizedCorridorListFactory.Create(NumericConstants.GetInt(2484) * CorridorListCounter.Count(corridors));
List<int> _outputList2 = IntListFactory.Create(NumericConstants.GetInt(2488) * CorridorListCounter.Count(corridors));

// Each value of n picks one clip edge; the switch below gives handling only for n from 0 to 3, and
// its default drops the segment.
for (int n = NumericConstants.GetInt(2492); n < NumericConstants.GetInt(2708); n += NumericConstants.GetInt(2704))
{
    // bitmask of point codes for current clip edge
    int clipPointCode =
        NumericConstants.GetInt(2496) << (n & NumericConstants.GetInt(2500));

    // Edges whose bit is absent from combinedOutcode are skipped, so only edges that some vertex
    // lies beyond cost a pass.
    if ((combinedOutcode & clipPointCode) == 0)
        continue;

    // The scratch lists are emptied at the start of each pass; after the first swap they hold the
    // previous pass's input, which is no longer needed.
    CorridorListClearer.Clear(_outputList);
    IntListClearer.Clear(_outputList2);

    // The closed flag starts each pass from a constant and is set only when AppendClippedVertices
    // reports success; it decides whether a closing vertex is added after the pass.
    bool closed = (byte)NumericConstants.GetInt(2504) != 0;

    // count is read once, so the loop walks only the chain as it stood at the start of the pass;
    // output goes to a separate list and cannot lengthen this walk.
    for (int count = CorridorListCounter.Count(corridors), i = NumericConstants.GetInt(2508); i < count; i += NumericConstants.GetInt(2696))
    {
        // The last position takes its successor from a constant index rather than i plus a step,
        // so the chain is walked as a ring.
        int indexOfNextPoint = i == count - NumericConstants.GetInt(2512) ? NumericConstants.GetInt(2520) : i + NumericConstants.GetInt(2516);

        GeoCorridor currentPointOfPolygon = CorridorListItem.Get(corridors, i);
        // outcodes is read at the same index as corridors, so it must hold at least count entries
        // that line up with the segments.
        int currentPointCodeOfTwoPointCodes = IntListItem.Get(outcodes, i);

        // A vertex whose masked code matches the constant is copied with its original code, and
        // nothing is split for this edge.
        if ((currentPointCodeOfTwoPointCodes & clipPointCode) == NumericConstants.GetInt(2524))
        {
            CorridorListAdder.Add(_outputList, currentPointOfPolygon);
            IntListAdder.Add(_outputList2, currentPointCodeOfTwoPointCodes);
            continue;
        }

        // Only the next segment's End is needed: the current segment runs from its own End to this
        // point.
        GeoPoint nextPointOfPolygon = CorridorListItem.Get(corridors, indexOfNextPoint).End;

        double currentX, nextX, currentY, nextY;
        // Segments whose masked code has bits set in the constant mask are dropped from this pass
        // with no output.
        bool notLeftCase = (uint)(currentPointCodeOfTwoPointCodes & clipPointCode & NumericConstants.GetInt(2528)) > (uint)NumericConstants.GetInt(2532);

        if (notLeftCase)
            continue;

        // X is the longitude in degrees passed through WrapAngleNear with bounds.M33, for both
        // endpoints; Y is the raw latitude in degrees. The interpolation below works on these
        // planar values.
        GeoPoint currentGeoPoint = currentPointOfPolygon.End;
        Angle angle = GeoLongitude.Get(ref currentGeoPoint);
        currentX = WrapAngleNear(AngleDegrees.Get(ref angle), bounds.M33);
        angle = GeoLongitude.Get(ref nextPointOfPolygon);
        nextX = WrapAngleNear(AngleDegrees.Get(ref angle), bounds.M33);
        currentGeoPoint = currentPointOfPolygon.End;
        angle = GeoLatitude.Get(ref currentGeoPoint);
        currentY = AngleDegrees.Get(ref angle);
        angle = GeoLatitude.Get(ref nextPointOfPolygon);
        nextY = AngleDegrees.Get(ref angle);

        // Curved segments are split with the intersection helpers instead of straight-line
        // interpolation, and they never reach the switch.
        if (currentPointOfPolygon.HasMidPoint)
        {
            // These constants are the crossings' starting values; ComputeIntersections overwrites
            // them through out, while ComputeIntersectionRange gets them through ref and so also
            // receives them as input.
            double firstCrossing = NumericConstants.GetDouble(2536);
            double secondCrossing = NumericConstants.GetDouble(2544);

            // The unsigned cast rejects negative n as well as values above the constant, so this
            // branch covers only the two edges tested on Y.
            if ((uint)n <= (uint)NumericConstants.GetInt(2552))
            {
                // Edge 0 takes M22 as limit and M31 as bound; every other n in this branch takes
                // M23 and M32.
                double edgeLimit = n == 0 ? bounds.M22 : bounds.M23;
                double edgeBound = n == 0 ? bounds.M31 : bounds.M32;
                // For edge 0 the test is whether currentY is above the limit, for the other edge
                // whether it is below. The !(<=) form also yields 1 for NaN, and the result is
                // compared with a constant to give the flag.
                bool polyGPGreaterThanEdgeLimit = n == 0
                    ? (!(currentY <= edgeLimit) ? 1 : 0) == NumericConstants.GetInt(2568)
                    : (!(currentY >= edgeLimit) ? 1 : 0) == NumericConstants.GetInt(2564);

                int result = ComputeIntersections(out firstCrossing, out secondCrossing, currentPointOfPolygon.End,
                    nextPointOfPolygon, currentPointOfPolygon.Start, edgeBound, edgeLimit, bounds.M33,
                    currentPointOfPolygon.IsClockwise);

                // A result above the constant means at least one crossing was found. Equality with
                // the next constant means only firstCrossing is used; otherwise secondCrossing
                // yields a second split point.
                if (result > NumericConstants.GetInt(2572))
                {
                    // The crossing point takes edgeLimit as its first coordinate and the crossing
                    // value, passed through NormalizeLongitudeOffset with bounds.M33, as its
                    // second.
                    GeoPoint newPoint1 = GeoPointFromValues.Create(edgeLimit,
                        NormalizeLongitudeOffset(firstCrossing, bounds.M33), (AngleUnits)NumericConstants.GetInt(2576));

                    if (polyGPGreaterThanEdgeLimit)
                    {
                        // The four-argument constructor keeps the original Start and IsClockwise,
                        // so the piece stays curved. The code of a piece ending on the edge has
                        // the clip bit cleared; the code of a piece ending beyond the edge has it
                        // set.
                        CorridorListAdder.Add(_outputList,
                            new GeoCorridor(currentPointOfPolygon.Start, currentPointOfPolygon.End, newPoint1,
                                currentPointOfPolygon.IsClockwise));
                        IntListAdder.Add(_outputList2, ComputeOutcode(
                            bounds, _outputList.Last(), newPoint1) & ~clipPointCode);

                        // With a single crossing the rest of the segment, from the crossing to the
                        // next vertex, is appended as a straight piece with the clip bit set.
                        if (result == NumericConstants.GetInt(2580))
                        {
                            CorridorListAdder.Add(_outputList,
                                new GeoCorridor(newPoint1, nextPointOfPolygon));
                            IntListAdder.Add(_outputList2, ComputeOutcode(
                                bounds, _outputList.Last(), nextPointOfPolygon) | clipPointCode);
                            continue;
                        }

                        // With two crossings the segment becomes three pieces: a curve up to the
                        // first crossing, a straight run along the edge, and a curve from the
                        // second crossing onward.
                        GeoPoint newPoint2 = GeoPointFromValues.Create(edgeLimit,
                            NormalizeLongitudeOffset(secondCrossing, bounds.M33), (AngleUnits)NumericConstants.GetInt(2584));

                        CorridorListAdder.Add(_outputList, new GeoCorridor(newPoint1, newPoint2));
                        IntListAdder.Add(_outputList2, ComputeOutcode(
                            bounds, _outputList.Last(), newPoint2) | clipPointCode);
                        CorridorListAdder.Add(_outputList, new GeoCorridor(
                            currentPointOfPolygon.Start, newPoint2, nextPointOfPolygon,
                            currentPointOfPolygon.IsClockwise));
                        IntListAdder.Add(_outputList2, ComputeOutcode(
                            bounds, _outputList.Last(), nextPointOfPolygon) & ~clipPointCode);
                        continue;
                    }

                    // On this side AppendClippedVertices first adds vertices along the clip edge
                    // up to the entry point; a true result sets closed for the pass.
                    if (AppendClippedVertices(_outputList, _outputList2, clipPointCode, newPoint1, bounds))
                        closed = (byte)NumericConstants.GetInt(2588) != 0;

                    // A single crossing leaves one curved piece from the entry point to the next
                    // vertex, with its clip bit cleared.
                    if (result == NumericConstants.GetInt(2592))
                    {
                        CorridorListAdder.Add(_outputList,
                            new GeoCorridor(currentPointOfPolygon.Start, newPoint1, nextPointOfPolygon,
                                currentPointOfPolygon.IsClockwise));
                        IntListAdder.Add(_outputList2, ComputeOutcode(
                            bounds, _outputList.Last(), nextPointOfPolygon) & ~clipPointCode);
                        continue;
                    }

                    // With two crossings, the curved part between them is kept and the tail after
                    // the second crossing is a straight piece with the clip bit set.
                    GeoPoint newCurrent = GeoPointFromValues.Create(edgeLimit,
                        NormalizeLongitudeOffset(secondCrossing, bounds.M33), (AngleUnits)NumericConstants.GetInt(2596));

                    CorridorListAdder.Add(_outputList,
                        new GeoCorridor(currentPointOfPolygon.Start, newPoint1, newCurrent, currentPointOfPolygon.IsClockwise));
                    IntListAdder.Add(_outputList2, ComputeOutcode(
                        bounds, _outputList.Last(), newCurrent) & ~clipPointCode);
                    CorridorListAdder.Add(_outputList,
                        new GeoCorridor(newCurrent, nextPointOfPolygon));
                    IntListAdder.Add(_outputList2, ComputeOutcode(
                        bounds, _outputList.Last(), nextPointOfPolygon) | clipPointCode);
                    continue;
                }

                // With no crossing, the whole segment is kept with its code only when the flag
                // holds; otherwise it is dropped.
                if (!polyGPGreaterThanEdgeLimit)
                    continue;

                CorridorListAdder.Add(_outputList, currentPointOfPolygon);
                IntListAdder.Add(_outputList2, currentPointCodeOfTwoPointCodes);
                continue;
            }

            // The unsigned range idiom accepts n from the first constant up to that constant plus
            // the second, so this branch covers the two edges tested on X.
            if ((uint)(n - NumericConstants.GetInt(2556)) <= (uint)NumericConstants.GetInt(2560))
            {
                // The constant comparisons pick M21/M12 for one edge and M13/M11 for the other, as
                // limit and bound.
                double edgeLimit = n == NumericConstants.GetInt(2600) ? bounds.M21 : bounds.M13;
                double edgeBound = n == NumericConstants.GetInt(2604) ? bounds.M12 : bounds.M11;
                bool polyGPGreaterThanEdgeLimit = n == NumericConstants.GetInt(2608)
                    ? (!(currentX <= edgeLimit) ? 1 : 0) == NumericConstants.GetInt(2616)
                    : (!(currentX >= edgeLimit) ? 1 : 0) == NumericConstants.GetInt(2612);

                // The crossings come back through ref, so the starting values above are passed in
                // and may stay unchanged when no crossing is found.
                int result = ComputeIntersectionRange(ref firstCrossing, ref secondCrossing, currentPointOfPolygon.End,
                    nextPointOfPolygon, currentPointOfPolygon.Start, edgeBound, edgeLimit,
                    bounds.M33, currentPointOfPolygon.IsClockwise);

                if (result > NumericConstants.GetInt(2620))
                {
                    // Here the crossing becomes the first coordinate and edgeBound the second, the
                    // reverse of the Y-edge branch.
                    GeoPoint newPoint3 = GeoPointFromValues.Create(firstCrossing,
                        edgeBound,
                        (AngleUnits)NumericConstants.GetInt(2624));

                    // This mirrors the Y-edge branch: split at one or two crossings, clear the
                    // clip bit on pieces ending on the edge and set it on pieces ending beyond.
                    if (polyGPGreaterThanEdgeLimit)
                    {
                        CorridorListAdder.Add(_outputList,
                            new GeoCorridor(currentPointOfPolygon.Start, currentPointOfPolygon.End, newPoint3,
                                currentPointOfPolygon.IsClockwise));
                        IntListAdder.Add(_outputList2, ComputeOutcode(
                            bounds, _outputList.Last(), newPoint3) & ~clipPointCode);

                        if (result == NumericConstants.GetInt(2628))
                        {
                            CorridorListAdder.Add(_outputList,
                                new GeoCorridor(newPoint3, nextPointOfPolygon));
                            IntListAdder.Add(_outputList2, ComputeOutcode(
                                bounds, _outputList.Last(), nextPointOfPolygon) | clipPointCode);
                        }
                        else
                        {
                            GeoPoint newPoint4 = GeoPointFromValues.Create(secondCrossing,
                                edgeBound,
                                (AngleUnits)NumericConstants.GetInt(2632));

                            CorridorListAdder.Add(_outputList, new GeoCorridor(newPoint3, newPoint4));
                            IntListAdder.Add(_outputList2, ComputeOutcode(
                                bounds, _outputList.Last(), newPoint4) | clipPointCode);
                            CorridorListAdder.Add(_outputList,
                                new GeoCorridor(currentPointOfPolygon.Start, newPoint4, nextPointOfPolygon,
                                    currentPointOfPolygon.IsClockwise));
                            IntListAdder.Add(_outputList2, ComputeOutcode(
                                bounds, _outputList.Last(), nextPointOfPolygon) & ~clipPointCode);
                        }
                    }
                    else
                    {
                        // Entering from the other side, edge vertices are appended first, and a
                        // true result marks the pass closed.
                        if (AppendClippedVertices(_outputList, _outputList2, clipPointCode, newPoint3, bounds))
                            closed = (byte)NumericConstants.GetInt(2636) != 0;

                        if (result == NumericConstants.GetInt(2640))
                        {
                            CorridorListAdder.Add(_outputList,
                                new GeoCorridor(currentPointOfPolygon.Start, newPoint3, nextPointOfPolygon,
                                    currentPointOfPolygon.IsClockwise));
                            IntListAdder.Add(_outputList2, ComputeOutcode(
                                bounds, _outputList.Last(), nextPointOfPolygon) & ~clipPointCode);
                        }
                        else
                        {
                            GeoPoint newPoint4 = GeoPointFromValues.Create(secondCrossing,
                                edgeBound,
                                (AngleUnits)NumericConstants.GetInt(2644));

                            CorridorListAdder.Add(_outputList,
                                new GeoCorridor(currentPointOfPolygon.Start, newPoint3, newPoint4,
                                    currentPointOfPolygon.IsClockwise));
                            IntListAdder.Add(_outputList2, ComputeOutcode(
                                bounds, _outputList.Last(), newPoint4) & ~clipPointCode);
                            CorridorListAdder.Add(_outputList,
                                new GeoCorridor(newPoint4, nextPointOfPolygon));
                            IntListAdder.Add(_outputList2, ComputeOutcode(
                                bounds, _outputList.Last(), nextPointOfPolygon) | clipPointCode);
                        }
                    }
                }
                else if (polyGPGreaterThanEdgeLimit)
                {
                    CorridorListAdder.Add(_outputList, currentPointOfPolygon);
                    IntListAdder.Add(_outputList2, currentPointCodeOfTwoPointCodes);
                }
            }
            // Every curved segment ends here, whether or not it produced output.
            continue;
        }

        switch (n)
        {
            // Example for edge 0 with current (x 10, y 50), next (x 20, y 30) and M22 = 40: iy =
            // 20 + (10 - 20) × (40 - 30) / (50 - 30) = 15, so the split point sits at 40, 15
            // before longitude normalization.
            case 0:
                {
                    // Equal Y values would make the denominator zero, so such a segment is dropped
                    // for this edge.
                    if (currentY == nextY)
                        continue;

                    double iy = nextX + (currentX - nextX) *
                                (bounds.M22 - nextY) /
                                (currentY - nextY);
                    GeoPoint interP = GeoPointFromValues.Create(bounds.M22, NormalizeLongitudeOffset(iy, bounds.M33),
                        (AngleUnits)NumericConstants.GetInt(2648));

                    // When currentY is above M22 the segment is split at interP: the first piece
                    // gets the clip bit cleared and the tail gets it set.
                    if ((!(currentY <= bounds.M22) ? 1 : 0) == NumericConstants.GetInt(2652))
                    {
                        CorridorListAdder.Add(_outputList, new GeoCorridor(currentPointOfPolygon.End, interP));
                        IntListAdder.Add(_outputList2, ComputeOutcode(bounds, _outputList.Last(), interP) & ~clipPointCode);

                        CorridorListAdder.Add(_outputList, new GeoCorridor(interP, nextPointOfPolygon));
                        IntListAdder.Add(_outputList2, ComputeOutcode(bounds, _outputList.Last(), nextPointOfPolygon) | clipPointCode);
                    }
                    else
                    {
                        // Otherwise the edge vertices up to interP are appended first, then the
                        // piece from interP to the next vertex with the clip bit cleared.
                        if (AppendClippedVertices(_outputList, _outputList2, clipPointCode, interP, bounds))
                            closed = (byte)NumericConstants.GetInt(2656) != 0;

                        CorridorListAdder.Add(_outputList, new GeoCorridor(interP, nextPointOfPolygon));
                        IntListAdder.Add(_outputList2, ComputeOutcode(bounds, _outputList.Last(), nextPointOfPolygon) & ~clipPointCode);
                    }
                }
                continue;
            // Edge 1 matches edge 0 but uses M23 and flips the comparison to currentY below the
            // limit.
            case 1:
                {
                    if (currentY == nextY)
                        continue;

                    double iy = nextX + (currentX - nextX) * (bounds.M23 - nextY) / (currentY - nextY);
                    GeoPoint interP = GeoPointFromValues.Create(bounds.M23, NormalizeLongitudeOffset(iy, bounds.M33), (AngleUnits)NumericConstants.GetInt(2660));

                    if ((!(currentY >= bounds.M23) ? 1 : 0) == NumericConstants.GetInt(2664))
                    {
                        CorridorListAdder.Add(_outputList, new GeoCorridor(currentPointOfPolygon.End, interP));
                        IntListAdder.Add(_outputList2, ComputeOutcode(bounds, _outputList.Last(), interP) & ~clipPointCode);

                        CorridorListAdder.Add(_outputList, new GeoCorridor(interP, nextPointOfPolygon));
                        IntListAdder.Add(_outputList2, ComputeOutcode(bounds, _outputList.Last(), nextPointOfPolygon) | clipPointCode);
                    }
                    else
                    {
                        if (AppendClippedVertices(_outputList, _outputList2, clipPointCode, interP, bounds))
                            closed = (byte)NumericConstants.GetInt(2668) != 0;

                        CorridorListAdder.Add(_outputList, new GeoCorridor(interP, nextPointOfPolygon));
                        IntListAdder.Add(_outputList2, ComputeOutcode(bounds, _outputList.Last(), nextPointOfPolygon) & ~clipPointCode);
                    }
                }
                continue;
            // Edge 2 interpolates Y at x = M21; the guard on equal X values keeps the division by
            // zero out.
            case 2:
                {
                    if (currentX == nextX)
                        continue;

                    // The new point takes the interpolated Y as its first coordinate and M12, not
                    // M21, as its second.
                    GeoPoint interP = GeoPointFromValues.Create(nextY + (currentY - nextY) * (bounds.M21 - nextX) / (currentX - nextX), bounds.M12,
                        (AngleUnits)NumericConstants.GetInt(2672));

                    if ((!(currentX <= bounds.M21) ? 1 : 0) == NumericConstants.GetInt(2676))
                    {
                        CorridorListAdder.Add(_outputList, new GeoCorridor(currentPointOfPolygon.End, interP));
                        IntListAdder.Add(_outputList2, ComputeOutcode(bounds, _outputList.Last(), interP) & ~clipPointCode);

                        CorridorListAdder.Add(_outputList, new GeoCorridor(interP, nextPointOfPolygon));
                        IntListAdder.Add(_outputList2, ComputeOutcode(bounds, _outputList.Last(), nextPointOfPolygon) | clipPointCode);
                    }
                    else
                    {
                        if (AppendClippedVertices(_outputList, _outputList2, clipPointCode, interP, bounds))
                            closed = (byte)NumericConstants.GetInt(2680) != 0;

                        CorridorListAdder.Add(_outputList, new GeoCorridor(interP, nextPointOfPolygon));
                        IntListAdder.Add(_outputList2, ComputeOutcode(bounds, _outputList.Last(), nextPointOfPolygon) & ~clipPointCode);
                    }
                }
                continue;
            // Edge 3 matches edge 2 with M13 as the interpolation limit, M11 as the point's second
            // coordinate, and the comparison reversed.
            case 3:
                if (currentX == nextX)
                    continue;

                GeoPoint interpol = GeoPointFromValues.Create(nextY + (currentY - nextY) * (bounds.M13 - nextX) / (currentX - nextX), bounds.M11,
                    (AngleUnits)NumericConstants.GetInt(2684));

                if ((!(currentX >= bounds.M13) ? 1 : 0) == NumericConstants.GetInt(2688))
                {
                    CorridorListAdder.Add(_outputList, new GeoCorridor(currentPointOfPolygon.End, interpol));
                    IntListAdder.Add(_outputList2, ComputeOutcode(bounds, _outputList.Last(), interpol) & ~clipPointCode);

                    CorridorListAdder.Add(_outputList, new GeoCorridor(interpol, nextPointOfPolygon));
                    IntListAdder.Add(_outputList2, ComputeOutcode(bounds, _outputList.Last(), nextPointOfPolygon) | clipPointCode);
                }
                else
                {
                    if (AppendClippedVertices(_outputList, _outputList2, clipPointCode, interpol, bounds))
                        closed = (byte)NumericConstants.GetInt(2692) != 0;

                    CorridorListAdder.Add(_outputList, new GeoCorridor(interpol, nextPointOfPolygon));
                    IntListAdder.Add(_outputList2, ComputeOutcode(bounds, _outputList.Last(), nextPointOfPolygon) & ~clipPointCode);
                }
                continue;
            default:
                continue;
        }
    }

    // Once the output reaches the constant size and the pass is marked closed, the clip-edge
    // vertices are appended up to the first output segment's End, joining the ring.
    if (CorridorListCounter.Count(_outputList) >= NumericConstants.GetInt(2700))
    {
        if (closed)
            AppendClippedVertices(_outputList, _outputList2, clipPointCode, _outputList.First().End, bounds);
    }

    // If no output vertex passes HasFlaggedVertex, the chain is replaced and the method returns,
    // skipping any remaining edges.
    if (!HasFlaggedVertex(_outputList))
    {
        corridors = CorridorListFactory.Create();
        return;
    }

    List<GeoCorridor> tempList = corridors;
    corridors = _outputList;
    _outputList = tempList;
    List<int> tempList2 = outcodes;
    outcodes = _outputList2;
    _outputList2 = tempList2;
}
}
}
}
