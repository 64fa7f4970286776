/*
 * Builds clipped pixel paths for the current view from geographic shapes: segments, generic point
 * sequences, circles and closed point lists. Each source point is projected, then wrapped in a
 * ClipPosition tied to the longitude of center and to one of the shared cursors (boundsCursor,
 * rightTiles or clipCursor). Consecutive positions are handed pairwise to segment emitters, so
 * point order decides the drawn path. Output goes into an IPathWriter or CustomStruct that is
 * reset first; the PolylineClipper-based methods write their final points only in the closing Clip
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Geodesy
{
    internal sealed partial class ExtentProjector : IPixelConverter2<SPoint>, IGeoPixelTransform, IPixelConverter, IPixelConverter2<EdgeRecord>
    {
        /// <summary>
        /// Runs only for cells with valid ends. Both endpoints are projected and clipped against
        /// boundsCursor's pixel bounds, and the depth selects the scan parameter pair: depth zero,
        /// depth equal to one fixed constant, and every other depth each get their own pair.
        /// </summary>
        void AppendEdgeSegment(ref IPathWriter points, GeoCell intersect)
        {
            if (intersect.HasValidEnds)
            {
                ProjectedMapPoint xpoint1 = new(intersect.MinPoint, projector.Project(intersect.MinPoint), this);
                ProjectedMapPoint xpoint2 = new(intersect.MaxPoint, projector.Project(intersect.MaxPoint), this);
                RectLineClipper r = new(intersect, new PixelRectF(boundsCursor.pixelBounds));
                var depth = intersect.Depth;
                if (depth == 0)
                    ScanSegment(ref points, r, xpoint1, xpoint2, NumericConstants.GetDouble(9524), NumericConstants.GetInt32(9532));
                else
                if (depth == NumericConstants.GetInt32(9520))
                    ScanSegment(ref points, r, xpoint1, xpoint2, NumericConstants.GetDouble(9536), NumericConstants.GetInt32(9544));
                else
                    ScanSegment(ref points, r, xpoint1, xpoint2, NumericConstants.GetDouble(9548), NumericConstants.GetInt32(9556));
            }
        }

        /// <summary>
        /// Sample spacing for circle outlines in TryGetNearest: a fixed distance in meters combined
        /// with stepCount.
        /// </summary>
        public Distance Spacing => DistanceTimesFactor.Of(DistanceFromMeters.Create(NumericConstants.GetDouble(9560)), stepCount);

        /// <summary>
        /// Only items inside boundsCursor.cylBounds are visited. The first position seeds
        /// surface2Points only when its zoom is zero. Each later item forms a segment with the one
        /// before it, and AddIntersectionPoints handles that segment. The collected outline is
        /// emitted only when surface2Points exceeds a fixed count.
        /// </summary>
        bool TryCollectPath<T1, TShape>(out IPathWriter points, TShape equiv, Func<T1, ProjectedPoint> project) where TShape : IRectEnumerable<T1>
        {
            points = default;
            // Reset happens before the early return, so the out value is usable on every path.
            PathWriterResetter.Reset(ref points);
            IEnumerator<T1> equivEnumerator = equiv.EnumerateInRect(boundsCursor.cylBounds);
            if (!equivEnumerator.MoveNext())
                return NumericConstants.GetInt32(9568) != 0;
            List<ProjectedPoint> surface2Points = new();
            // Every position uses the same center longitude and cursor, so the segments between
            // them share one frame.
            ClipPosition pos1 = new(project(equivEnumerator.Current), SPointLongitude.Get(ref center), ref boundsCursor);
            if (pos1.GetZoom() == 0)
                surface2Points.Add(pos1.GetPosition());
            ClipPosition previousPos;
            while (equivEnumerator.MoveNext())
            {
                previousPos = pos1;
                pos1 = new(project(equivEnumerator.Current), SPointLongitude.Get(ref center), ref boundsCursor);
                AddIntersectionPoints(ref points, surface2Points, previousPos, pos1, ref boundsCursor);
            }
            if (surface2Points.Count > NumericConstants.GetInt32(9572))
                EmitOutline(ref points, surface2Points);
            // A last line too short to draw is dropped; the result tells whether any point remains.
            points.TrimLastSegment();
            return (!points.HasSinglePoint ? 1 : 0) == NumericConstants.GetInt32(9576);
        }

        /// <summary>
        /// The shape is combined with ViewBounds and with the rightTiles and clipCursor bounds. The
        /// first item only places the pen; each later item emits a segment from the previous
        /// position. Closed shapes use the edge-aware emitter, and open ones use the early-exit
        /// emitter.
        /// </summary>
        bool TryCollectStreamedPath<T1, TShape>(out CustomStruct points, TShape equiv, Func<T1, ProjectedPoint> getPosition) where TShape : ICylRectCombiner<T1>
        {
            points = default;
            CustomStructResetter.Reset(ref points);
            var intersects = equiv.Union(ViewBounds, rightTiles.cylBounds, clipCursor.cylBounds);
            bool isFirst = NumericConstants.GetInt32(9580) != 0;
            ClipPosition shapePos2 = default;
            ClipPosition shapePos = default;
            PolylineClipper clipper = new(rightTiles.pixelBounds, pixelSize2);
            // Read once, so every segment of this shape, including the closing one, uses the same
            // emitter.
            bool closedShape = intersects.IsClosed;
            foreach (T1 equiv1 in intersects)
            {
                ProjectedPoint position = getPosition(equiv1);
                if (isFirst)
                {
                    // shapePos2 keeps the first position so the path can be closed back to it
                    // after the loop.
                    shapePos2 = new(position, SPointLongitude.Get(ref center), ref rightTiles);
                    clipper.MoveTo(ProjectToPixel(ref shapePos2));
                    shapePos = shapePos2;
                    isFirst = NumericConstants.GetInt32(9584) != 0;
                    continue;
                }
                if (closedShape)
                {
                    ClipPosition shapePos3 = new(position, SPointLongitude.Get(ref center), ref rightTiles);
                    EmitSegmentsWithEdges(ref clipper, shapePos, shapePos3, ref rightTiles);
                    shapePos = shapePos3;
                    continue;
                }
                ClipPosition shapePos4 = new(position, SPointLongitude.Get(ref center), ref rightTiles);
                EmitSegmentsEarlyExit(ref clipper, shapePos, shapePos4, ref rightTiles);
                shapePos = shapePos4;
            }
            if (!isFirst)
            {
                // Joins the last position back to the first with the same closed/open choice as
                // the loop.
                if (closedShape)
                    EmitSegmentsWithEdges(ref clipper, shapePos, shapePos2, ref rightTiles);
                else
                    EmitSegmentsEarlyExit(ref clipper, shapePos, shapePos2, ref rightTiles);
            }
            IPathWriter output = default;
            PathWriterResetter.Reset(ref output);
            // Writes the segments gathered by the clipper into points, with a freshly reset writer
            // passed as the second argument.
            clipper.Clip(ref points, output);
            return (!points.IsSingleton ? 1 : 0) == NumericConstants.GetInt32(9588);
        }

        public bool TryGetNearest(out CustomStruct points, CircleIntersection circle)
        {
            points = default;
            CustomStructResetter.Reset(ref points);
            CircleIntersection first, second;
            // The split yields zero, one or two arcs inside clipCursor's bounds; any other count
            // throws below.
            int count = circle.Split(out first, out second, clipCursor.cylBounds);
            switch (count)
            {
                case 0:
                    return NumericConstants.GetInt32(9592) != 0;
                case 1:
                    {
                        List<SPoint> firstPoints = first.GetSampledPoints(Spacing);
                        AppendPointList(ref points, firstPoints);
                        break;
                    }
                case 2:
                    {
                        // Both arcs are appended to the same points, so a circle cut into two
                        // pieces still gives one result.
                        List<SPoint> firstPoints = first.GetSampledPoints(Spacing);
                        AppendPointList(ref points, firstPoints);
                        List<SPoint> secondPoints = second.GetSampledPoints(Spacing);
                        AppendPointList(ref points, secondPoints);
                        break;
                    }
                default:
                    throw InvalidOperationErrorFactory.Create(ResourceLookup.GetString(108));
            }
            return (!points.IsSingleton ? 1 : 0) == NumericConstants.GetInt32(9596);
        }

        /// <summary>
        /// Builds a result from a fresh reset value, so a list too short for AppendPointList
        /// returns the reset value unchanged.
        /// </summary>
        public CustomStruct ComputeBounds(List<SPoint> points)
        {
            CustomStruct result = default;
            CustomStructResetter.Reset(ref result);
            AppendPointList(ref result, points);
            return result;
        }

        /// <summary>
        /// Outcode in the manner of Cohen–Sutherland, with one bit each for below the bottom, above
        /// the top, past startColumn and before startRow. Bits are OR-ed, so a point outside on two
        /// sides sets two bits.
        /// </summary>
        static int ComputeOutcode(int y, long x, ref ClipContext context)
        {
            int code = NumericConstants.GetInt32(9600);
            if (y > ProjectedRectBottom.Get(ref context.projectedBounds))
                code |= NumericConstants.GetInt32(9604);
            if (y < ProjectedRectTop.Get(ref context.projectedBounds))
                code |= NumericConstants.GetInt32(9608);
            if (x > context.startColumn)
                code |= NumericConstants.GetInt32(9612);
            if (x < context.startRow)
                code |= NumericConstants.GetInt32(9616);
            return code;
        }

        void AppendPointList(ref CustomStruct points, List<SPoint> pointList)
        {
            // Lists below the threshold add nothing and leave points as it was.
            if (pointList.Count < NumericConstants.GetInt32(9620))
                return;
            SPoint point = pointList.First();
            ClipPosition startPos = new(projector.Project(point), SPointLongitude.Get(ref center), ref clipCursor);
            ClipPosition previousPos = new(startPos);
            // The clipper starts at the first point's pixel position, and the loop continues the
            // path from there.
            PolylineClipper clipper = new(clipCursor.pixelBounds, pixelSize2, ProjectToPixel(ref startPos));
            int index = NumericConstants.GetInt32(9624);
            ClipPosition currentPos;
            while (index < pointList.Count)
            {
                point = pointList[index];
                currentPos = new(projector.Project(point), SPointLongitude.Get(ref center), ref clipCursor);
                EmitSegmentsWithEdges(ref clipper, previousPos, currentPos, ref clipCursor);
                previousPos = currentPos;
                index += NumericConstants.GetInt32(9628);
            }
            // Closes the ring from the last point back to the first, so the list is drawn as a
            // closed outline.
            EmitSegmentsWithEdges(ref clipper, previousPos, startPos, ref clipCursor);
            IPathWriter output = default;
            PathWriterResetter.Reset(ref output);
            clipper.Clip(ref points, output);
        }

        /// <summary>
        /// True when the wrapped x values differ by more than half a circumference. With 180 as the
        /// half and wrapped x values of 10 and 350, the difference is 340, so the points are far
        /// apart.
        /// </summary>
        static bool IsFarAwayFrom(ProjectedPoint p1, ProjectedPoint p2, int rowWidth) =>
            Math.Abs(WrapLongitude(ProjectedPointX.Get(ref p1), rowWidth) - WrapLongitude(ProjectedPointX.Get(ref p2), rowWidth)) > HalfCircumferenceUnits.Get();

    }
}
