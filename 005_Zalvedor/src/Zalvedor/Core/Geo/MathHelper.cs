using System.Collections.Generic;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// Plane tests on SPoint coordinates (latitude and longitude units taken as y and x).
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// Even-odd rule: a ray from the point towards the east crosses the ring's edges an odd
        /// number of times when the point is inside. The ring may or may not repeat its first point.
        /// </summary>
        public static bool PointInSPolygon(ref SPoint point, IEnumerable<SPoint> ring)
        {
            bool inside = false;
            long px = point.Longitude, py = point.Latitude;
            bool first = true;
            SPoint start = default, previous = default;
            foreach (var p in ring)
            {
                if (first)
                {
                    start = previous = p;
                    first = false;
                    continue;
                }
                inside ^= Crosses(previous, p, px, py);
                previous = p;
            }
            if (!first)
                inside ^= Crosses(previous, start, px, py);
            return inside;
        }

        private static bool Crosses(SPoint a, SPoint b, long px, long py)
        {
            long ax = a.Longitude, ay = a.Latitude, bx = b.Longitude, by = b.Latitude;
            if ((ay > py) == (by > py))
                return false;
            // x of the edge at the point's latitude, compared without division.
            long lhs = (px - ax) * (by - ay);
            long rhs = (bx - ax) * (py - ay);
            return by > ay ? lhs < rhs : lhs > rhs;
        }
    }
}
