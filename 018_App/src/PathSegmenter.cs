/*
 * Builds pairs of lines parallel to the start-to-end route, one on each side, to cover a band of
 * the given width. The constructor starts at the full width and shrinks it by 0.2 miles per pass
 * while it exceeds 0.4 miles, adding a left and a right line each pass. For example, 1.1 miles
 * gives passes at 1.1, 0.9, 0.7 and 0.5, so eight lines. A width of 0.4 miles or less gives none.
 * AddSegment stores each line, splitting it where it crosses the antimeridian.
 */
using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;

namespace App
{
    internal sealed class PathSegmenter
    {
        internal List<Tuple<SPoint, SPoint>> Lines { get; private set; }
        internal PathSegmenter(SPoint start, SPoint end, Distance width)
        {
            this.Lines = new List<Tuple<SPoint, SPoint>>();
            var query = new DestinationQuery(start.G, end.G);
            double cWidthRad = width.ToRadians;
            while (cWidthRad > 0.4.Miles().ToRadians)
            {
                var _sep = cWidthRad.ToDistance(DistanceUnits.Radian);
                AddSegment(Lines, ComputeOffsetPair(query, _sep, true));
                AddSegment(Lines, ComputeOffsetPair(query, _sep, false));
                cWidthRad -= 0.2.Miles().ToRadians;
            }
        }
        private static Bearing YInv = new Bearing(90, AngleUnits.Degree);
        internal static Tuple<SPoint, SPoint> ComputeOffsetPair(DestinationQuery query, Distance sep, bool flip)
        {
            IDestinationResult route = query;
            Bearing bearing = route.InitialBearing;

            GeoPoint Offset(GeoPoint origin, Bearing direction)
            {
                // Each line sits half of sep from the route, so the two lines of one pass lie sep
                // apart.
                IDestinationResult result = new DestinationQuery(origin, direction, sep * .5);
                return result.Destination;
            }

            // Flip offsets toward the initial bearing minus 90 degrees, the left of travel, and
            // otherwise toward the right. Both endpoints use the route's initial bearing, not the
            // bearing at the destination.
            if (flip)
            {
                var first = Offset(route.Origin, bearing - YInv);
                var second = Offset(route.Destination, bearing - YInv);
                return new Tuple<SPoint, SPoint>(new SPoint(first), new SPoint(second));
            }
            var near = Offset(route.Origin, bearing + YInv);
            var far = Offset(route.Destination, bearing + YInv);
            return new Tuple<SPoint, SPoint>(new SPoint(near), new SPoint(far));
        }
        internal static void AddSegment(List<Tuple<SPoint, SPoint>> lines, Tuple<SPoint, SPoint> segment)
        {
            // A crossing line is stored as two pieces that meet at the crossing point, so no
            // single pair of points straddles the antimeridian.
            SPoint? split = GeometryHelper.GetAntimeridianCrossing(segment.Item1, segment.Item2);
            if (split.HasValue)
            {
                lines.Add(new Tuple<SPoint, SPoint>(segment.Item1, split.Value));
                lines.Add(new Tuple<SPoint, SPoint>(split.Value, segment.Item2));
                return;
            }
            lines.Add(segment);
        }
    }
}
