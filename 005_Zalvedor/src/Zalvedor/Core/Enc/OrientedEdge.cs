/*
 * Pairs an edge with a travel direction and a masked flag, so that Start and End give the
 * endpoints in the order the edge is walked.
 */
namespace Zalvedor.Core.Enc
{
    using Geo;

    public readonly struct OrientedEdge
    {
        private readonly Edge edge;
        private readonly Orientation orientation;
        private readonly bool isMasked;

        public OrientedEdge(Edge edge, Orientation orientation, Mask mask, Usage usage)
            : this(edge, orientation, isMasked: (usage == Usage.ExteriorBoundary || mask == Mask.Mask))
        {
        }

        public OrientedEdge(Edge edge, Orientation orientation, bool isMasked)
        {
            this.edge = edge;
            this.orientation = orientation;
            this.isMasked = isMasked;
        }

        public Edge Edge => edge;
        public Orientation Orientation => orientation;
        public bool IsReversed => (Orientation == Orientation.Reverse);
        public bool IsMasked => isMasked;

        public SPoint Start => (IsReversed ? Edge.End : Edge.Start);
        public SPoint End => (IsReversed ? Edge.Start : Edge.End);

        public override string ToString()
        {
            // Encodes reversed as 1 and masked as 2, so 3 means both and 0 falls through to the
            // default.
            switch ((IsReversed ? 1 : 0) + (IsMasked ? 2 : 0))
            {
                default: return Edge.ToString();
                case 1: return $"{Edge}: Reversed";
                case 2: return $"{Edge}: Masked";
                case 3: return $"{Edge}: Masked, Reversed";
            }
        }
    }
}
