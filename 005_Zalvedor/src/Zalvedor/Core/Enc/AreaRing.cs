using Zalvedor.Core.Geo;
using System;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// Area made of an exterior ring of oriented edges plus holes, each hole being an AreaRing
    /// itself, so holes may in turn carry holes.
    /// </summary>
    public class AreaRing : IEncGeometry
    {
        private readonly OrientedEdge[] _exteriorEdges;
        private readonly AreaRing[] _holes;
        private readonly CylRect _boundingBox;

        public AreaRing(OrientedEdge[] data, AreaRing[] holes, CylRect boundingBox)
        {
            _exteriorEdges = data;
            _holes = holes;
            _boundingBox = boundingBox;
        }

        public OrientedEdge[] ExteriorEdges { get => _exteriorEdges; }
        public AreaRing[] Holes { get => _holes; }
        public CylRect BoundingBox { get => _boundingBox; }

        /// <summary>
        /// Cheapest test first: bounding box, then holes, and the full polygon test runs only when
        /// both pass.
        /// </summary>
        public bool ContainsPoint(SPoint pickPoint)
        {
            // a ring can only contain the pick point if it is inside of its boundingbox
            if (BoundingBox.Contains(pickPoint))
            {
                // now it must not be contained in any of this rings holes
                if (NotContainedInAnyHole(pickPoint))
                {
                    var rv = Zalvedor.Core.Geo.MathHelper.PointInSPolygon(ref pickPoint, EdgeIterator.ToPoints(ExteriorEdges));
                    if (rv == true)
                        return true;
                }
            }

            // if all checks fail
            return false;
        }

        /// <summary>
        /// Holes are tested with their own ContainsPoint, so a point inside an island within a hole
        /// still counts as inside that hole.
        /// </summary>
        private bool NotContainedInAnyHole(SPoint pickPoint)
        {
            // the point is not contained in this ring if it is contained in any of its holes
            // for each hole Check 
            foreach (var item in Holes)
            {
                if (item.ContainsPoint(pickPoint))
                    return false;
            }

            return true;
        }

    }
}
