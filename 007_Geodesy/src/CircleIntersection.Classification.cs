/*
 * Classifies points and cells against a region given by boundary lines and a vertex list.
 * ClassifyPoint counts where the region's edges cross the point's latitude, splitting them into
 * crossings west and east of the point, and reads containment from their parity.
 * IntersectsBoundary and ContainsArc reject cells whose bounding rectangle misses the region's, or
 * that have an end in the area. BuildPath gathers the points where a cell meets the boundaries,
 * and BuildSidedPoints marks each with a side, falling back to ClassifyPoint when no side flags
 * come back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zalvedor.Core.Geo;

namespace Geodesy
{
    public sealed partial class CircleIntersection
    {
        /// <summary>
        /// True only when the rectangles meet, neither end of the cell lies in the area, and at
        /// least one boundary line overlaps the cell.
        /// </summary>
        private bool IntersectsBoundary(GeoCell cell)
        {
            CylRect ownBounds = this.Bounds;
            CylRect cellBounds = cell.Bounds;
            if (!CylRect.Intersects(ref ownBounds, ref cellBounds))
            {
                return false;
            }
            //Check for overlapping at ends
            if (this.IntersectsArea(cell.MinPoint) || this.IntersectsArea(cell.MaxPoint))
            {
                return false;
            }
            return this.Boundaries.Any(boundary => boundary.Overlaps(cell));
        }

        /// <summary>
        /// Recursive bisection: after the same rectangle and end checks, a cell longer than
        /// MinimumDistance is split, and the second half is tried only if the first fails. Any
        /// piece no longer than MinimumDistance that passes both checks yields true. For a cell
        /// four times MinimumDistance, pieces of twice and then once that length are tried.
        /// </summary>
        private bool ContainsArc(GeoCell cell)
        {
            CylRect ownBounds = this.Bounds;
            CylRect cellBounds = cell.Bounds;
            if (!CylRect.Intersects(ref ownBounds, ref cellBounds))
            {
                return false;
            }
            if (this.IntersectsArea(cell.MinPoint) || this.IntersectsArea(cell.MaxPoint))
            {
                return false;
            }
            if (cell.ComputeLength() > MinimumDistance)
            {
                if (!this.ContainsArc(cell.FirstHalf()))
                {
                    return this.ContainsArc(cell.SecondHalf());
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Returns Unknown for invalid points, points outside the bounding rectangle, or points too
        /// near a vertex; otherwise crossing parity decides between Interior, Exterior and
        /// OutOfBounds.
        /// </summary>
        public Containment ClassifyPoint(GeoPoint point)
        {
            if (!point.IsValid || !this.bounds.Contains(new SPoint(point)))
            {
                return Containment.Unknown;
            }
            // Only the longitude is wrapped near centerLongitude, so it shares a range with the
            // edge longitudes wrapped the same way below.
            double latitude = point.Latitude.Degrees, geocentricLatitude = point.GeocentricLatitude.Degrees, longitude = WrapAngleNear(point.Longitude.Degrees, this.centerLongitude);
            int leftCrossings = 0, rightCrossings = 0;
            for (int i = 0, count = this.vertices.Count; i < count; i += 1)
            {
                GeoPoint thePoint = this.vertices[i].End;
                double pointLatitude = latitude;
                // A point on a vertex's latitude (within 0.0001 degrees) and within one degree of
                // longitude of that vertex is reported as Unknown rather than counted.
                if (Math.Abs(pointLatitude - thePoint.Latitude.Degrees) < 0.0001)
                {
                    double pointLongitude = longitude;
                    thePoint = this.vertices[i].End;
                    double longitudeGap = Math.Abs(pointLongitude - thePoint.Longitude.Degrees);
                    // Gaps above 30 degrees are folded the other way round the circle: a raw gap
                    // of 359.5 becomes 0.5 and returns Unknown, while 40 becomes 320 and passes.
                    if (longitudeGap > 30.0)
                    {
                        longitudeGap = 360.0 - longitudeGap;
                    }
                    if (longitudeGap < 1.0)
                    {
                        return Containment.Unknown;
                    }
                }
                // For i = 0 this picks the last vertex, so the edge from the last vertex back to
                // the first is also tested.
                int previousIndex = ((i > 0) ? i : count) - 1;   //prev index
                GeoCorridor prevEdge = this.vertices[previousIndex];
                if (prevEdge.HasMidPoint)
                {
                    // Curved edges go to ComputeIntersections, and each crossing longitude it
                    // reports is tallied west or east of the point.
                    int crossingCount = this.ComputeIntersections(out double firstLongitude, out double secondLongitude, prevEdge.End, thePoint, prevEdge.Start, latitude, geocentricLatitude, this.centerLongitude, prevEdge.IsClockwise);
                    if (crossingCount > 0)
                    {
                        if (crossingCount >= 1)
                        {
                            if (firstLongitude < longitude)
                            {
                                leftCrossings++;
                            }
                            else
                            {
                                rightCrossings++;
                            }
                        }
                        if (crossingCount == 2)
                        {
                            if (secondLongitude < longitude)
                            {
                                leftCrossings++;
                            }
                            else
                            {
                                rightCrossings++;
                            }
                        }
                    }
                }
                else
                {
                    GeoPoint prevPoint = prevEdge.End;
                    double prevLat = prevPoint.GeocentricLatitude.Degrees;
                    double thisLat = thePoint.GeocentricLatitude.Degrees;
                    // Each flag is true when the edge's endpoints lie on opposite sides of the
                    // point's geocentric latitude under > or < respectively; an endpoint exactly
                    // on that latitude sets only one of them.
                    bool crossesAbove = ((prevLat > geocentricLatitude) != (thisLat > geocentricLatitude));
                    bool crossesBelow = ((prevLat < geocentricLatitude) != (thisLat < geocentricLatitude));
                    if (crossesAbove || crossesBelow)
                    {
                        prevPoint = prevEdge.End;
                        double plon = prevPoint.Longitude.Degrees;
                        plon = WrapAngleNear(plon, this.centerLongitude);
                        double prevLon = plon;
                        prevPoint = thePoint;
                        plon = prevPoint.Longitude.Degrees;
                        plon = WrapAngleNear(plon, this.centerLongitude);
                        double thisLon = plon;
                        double dif = thisLat - prevLat;
                        // The edge crosses the latitude at prevLon + (geocentricLatitude -
                        // prevLat) * (thisLon - prevLon) / dif. cf1 and cf2 compare that with the
                        // point's longitude after multiplying both sides by dif, so no division
                        // happens. For a rising edge, cf1 > cf2 means the crossing lies east of
                        // the point.
                        double cf1 = (geocentricLatitude - prevLat) * (thisLon - prevLon);
                        double cf2 = (longitude - prevLon) * dif;
                        // The product inequality flips when dif is negative, so the comparisons
                        // swap in the else branch.
                        if (dif >= 0.0001)
                        {
                            if (crossesAbove && cf1 > cf2)
                            {
                                rightCrossings++;
                            }
                            if (crossesBelow && cf1 < cf2)
                            {
                                leftCrossings++;
                            }
                        }
                        else
                        {
                            if (crossesAbove && cf1 < cf2)
                            {
                                rightCrossings++;
                            }
                            if (crossesBelow && cf1 > cf2)
                            {
                                leftCrossings++;
                            }
                        }
                    }
                }
            }
            // Both tallies must agree in parity: one crossing east and two west gives OutOfBounds,
            // one on each side gives Interior, and two east with none west gives Exterior.
            if ((leftCrossings & 1) != (rightCrossings & 1))
            {
                return Containment.OutOfBounds;
            }
            // An odd count to the right means the point is inside.
            if ((rightCrossings & 1) == 1)
            {
                return Containment.Interior;
            }
            return Containment.Exterior;
        }

        /// <summary>
        /// Get the points where the given cell meets the boundaries, ordered along the cell.
        /// </summary>
        public IEnumerable<GeoPoint> BuildPath(GeoCell cell)
        {
            List<GeoPoint> points = new List<GeoPoint>();

            foreach (GeodesicLine boundary in this.Boundaries)
            {
                points.AddRange(cell.FindPoints(boundary));
            }

            // Points are ordered by the length of the sub-cell from cell.MinPoint to each one, so
            // the list runs from that end toward MaxPoint.
            points.Sort(delegate (GeoPoint p1, GeoPoint p2)
            {
                return cell.CellBetween(cell.MinPoint, p1).ComputeLength().Meters.CompareTo(cell.CellBetween(cell.MinPoint, p2).ComputeLength().Meters);
            });
            
            for (int j = 1; j < points.Count; j++)
            {
                GeoPoint previous = points[j - 1];
                // A point not distinct from the last kept point within defaultDistance is dropped.
                // Stepping j back makes the next comparison use that kept point again, so a
                // cluster of near points collapses to its first.
                if (!previous.IsDistinct(points[j], this.defaultDistance))
                {
                    points.RemoveAt(j);
                    j--;
                }
            }
            return points;
        }

        /// <summary>
        /// Get the crossing points of the given cell, each marked with the side it leads to.
        /// </summary>
        public IEnumerable<SidedPoint> BuildSidedPoints(GeoCell cell)
        {
            List<GeoPoint> points = this.BuildPath(cell).ToList();
            if (!points.Any())
            {
                return Enumerable.Empty<SidedPoint>();
            }

            // A true flag from ComputeVisibility maps to the Exterior role and false to Interior
            // below.
            List<bool> orientations = this.ComputeVisibility(cell, points);

            // Flags are read in pairs (0,1), (2,3) and so on. When a pair matches, the second
            // point and its flag are removed, and j is stepped back so the same index is tested
            // again against its new neighbour.
            for (int j = 1; j < orientations.Count; j += 2)
            {
                if (orientations[j - 1] == orientations[j])
                {
                    points.RemoveAt(j);
                    orientations.RemoveAt(j);
                    j -= 2;
                }
            }

            if (orientations.Any())
            {
                List<SidedPoint> xx = new List<SidedPoint>();
                for (int i = 0; i < orientations.Count; i++)
                {
                    xx.Add(new SidedPoint(points[i], orientations[i] ? PointRole.Exterior : PointRole.Interior));
                }
                // ComputeVisibility gives at most one flag per pair of neighbouring points, so the
                // last point is not in the list yet and is added here with the last flag.
                xx.Add(new SidedPoint(points.Last(), orientations.Last() ? PointRole.Exterior : PointRole.Interior));
                return xx;
            }

            // Without flags, the side comes from one end of the cell: MinPoint when the point is
            // equally far from both ends, otherwise MaxPoint. The point gets Exterior if that end
            // classifies as Interior, and Interior for any other result.
            Distance first = cell.CellBetween(points[0], cell.MinPoint).ComputeLength();
            Distance sec = cell.CellBetween(points[0], cell.MaxPoint).ComputeLength();
            PointRole orientation;
            if (first == sec)
            {
                if (this.ClassifyPoint(cell.MinPoint) == Containment.Interior)
                {
                    orientation = PointRole.Exterior;
                }
                else
                {
                    orientation = PointRole.Interior;
                }
            }
            else
            {
                if (this.ClassifyPoint(cell.MaxPoint) == Containment.Interior)
                {
                    orientation = PointRole.Exterior;
                }
                else
                {
                    orientation = PointRole.Interior;
                }
            }

            return new List<SidedPoint>() { new SidedPoint(points[0], orientation) };
        }
    }
}
