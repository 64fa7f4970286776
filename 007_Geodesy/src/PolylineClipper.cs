/*
 * Clips paths against a pixel rectangle and joins the clipped pieces along its edge into closed
 * outlines. Callers feed points through MoveTo and LineTo, which keep the previous point and its
 * outcode in _anyInside and INSIDE, cut each segment at the rectangle with Intersect, and append
 * the surviving points to the last list in _output. Clip runs once input is complete. It records
 * where each piece meets the rectangle in a BoundaryRings table, orders coincident ends with
 * FixIntersectionOrder, and uses RingCursor to link one piece's end to the next piece's start.
 * WalkBoundary adds the corners between them and reports segments to an IPathWriter. The winding
 * counters matter only when no piece reached the rectangle.
 */
using Zalvedor.Core.Geo;
using GeoPix = Zalvedor.Core.Geo.GeoPix;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Geodesy
{
    /// <summary>
    /// This is a struct, so a copy gets its own counters, previous point and INSIDE but shares the
    /// same _output list object. Callers should keep one instance and call its mutating methods on
    /// that instance directly.
    /// </summary>
    internal struct PolylineClipper
    {
        //Origin at top, left

        List<List<GeoPix.PixelPointF>> _output;
        /// <summary>
        /// Winding counter changed by IncrementXWinding and DecrementXWinding. Clip only reads it,
        /// masked, when no clipped point or boundary node exists.
        /// </summary>
        int _left_inside_unchecked;
        /// <summary>
        /// Companion counter changed by the Y winding methods. Clip emits the whole rectangle only
        /// when both masked counters are non-zero.
        /// </summary>
        int _left_intersect_unchecked;
        GeoPix.PixelRect _clipBounds;
        /// <summary>
        /// Used only by SnapToEdge, where the ratio of pixel width to height sets the slope along
        /// which a stray interior point is pushed onto an edge.
        /// </summary>
        GeoPix.PixelSizeF _pixelSize;
        /// <summary>
        /// Outcode of the previous point. MoveTo and LineTo treat zero as a point on or inside the
        /// rectangle. LineTo ANDs it with the new point's outcode to reject segments that lie
        /// wholly beyond one edge.
        /// </summary>
        int INSIDE;
        /// <summary>
        /// The previous input point, whether inside or not. LineTo uses it as the far end of the
        /// current segment and replaces it after every call.
        /// </summary>
        GeoPix.PixelPointF _anyInside;


        /// <summary>
        /// Must supply a bounds
        /// </summary>
        internal PolylineClipper(GeoPix.PixelRect area, GeoPix.PixelSizeF pixelSize, GeoPix.PixelPointF point) : this(area, pixelSize)
        {
            // Starting a path here means the first LineTo already has a previous point and outcode
            // to clip against.
            MoveTo(point);
        }

        /// <summary>
        /// Only the rectangle and pixel size come from the caller. The counters and INSIDE start
        /// from looked-up constants, and _anyInside stays a default point until MoveTo replaces it.
        /// </summary>
        internal PolylineClipper(GeoPix.PixelRect area, GeoPix.PixelSizeF pixelSize)
        {
            _clipBounds = area;
            _pixelSize = pixelSize;

            _left_inside_unchecked = NumericConstants.GetInt32(11492);
            _left_intersect_unchecked = NumericConstants.GetInt32(11496);

            // One empty piece list must exist before any call, because MoveTo, LineTo and
            // StartNewPath all index the last list without checking the count.
            _output = new List<List<GeoPix.PixelPointF>>();
            _output.Add(new List<GeoPix.PixelPointF>());

            _anyInside = new GeoPix.PixelPointF();
            INSIDE = NumericConstants.GetInt32(11500);
        }

        /// <summary>
        /// Begins a new sub-path. StartNewPath may open a new piece list and resets INSIDE, and
        /// then INSIDE is recomputed here from the new point, so the reset value never reaches
        /// LineTo on this path.
        /// </summary>
        internal void MoveTo(GeoPix.PixelPointF point)
        {
            StartNewPath();

            _anyInside = point;
            INSIDE = ComputeOutcode(_anyInside, _clipBounds);
            // Only a point on or inside the rectangle can be stored. Of these, a point exactly on
            // an edge line is kept so the piece starts on the boundary; a strictly interior point
            // is left out.
            if (INSIDE == 0)
            {
                //Don't start inside someshape, and thus create duplicates
                if (GetEdgeKind(_anyInside, _clipBounds) != EdgeKind.Interior)
                {
                    _output[_output.Count-1].Add(_anyInside);
                }
            }
        }

        /// <summary>
        /// A new list is opened only when the current one holds more points than a looked-up
        /// threshold. Shorter lists stay current and keep collecting the following points, so this
        /// call never leaves a run of empty lists behind.
        /// </summary>
        internal void StartNewPath()
        {
            if (_output[_output.Count-1].Count > NumericConstants.GetInt32(11012))
            {
                //Section down
                _output.Add(new List<GeoPix.PixelPointF>());
            }

            // INSIDE is reset on every call. LineTo overwrites it with the new point's outcode at
            // its end, so this value matters only between the reset and the next outcode test.
            INSIDE = NumericConstants.GetInt32(11016);
        }

        /// <summary>
        /// Clips the segment from the previous point to point using Cohen–Sutherland style
        /// outcodes. An outside start is cut back to where the segment enters. An outside end is
        /// cut to where it leaves, and that exit closes the piece. An inside end is appended as it
        /// is. In every case point and its outcode become the previous state for the next call.
        /// </summary>
        internal void LineTo(GeoPix.PixelPointF point)
        {
            int query = ComputeOutcode(point, _clipBounds);

            // A flag shared by both outcodes means both ends lie past the same edge. The segment
            // cannot touch the rectangle, so nothing is added, but the state update at the bottom
            // still runs.
            if ((query & INSIDE) == 0)
            {
                // The previous point was outside, so the segment enters here. Intersect receives
                // point as from and the previous point as to, which slides the outside end back
                // along the line onto the edge.
                if (INSIDE != 0)
                {
                    //Find the insect between the two points
                    GeoPix.PixelPointF tempPt = Intersect(point, _anyInside, INSIDE, _clipBounds);

                    //Only add this point if it is different to the last set one
                    if (query == 0 || ComputeOutcode(tempPt, _clipBounds) == 0)
                    {
                        List<GeoPix.PixelPointF> output = _output[_output.Count-1];
                        // An entry point equal to the last stored point is skipped, so an edge
                        // point reached twice in a row appears only once.
                        if (output.Count == 0 || output[output.Count - 1] != tempPt)
                        {
                            output.Add(tempPt);
                        }
                    }
                }

                // The new point is outside, so the segment leaves the rectangle. Intersect slides
                // point back toward the previous point to find the exit on the edge.
                if (query != 0)
                {
                    //Find the insect between the two points
                    GeoPix.PixelPointF tempPt = Intersect(_anyInside, point, query, _clipBounds);

                    //Only add this point if it is different to the last set one
                    if (INSIDE == 0 || ComputeOutcode(tempPt, _clipBounds) == 0)
                    {
                        List<GeoPix.PixelPointF> output = _output[_output.Count-1];
                        if (output.Count == 0 || output[output.Count - 1] != tempPt)
                        {
                            output.Add(tempPt);
                        }
                        // Leaving the rectangle ends the current piece, so the next entry begins a
                        // new list if this one is long enough. The INSIDE reset done here is
                        // overwritten again a few lines below.
                        StartNewPath();
                    }
                } 
                else
                {
                    //This point is inside remember it as the the previous point for the next loop
                    List<GeoPix.PixelPointF> output = _output[_output.Count-1];
                    // In this branch the new point is inside. It is appended unless it equals the
                    // last stored point, so repeated identical inputs collapse to one vertex.
                    if (output.Count == 0 || (output[output.Count - 1] != point || query != 0))
                    {
                        output.Add(point);
                    }
                }
            }
            // This update also runs for rejected segments, so the next segment always starts from
            // the latest input point and not from the last stored one.
            _anyInside = point;
            INSIDE = query;
        }

        /// <summary>
        /// Steps the X winding counter by a looked-up amount. Its masked value is read only by
        /// Clip's whole-rectangle test.
        /// </summary>
        internal void IncrementXWinding ()
        {
            _left_inside_unchecked += NumericConstants.GetInt32(11020);
        }

        /// <summary>
        /// Counterpart of IncrementXWinding. It subtracts a separately looked-up step.
        /// </summary>
        internal void DecrementXWinding ()
        {
            _left_inside_unchecked -= NumericConstants.GetInt32(11024);
        }

        /// <summary>
        /// Steps the Y winding counter, which Clip tests together with the X counter.
        /// </summary>
        internal void IncrementYWinding ()
        {
            _left_intersect_unchecked += NumericConstants.GetInt32(11028);
        }

        /// <summary>
        /// Counterpart of IncrementYWinding on the Y counter.
        /// </summary>
        internal void DecrementYWinding ()
        {
            _left_intersect_unchecked -= NumericConstants.GetInt32(11032);
        }

        /// <summary>
        /// Finishes clipping and sends outlines to sink and segments to writer. It must run after
        /// all MoveTo and LineTo calls, because it consumes the piece lists. After the short-cut
        /// case below, it may merge the last piece into an earlier one. It then builds the boundary
        /// node table and, for each exit/entry pair the cursor yields, either closes a piece on
        /// itself or appends the next piece to it, until Advance stops.
        /// </summary>
        internal void Clip(ref CustomStruct sink, IPathWriter writer)
        {
            // Short-cut chosen by comparing the piece count with a looked-up constant. Here no
            // boundary linking is done.
            if (_output.Count == NumericConstants.GetInt32(11036))
            {
                if (_output[NumericConstants.GetInt32(11040)].Count == 0)
                {
                    // No point was clipped into the rectangle. The two masked winding counters
                    // alone decide whether the whole rectangle is emitted as the result.
                    if ((_left_inside_unchecked & NumericConstants.GetInt32(11044)) != 0 && (_left_intersect_unchecked & NumericConstants.GetInt32(11048)) != 0)
                    {
                        sink.Add(_clipBounds);
                        // A writer that wants more than a single point is also given the rectangle
                        // outline, by walking the boundary from the top-left corner back to
                        // itself.
                        if (!writer.HasSinglePoint)
                        {
                            var corner = new GeoPix.PixelPointF(_clipBounds._left, _clipBounds._top);
                            var path = new List<GeoPix.PixelPointF>();
                            // path is a local list that is thrown away afterwards. Only the writer
                            // sees these corner points, because sink has already received the
                            // rectangle.
                            WalkBoundary(ref path, ref writer, corner, corner, _clipBounds, NumericConstants.GetInt32(11052) != 0);
                            return;
                        }
                    }
                }
                else
                {
                    sink.Add(_output[NumericConstants.GetInt32(11056)]);
                }
                return;
            }

            var lastRing = _output[_output.Count - 1];
            // An empty last piece, or a path whose first stored point or final point is strictly
            // inside, means the last piece continues a piece at a looked-up index. It is prepended
            // there and removed, so the two halves of a piece split at the path's start become one
            // list.
            if (lastRing.Count == 0 || GetEdgeKind(_output[0][0], _clipBounds) == EdgeKind.Interior || GetEdgeKind(lastRing[lastRing.Count - 1], _clipBounds) == EdgeKind.Interior)
            {
                _output[NumericConstants.GetInt32(11068)].InsertRange(NumericConstants.GetInt32(11072), lastRing);
                _output.RemoveAt(_output.Count - NumericConstants.GetInt32(11076));
            }

            // Builds the node table from the first and last point of every piece, ordered around
            // the rectangle perimeter.
            var rings = new BoundaryRings(_clipBounds, _pixelSize, _output);
            // No piece produced usable boundary nodes. As in the short-cut case, the winding
            // counters decide whether the whole rectangle is emitted and outlined.
            if (rings.IsEmpty)
            {
                if ((_left_inside_unchecked & NumericConstants.GetInt32(11080)) != 0 && (_left_intersect_unchecked & NumericConstants.GetInt32(11084)) != 0)
                {
                    sink.Add(_clipBounds);
                    if (!writer.HasSinglePoint)
                    {
                        var start = new GeoPix.PixelPointF(_clipBounds._left, _clipBounds._top);
                        var boundary = new List<GeoPix.PixelPointF>();
                        WalkBoundary(ref boundary, ref writer, start, start, _clipBounds, NumericConstants.GetInt32(11088) != 0);
                    }
                }
                return;
            }

            // The cursor works on the same node list that BoundaryRings built. Splice removes each
            // consumed pair, so the loop shrinks the list until Advance finds no more pairs.
            var cursor = new BoundaryRings.RingCursor(rings);
            while (cursor.Advance())
            {
                int currentRing = cursor.CurrentRingIndex;
                int nextRing = cursor.NextRingIndex;
                // The exit and the following entry belong to the same piece, so the piece closes
                // on itself. Corners are walked from its last point round to its first, the
                // finished ring goes to sink, and the list is cleared.
                if (currentRing == nextRing)
                {
                    var ring = _output[currentRing];
                    var ringEnd = ring[ring.Count - 1];
                    var ringStart = ring[NumericConstants.GetInt32(11092)];
                    WalkBoundary(ref ring, ref writer, ringEnd, ringStart, _clipBounds, rings.IsClosed);
                    sink.Add(ring);
                    ring.Clear();
                }
                else
                {
                    // The exit belongs to one piece and the entry to another. Corners are walked
                    // from this piece's end to the next piece's start, and then the next piece's
                    // points are appended. The emptied list stays in _output, so every ringIndex
                    // in the node table still indexes the right list.
                    var ring = _output[currentRing];
                    var next = _output[nextRing];
                    var ringEnd = ring[ring.Count - 1];
                    var nextStart = next[NumericConstants.GetInt32(11096)];
                    WalkBoundary(ref ring, ref writer, ringEnd, nextStart, _clipBounds, rings.IsClosed);
                    ring.InsertRange(ring.Count, next);
                    next.Clear();
                }
                // Splice must run after the merge above, because it rewrites the node labels to
                // match the lists as they are now and removes the pair just handled.
                cursor.Splice(NumericConstants.GetInt32(11100) != 0);
            }
        }

        /// <summary>
        /// Appends to poly the rectangle corners passed while walking the edge from startPt to
        /// endPt. For writers that take more than a single point, it also reports each step as a
        /// segment. Each start edge fixes the next corner and the edge that follows: Top adds
        /// top-left and moves to Left, Left adds bottom-left and moves to Bottom, Bottom adds
        /// bottom-right and moves to Right, Right adds top-right and moves to Top. endPt itself is
        /// never added to poly.
        /// </summary>
        private void WalkBoundary(ref List<GeoPix.PixelPointF> poly, ref IPathWriter writer, GeoPix.PixelPointF startPt, GeoPix.PixelPointF endPt, GeoPix.PixelRect clipBounds, bool closePolygon)
        {
            var startPtLoc = GetEdgeKind (startPt, clipBounds);
            var endPtLoc = GetEdgeKind (endPt, clipBounds);
            // A strictly interior end has no place on the perimeter, so the walk is skipped and
            // the writer receives nothing.
            if (startPtLoc == EdgeKind.Interior || endPtLoc == EdgeKind.Interior)
            {
                return;
            }

            // Tracks the last point sent to the writer, so each segment starts where the previous
            // one ended.
            var startPt_p1 = startPt;
            // Both ends share an edge. A comparison of the two points decides whether the walk
            // first leaves by that edge's corner. If it does, the loop below then goes round the
            // other three edges back to this one. closePolygon selects which form of the
            // comparison is used.
            if (startPtLoc == endPtLoc)
            {
                switch (startPtLoc)
                {
                    case EdgeKind.Top:
                        if (closePolygon ? (startPt._y <= endPt._y ? 0 : 1) == NumericConstants.GetInt32(11112) : startPt._y < endPt._y)
                        {
                            poly.Add (new GeoPix.PixelPointF((float)clipBounds._left, (float)clipBounds._top));
                            if (!writer.HasSinglePoint)
                            {
                                var addPt = poly[poly.Count - 1];
                                writer.AddSegment(startPt_p1, addPt);
                                startPt_p1 = addPt;
                            }
                            startPtLoc = EdgeKind.Left;
                        }
                        break;
                    case EdgeKind.Right:
                        if (closePolygon ? (startPt._x >= endPt._x ? 0 : 1) == NumericConstants.GetInt32(11120) : startPt._x > endPt._x)
                        {
                            poly.Add(new GeoPix.PixelPointF((float)clipBounds._right, (float)clipBounds._top));
                            if (!writer.HasSinglePoint)
                            {
                                var addPt = poly[poly.Count - 1];
                                writer.AddSegment(startPt_p1, addPt);
                                startPt_p1 = addPt;
                            }
                            startPtLoc = EdgeKind.Top;
                        }
                        break;
                    case EdgeKind.Bottom:
                        if (closePolygon ? (startPt._y >= endPt._y ? 0 : 1) == NumericConstants.GetInt32(11128) : startPt._y > endPt._y)
                        {
                            poly.Add(new GeoPix.PixelPointF((float)clipBounds._right, (float)clipBounds._bottom));
                            if (!writer.HasSinglePoint)
                            {
                                var addPt = poly[poly.Count - 1];
                                writer.AddSegment(startPt_p1, addPt);
                                startPt_p1 = addPt;
                            }
                            startPtLoc = EdgeKind.Right;
                        }
                        break;
                    case EdgeKind.Left:
                        if (closePolygon ? (startPt._x <= endPt._x ? 0 : 1) == NumericConstants.GetInt32(11136) : startPt._x < endPt._x)
                        {
                            poly.Add(new GeoPix.PixelPointF((float)clipBounds._left, (float)clipBounds._bottom));
                            if (!writer.HasSinglePoint)
                            {
                                var addPt = poly[poly.Count - 1];
                                writer.AddSegment(startPt_p1, addPt);
                                startPt_p1 = addPt;
                            }
                            startPtLoc = EdgeKind.Bottom;
                        }
                        break;
                    // Interior was ruled out above, so this is reached only by a value that is not
                    // one of the named EdgeKind members.
                    default:
                        throw new ArgumentOutOfRangeException(ResourceLookup.GetString(1886));
                }
            }

            // Moves corner by corner until the current edge matches endPt's edge. For example,
            // with startPt on Left and endPt on Right it adds bottom-left (now Bottom), then
            // bottom-right (now Right), and stops. Since the four edges form a cycle, the loop
            // takes at most three steps.
            while (startPtLoc != endPtLoc)
            {
                switch (startPtLoc)
                {
                    case EdgeKind.Top:
                        poly.Add(new GeoPix.PixelPointF((float)clipBounds._left, (float)clipBounds._top));
                        startPtLoc = EdgeKind.Left;
                        break;
                    case EdgeKind.Right:
                        poly.Add(new GeoPix.PixelPointF((float)clipBounds._right, (float)clipBounds._top));
                        startPtLoc = EdgeKind.Top;
                        break;
                    case EdgeKind.Bottom:
                        poly.Add(new GeoPix.PixelPointF((float)clipBounds._right, (float)clipBounds._bottom));
                        startPtLoc = EdgeKind.Right;
                        break;
                    case EdgeKind.Left:
                        poly.Add(new GeoPix.PixelPointF((float)clipBounds._left, (float)clipBounds._bottom));
                        startPtLoc = EdgeKind.Bottom;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(ResourceLookup.GetString(1886));
                }

                if (!writer.HasSinglePoint)
                {
                    var addPt = poly[poly.Count - 1];
                    writer.AddSegment(startPt_p1, addPt);
                    startPt_p1 = addPt;
                }
            }

            // The closing segment reaches endPt itself. endPt is not added to poly, because the
            // caller's list already contains it or is about to receive it.
            if (!writer.HasSinglePoint)
            {
                writer.AddSegment(startPt_p1, endPt);
            }
        }

        /// <summary>
        /// Slides to along the line from from until it lies on the edge named by outcode. The first
        /// block handles a top or bottom crossing: y is set to the edge and x is interpolated. For
        /// example, from (0,0) to (10,20) with bottom at 10 gives x = 0 + 10*(10-0)/20 = 5. If
        /// outcode also carries a flag in a further mask, it is recomputed for the moved point, so
        /// the left/right step below only acts if the point is still outside.
        /// </summary>
        private GeoPix.PixelPointF Intersect(GeoPix.PixelPointF from, GeoPix.PixelPointF to, int outcode, GeoPix.PixelRect bounds)
        {
            GeoPix.PixelPointF result = to;
            if ((outcode & NumericConstants.GetInt32(11160)) != 0)
            {
                double dy = result._y - from._y;
                if (dy != NumericConstants.GetDouble(11164))
                {
                    double y = (outcode & NumericConstants.GetInt32(11172)) != 0 ? bounds._top : bounds._bottom;
                    // Interpolation runs in double and is cast back to float, so the cut point can
                    // differ slightly from the exact edge crossing. GetEdgeKind's exact
                    // comparisons can therefore classify it as Interior, which SnapToEdge later
                    // repairs.
                    double x = from._x + (result._x - from._x) * (y - from._y) / dy;
                    result = new GeoPix.PixelPointF((float)x, (float)y);
                    if ((outcode & NumericConstants.GetInt32(11176)) != 0)
                    {
                        outcode = ComputeOutcode(result, bounds);
                    }
                }
            }
            if ((outcode & NumericConstants.GetInt32(11180)) != 0)
            {
                double dx = result._x - from._x;
                if (dx != NumericConstants.GetDouble(11184))
                {
                    double x = (outcode & NumericConstants.GetInt32(11192)) != 0 ? bounds._right : bounds._left;
                    // Same interpolation for a left or right crossing: x is pinned to the edge and
                    // y is scaled by how far x moved.
                    double y = from._y + (result._y - from._y) * (x - from._x) / dx;
                    result = new GeoPix.PixelPointF((float)x, (float)y);
                }
            }
            return result;
        }

        /// <summary>
        /// ORs in one looked-up flag for each side the point lies strictly beyond. A point exactly
        /// on an edge sets no flag for that edge. LineTo relies on a zero result for points on or
        /// inside the rectangle.
        /// </summary>
        private int ComputeOutcode(GeoPix.PixelPointF point, GeoPix.PixelRect bounds)
        {
            int code = NumericConstants.GetInt32(11196);
            if (point._y < bounds._top)
            {
                code |= NumericConstants.GetInt32(11200);
            }
            if (point._y > bounds._bottom)
            {
                code |= NumericConstants.GetInt32(11204);
            }
            if (point._x > bounds._right)
            {
                code |= NumericConstants.GetInt32(11208);
            }
            if (point._x < bounds._left)
            {
                code |= NumericConstants.GetInt32(11212);
            }
            return code;
        }

        /// <summary>
        /// Classifies a point by exact float equality with the four edge lines, testing the top
        /// first. As a result top-left counts as Top, top-right as Right, bottom-left as Left and
        /// bottom-right as Bottom. Any point not exactly on one of these lines, including an
        /// outside point, is Interior.
        /// </summary>
        private static EdgeKind GetEdgeKind(GeoPix.PixelPointF point, GeoPix.PixelRect bounds)
        {
            if (point._y == bounds._top)
            {
                if (point._x == bounds._right)
                {
                    return EdgeKind.Right;
                }
                return EdgeKind.Top;
            }
            if (point._x == bounds._left)
            {
                return EdgeKind.Left;
            }
            if (point._y == bounds._bottom)
            {
                return EdgeKind.Bottom;
            }
            if (point._x == bounds._right)
            {
                return EdgeKind.Right;
            }
            return EdgeKind.Interior;
        }

        /// <summary>
        /// Pushes a point that rounding left just inside the rectangle onto its nearest edge. If
        /// the pixel width or the height matches a looked-up value, only the top/bottom or the
        /// left/right pair is considered. Otherwise each distance is scaled by the other axis'
        /// pixel size, the smallest wins, and the point moves along a slope of height over width.
        /// Example: point (2,5), left 0, right 10, top 0, bottom 10, pixel size 1x2 gives distances
        /// 4, 16, 5, 5, so Left wins and the result is (0, 5 + -4/1) = (0,1).
        /// </summary>
        private static GeoPix.PixelPointF SnapToEdge(GeoPix.PixelPointF point, GeoPix.PixelRect bounds, GeoPix.PixelSizeF pixelSize)
        {
            float pixelWidthN = pixelSize._width;
            float pixelHeightN = pixelSize._height;
            if (pixelWidthN == NumericConstants.GetSingle(11240))
            {
                float dty = bounds._top - point._y;
                float dby = bounds._bottom - point._y;
                if (Math.Abs(dty) < Math.Abs(dby))
                {
                    return new GeoPix.PixelPointF(point._x, (float)bounds._top);
                } else
                {
                    return new GeoPix.PixelPointF(point._x, (float)bounds._bottom);
                }
            } 
            else if (pixelHeightN == NumericConstants.GetSingle(11244))
            {
                float dlx = bounds._left - point._x;
                float drx = bounds._right - point._x;
                if (Math.Abs(dlx) < Math.Abs(drx))
                {
                    return new GeoPix.PixelPointF((float)bounds._left, point._y);
                } else
                {
                    return new GeoPix.PixelPointF((float)bounds._right, point._y);
                }
            }

            float dlxN = (bounds._left - point._x) * pixelHeightN;
            float drxN = (bounds._right - point._x) * pixelHeightN;
            float dtyN = (bounds._top - point._y) * pixelWidthN;
            float dbyN = (bounds._bottom - point._y) * pixelWidthN;

            float[] distances = new float[NumericConstants.GetInt32(11248)];
            distances[NumericConstants.GetInt32(11252)] = Math.Abs(dlxN);
            distances[NumericConstants.GetInt32(11256)] = Math.Abs(drxN);
            distances[NumericConstants.GetInt32(11260)] = Math.Abs(dtyN);
            distances[NumericConstants.GetInt32(11264)] = Math.Abs(dbyN);

            var d = distances.Min();

            // Ties are settled in the order left, right, top, bottom, because the first distance
            // equal to the minimum decides.
            if (d == Math.Abs(dlxN))
            {
                return new GeoPix.PixelPointF((float)bounds._left, point._y + dlxN / pixelWidthN);
            }
            if (d == Math.Abs(drxN))
            {
                return new GeoPix.PixelPointF((float)bounds._right, point._y + drxN / pixelWidthN);
            }
            if (d == Math.Abs(dtyN))
            {
                return new GeoPix.PixelPointF(point._x + dtyN / pixelHeightN, (float)bounds._top);
            }
            if (d == Math.Abs(dbyN))
            {
                return new GeoPix.PixelPointF(point._x + dbyN / pixelHeightN, (float)bounds._bottom);
            }
            return point;
        }

        /// <summary>
        /// Walks the node list backwards to find an exit node and an entry node at the same point,
        /// which occur when two piece ends touch the edge at one spot. TryGetTurnDirection compares
        /// the pieces near that point. When it decides, the pair may be swapped so their order
        /// matches the turn, and a false turn sets closed from a looked-up constant. When it cannot
        /// decide, the pair is marked visited, and visited nodes may be removed at the end.
        /// </summary>
        private static void FixIntersectionOrder(ref List<BoundaryRings.RingNode> intersections, ref bool closed, List<List<GeoPix.PixelPointF>> rings)
        {
            var removeVisited = NumericConstants.GetInt32(11268) != 0;

            for (int index = intersections.Count - NumericConstants.GetInt32(11272); index >= NumericConstants.GetInt32(11296); index -= NumericConstants.GetInt32(11292))
            {
                var node = intersections[index];
                if (node.visited)
                {
                    continue;
                }
                int previous = FindPreviousUnvisited(intersections, index);
                // The current node and its previous unvisited neighbour are split into exit and
                // entry by isEntering, in whichever order they appear in the list.
                var exitNode = intersections[intersections[index].isEntering ? previous : index];
                var entryNode = intersections[intersections[index].isEntering ? index : previous];

                // Only a coincident pair made of one exit and one entry is reordered. Any other
                // neighbour is left where insert_intersection placed it.
                if (exitNode.point != entryNode.point || exitNode.isEntering || !entryNode.isEntering)
                {
                    continue;
                }

                // Both ends come from one piece, which touches the edge at a single point where it
                // leaves and returns.
                if (exitNode.ringIndex == entryNode.ringIndex)
                {
                    bool turn;
                    if (TryGetTurnDirection(out turn, exitNode, entryNode, rings))
                    {
                        if (!turn)
                        {
                            closed = NumericConstants.GetInt32(11276) != 0;
                        }
                        if (turn != entryNode.isEntering)
                        {
                            var swap = intersections[index];
                            intersections[index] = intersections[previous];
                            intersections[previous] = swap;
                        }
                    }
                    else
                    {
                        intersections[index] = MarkVisited(intersections[index]);
                        intersections[previous] = MarkVisited(intersections[previous]);
                    }
                }
                else if (rings[exitNode.ringIndex].First() == rings[entryNode.ringIndex].Last())
                {
                    bool turn;
                    if (TryGetTurnDirection(out turn, exitNode, entryNode, rings))
                    {
                        if (!turn)
                        {
                            closed = NumericConstants.GetInt32(11280) != 0;
                        }
                        if (turn != entryNode.isEntering)
                        {
                            var swap = intersections[index];
                            intersections[index] = intersections[previous];
                            intersections[previous] = swap;
                        }
                    }
                    else
                    {
                        // If no turn can be found for the two pieces, the pair and each piece's
                        // matching opposite node are all marked visited, and removeVisited is set
                        // for the cleanup below.
                        int matchIndex = FindMatchingIntersection(intersections, index);
                        int previousMatchIndex = FindMatchingIntersection(intersections, previous);
                        intersections[index] = MarkVisited(intersections[index]);
                        intersections[previous] = MarkVisited(intersections[previous]);
                        intersections[matchIndex] = MarkVisited(intersections[matchIndex]);
                        intersections[previousMatchIndex] = MarkVisited(intersections[previousMatchIndex]);
                        removeVisited = NumericConstants.GetInt32(11284) != 0;
                    }
                }
                else
                {
                    bool turn;
                    if (TryGetTurnDirection(out turn, exitNode, entryNode, rings))
                    {
                        if (!turn)
                        {
                            closed = NumericConstants.GetInt32(11288) != 0;
                        }
                        if (turn != entryNode.isEntering)
                        {
                            var swap = intersections[index];
                            intersections[index] = intersections[previous];
                            intersections[previous] = swap;
                        }
                    }
                }
            }

            // RemoveAll runs once after the loop, so indices used during the walk stay stable
            // while nodes are only being marked.
            if (removeVisited)
            {
                intersections.RemoveAll(item => item.IsVisited);
            }
        }

        /// <summary>
        /// Finds which side one piece lies on relative to the other near their shared point. It
        /// steps backwards along poly1 from near its end and forwards along poly2 from its start,
        /// skipping coincident and collinear in-between points until a clear Orientation appears.
        /// result carries the side. The returned flag comes from looked-up constants: one value
        /// when a piece runs out of points in its range, another after a clear turn. For a single
        /// piece, both searches are bounded by a fraction of its length computed with looked-up
        /// divisors.
        /// </summary>
        private static bool TryGetTurnDirection(out bool result, BoundaryRings.RingNode first, BoundaryRings.RingNode second, List<List<GeoPix.PixelPointF>> rings)
        {
            result = NumericConstants.GetInt32(11300) != 0;
            var poly1 = rings[first.ringIndex];
            var poly2 = rings[second.ringIndex];
            var poly1len = poly1.Count;
            var poly2len = poly2.Count;
            var inCounting = first.ringIndex == second.ringIndex;
            var checkDist1 = inCounting ? poly1len / NumericConstants.GetInt32(11308) : NumericConstants.GetInt32(11304);
            var start2 = inCounting ? poly1len / NumericConstants.GetInt32(11312) + NumericConstants.GetInt32(11316) : poly2len;
            var prevPt = poly2[NumericConstants.GetInt32(11320)];
            var prevPrevPt = prevPt;
            var startPt = poly1len - NumericConstants.GetInt32(11324) - NumericConstants.GetInt32(11328);
            var startPt2 = NumericConstants.GetInt32(11332);
            var p1 = poly1[startPt];
            var p2 = poly2[startPt2];
            int turn;
            while (true)
            {
                // Coincident points give no direction, so poly1 steps back and poly2 steps forward
                // while in range. prevPt and prevPrevPt trail behind p2, so the later test can see
                // the bend of poly2 before p2.
                if (p1 == p2)
                {
                    if ((startPt = startPt - NumericConstants.GetInt32(11336)) >= checkDist1)
                    {
                        p1 = poly1[startPt];
                        if ((startPt2 = startPt2 + NumericConstants.GetInt32(11340)) >= start2)
                        {
                            continue;
                        }
                        prevPrevPt = prevPt;
                        prevPt = p2;
                        p2 = poly2[startPt2];
                        continue;
                    }
                    if ((startPt2 = startPt2 + NumericConstants.GetInt32(11344)) < start2)
                    {
                        p2 = poly2[startPt2];
                        continue;
                    }
                    return NumericConstants.GetInt32(11348) != 0;
                }

                turn = Orientation(prevPt, p2, p1);
                // p2 lies on the line between prevPt and p1, so p1 still gives no turn. Only poly1
                // steps back, and running past its limit ends the search undecided.
                if (turn == 0 && IsBetween(prevPt, p2, p1))
                {
                    if ((startPt = startPt - NumericConstants.GetInt32(11352)) >= checkDist1)
                    {
                        p1 = poly1[startPt];
                        continue;
                    }
                    return NumericConstants.GetInt32(11356) != 0;
                }

                // A non-zero turn, or a collinear p1 lying outside the span from prevPt to p2,
                // ends the search with a usable direction.
                if (turn != 0 || !IsBetween(prevPt, p1, p2))
                {
                    break;
                }
                if ((startPt2 = startPt2 + NumericConstants.GetInt32(11360)) >= start2)
                {
                    return NumericConstants.GetInt32(11364) != 0;
                }
                p2 = poly2[startPt2];
            }

            // If poly2 has not bent yet, the single turn sign decides. Otherwise the sign of
            // poly2's own bend before p2 picks which combination of the turn and p1's side of that
            // bend gives the answer.
            if (prevPrevPt == prevPt)
            {
                result = turn > NumericConstants.GetInt32(11368);
            }
            else if (Orientation(prevPrevPt, prevPt, p2) > NumericConstants.GetInt32(11372))
            {
                result = (turn <= NumericConstants.GetInt32(11376) ? NumericConstants.GetInt32(11384) : Orientation(prevPrevPt, prevPt, p1) > NumericConstants.GetInt32(11380) ? 1 : 0) != 0;
            }
            else
            {
                result = (turn > NumericConstants.GetInt32(11388) ? NumericConstants.GetInt32(11396) : Orientation(prevPrevPt, prevPt, p1) > NumericConstants.GetInt32(11392) ? 1 : 0) != 0;
            }

            return NumericConstants.GetInt32(11400) != 0;
        }

        /// <summary>
        /// Scans backwards from index, wrapping from the front of the list to its end, and returns
        /// the first unvisited node. The loop is bounded by the list length. If every node was
        /// visited, the last index examined is returned.
        /// </summary>
        private static int FindPreviousUnvisited(List<BoundaryRings.RingNode> intersections, int index)
        {
            var currentId = index;
            var count = NumericConstants.GetInt32(11404);
            while (count < intersections.Count)
            {
                currentId = currentId - NumericConstants.GetInt32(11408);
                if (currentId < NumericConstants.GetInt32(11412))
                {
                    currentId = currentId + intersections.Count;
                }
                var l1 = intersections[currentId];
                if (!l1.visited)
                {
                    return currentId;
                }
                count += NumericConstants.GetInt32(11416);
            }
            return currentId;
        }

        /// <summary>
        /// Returns the index of the first node from the same piece whose isEntering equals a flag
        /// derived from the given node's. The given node itself can match. If none does, a
        /// looked-up fallback index is returned.
        /// </summary>
        private static int FindMatchingIntersection(List<BoundaryRings.RingNode> intersections, int index)
        {
            var p1t = intersections[index];
            var p1id = p1t.ringIndex;
            var l2 = intersections[index];
            var isIn = (l2.isEntering ? 1 : 0) == NumericConstants.GetInt32(11420);
            var i = NumericConstants.GetInt32(11424);
            foreach (var intersect_i in intersections)
            {
                if (intersect_i.ringIndex == p1id)
                {
                    if (intersect_i.isEntering == isIn)
                    {
                        return i;
                    }
                }
                i += NumericConstants.GetInt32(11428);
            }

            return NumericConstants.GetInt32(11432);
        }

        /// <summary>
        /// Sign of the 2D cross product of (a - origin) and (b - origin), widened to double before
        /// multiplying. For example, origin (0,0), a (1,0) and b (0,1) give det = 1*1 - 0*0 = 1,
        /// the positive case. Each of the three sign cases maps to a looked-up integer.
        /// </summary>
        private static int Orientation(GeoPix.PixelPointF a, GeoPix.PixelPointF b, GeoPix.PixelPointF origin)
        {
            double dx_1 = (double)a._x - (double)origin._x;
            double dy_1 = a._y - origin._y;
            double dx_2 = (double)b._x - (double)origin._x;
            double dy_2 = b._y - origin._y;
            double det = dx_1 * dy_2 - dx_2 * dy_1;
            if (det > NumericConstants.GetDouble(11436))
            {
                return NumericConstants.GetInt32(11444);
            }
            if (det < NumericConstants.GetDouble(11448))
            {
                return NumericConstants.GetInt32(11456);
            }
            return NumericConstants.GetInt32(11460);
        }

        /// <summary>
        /// Tests where c lies relative to the span from a to b. It compares x when a and b share a
        /// y value and y otherwise, with the ends included. The in-order case and the reverse-order
        /// case each return flags built from looked-up constants.
        /// </summary>
        private static bool IsBetween (GeoPix.PixelPointF a, GeoPix.PixelPointF b, GeoPix.PixelPointF c)
        {
            if (a._y == b._y)
            {
                if (a._x <= c._x && c._x <= b._x)
                {
                    return NumericConstants.GetInt32(11472) != 0;
                }
                if (a._x >= c._x)
                {
                    return (c._x >= b._x ? 0 : 1) == NumericConstants.GetInt32(11464);
                }
                return NumericConstants.GetInt32(11468) != 0;
            }

            if (a._y <= c._y && c._y <= b._y)
            {
                return NumericConstants.GetInt32(11484) != 0;
            }
            if (a._y >= c._y)
            {
                return (c._y >= b._y ? 0 : 1) == NumericConstants.GetInt32(11476);
            }
            return NumericConstants.GetInt32(11480) != 0;
        }

        /// <summary>
        /// RingNode is a struct, so the flag is set on a copy that is then returned. Callers must
        /// write the result back into the list, as FixIntersectionOrder does.
        /// </summary>
        private static BoundaryRings.RingNode MarkVisited(BoundaryRings.RingNode node)
        {
            node.visited = NumericConstants.GetInt32(11488) != 0;
            return node;
        }

        /// <summary>
        /// Turns each piece's first and last point into a node on the rectangle edge. Nodes are
        /// kept in one sorted list per edge, and the lists are concatenated into
        /// sortedIntersections in the order right, bottom, left, top. RingCursor treats neighbours
        /// in that list as neighbours along the perimeter, wrapping from the end back to the start.
        /// </summary>
        private struct BoundaryRings
        {
            private GeoPix.PixelSizeF _pixelSize;
            bool clockwise;
            List<RingNode> rightEdge;
            List<RingNode> bottomEdge;
            List<RingNode> leftEdge;
            List<RingNode> topEdge;
            GeoPix.PixelRect _clip;
            List<RingNode> sortedIntersections;

            public BoundaryRings(GeoPix.PixelRect clip, GeoPix.PixelSizeF pixelSize, List<List<GeoPix.PixelPointF>> rings)
            {
                rightEdge = new List<RingNode>();
                bottomEdge = new List<RingNode>();
                leftEdge = new List<RingNode>();
                topEdge = new List<RingNode>();
                sortedIntersections = new List<RingNode>();
                _clip = clip;
                _pixelSize = pixelSize;
                clockwise = NumericConstants.GetInt32(12456) != 0;
                var id = NumericConstants.GetInt32(12460);
                // Pieces below a looked-up size are skipped, but id still advances, so each node's
                // ringIndex stays equal to its piece's index in _output.
                foreach (var p in rings)
                {
                    if (p.Count >= NumericConstants.GetInt32(12464))
                    {
                        // The first point and the last point are tagged with isEntering values
                        // from two looked-up constants. This is what lets the cursor pair a
                        // piece's exit with another piece's entry.
                        insert_intersection(id, p[0], NumericConstants.GetInt32(12468) != 0);
                        insert_intersection(id, p[p.Count - 1], NumericConstants.GetInt32(12472) != 0);
                    }
                    id = id + NumericConstants.GetInt32(12476);
                }

                sortedIntersections.InsertRange(sortedIntersections.Count, rightEdge);
                sortedIntersections.InsertRange(sortedIntersections.Count, bottomEdge);
                sortedIntersections.InsertRange(sortedIntersections.Count, leftEdge);
                sortedIntersections.InsertRange(sortedIntersections.Count, topEdge);
                // FixIntersectionOrder may reorder or drop coincident nodes and may change
                // clockwise, which later reaches WalkBoundary through IsClosed.
                FixIntersectionOrder(ref sortedIntersections, ref clockwise, rings);
            }

            public bool IsEmpty
            {
                get { return (sortedIntersections.Any() ? 1 : 0) == NumericConstants.GetInt32(12412); }
            }

            /// <summary>
            /// Inserts a node into its edge's list before the first item the ordering predicate
            /// accepts, or at the end, which keeps each list sorted. The reverse flag makes the
            /// comparison strict, so an entry node and an exit node at the same coordinate land in
            /// a fixed order.
            /// </summary>
            private void insert_intersection(int clipLine, GeoPix.PixelPointF intersection, bool reverse)
            {
                var node = new RingNode();
                node.point = intersection;
                node.ringIndex = clipLine;
                node.isEntering = reverse;
                node.visited = NumericConstants.GetInt32(12416) != 0;

                var diff = GetEdgeKind(node.point, _clip);

                if (diff == EdgeKind.Interior)
                {
                    //This will happen when a poly doesn't intersect, it happens due to the line rounding causing an inside into the clipped area
                    node.point = SnapToEdge(node.point, _clip, _pixelSize);
                    // After snapping the point lies on an edge line, so the classification is
                    // repeated. A point that is still Interior reaches the default case and
                    // throws.
                    diff = GetEdgeKind(node.point, _clip);
                }

                switch (diff)
                {
                    case EdgeKind.Right:
                        // List.FindIndex returns -1 when no item satisfies the predicate. The
                        // comparison with a looked-up constant selects appending for that case.
                        var rightIndex = rightEdge.FindIndex(item => InOrderX(NumericConstants.GetInt32(12648) != 0, reverse, node.point, item));
                        if (rightIndex == NumericConstants.GetInt32(12424))
                        {
                            rightEdge.Add(node);
                            return;
                        }
                        rightEdge.Insert(rightIndex, node);
                        return;
                    case EdgeKind.Bottom:
                        var bottomIndex = bottomEdge.FindIndex(item => InOrderY(NumericConstants.GetInt32(12652) != 0, reverse, node.point, item));
                        if (bottomIndex == NumericConstants.GetInt32(12428))
                        {
                            bottomEdge.Add(node);
                            return;
                        }
                        bottomEdge.Insert(bottomIndex, node);
                        return;
                    case EdgeKind.Left:
                        var leftIndex = leftEdge.FindIndex(item => InOrderX(NumericConstants.GetInt32(12656) != 0, reverse, node.point, item));
                        if (leftIndex == NumericConstants.GetInt32(12432))
                        {
                            leftEdge.Add(node);
                            return;
                        }
                        leftEdge.Insert(leftIndex, node);
                        return;
                    case EdgeKind.Top:
                        var topIndex = topEdge.FindIndex(item => InOrderY(NumericConstants.GetInt32(12660) != 0, reverse, node.point, item));
                        if (topIndex == NumericConstants.GetInt32(12436))
                        {
                            topEdge.Add(node);
                            return;
                        }
                        topEdge.Insert(topIndex, node);
                        return;
                    default:
                        throw new ArgumentOutOfRangeException(ResourceLookup.GetString(1886));
                }
            }

            /// <summary>
            /// With reverse set, the comparison is strict: the node goes before the first item with
            /// larger x (or smaller x when forward is off) and after any equal ones. Without
            /// reverse, the outcome for equal x depends on a looked-up constant.
            /// </summary>
            private static bool InOrderX(bool forward, bool reverse, GeoPix.PixelPointF point, RingNode item)
            {
                if (forward)
                {
                    if (reverse)
                    {
                        return point._x < item.point._x;
                    }
                    return (point._x <= item.point._x ? 0 : 1) == NumericConstants.GetInt32(12440);
                }
                if (reverse)
                {
                    return point._x > item.point._x;
                }
                return (point._x >= item.point._x ? 0 : 1) == NumericConstants.GetInt32(12444);
            }

            /// <summary>
            /// Same ordering rule as InOrderX, applied to y for nodes on the top and bottom edges.
            /// </summary>
            private static bool InOrderY(bool forward, bool reverse, GeoPix.PixelPointF point, RingNode item)
            {
                if (forward)
                {
                    if (reverse)
                    {
                        return point._y < item.point._y;
                    }
                    return (point._y <= item.point._y ? 0 : 1) == NumericConstants.GetInt32(12448);
                }
                if (reverse)
                {
                    return point._y > item.point._y;
                }
                return (point._y >= item.point._y ? 0 : 1) == NumericConstants.GetInt32(12452);
            }

            /// <summary>
            /// Exposes the flag FixIntersectionOrder may have changed. Clip passes it to
            /// WalkBoundary for every link it makes.
            /// </summary>
            public bool IsClosed
            {
                get { return clockwise; }
            }

            /// <summary>
            /// A struct needed for the algorithm
            /// </summary>
            internal struct RingNode
            {
                /// <summary>
                /// Boundary point of a piece end, snapped onto an edge if rounding left it inside.
                /// </summary>
                public GeoPix.PixelPointF point;
                /// <summary>
                /// Index of the piece in _output. Splice may relabel it after pieces are merged.
                /// </summary>
                public int ringIndex;
                /// <summary>
                /// Tells whether this node is a piece's first or last point, as tagged in the
                /// BoundaryRings constructor.
                /// </summary>
                public bool isEntering;
                public bool visited;

                public bool IsVisited
                {
                    get { return visited; }
                }
            }

            /// <summary>
            /// Iterates over the node list of the BoundaryRings passed in. Because that list is a
            /// reference, Splice's removals shrink the very list Advance scans. i0 counts restart
            /// levels, and startC is the list length at the last restart.
            /// </summary>
            internal struct RingCursor
            {
                int i0;
                int current;
                int endpoint;
                List<RingNode> intersections;
                int startC;

                internal RingCursor(BoundaryRings rings)
                {
                    i0 = NumericConstants.GetInt32(12636);
                    current = NumericConstants.GetInt32(12640);
                    endpoint = NumericConstants.GetInt32(12644);
                    intersections = rings.sortedIntersections;
                    startC = intersections.Count;
                }

                /// <summary>
                /// Scans forward from current for a node that is not entering and whose next
                /// neighbour, wrapping at the end, is entering; that neighbour becomes endpoint.
                /// Once i0 reaches a looked-up level, the neighbour before is accepted too. Passing
                /// the end restarts the scan, and a full pass that removed nothing raises i0. The
                /// scan stops on an empty list or when i0 passes its limit, and the returned flag
                /// keeps or ends Clip's loop.
                /// </summary>
                internal bool Advance()
                {
                    var count = intersections.Count;
                    while (true)
                    {
                        current = current + NumericConstants.GetInt32(12544);
                        if (current >= count)
                        {
                            if (count == 0)
                            {
                                return NumericConstants.GetInt32(12548) != 0;
                            }
                            if (startC == count)
                            {
                                if (i0 > NumericConstants.GetInt32(12552))
                                {
                                    return NumericConstants.GetInt32(12556) != 0;
                                }
                                i0 = i0 + NumericConstants.GetInt32(12560);
                            }
                            startC = count;
                            current = NumericConstants.GetInt32(12564);
                            endpoint = NumericConstants.GetInt32(12568);
                            continue;
                        }
                        if (!intersections[current].isEntering)
                        {
                            endpoint = (current == count - NumericConstants.GetInt32(12572) ? NumericConstants.GetInt32(12580) : current + NumericConstants.GetInt32(12576));
                            if (intersections[endpoint].isEntering)
                            {
                                return NumericConstants.GetInt32(12584) != 0;
                            }
                            if (i0 >= NumericConstants.GetInt32(12588))
                            {
                                endpoint = (current == 0 ? count - NumericConstants.GetInt32(12596) : current - NumericConstants.GetInt32(12592));
                                if (intersections[endpoint].isEntering)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    return NumericConstants.GetInt32(12600) != 0;
                }

                /// <summary>
                /// Valid only after Advance has accepted a pair, because current indexes the list
                /// directly.
                /// </summary>
                public int CurrentRingIndex
                {
                    get
                    {
                        return intersections[current].ringIndex;
                    }
                }

                public int NextRingIndex
                {
                    get
                    {
                        return intersections[endpoint].ringIndex;
                    }
                }
                
                /// <summary>
                /// Updates the node table after Clip closed or merged pieces. For a pair from
                /// different pieces, it finds the current piece's first entry node and the other
                /// piece's first exit node. With reverse, the exit node is relabelled to the
                /// current piece; otherwise the entry node is relabelled to the endpoint's piece.
                /// The pair itself is then removed.
                /// </summary>
                internal void Splice(bool reverse)
                {
                    var endpointIntersect = intersections[endpoint];
                    var id1 = endpointIntersect.ringIndex;
                    var intersectCurrent = intersections[current];
                    if (endpointIntersect.ringIndex != intersectCurrent.ringIndex)
                    {
                        var entryIndex = NumericConstants.GetInt32(12604);
                        var exitIndex = NumericConstants.GetInt32(12608);
                        var index = NumericConstants.GetInt32(12612);
                        while (index < intersections.Count)
                        {
                            var intersect_j = intersections[index];
                            if (intersect_j.isEntering)
                            {
                                if (intersections[index].ringIndex == intersections[current].ringIndex)
                                {
                                    entryIndex = index;
                                    if (exitIndex != NumericConstants.GetInt32(12616))
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (intersections[index].ringIndex == id1)
                            {
                                exitIndex = index;
                                if (entryIndex != NumericConstants.GetInt32(12620))
                                {
                                    break;
                                }
                            }
                            index = index + NumericConstants.GetInt32(12624);
                        }
                        if (reverse)
                        {
                            if (exitIndex >= NumericConstants.GetInt32(12628))
                            {
                                if (exitIndex < intersections.Count)
                                {
                                    var intersect_j2 = intersections[exitIndex];
                                    var intersect_current = intersections[current];
                                    intersect_j2.ringIndex = intersect_current.ringIndex;
                                    intersections[exitIndex] = intersect_j2;
                                }
                            }
                        }
                        else if (entryIndex >= NumericConstants.GetInt32(12632))
                        {
                            if (entryIndex < intersections.Count)
                            {
                                var intersect_j = intersections[entryIndex];
                                intersect_j.ringIndex = intersections[endpoint].ringIndex;
                                intersections[entryIndex] = intersect_j;
                            }
                        }

                    }

                    // The larger index is removed first, so removing it does not shift the smaller
                    // index.
                    var smaller = Math.Min(current, endpoint);
                    var bigger = Math.Max(current, endpoint);

                    intersections.RemoveAt(bigger);
                    intersections.RemoveAt(smaller);
                }
            }
        }

        /// <summary>
        /// Edge classes produced by GetEdgeKind. WalkBoundary visits them in the cycle Top, Left,
        /// Bottom, Right, and Interior marks points it cannot place on the perimeter.
        /// </summary>
        private enum EdgeKind : int
        {
            Top = 0,
            Right = 1,
            Bottom = 2,
            Left = 3,
            Interior = 4,
        }
    }
}
