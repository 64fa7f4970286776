/*
 * Exposes lines as indexed sequences of oriented edges. EdgeGeometry wraps one edge with a fixed
 * orientation, while MultiEdgeLineGeometry pairs each edge with the spatial pointer at the same
 * index for its orientation, mask and usage.
 */
using System.Collections.Generic;

namespace Zalvedor.Core.Enc
{
    public class EdgeGeometry : LineGeometry
    {
        private readonly Edge vectorEdge;
        private readonly Orientation orientation;

        public EdgeGeometry(Edge points, Orientation orientation)
        {
            this.vectorEdge = points;
            this.orientation = orientation;
        }

        public override string ToString() => string.Join(", ", VectorEdge.EnumerateCoordinates(Orientation));

        public Edge VectorEdge => vectorEdge;

        public Orientation Orientation => this.orientation;

        public override Geo.CylRect BoundingBox => VectorEdge.BoundingBox;

        public override int EdgeCount => 1;

        /// <summary>
        /// The index is ignored: every index returns the one wrapped edge.
        /// </summary>
        public override OrientedEdge this[int i] => new OrientedEdge(this.VectorEdge, this.Orientation, false);
    }

    public sealed class MultiEdgeLineGeometry : LineGeometry
    {
        IReadOnlyList<Structures.SpatialPtr> spatialPtrs;
        Edge[] edges;
        readonly Geo.CylRect boundingbox;

        public MultiEdgeLineGeometry(IReadOnlyList<Structures.SpatialPtr> spatialPtrs, Edge[] edges, Geo.CylRect boundingBox)
        {
            this.spatialPtrs = spatialPtrs;
            this.edges = edges;
            this.boundingbox = boundingBox;
        }

        public override Geo.CylRect BoundingBox => boundingbox;

        /// <summary>
        /// The count comes from the edge array, and spatialPtrs is read at the same index, so it
        /// must have at least as many entries.
        /// </summary>
        public override int EdgeCount => this.edges.Length;

        public override OrientedEdge this[int i]
        {
            get
            {
                var spatialPtr = spatialPtrs[i];
                return new OrientedEdge(this.edges[i], spatialPtr.Orientation, spatialPtr.Mask, spatialPtr.Usage);
            }
        }
    }
}
