using System.Linq;
using Zalvedor.Core.Geo;

namespace Geodesy
{
    public sealed partial class CircleIntersection
    {
        /// <summary>
        /// Whether the point touches the area's boundary, within snapDistance of one of its
        /// boundary lines.
        /// </summary>
        public bool IntersectsArea(GeoPoint point)
        {
            return Boundaries.Any(boundary => boundary.IsNear(point, snapDistance));
        }
    }
}
