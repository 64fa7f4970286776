/*
 * Cuts contour segments against the wrap seam and the bounds of a cylindrical clip rectangle,
 * working on ProjectedPoint2 values that carry a point, an offset measured around the
 * circumference and a set of direction bits. GetRectCrossEW feeds a PolylineClipper: a segment
 * whose offsets are more than HalfCircumferenceUnits apart is cut at the seam by ClipToCylinder, a
 * shorter one is drawn or split into new paths, and the clipper's X and Y winding counters change
 * when it passes clipFlags.Limit. The helpers rely on the same integer linear interpolation
 * between two points and on shifts by one CircumferenceUnits width.
 */
using System.Linq;
using Zalvedor.Core.Geo;
using GeoPix = Zalvedor.Core.Geo.GeoPix;

namespace Geodesy
{
    internal sealed partial class ContourTracer : IGeoPixelTransform, IPixelConverter, IPixelConverter2<SPoint>
    {
        /// <summary>
        /// Moves target toward anchor onto the clip bounds in up to two steps, each a linear
        /// interpolation along the segment from anchor to target, and returns the resulting point;
        /// if neither flag bit is set in renderingState, target's own point is returned.
        /// </summary>
        SPoint GetAppliableOffset(in ProjectedPoint2 anchor, in ProjectedPoint2 target, int renderingState, in ClipFlags clipFlags)
        {
            var from = new ProjectedPoint2(target);
            SPoint point;
            // First step: with this bit set, the point is pulled onto the north or south bound of
            // clipFlags.Cylinder.
            if ((renderingState & NumericConstants.GetInt(8216)) != 0)
            {
                point = from.GetPoint();
                int rectCenX = SPointLatitude.Get(ref point);
                point = anchor.GetPoint();
                long xinc = rectCenX - SPointLatitude.Get(ref point);
                // A zero difference in the SPointLatitude value would divide by zero, so from is
                // left as target.
                if (xinc != 0)
                {
                    long fromOffset = from.GetOffset();
                    long anchorOffset = anchor.GetOffset();
                    var cylinder = clipFlags.Cylinder;
                    int rw = (renderingState & NumericConstants.GetInt(8220)) != 0 ? CylRectNorth.Get(ref cylinder) : CylRectSouth.Get(ref cylinder);
                    point = anchor.GetPoint();
                    // Offset at the chosen bound, for example anchor (value 10, offset 100),
                    // target (30, 200) and rw 20 give xinc 20 and tmp = 100 + 100 * 10 / 20 = 150.
                    long tmp = anchorOffset + (fromOffset - anchorOffset) * (rw - SPointLatitude.Get(ref point)) / xinc;
                    from = new ProjectedPoint2(rw, tmp, SPointLongitude.Get(ref origin), clipFlags);
                    // The direction is re-read from the clipped point, so the second step tests
                    // the bits of the new point rather than the caller's state.
                    renderingState = from.GetDirection();
                }
            }
            // Second step: the point is pulled onto the offset bound, MinTileX or MinTileY, chosen
            // by a further bit.
            if ((renderingState & NumericConstants.GetInt(8224)) != 0)
            {
                long xcen = from.GetOffset();
                long xdif = anchor.GetOffset();
                long x = xcen - xdif;
                if (x != 0)
                {
                    long n = (renderingState & NumericConstants.GetInt(8228)) != 0 ? clipFlags.MinTileX : clipFlags.MinTileY;
                    point = anchor.GetPoint();
                    long s = SPointLatitude.Get(ref point);
                    point = from.GetPoint();
                    int fromY = SPointLatitude.Get(ref point);
                    point = anchor.GetPoint();
                    // Reads the SPointLatitude value at offset n, for example s 10, fromY 30, xdif
                    // 100, x 100 and n 150 give 10 + 20 * 50 / 100 = 20; the cast on the next line
                    // truncates to int.
                    long tmp = s + (fromY - SPointLatitude.Get(ref point)) * (n - xdif) / x;
                    from = new ProjectedPoint2((int)tmp, n, SPointLongitude.Get(ref origin), clipFlags);
                }
            }
            return from.GetPoint();
        }

        /// <summary>
        /// Adds one segment from start to end to the clipper, deciding whether the segment wraps
        /// across the seam, which pieces are drawn, where a path must be broken, and how the
        /// winding counters change.
        /// </summary>
        private void GetRectCrossEW(ref PolylineClipper clipper, in ProjectedPoint2 start, in ProjectedPoint2 end, in ClipFlags clipFlags)
        {
            GeoPix.PixelPointF cp1d;
            SPoint cp1b;
            // A gap over half the circumference means the short way between the points crosses the
            // seam.
            if (LongMagnitude.Of(end.GetOffset() - start.GetOffset()) > HalfCircumferenceUnits.Get())
            { // Special case - near the equator 
                if (end.GetDirection() == 0 || start.GetDirection() == 0)
                { // There could be only one rectangle to the south
                    if (start.GetDirection() == 0)
                    {
                        // Start has no direction bits: the line is drawn up to where it meets the
                        // seam, and a new path is begun so that no line is drawn across the whole
                        // map to end.
                        cp1b = ClipToCylinder(start, end, clipFlags);
                        ProjectPoint(out cp1d, ref cp1b);
                        clipper.LineTo(cp1d);
                        clipper.StartNewPath();
                    }
                    if (end.GetDirection() == 0)
                    {
                        GeoPix.PixelPointF cp2b;
                        // End has no direction bits: drawing restarts at the seam crossing on
                        // end's side, with MoveTo followed by LineTo on the same point, and then
                        // continues to end.
                        cp1b = ClipToCylinder(end, start, clipFlags);
                        ProjectPoint(out cp2b, ref cp1b);
                        clipper.MoveTo(cp2b);
                        clipper.LineTo(cp2b);
                        cp1b = end.GetPoint();
                        GeoPix.PixelPointF cp2c;
                        ProjectPoint(out cp2c, ref cp1b);
                        clipper.LineTo(cp2c);
                        return;
                    }
                }
            }
            else
            {
                // Pieces are drawn only when the two direction sets share no bit; an endpoint with
                // bits set either opens the path with a MoveTo or, as end, closes it with a new
                // path.
                if ((end.GetDirection() & start.GetDirection()) == 0)
                {
                    if (start.GetDirection() != 0)
                    {
                        clipper.MoveTo(ProjectPoint(start));
                    }
                    if (end.GetDirection() != 0)
                    {
                        clipper.LineTo(ProjectPoint(end));
                        clipper.StartNewPath();
                    }
                    else
                    {
                        clipper.LineTo(ProjectPoint(end));
                    }
                }
                // Winding changes only when the endpoints lie on opposite sides of
                // clipFlags.Limit, which makes it a signed count of crossings.
                if ((end.GetOffset() > clipFlags.Limit) != (start.GetOffset() > clipFlags.Limit))
                {
                    cp1b = end.GetPoint();
                    bool endAbove = SPointLatitude.Get(ref cp1b) > clipFlags.Level;
                    cp1b = start.GetPoint();
                    bool startAbove = SPointLatitude.Get(ref cp1b) > clipFlags.Level;
                    // When both endpoints are on the same side of Level, that side alone picks the
                    // counter: above uses X, otherwise Y, and the direction of travel across Limit
                    // gives the sign.
                    if (endAbove == startAbove)
                    {
                        if (endAbove)
                        {
                            if (end.GetOffset() > clipFlags.Limit)
                            {
                                clipper.IncrementXWinding();
                            }
                            else
                            {
                                clipper.DecrementXWinding();
                            }
                        }
                        else
                        {
                            if (end.GetOffset() < clipFlags.Limit)
                            {
                                clipper.IncrementYWinding();
                            }
                            else
                            {
                                clipper.DecrementYWinding();
                            }
                        }
                    }
                    else
                    {
                        // Endpoints on opposite sides of Level: SegmentCrossesLevel decides on
                        // which side of Level the crossing at Limit falls, and that picks X or Y
                        // as before.
                        if (SegmentCrossesLevel(start, end, clipFlags.Level, clipFlags.Limit))
                        {
                            if (end.GetOffset() > clipFlags.Limit)
                            {
                                clipper.IncrementXWinding();
                            }
                            else
                            {
                                clipper.DecrementXWinding();
                            }
                        }
                        else
                        {
                            if (end.GetOffset() < clipFlags.Limit)
                            {
                                clipper.IncrementYWinding();
                            }
                            else
                            {
                                clipper.DecrementYWinding();
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Same drawing and seam handling as GetRectCrossEW but with no winding updates, and its
        /// arguments are passed by value.
        /// </summary>
        private void GetRectCrossEW_alt(ref PolylineClipper clipper, ProjectedPoint2 start, ProjectedPoint2 end, ClipFlags clipFlags)
        {
            if (LongMagnitude.Of(end.GetOffset() - start.GetOffset()) > HalfCircumferenceUnits.Get())
            { // Special case - near the equator 
                if (end.GetDirection() == 0 || start.GetDirection() == 0)
                {
                    // There could be only one rectangle to the south
                    if (start.GetDirection() == 0)
                    {
                        var cp1a = ClipToCylinder(start, end, clipFlags);
                        GeoPix.PixelPointF cp1b; ProjectPoint(out cp1b, ref cp1a);
                        clipper.LineTo(cp1b);
                        clipper.StartNewPath();
                    }
                    if (end.GetDirection() == 0)
                    {
                        SPoint cp2a = ClipToCylinder(end, start, clipFlags);
                        GeoPix.PixelPointF cp2b; ProjectPoint(out cp2b, ref cp2a);
                        clipper.MoveTo(cp2b);
                        clipper.LineTo(cp2b);
                        SPoint cp1c = end.GetPoint();
                        GeoPix.PixelPointF cp2c; ProjectPoint(out cp2c, ref cp1c);
                        clipper.LineTo(cp2c);
                        return;
                    }
                }
            }
            else
            {
                if ((end.GetDirection() & start.GetDirection()) == 0)
                {
                    if (start.GetDirection() != 0)
                    {
                        clipper.MoveTo(ProjectPoint(start));
                    }
                    if (end.GetDirection() != 0)
                    {
                        clipper.LineTo(ProjectPoint(end));
                        clipper.StartNewPath();
                    }
                    else
                    {
                        clipper.LineTo(ProjectPoint(end));
                    }
                }
            }
        }

        /// <summary>
        /// Tests where the segment sits relative to level at offset limit without dividing: cross
        /// equals offsetDif times (value at limit minus level), for example first (0 offset, value
        /// 0), second (10, 20), limit 5 and level 8 give 20 * 5 + (0 - 8) * 10 = 20 = 10 * (10 -
        /// 8).
        /// </summary>
        private static bool SegmentCrossesLevel(in ProjectedPoint2 first, in ProjectedPoint2 second, int level, long limit)
        {
            long offsetDif = second.GetOffset() - first.GetOffset();
            SPoint point = second.GetPoint();
            int secondY = SPointLatitude.Get(ref point);
            point = first.GetPoint();
            long cross = (secondY - SPointLatitude.Get(ref point)) * (limit - first.GetOffset());
            point = first.GetPoint();
            cross += (SPointLatitude.Get(ref point) - level) * offsetDif;
            // Because cross carries the factor offsetDif, its sign depends on which way the
            // segment runs, so the comparison is split on offsetDif.
            if (offsetDif <= NumericConstants.GetInt(8232))
            {
                return (cross > NumericConstants.GetInt(8236) ? 1 : 0) == NumericConstants.GetInt(8240);
            }
            return (cross < NumericConstants.GetInt(8244) ? 1 : 0) == NumericConstants.GetInt(8248);
        }

        /// <summary>
        /// Returns the point where the segment from anchor toward target meets the tile edge on
        /// anchor's side of the origin longitude, pulled back onto the cylinder's north or south
        /// bound if it falls outside them, with its column wrapped by WrapPixelColumn.
        /// </summary>
        private SPoint ClipToCylinder(in ProjectedPoint2 anchor, in ProjectedPoint2 target, ClipFlags clipFlags)
        {
            // The target offset is first moved onto the anchor's side of the centre by adding or
            // subtracting one CircumferenceUnits width, so the interpolation below runs along the short path
            // across the seam rather than across the whole map.
            long yCoordinate = target.GetOffset();
            SPoint point = target.GetPoint();
            int xCoordinate = SPointLatitude.Get(ref point);
            long yDif = anchor.GetOffset();
            long lonCenter = SPointLongitude.Get(ref origin);
            if (yDif < lonCenter)
            {
                if (yCoordinate > lonCenter)
                {
                    yCoordinate -= CircumferenceUnits.Get();
                }
            }
            else if (yCoordinate < lonCenter)
            {
                yCoordinate += CircumferenceUnits.Get();
            }
            long xDif = yCoordinate - yDif;
            // When the unwrapped offsets are equal, no interpolation is done and the target's
            // value and offset are kept.
            if (xDif != 0)
            {
                // The edge is MinTileY for an anchor below the origin longitude and MinTileX
                // otherwise; the value is then interpolated there, so anchor 10, target 30, yDif
                // 100, unwrapped target offset 300 and an edge at 200 give 10 + 20 * 100 / 200 =
                // 20.
                yCoordinate = (yDif < lonCenter) ? clipFlags.MinTileY : clipFlags.MinTileX;
                point = anchor.GetPoint();
                int anchorX = SPointLatitude.Get(ref point);
                xCoordinate = (int)(anchorX + (xCoordinate - anchorX) * (yCoordinate - yDif) / xDif);
            }
            // A value past the north bound is clamped to it, and the offset is re-interpolated
            // between anchor and the edge point; a zero increment leaves both unchanged.
            if (xCoordinate > CylRectNorth.Get(ref clipFlags.Cylinder))
            {
                point = anchor.GetPoint();
                long xIncrement = xCoordinate - SPointLatitude.Get(ref point);
                if (xIncrement != 0L)
                {
                    xCoordinate = CylRectNorth.Get(ref clipFlags.Cylinder);
                    point = anchor.GetPoint();
                    long yDiff = yDif + (yCoordinate - yDif) * (xCoordinate - SPointLatitude.Get(ref point)) / xIncrement;
                    yCoordinate = yDiff;
                }
            }
            else
            {
                // The same clamp against the south bound.
                if (xCoordinate < CylRectSouth.Get(ref clipFlags.Cylinder))
                {
                    point = anchor.GetPoint();
                    long xIncrement = xCoordinate - SPointLatitude.Get(ref point);
                    if (xIncrement != 0L)
                    {
                        xCoordinate = CylRectSouth.Get(ref clipFlags.Cylinder);
                        point = anchor.GetPoint();
                        long yDiff = yDif + (yCoordinate - yDif) * (xCoordinate - SPointLatitude.Get(ref point)) / xIncrement;
                        yCoordinate = yDiff;
                    }
                }
            }
            // The offset may still lie one circumference outside the usual range after the shift
            // above, so it is wrapped against the origin longitude before the point is built.
            return new SPoint(xCoordinate, WrapPixelColumn(yCoordinate, SPointLongitude.Get(ref origin)));
        }

        /// <summary>
        /// Sorts value into three classes using two thresholds from NumericConstants; values equal
        /// to a threshold fall into the middle class.
        /// </summary>
        private int ClassifyValue(double value)
        {
            if (value < NumericConstants.GetDouble(8252))
            {
                return NumericConstants.GetInt(8260);
            }
            if (value > NumericConstants.GetDouble(8264))
            {
                return NumericConstants.GetInt(8272);
            }
            return NumericConstants.GetInt(8276);
        }

        /// <summary>
        /// Shifts value by one circumference plus a constant, up or down, toward reference when the
        /// two are more than HalfCircumferenceUnits apart, and only when reference lies beyond the
        /// matching threshold; otherwise value is returned unchanged.
        /// </summary>
        private static long ComputeTileIndex(long value, int reference)
        {
            if (reference > NumericConstants.GetInt(8280))
            {
                // For example, with reference past the upper threshold, a value more than half a
                // circumference below it is moved up by CircumferenceUnits plus the constant.
                if (value < (long)reference - HalfCircumferenceUnits.Get())
                {
                    return value + CircumferenceUnits.Get() + NumericConstants.GetInt(8284);
                }
            }
            else if (reference < NumericConstants.GetInt(8288))
            {
                if (value > (long)reference + HalfCircumferenceUnits.Get())
                {
                    return value - CircumferenceUnits.Get() - NumericConstants.GetInt(8292);
                }
            }
            return value;
        }
    }
}
