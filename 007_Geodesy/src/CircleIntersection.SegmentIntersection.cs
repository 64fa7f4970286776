/*
 * Estimates a point from three geographic points by repeated planar solves. TryComputeIntersection
 * takes the center of the region spanned by the triangle's edges as a fixed reference. It then
 * loops: TryIntersectSegments projects the current points to degree offsets from that reference,
 * intersects two lines perpendicular to the edges, and maps the hit back to a GeoPoint. The loop
 * measures geodesic distances from that hit to the original points and shifts each working point
 * by its deviation from the reference distance. It stops on a failed solve, on a reference
 * distance above Epsilon, or once the summed deviations fall below a tolerance.
 */
using Zalvedor.Core.Geo;

namespace Geodesy {
    public sealed partial class CircleIntersection {
        /// <summary>
        /// first, second and third stay fixed as targets of the distance checks while copies of
        /// them move each iteration; isLeft carries the side reported by the last successful planar
        /// solve.
        /// </summary>
        private bool TryComputeIntersection(out GeoPoint intersection, out bool isLeft, GeoPoint first, GeoPoint second, GeoPoint third)
        {
            isLeft = NumericConstants.GetInt32(2136) != 0;
            GeoPoint cornerA = first;
            GeoPoint cornerB = second;
            GeoPoint cornerC = third;
            // The bounds are the union of the three edge rectangles, so the reference center
            // reflects the whole triangle, not one edge.
            CylRect bounds = default(CylRect);
            CylRectFromSPointCorners.Assign(ref bounds, new SPoint(cornerA), new SPoint(cornerB));
            CylRect edgeBounds = new CylRect(new SPoint(cornerB), new SPoint(cornerC));
            bounds = CylRectUnion.Of(ref bounds, ref edgeBounds);
            edgeBounds = new CylRect(new SPoint(cornerC), new SPoint(cornerA));
            bounds = CylRectUnion.Of(ref bounds, ref edgeBounds);
            // The center is read once for longitude and once for latitude, giving reference values
            // in degrees that every iteration shares.
            SPoint center = CylRectCenter.Get(ref bounds);
            GeoPoint centerPoint = SPointGeoPoint.Get(ref center);
            Angle angle = GeoLongitude.Get(ref centerPoint);
            double referenceLongitude = AngleDegrees.Get(ref angle);
            center = CylRectCenter.Get(ref bounds);
            centerPoint = SPointGeoPoint.Get(ref center);
            angle = LatitudeOfGeoPoint.Get(ref centerPoint);
            double referenceLatitude = AngleDegrees.Get(ref angle);
            GeoPoint currentA = first;
            GeoPoint currentB = second;
            GeoPoint currentC = third;
            // The loop variable also selects the convergence tolerance below.
            for (int iteration = NumericConstants.GetInt32(2140); iteration < NumericConstants.GetInt32(2204); iteration += NumericConstants.GetInt32(2200))
            {
                // A failed planar solve ends the computation at once, leaving intersection as
                // TryIntersectSegments set it.
                if (!TryIntersectSegments(out intersection, ref isLeft, currentA, currentB, currentC, referenceLongitude, referenceLatitude))
                {
                    return NumericConstants.GetInt32(2144) != 0;
                }
                GeodesicLine lineA = new GeodesicLine(intersection, first);
                GeodesicLine lineB = new GeodesicLine(intersection, second);
                GeodesicLine lineC = new GeodesicLine(intersection, third);
                // The three geodesic lengths from the candidate to the original points are summed
                // and divided by a constant to give the reference distance.
                Distance averageDistance = DistanceDividedBy.Of(DistanceSum.Of(DistanceSum.Of(lineA.ComputeLength(), lineB.ComputeLength()), lineC.ComputeLength()), NumericConstants.GetDouble(2148));
                if (DistanceGreater.Test(averageDistance, Epsilon))
                {
                    return NumericConstants.GetInt32(2156) != 0;
                }
                // Offsets are signed differences, so lengths shorter than the reference give
                // negative offsets that can cancel others in the sum below.
                Distance offsetA = DistanceDifference.Of(lineA.ComputeLength(), averageDistance);
                Distance offsetB = DistanceDifference.Of(lineB.ComputeLength(), averageDistance);
                Distance offsetC = DistanceDifference.Of(lineC.ComputeLength(), averageDistance);
                // The tolerance has three tiers: iterations below the first bound use one value,
                // those below the second another, and later ones a third, all in one distance
                // unit.
                if (DistanceLess.Test(DistanceSum.Of(DistanceSum.Of(offsetA, offsetB), offsetC), new Distance(iteration < NumericConstants.GetInt32(2160) ? NumericConstants.GetDouble(2184) : iteration < NumericConstants.GetInt32(2164) ? NumericConstants.GetDouble(2176) : NumericConstants.GetDouble(2168), (Distance.Units)NumericConstants.GetInt32(2192))))
                {
                    return NumericConstants.GetInt32(2196) != 0;
                }
                // Each working point moves along the bearing of its line from the candidate toward
                // the original point by its own offset; the end of that line replaces it.
                currentA = new GeodesicLine(currentA, lineA.SouthBearing, offsetA).MaxPoint;
                currentB = new GeodesicLine(currentB, lineB.SouthBearing, offsetB).MaxPoint;
                currentC = new GeodesicLine(currentC, lineC.SouthBearing, offsetC).MaxPoint;
            }
            // Reached only when the loop exhausts its iterations, so intersection gets a constant
            // point.
            intersection = GeoPointFromNumbers.Create(NumericConstants.GetDouble(2208), NumericConstants.GetDouble(2216), (AngleUnits)NumericConstants.GetInt32(2224));
            return NumericConstants.GetInt32(2228) != 0;
        }

        private static bool TryIntersectSegments(out GeoPoint intersection, ref bool isLeft, GeoPoint start, GeoPoint middle, GeoPoint end, double referenceLongitude, double referenceLatitude)
        {
            // Presetting intersection keeps it defined on every early return.
            intersection = GeoPointFromNumbers.Create(NumericConstants.GetDouble(2232), NumericConstants.GetDouble(2240), (AngleUnits)NumericConstants.GetInt32(2248));
            GeodesicLine firstLine = new GeodesicLine(start, middle);
            // firstMid lies on the first edge, reached from its MinPoint along NorthBearing by a
            // constant fraction of the edge length; secondMid is built the same way on the second
            // edge.
            GeoPoint firstMid = new GeodesicLine(firstLine.MinPoint, firstLine.NorthBearing, DistanceTimesFactor.Of(firstLine.ComputeLength(), NumericConstants.GetDouble(2252))).MaxPoint;
            GeodesicLine secondLine = new GeodesicLine(middle, end);
            GeoPoint secondMid = new GeodesicLine(secondLine.MinPoint, secondLine.NorthBearing, DistanceTimesFactor.Of(secondLine.ComputeLength(), NumericConstants.GetDouble(2260))).MaxPoint;
            Angle angle = GeoLongitude.Get(ref start);
            // Longitudes are first wrapped toward the reference longitude, then every coordinate
            // becomes a degree offset from the reference.
            double startX = WrapAngleNear(AngleDegrees.Get(ref angle), referenceLongitude) - referenceLongitude;
            angle = GeoPointLatitude.Get(ref start);
            double startY = AngleDegrees.Get(ref angle) - referenceLatitude;
            angle = GeoLongitude.Get(ref middle);
            double middleX = WrapAngleNear(AngleDegrees.Get(ref angle), referenceLongitude) - referenceLongitude;
            angle = GeoPointLatitude.Get(ref middle);
            double middleY = AngleDegrees.Get(ref angle) - referenceLatitude;
            angle = GeoLongitude.Get(ref end);
            double endX = WrapAngleNear(AngleDegrees.Get(ref angle), referenceLongitude) - referenceLongitude;
            angle = GeoPointLatitude.Get(ref end);
            double endY = AngleDegrees.Get(ref angle) - referenceLatitude;
            angle = GeoLongitude.Get(ref firstMid);
            double firstMidX = WrapAngleNear(AngleDegrees.Get(ref angle), referenceLongitude) - referenceLongitude;
            angle = GeoPointLatitude.Get(ref firstMid);
            double firstMidY = AngleDegrees.Get(ref angle) - referenceLatitude;
            angle = GeoLongitude.Get(ref secondMid);
            double secondMidX = WrapAngleNear(AngleDegrees.Get(ref angle), referenceLongitude) - referenceLongitude;
            angle = GeoPointLatitude.Get(ref secondMid);
            double secondMidY = AngleDegrees.Get(ref angle) - referenceLatitude;
            // This is the cross product of the two edge vectors meeting at middle; for start
            // (0,0), middle (1,0), end (1,1) it is (0-1)*(1-0) - (1-1)*(0-0) = -1, and near zero
            // means nearly parallel edges.
            double determinant = (startX - middleX) * (endY - middleY) - (endX - middleX) * (startY - middleY);
            if (AbsoluteValue.Of(determinant) < NumericConstants.GetDouble(2268))
            {
                // In the degenerate case, edge lengths against ClusterRadius decide: both edges
                // short ends the solve, one short edge yields the other edge's point, and start
                // near end yields firstMid.
                if (DistanceLess.Test(firstLine.ComputeLength(), ClusterRadius))
                {
                    if (DistanceLess.Test(secondLine.ComputeLength(), ClusterRadius))
                    {
                        return NumericConstants.GetInt32(2276) != 0;
                    }
                }
                if (DistanceLess.Test(firstLine.ComputeLength(), ClusterRadius))
                {
                    intersection = secondMid;
                    return NumericConstants.GetInt32(2280) != 0;
                }
                if (DistanceLess.Test(secondLine.ComputeLength(), ClusterRadius))
                {
                    intersection = firstMid;
                    return NumericConstants.GetInt32(2284) != 0;
                }
                if (DistanceLess.Test(new GeodesicLine(start, end).ComputeLength(), ClusterRadius))
                {
                    intersection = firstMid;
                    return NumericConstants.GetInt32(2288) != 0;
                }
                return NumericConstants.GetInt32(2292) != 0;
            }
            // Solves where the line through firstMid perpendicular to the first edge meets the
            // line through secondMid perpendicular to the second edge.
            double resultX = ((startX - middleX) * (endY - middleY) * firstMidX - (middleX - endX) * (middleY - startY) * secondMidX + (secondMidY - firstMidY) * (middleY - startY) * (endY - middleY)) / determinant;
            double resultY;
            // resultY uses the line whose slope denominator is larger in size; with middleY-startY
            // = 0 and endY-middleY = 1, the second line is used and division by zero is avoided.
            if (AbsoluteValue.Of(middleY - startY) > AbsoluteValue.Of(endY - middleY))
            {
                resultY = (startX - middleX) / (middleY - startY) * (resultX - firstMidX) + firstMidY;
            }
            else
            {
                resultY = (middleX - endX) / (endY - middleY) * (resultX - secondMidX) + secondMidY;
            }
            // Results farther from the reference than constant limits on either axis are rejected.
            if (AbsoluteValue.Of(resultX) > NumericConstants.GetDouble(2296) || AbsoluteValue.Of(resultY) > NumericConstants.GetDouble(2304))
            {
                return NumericConstants.GetInt32(2312) != 0;
            }
            intersection = GeoPointFromNumbers.Create(resultY + referenceLatitude, NormalizeLongitudeOffset(resultX + referenceLongitude, referenceLongitude), (AngleUnits)NumericConstants.GetInt32(2316));
            // isLeft is written only here, so a failed solve leaves the caller's value unchanged.
            isLeft = IsLeftOfLine(startX, startY, middleX, middleY, endX, endY);
            return NumericConstants.GetInt32(2320) != 0;
        }
    }
}
