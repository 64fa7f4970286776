/*
 * Clips projected polyline segments against ClipContext bounds and a longitude seam, and writes
 * pixel paths into a PolylineClipper. Each endpoint is a ClipPosition: GetTimestamp() serves as
 * the horizontal coordinate, and its GetZoom() mask drives every inside/outside decision. If two
 * endpoints' GetTimestamp() values differ by more than HalfCircumferenceUnits, the segment wraps:
 * IntersectWithBoundary finds the seam point and StartNewPath splits the path. Shorter segments
 * are drawn directly, and EmitSegmentsWithEdges also adjusts the clipper's X and Y winding
 * counters when a segment passes mapping.endRow. The class's center field supplies the reference
 * longitude for unwrapping and rewrapping.
 */
using Zalvedor.Core.Geo.GeoPix;


namespace Geodesy
{
    internal sealed partial class ExtentProjector
    {

        /// <summary>
        /// Moves target onto the bounds in up to two passes, each a linear interpolation from
        /// origin, and returns the final position. The first pass cuts at the bottom or top of
        /// projectedBounds. The second tests the recomputed mask and cuts at startColumn or
        /// startRow. A pass with a zero denominator leaves the crossing unchanged.
        /// </summary>
        private ProjectedPoint ComputeCrossingPoint(ClipPosition origin, ClipPosition target, int flags, ref ClipContext mapping)
        {
            ClipPosition crossing = new ClipPosition(target);
            long test;
            ProjectedPoint cPointCopy;
            if ((flags & NumericConstants.GetInt32(9904)) != 0)
            {
                // bounds crossing check 
                cPointCopy = crossing.GetPosition();
                int lX = ProjectedPointY.Get(ref cPointCopy);
                cPointCopy = origin.GetPosition();
                test = lX - ProjectedPointY.Get(ref cPointCopy);

                if (test != 0)
                {

                    // interpolation variables
                    long iY1 = crossing.GetTimestamp();
                    long iY2 = origin.GetTimestamp();
                    // A second mask picks the bound: Bottom when set, Top otherwise.
                    int test_delta = (flags & NumericConstants.GetInt32(9908)) != 0 ? ProjectedRectBottom.Get(ref mapping.projectedBounds) : ProjectedRectTop.Get(ref mapping.projectedBounds);

                    cPointCopy = origin.GetPosition();
                    // Solves for the GetTimestamp() value where ProjectedPointY reaches
                    // test_delta. Example: origin at Y 0 and timestamp 100, crossing at Y 10 and
                    // timestamp 200, bound 4. Then test is 10 and newY is 100 + 100 * 4 / 10 =
                    // 140.
                    long newY = iY2 + (iY1 - iY2) * (test_delta - ProjectedPointY.Get(ref cPointCopy)) / test;
                    crossing = new ClipPosition(test_delta, newY, SPointLongitude.Get(ref center), ref mapping);
                    // Refreshes flags from the clipped position, so the second pass tests where
                    // the point now lies, not where target was.
                    flags = crossing.GetZoom();
                }
            }
            if ((flags & NumericConstants.GetInt32(9912)) != 0)
            {
                // bounds crossing check 
                long iY1 = crossing.GetTimestamp();
                long iY2 = origin.GetTimestamp();
                long dY = iY1 - iY2;

                if (dY != 0)
                {
                    // The cut value on the GetTimestamp() axis is startColumn when its mask is
                    // set, startRow otherwise.
                    long cutY = (flags & NumericConstants.GetInt32(9916)) != 0 ? mapping.startColumn : mapping.startRow;

                    // interpolation variables
                    cPointCopy = origin.GetPosition();
                    long iX2 = ProjectedPointY.Get(ref cPointCopy);
                    cPointCopy = crossing.GetPosition();
                    int iX1 = ProjectedPointY.Get(ref cPointCopy);

                    cPointCopy = origin.GetPosition();
                    // The term iX1 - ProjectedPointY(origin) equals iX1 - iX2. Example: iX2 0, iX1
                    // 10, iY2 100, iY1 200, cutY 150 gives 0 + 10 * 50 / 100 = 5.
                    long newX = iX2 + (iX1 - ProjectedPointY.Get(ref cPointCopy)) * (cutY - iY2) / dY;
                    crossing = new ClipPosition((int)newX, cutY, SPointLongitude.Get(ref center), ref mapping);
                }
            }
            return crossing.GetPosition();
        }


        /// <summary>
        /// Emits one segment into builder, splits it at the seam when needed, and tracks winding
        /// around mapping.endRow and mapping.projectedIndex. When both masks are zero it only adds
        /// LineTo(end), continuing from the builder's current point.
        /// </summary>
        private void EmitSegmentsWithEdges(ref PolylineClipper builder, ClipPosition start, ClipPosition end, ref ClipContext mapping)
        {
            PixelPointF pixel;
            ProjectedPoint crossing;
            // A gap wider than half the circumference crosses the seam, so the segment is drawn as
            // an exit piece and an entry piece. If both masks are nonzero, nothing is drawn.
            if (LongMagnitude.Of(end.GetTimestamp() - start.GetTimestamp()) > HalfCircumferenceUnits.Get())
            {
                if (end.GetZoom() == 0 || start.GetZoom() == 0)
                {
                    if (start.GetZoom() == 0)
                    {
                        // The zero-mask endpoint is passed as inside. The line stops at the seam,
                        // and StartNewPath keeps the two sides from being joined.
                        crossing = IntersectWithBoundary(start, end, ref mapping);
                        ProjectToPixel(out pixel, ref crossing);
                        builder.LineTo(pixel);
                        builder.StartNewPath();
                    }
                    if (end.GetZoom() == 0)
                    {
                        // Both blocks run when both masks are zero, giving an exit and then a
                        // re-entry. The new path opens at the entry point and then lines to end.
                        crossing = IntersectWithBoundary(end, start, ref mapping);
                        PixelPointF entryPixel;
                        ProjectToPixel(out entryPixel, ref crossing);
                        builder.MoveTo(entryPixel);
                        builder.LineTo(entryPixel);
                        crossing = end.GetPosition();
                        PixelPointF endPixel;
                        ProjectToPixel(out endPixel, ref crossing);
                        builder.LineTo(endPixel);
                    }
                }
            }
            else
            {
                // When the two masks share a bit, no line is drawn.
                if ((end.GetZoom() & start.GetZoom()) == 0)
                {
                    // A start with a nonzero mask begins a new figure at start. With a zero mask,
                    // the line continues from the current point.
                    if (start.GetZoom() != 0)
                    {
                        builder.MoveTo(ProjectToPixel(ref start));
                    }
                    if (end.GetZoom() != 0)
                    {
                        builder.LineTo(ProjectToPixel(ref end));
                        builder.StartNewPath();
                    }
                    else
                    {
                        builder.LineTo(ProjectToPixel(ref end));
                    }
                }
                // Winding changes only when one GetTimestamp() is above endRow and the other is at
                // or below it.
                if (end.GetTimestamp() > mapping.endRow != start.GetTimestamp() > mapping.endRow)
                {
                    crossing = end.GetPosition();
                    bool endBeyond = ProjectedPointY.Get(ref crossing) > mapping.projectedIndex;
                    crossing = start.GetPosition();
                    bool startBeyond = ProjectedPointY.Get(ref crossing) > mapping.projectedIndex;
                    // If both ProjectedPointY values sit on the same side of projectedIndex, the
                    // side is known without interpolation. Otherwise IsCrossingSide computes it.
                    if (endBeyond == startBeyond)
                    {
                        // Crossings beyond projectedIndex count toward X winding, the rest toward
                        // Y winding. The sign follows the direction across endRow, and the X and Y
                        // cases use opposite tests.
                        if (endBeyond)
                        {
                            if (end.GetTimestamp() > mapping.endRow)
                            {
                                builder.IncrementXWinding();
                            }
                            else
                            {
                                builder.DecrementXWinding();
                            }
                        }
                        else if (end.GetTimestamp() < mapping.endRow)
                        {
                            builder.IncrementYWinding();
                        }
                        else
                        {
                            builder.DecrementYWinding();
                        }
                    }
                    else if (endBeyond | startBeyond)
                    {
                        // A true result is counted like both endpoints being beyond
                        // projectedIndex.
                        if (IsCrossingSide(start, end, mapping.projectedIndex, mapping.endRow))
                        {
                            if (end.GetTimestamp() > mapping.endRow)
                            {
                                builder.IncrementXWinding();
                            }
                            else
                            {
                                builder.DecrementXWinding();
                            }
                        }
                        else if (end.GetTimestamp() < mapping.endRow)
                        {
                            builder.IncrementYWinding();
                        }
                        else
                        {
                            builder.DecrementYWinding();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Does the same seam splitting and line emission as EmitSegmentsWithEdges, but never
        /// changes the winding counters.
        /// </summary>
        private void EmitSegmentsEarlyExit(ref PolylineClipper builder, ClipPosition start, ClipPosition end, ref ClipContext mapping)
        {
            if (LongMagnitude.Of(end.GetTimestamp() - start.GetTimestamp()) > HalfCircumferenceUnits.Get())
            {
                if (end.GetZoom() == 0 || start.GetZoom() == 0)
                {
                    PixelPointF pixel;
                    ProjectedPoint crossing;
                    if (start.GetZoom() == 0)
                    {
                        crossing = IntersectWithBoundary(start, end, ref mapping);
                        ProjectToPixel(out pixel, ref crossing);
                        builder.LineTo(pixel);
                        builder.StartNewPath();
                    }
                    if (end.GetZoom() == 0)
                    {
                        crossing = IntersectWithBoundary(end, start, ref mapping);
                        PixelPointF entryPixel;
                        ProjectToPixel(out entryPixel, ref crossing);
                        builder.MoveTo(entryPixel);
                        builder.LineTo(entryPixel);
                        crossing = end.GetPosition();
                        PixelPointF endPixel;
                        ProjectToPixel(out endPixel, ref crossing);
                        builder.LineTo(endPixel);
                    }
                }
            }
            else if ((end.GetZoom() & start.GetZoom()) == 0)
            {

                if (start.GetZoom() != 0)
                {
                    builder.MoveTo(ProjectToPixel(ref start));

                }
                if (end.GetZoom() != 0)
                {

                    builder.LineTo(ProjectToPixel(ref end));
                    builder.StartNewPath();
                }
                else
                {
                    builder.LineTo(ProjectToPixel(ref end));
                }

            }
        }

        /// <summary>
        /// Tells which side of index the segment meets at row. test equals dX times
        /// (ProjectedPointY at row minus index), so its sign depends on dX, and the dX branch picks
        /// the matching comparison. Example: start at t 0 and Y 0, end at t 10 and Y 20, row 5,
        /// index 4. Then span is 100, and test is 100 - 40 = 60, which is 10 * (10 - 4).
        /// </summary>
        private static bool IsCrossingSide(ClipPosition start, ClipPosition end, int index, long row)
        {

            long dX = end.GetTimestamp() - start.GetTimestamp();
            long test;
            ProjectedPoint t = end.GetPosition();
            int endX = ProjectedPointY.Get(ref t);
            t = start.GetPosition();
            long span = (endX - ProjectedPointY.Get(ref t)) * (row - start.GetTimestamp());
            t = start.GetPosition();
            test = span + (ProjectedPointY.Get(ref t) - index) * dX;
            if (dX <= NumericConstants.GetInt32(9920))
            {
                return (test > NumericConstants.GetInt32(9924) ? 1 : 0) == NumericConstants.GetInt32(9928);
            }
            else
            {
                return (test < NumericConstants.GetInt32(9932) ? 1 : 0) == NumericConstants.GetInt32(9936);
            }
        }
        /// <summary>
        /// Returns where the segment from inside toward outside meets the longitude cut, clamped
        /// vertically to projectedBounds.
        /// </summary>
        private ProjectedPoint IntersectWithBoundary(ClipPosition inside, ClipPosition outside, ref ClipContext mapping)
        {

            // cLimitX begins as outside's timestamp, then holds the cut value, then the clamped
            // value.
            long cLimitX = outside.GetTimestamp();
            int iX;
            long iPointX, centerLongitude, iDX;

            ProjectedPoint t = outside.GetPosition();
            iX = ProjectedPointY.Get(ref t);
            iPointX = inside.GetTimestamp();
            centerLongitude = SPointLongitude.Get(ref center);

            // Unwraps outside onto inside's side of center. Example: center 0, inside below 0,
            // outside b above 0; outside becomes b - CircumferenceUnits, so iDX measures across
            // the seam.
            if (iPointX < centerLongitude)
            {
                if (cLimitX > centerLongitude)
                {

                    cLimitX = cLimitX - CircumferenceUnits.Get();
                }
            }
            else if (cLimitX < centerLongitude)
            {

                cLimitX = cLimitX + CircumferenceUnits.Get();
            }

            iDX = cLimitX - iPointX;

            if (iDX != 0)
            {
                // The cut is startColumn when inside is at or past center, startRow otherwise.
                cLimitX = iPointX >= centerLongitude ? mapping.startColumn : mapping.startRow;

                t = inside.GetPosition();
                long insideX = ProjectedPointY.Get(ref t);
                int outsideX = iX;
                t = inside.GetPosition();
                // Interpolates ProjectedPointY at the cut and narrows it to int. When iDX is zero,
                // outside's ProjectedPointY and timestamp are kept.
                iX = (int)(insideX + (outsideX - ProjectedPointY.Get(ref t)) * (cLimitX - iPointX) / iDX);
            }

            // If the point lies beyond Bottom or Top, the timestamp is re-solved so that
            // ProjectedPointY sits on that bound. deltaX uses cLimitX as set above.
            if (iX > ProjectedRectBottom.Get(ref mapping.projectedBounds))
            {
                int oldX = iX;
                t = inside.GetPosition();
                long dY = oldX - ProjectedPointY.Get(ref t);
                if (dY != 0)
                {
                    iX = ProjectedRectBottom.Get(ref mapping.projectedBounds);
                    long startX = iPointX;
                    long deltaX = cLimitX - iPointX;
                    int limitX = iX;
                    t = inside.GetPosition();
                    cLimitX = startX + deltaX * (limitX - ProjectedPointY.Get(ref t)) / dY;
                }
            }
            else if (iX < ProjectedRectTop.Get(ref mapping.projectedBounds))
            {
                int oldX = iX;
                t = inside.GetPosition();
                long dY = oldX - ProjectedPointY.Get(ref t);
                if (dY != 0)
                {
                    iX = ProjectedRectTop.Get(ref mapping.projectedBounds);
                    long startX = iPointX;
                    long deltaX = cLimitX - iPointX;
                    int limitX = iX;
                    t = inside.GetPosition();
                    cLimitX = startX + deltaX * (limitX - ProjectedPointY.Get(ref t)) / dY;
                }
            }
            // Rewraps the timestamp against center longitude and narrows it to int.
            return new ProjectedPoint(iX, WrapLongitudeToInt(cLimitX, SPointLongitude.Get(ref center)));
        }

        /// <summary>
        /// Compares value with two thresholds from NumericConstants and returns one of three
        /// constants. NaN fails both comparisons and takes the last return.
        /// </summary>
        internal static int SignOf(double value)
        {
            if (value < NumericConstants.GetDouble(9940))
            {
                return NumericConstants.GetInt32(9948);
            }
            else
            {
                if (value > NumericConstants.GetDouble(9952))
                {
                    return NumericConstants.GetInt32(9960);
                }
                else
                {
                    return NumericConstants.GetInt32(9964);
                }
            }
        }

        /// <summary>
        /// Shifts cPointX by CircumferenceUnits plus a constant when it is more than half a
        /// circumference from cLimitX. cLimitX's threshold tests choose which direction is checked.
        /// Otherwise cPointX is returned unchanged.
        /// </summary>
        private static long WrapLongitude(long cPointX, int cLimitX)
        {

            if (cLimitX > NumericConstants.GetInt32(9968))
            {
                if (cPointX < cLimitX - HalfCircumferenceUnits.Get())
                {
                    return cPointX + CircumferenceUnits.Get() + NumericConstants.GetInt32(9972);
                }

            }
            else if (cLimitX < NumericConstants.GetInt32(9976))
            {
                if (cPointX > cLimitX + HalfCircumferenceUnits.Get())
                {
                    return cPointX - CircumferenceUnits.Get() - NumericConstants.GetInt32(9980);
                }
            }

            return cPointX;
        }


        /// <summary>
        /// Pulls cPointX back inside plus or minus HalfCircumferenceUnits, with cLimitX choosing
        /// the direction. Above one threshold, only large values are reduced. Below the other, only
        /// small values are raised. All other values are cast unchanged.
        /// </summary>
        private static int WrapLongitudeToInt(long cPointX, int cLimitX)
        {

            if (cLimitX > NumericConstants.GetInt32(9984))
            {
                if (cPointX > HalfCircumferenceUnits.Get())
                {
                    return (int)(cPointX - CircumferenceUnits.Get() - NumericConstants.GetInt32(9988));
                }
            }
            else if (cLimitX < NumericConstants.GetInt32(9992))
            {
                if (cPointX < -HalfCircumferenceUnits.Get())
                {
                    return (int)(cPointX + CircumferenceUnits.Get() + NumericConstants.GetInt32(9996));
                }
            }

            return (int)cPointX;
        }
    }
}
