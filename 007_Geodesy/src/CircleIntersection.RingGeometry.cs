/*
 * Planar helpers for rings of geographic points and corridors, treating longitude as x and
 * latitude as y in degrees, with longitudes shifted next to a reference so that rings near the
 * ±180 seam stay contiguous. The two IsClockwiseGeoRing overloads sum cross products around a ring
 * anchored at its last vertex. The corridor overload also adds an angle-based term for each
 * corridor with a midpoint, using IsLeftOfLine to choose the angle's side. AppendClippedVertices
 * grows an outcode list alongside the corridors. It uses ComputeOutcode to classify a corridor's
 * rectangle against the four limits in ClipBounds, and WrapAngleNear to keep longitudes near
 * bounds.M33.
 */
namespace Geodesy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Zalvedor.Core.Geo;
    
    
    public sealed partial class CircleIntersection
    {
        /// <summary>
        /// Returns true only when pointDx*lineDy - lineDx*pointDy is positive, so points on the
        /// line give false. For start (0,0), end (1,0) and point (0,1) the value is -1, so a point
        /// above an eastward line returns false and a point below it returns true.
        /// </summary>
        private static bool IsLeftOfLine(double startX, double startY, double endX, double endY, double pointX, double pointY)
        {
            double lineDx = (endX - startX);
            double lineDy = (endY - startY);
            double pointDx = (pointX - startX);
            double pointDy = (pointY - startY);
            return (((pointDx * lineDy)  
                        - (lineDx * pointDy)) 
                        > 0.0);
        }
        
        /// <summary>
        /// True only when the list is non-empty and no corridor has a midpoint; an empty list and
        /// the first corridor with HasMidPoint both return false.
        /// </summary>
        private static bool HasFlaggedVertex(System.Collections.Generic.List<GeoCorridor> corridors)
        {
            if ((corridors.Count < 1)) 
            {
                return (1 == 0);
            }
            for (int count = corridors.Count, index = 0; (index < count); index += 1)
            {
                if (corridors[index].HasMidPoint)
                {
                    return (1 == 0);
                }
            }
            return (1 == 1);
        }
        
        /// <summary>
        /// Shoelace-style sum with each point taken relative to the last one. previousX/previousY
        /// start at (0,0), which is that last point, so the first step closes the ring from it to
        /// points[0]. Each term is x*previousY - y*previousX, and the list must not be empty.
        /// Example: (0,0),(1,0),(1,1),(0,1) relative to (0,1) gives terms 0, -1, -1, 0, a sum of
        /// -2, so the method returns true.
        /// </summary>
        private static bool IsClockwiseGeoRing(System.Collections.Generic.List<Zalvedor.Core.Geo.GeoPoint> points, double referenceLongitude)
        {
            int count = points.Count;
            double originLongitude;
            double originLatitude;
            double area;
            double previousX;
            double previousY;
            GeoPoint origin = points[(count - 1)];
            originLongitude = WrapLongitude(origin.Longitude.Degrees, referenceLongitude);
            originLatitude = origin.Latitude.Degrees;
            area = 0.0;
            previousX = 0.0;
            previousY = 0.0;
            for (int index = 0; (index < count); index += 1)
            {
                GeoPoint point = points[index];
                double x = WrapLongitude(point.Longitude.Degrees, referenceLongitude) - originLongitude;
                double y = point.Latitude.Degrees - originLatitude;
                area += ((x * previousY)
                            - (y * previousX));
                previousX = x;
                previousY = y;
            }
            return (((area < 0.0)
                        == (1 == 1)));
        }
        
        /// <summary>
        /// Same anchored sum as the point overload, using each corridor's End as the vertex and the
        /// last corridor's End as the origin.
        /// </summary>
        private static bool IsClockwiseGeoRing(System.Collections.Generic.List<GeoCorridor> corridors, double referenceLongitude)
        {
            int count = corridors.Count;
            double originLongitude;
            double originLatitude;
            double area;
            double previousX;
            double previousY;
            GeoPoint origin = corridors[(count - 1)].End;
            originLongitude = WrapLongitude(origin.Longitude.Degrees, referenceLongitude);
            originLatitude = origin.Latitude.Degrees;
            area = 0.0;
            previousX = 0.0;
            previousY = 0.0;
            for (int index = 0; (index < count); index += 1)
            {
                GeoCorridor corridor = corridors[index];
                GeoPoint end = corridor.End;
                double x = WrapLongitude(end.Longitude.Degrees, referenceLongitude) - originLongitude;
                double y = end.Latitude.Degrees - originLatitude;
                double fromX;
                double fromY;
                double toX;
                double toY;
                System.Collections.Generic.List<GeoCorridor> ring = corridors;
                int previousIndex;
                // The corridor leading into this vertex is the one before it. For index 0 it wraps
                // to the last corridor, whose End is the origin that previousX/previousY already
                // hold.
                if ((index != 0))
                {
                    previousIndex = index;
                }
                else
                {
                    previousIndex = count;
                }
                GeoCorridor previous = ring[(previousIndex - 1)];
                // For a corridor with a midpoint, the path is split at its Start. The straight
                // term from the previous vertex to that point is added first, then |from|*|to|
                // times the angle between the vectors from that point to the two ends, and the
                // following term runs from that point to the current vertex.
                if (previous.HasMidPoint)
                {
                    GeoPoint arcPoint = previous.Start;
                    double arcX = WrapLongitude(arcPoint.Longitude.Degrees, referenceLongitude) - originLongitude;
                    double arcY = arcPoint.Latitude.Degrees - originLatitude;
                    area += ((arcX * previousY)
                                - (arcY * previousX));
                    fromX = (previousX - arcX);
                    fromY = (previousY - arcY);
                    toX = (x - arcX);
                    toY = (y - arcY);
                    double fromLengthSquared = ((fromX * fromX) + (fromY * fromY));
                    double toLengthSquared = ((toX * toX) + (toY * toY));
                    double lengthProduct = Math.Sqrt((fromLengthSquared * toLengthSquared));
                    // The clamp keeps rounding from pushing the cosine outside [-1, 1], where Acos
                    // would return NaN.
                    double angle = Math.Acos((MathEx.Clamp((((fromX * toX) + (fromY * toY)) / lengthProduct), -1.0, 1.0)));
                    // When the corridor's IsClockwise matches the IsLeftOfLine side of 'to'
                    // relative to the line from 'from' to the split point, the supplement of the
                    // angle is used. A corridor that is not clockwise then has its term negated,
                    // so the two directions contribute with opposite signs.
                    if ((previous.IsClockwise == IsLeftOfLine(fromX, fromY, 0.0, 0.0, toX, toY)))
                    {
                        angle = (Math.PI - angle);
                    }
                    if ((previous.IsClockwise == false))
                    {
                        angle = (0.0 - angle);
                    }
                    area += (lengthProduct * angle);
                    previousX = arcX;
                    previousY = arcY;
                }
                area += ((x * previousY)
                            - (y * previousX));
                previousX = x;
                previousY = y;
            }
            return (((area < 0.0)
                        == (1 == 1)));
        }
        
        /// <summary>
        /// With a non-negative reference, longitudes east of it drop by 360; with a negative
        /// reference, longitudes west of it rise by 360. Example: reference 170 maps 175 to -185,
        /// and reference -170 maps -175 to 185.
        /// </summary>
        private static double WrapLongitude(double longitude, double referenceLongitude)
        {
            if ((referenceLongitude >= 0.0))
            {
                if ((longitude > referenceLongitude))
                {
                    return (longitude - 360.0);
                }
            }
            else if ((longitude < referenceLongitude))
            {
                return (longitude + 360.0);
            }
            return longitude;
        }
        
        /// <summary>
        /// Returns false without touching either list when there are no corridors. Otherwise
        /// outcodes must hold at least one entry, because each new code is inserted before the last
        /// entry so that entry stays at the end. The point itself is never added to corridors.
        /// </summary>
        private bool AppendClippedVertices(System.Collections.Generic.List<GeoCorridor> corridors, System.Collections.Generic.List<int> outcodes, int flags, Zalvedor.Core.Geo.GeoPoint point, ClipBounds bounds)
        {
            if ((corridors.Any() == false))
            {
                return (1 == 0);
            }
            // Mask 9 tests bits 1 and 8, which ComputeOutcode sets when a rectangle lies wholly
            // above M22 or crosses below M23.
            if (((flags & 9) > 0))
            {
                // For a longitude jump of more than 60 degrees, a bridge corridor is added from
                // the point's latitude at the midway longitude to the point. Example: last End at
                // 0, point at 100 and M33 of 50 give a delta of 100 and a bridge starting at
                // longitude 50. Its code goes before the last entry, a 0 is appended, and the
                // point's code below is then inserted before that 0.
                if ((BearingDelta(corridors.Last().End, point, bounds.M33) > 60.0))
                {
                    double lastLongitude = WrapAngleNear(corridors.Last().End.Longitude.Degrees, bounds.M33);
                    double pointLongitude = 
                                WrapAngleNear(point.Longitude.Degrees, bounds.M33);
                    double midLongitude = ((lastLongitude + pointLongitude) 
                                / 2.0);
                    GeoCorridor bridge = 
                                new GeoCorridor(new GeoPoint(point.Latitude.Degrees, midLongitude, AngleUnits.Degrees), point);
                    outcodes.Insert((outcodes.Count - 1), ComputeOutcode(bounds, corridors.Last(), bridge.End) | flags);
                    corridors.Add(bridge);
                    outcodes.Add(0);
                }
            }
            outcodes.Insert((outcodes.Count - 1), ComputeOutcode(bounds, corridors.Last(), point) | flags);
            return (1 == 1);
        }
        
        /// <summary>
        /// Returns the absolute difference of the two longitudes after wrapping both near
        /// centerLongitude; latitudes play no part.
        /// </summary>
        private static double BearingDelta(Zalvedor.Core.Geo.GeoPoint start, Zalvedor.Core.Geo.GeoPoint end, double centerLongitude)
        {
            double startLongitude = WrapAngleNear(start.Longitude.Degrees, centerLongitude);
            double endLongitude = 
                        WrapAngleNear(end.Longitude.Degrees, centerLongitude);
            double delta = 
                        Math.Abs((endLongitude - startLongitude));
            return delta;
        }
        
        /// <summary>
        /// Moves an angle by 360 when it lies more than 180 degrees to the far side of center, so
        /// that inputs in [-180, 180] end up near center. A center of exactly 0 leaves every angle
        /// as is. Example: center 170 turns -175 into 185, and center -170 turns 175 into -185.
        /// </summary>
        private static double WrapAngleNear(double angle, double center)
        {
            if ((center > 0.0))
            {
                if ((angle < (center - 180.0)))
                {
                    return (angle + 360.0);
                }
            }
            else if ((center < 0.0))
            {
                if ((angle > (center + 180.0)))
                {
                    return (angle - 360.0);
                }
            }
            return angle;
        }
        
        /// <summary>
        /// For a positive direction a positive offset becomes offset-360, and for a negative
        /// direction a negative offset becomes offset+360. Zero offsets, a zero direction and
        /// offsets already opposite in sign are returned unchanged. Example: direction 1 and offset
        /// 30 give -330.
        /// </summary>
        private static double NormalizeLongitudeOffset(double offset, double direction)
        {
            if ((direction > 0.0))
            {
                if ((offset > 0.0))
                {
                    return (offset - 360.0);
                }
            }
            else if (((direction < 0.0) 
                        && (offset < 0.0)))
            {
                return (offset + 360.0);
            }
            return offset;
        }
        
        /// <summary>
        /// Bit code of the rectangle from corridor.ToCylRect(point) against ClipBounds: M22 and M23
        /// are compared with latitudes, and M21 and M13 with longitudes wrapped near M33. Within
        /// each pair the first bit means the rectangle lies fully past the limit and the second
        /// that it only crosses it, and the else-if keeps the two exclusive. A result of 0 means no
        /// limit is crossed.
        /// </summary>
        private static int ComputeOutcode(ClipBounds bounds, GeoCorridor corridor, GeoPoint point)
        {
            CylRect rect = corridor.ToCylRect(point);
            double minLatitude;
            double maxLatitude;
            double minLongitude;
            double maxLongitude;
            // Latitudes come from converting Min and Max to GeoPoint, while longitudes use the raw
            // X values.
            minLatitude = rect.Min.ToGeoPoint().Latitude.Degrees;
            maxLatitude = rect.Max.ToGeoPoint().Latitude.Degrees;
            minLongitude = 
                        WrapAngleNear(
                            rect.Min.X, bounds.M33);
            maxLongitude = 
                        WrapAngleNear(
                            rect.Max.X, bounds.M33);
            int outcode = 0;
            // Example: with M22 of 10, a rectangle spanning latitudes 5 to 12 sets only bit 2,
            // while one spanning 11 to 12 sets bit 1 instead.
            if ((minLatitude > bounds.M22))
            {
                outcode = (outcode | 1);
            }
            else if ((maxLatitude > bounds.M22))
            {
                outcode = (outcode | 2);
            }
            if ((maxLatitude < bounds.M23))
            {
                outcode = (outcode | 4);
            }
            else if ((minLatitude < bounds.M23))
            {
                outcode = (outcode | 8);
            }
            if ((minLongitude > bounds.M21))
            {
                outcode = (outcode | 16);
            }
            else if ((maxLongitude > bounds.M21))
            {
                outcode = (outcode | 32);
            }
            if ((maxLongitude < bounds.M13))
            {
                outcode = (outcode | 64);
            }
            else if ((minLongitude < bounds.M13))
            {
                outcode = (outcode | 128);
            }
            return outcode;
        }
    }
}
