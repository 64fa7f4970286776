using Zalvedor.Core.Geo;

namespace Geodesy {
    public sealed partial class CircleIntersection {
        private bool TryComputeIntersection(out GeoPoint intersection, out bool isLeft, GeoPoint first, GeoPoint second, GeoPoint third)
        {
            isLeft = NumericConstants.GetInt32(2136) != 0;
            GeoPoint cornerA = first;
            GeoPoint cornerB = second;
            GeoPoint cornerC = third;
            // The bounding box that encloses all three edges gives a reference origin, so the
            // planar offsets stay small.
            CylRect bounds = default(CylRect);
            InstanceHolder70.Invoke(ref bounds, new SPoint(cornerA), new SPoint(cornerB));
            CylRect edgeBounds = new CylRect(new SPoint(cornerB), new SPoint(cornerC));
            bounds = InstanceHolder26.Invoke(ref bounds, ref edgeBounds);
            edgeBounds = new CylRect(new SPoint(cornerC), new SPoint(cornerA));
            bounds = InstanceHolder26.Invoke(ref bounds, ref edgeBounds);
            SPoint center = Juniper.Invoke(ref bounds);
            GeoPoint centerPoint = InstanceHolder1092.Invoke(ref center);
            Angle angle = Dolomite.Invoke(ref centerPoint);
            double referenceLongitude = Zeolite.Invoke(ref angle);
            center = Juniper.Invoke(ref bounds);
            centerPoint = InstanceHolder1092.Invoke(ref center);
            angle = InstanceHolder110.Invoke(ref centerPoint);
            double referenceLatitude = Zeolite.Invoke(ref angle);
            GeoPoint currentA = first;
            GeoPoint currentB = second;
            GeoPoint currentC = third;
            for (int iteration = NumericConstants.GetInt32(2140); iteration < NumericConstants.GetInt32(2204); iteration += NumericConstants.GetInt32(2200))
            {
                if (!TryIntersectSegments(out intersection, ref isLeft, currentA, currentB, currentC, referenceLongitude, referenceLatitude))
                {
                    return NumericConstants.GetInt32(2144) != 0;
                }
                GeodesicLine lineA = new GeodesicLine(intersection, first);
                GeodesicLine lineB = new GeodesicLine(intersection, second);
                GeodesicLine lineC = new GeodesicLine(intersection, third);
                // The average of the three geodesic distances to the candidate point is the target
                // radius for the next correction.
                Distance averageDistance = InstanceHolder78.Invoke(Willow.Invoke(Willow.Invoke(lineA.ComputeLength(), lineB.ComputeLength()), lineC.ComputeLength()), NumericConstants.GetDouble(2148));
                // An average below Epsilon means the candidate sits on the input points
                // themselves, so the loop stops there.
                if (InstanceHolder1052.Invoke(averageDistance, Epsilon))
                {
                    return NumericConstants.GetInt32(2156) != 0;
                }
                Distance offsetA = InstanceHolder98.Invoke(lineA.ComputeLength(), averageDistance);
                Distance offsetB = InstanceHolder98.Invoke(lineB.ComputeLength(), averageDistance);
                Distance offsetC = InstanceHolder98.Invoke(lineC.ComputeLength(), averageDistance);
                // The convergence tolerance widens after the earlier iterations, so a later round
                // can accept a looser fit.
                if (SingletonHolder13.Invoke(Willow.Invoke(Willow.Invoke(offsetA, offsetB), offsetC), new Distance(iteration < NumericConstants.GetInt32(2160) ? NumericConstants.GetDouble(2184) : iteration < NumericConstants.GetInt32(2164) ? NumericConstants.GetDouble(2176) : NumericConstants.GetDouble(2168), (Distance.Units)NumericConstants.GetInt32(2192))))
                {
                    return NumericConstants.GetInt32(2196) != 0;
                }
                // Each working vertex is shifted along the bearing of its line by that vertex's
                // own deviation from the average. The planar solve is then rerun with the shifted
                // vertices, while distances are still measured against the original inputs.
                currentA = new GeodesicLine(currentA, lineA.SouthBearing, offsetA).MaxPoint;
                currentB = new GeodesicLine(currentB, lineB.SouthBearing, offsetB).MaxPoint;
                currentC = new GeodesicLine(currentC, lineC.SouthBearing, offsetC).MaxPoint;
            }
            // Every iteration ran without meeting the tolerance, so a fallback point is written
            // and the call reports failure.
            intersection = InstanceHolder1192.Invoke(NumericConstants.GetDouble(2208), NumericConstants.GetDouble(2216), (AngleUnits)NumericConstants.GetInt32(2224));
            return NumericConstants.GetInt32(2228) != 0;
        }

        private static bool TryIntersectSegments(out GeoPoint intersection, ref bool isLeft, GeoPoint start, GeoPoint middle, GeoPoint end, double referenceLongitude, double referenceLatitude)
        {
            intersection = InstanceHolder1192.Invoke(NumericConstants.GetDouble(2232), NumericConstants.GetDouble(2240), (AngleUnits)NumericConstants.GetInt32(2248));
            GeodesicLine firstLine = new GeodesicLine(start, middle);
            // Walks half the edge length from MinPoint along NorthBearing to reach the geodesic
            // midpoint of the edge.
            GeoPoint firstMid = new GeodesicLine(firstLine.MinPoint, firstLine.NorthBearing, InstanceHolder043.Invoke(firstLine.ComputeLength(), NumericConstants.GetDouble(2252))).MaxPoint;
            GeodesicLine secondLine = new GeodesicLine(middle, end);
            GeoPoint secondMid = new GeodesicLine(secondLine.MinPoint, secondLine.NorthBearing, InstanceHolder043.Invoke(secondLine.ComputeLength(), NumericConstants.GetDouble(2260))).MaxPoint;
            Angle angle = Dolomite.Invoke(ref start);
            // Longitudes are wrapped near the reference before the subtraction, so points on
            // either side of the antimeridian get small, consistent offsets in the local plane.
            double startX = WrapAngleNear(Zeolite.Invoke(ref angle), referenceLongitude) - referenceLongitude;
            angle = Velvet.Invoke(ref start);
            double startY = Zeolite.Invoke(ref angle) - referenceLatitude;
            angle = Dolomite.Invoke(ref middle);
            double middleX = WrapAngleNear(Zeolite.Invoke(ref angle), referenceLongitude) - referenceLongitude;
            angle = Velvet.Invoke(ref middle);
            double middleY = Zeolite.Invoke(ref angle) - referenceLatitude;
            angle = Dolomite.Invoke(ref end);
            double endX = WrapAngleNear(Zeolite.Invoke(ref angle), referenceLongitude) - referenceLongitude;
            angle = Velvet.Invoke(ref end);
            double endY = Zeolite.Invoke(ref angle) - referenceLatitude;
            angle = Dolomite.Invoke(ref firstMid);
            double firstMidX = WrapAngleNear(Zeolite.Invoke(ref angle), referenceLongitude) - referenceLongitude;
            angle = Velvet.Invoke(ref firstMid);
            double firstMidY = Zeolite.Invoke(ref angle) - referenceLatitude;
            angle = Dolomite.Invoke(ref secondMid);
            double secondMidX = WrapAngleNear(Zeolite.Invoke(ref angle), referenceLongitude) - referenceLongitude;
            angle = Velvet.Invoke(ref secondMid);
            double secondMidY = Zeolite.Invoke(ref angle) - referenceLatitude;
            double determinant = (startX - middleX) * (endY - middleY) - (endX - middleX) * (startY - middleY);
            // A near-zero determinant means the three points are collinear or coincide, so the
            // bisectors are parallel or undefined and the closed form cannot be used.
            if (InstanceHolder062.Invoke(determinant) < NumericConstants.GetDouble(2268))
            {
                // Both edges are shorter than ClusterRadius, so all three points form one cluster
                // and the call fails.
                if (SingletonHolder13.Invoke(firstLine.ComputeLength(), ClusterRadius))
                {
                    if (SingletonHolder13.Invoke(secondLine.ComputeLength(), ClusterRadius))
                    {
                        return NumericConstants.GetInt32(2276) != 0;
                    }
                }
                // When only one edge collapses, the midpoint of the other edge stands in as the
                // answer.
                if (SingletonHolder13.Invoke(firstLine.ComputeLength(), ClusterRadius))
                {
                    intersection = secondMid;
                    return NumericConstants.GetInt32(2280) != 0;
                }
                if (SingletonHolder13.Invoke(secondLine.ComputeLength(), ClusterRadius))
                {
                    intersection = firstMid;
                    return NumericConstants.GetInt32(2284) != 0;
                }
                // Start and end nearly coincide while middle lies elsewhere, so the midpoint of
                // the first edge serves as the answer.
                if (SingletonHolder13.Invoke(new GeodesicLine(start, end).ComputeLength(), ClusterRadius))
                {
                    intersection = firstMid;
                    return NumericConstants.GetInt32(2288) != 0;
                }
                return NumericConstants.GetInt32(2292) != 0;
            }
            // Intersects the perpendicular bisectors of start-middle and middle-end in the local
            // plane, the first through firstMid and the second through secondMid. The result is
            // the point equidistant from all three planar vertices.
            double resultX = ((startX - middleX) * (endY - middleY) * firstMidX - (middleX - endX) * (middleY - startY) * secondMidX + (secondMidY - firstMidY) * (middleY - startY) * (endY - middleY)) / determinant;
            double resultY;
            // Divides by whichever of the two y-differences has the larger magnitude, so a
            // horizontal edge never supplies a near-zero denominator.
            if (InstanceHolder062.Invoke(middleY - startY) > InstanceHolder062.Invoke(endY - middleY))
            {
                resultY = (startX - middleX) / (middleY - startY) * (resultX - firstMidX) + firstMidY;
            }
            else
            {
                resultY = (middleX - endX) / (endY - middleY) * (resultX - secondMidX) + secondMidY;
            }
            // Rejects a solution whose offset from the reference is too large, which happens when
            // the points are nearly collinear but not enough to trip the determinant test.
            if (InstanceHolder062.Invoke(resultX) > NumericConstants.GetDouble(2296) || InstanceHolder062.Invoke(resultY) > NumericConstants.GetDouble(2304))
            {
                return NumericConstants.GetInt32(2312) != 0;
            }
            intersection = InstanceHolder1192.Invoke(resultY + referenceLatitude, NormalizeLongitudeOffset(resultX + referenceLongitude, referenceLongitude), (AngleUnits)NumericConstants.GetInt32(2316));
            // The side is reported only for a successful planar solve; every other path leaves
            // isLeft unchanged.
            isLeft = IsLeftOfLine(startX, startY, middleX, middleY, endX, endY);
            return NumericConstants.GetInt32(2320) != 0;
        }
    }
}
