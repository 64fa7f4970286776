using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Enc;
using Zalvedor.Core.Enc.Structures;
using Zalvedor.Core.Geo;

namespace Support
{
    /// <summary>
    /// Builds edges, lines, area rings and sounding sets from a store's records. Edges are cached
    /// by name until Clear.
    /// </summary>
    internal sealed class GeometryBuilder
    {
        private readonly S57Store store;
        private readonly ConcurrentDictionary<Name, Edge> edges = new ConcurrentDictionary<Name, Edge>();

        public GeometryBuilder(S57Store store) => this.store = store;

        public void Clear() => edges.Clear();

        /// <summary>
        /// An edge runs from its Begin node to its End node (the connected nodes its VRPT names)
        /// through its own SG2D points.
        /// </summary>
        public Edge GetEdge(in VectorRecord vr)
        {
            if (edges.TryGetValue(vr.Name, out var cached))
                return cached;
            SPoint start = default, end = default;
            foreach (var ptr in vr.VectorPointers)
            {
                var node = store.GetVector(ptr.TargetName).Coordinates.AsSPoint();
                if (ptr.Topology == Topology.Begin) start = node;
                else if (ptr.Topology == Topology.End) end = node;
            }
            var middle = vr.Coordinates as ICoordinates<SPoint>;
            var box = new CylRect(start).Expand(end);
            if (middle != null)
                box = box.Union(middle.BoundingBox);
            var edge = new Edge(vr.Name, start, end, middle, box);
            edges[vr.Name] = edge;
            return edge;
        }

        public OrientedEdge GetEdge<TPointer>(in TPointer ptr) where TPointer : struct, ISpatialPointer
            => new OrientedEdge(GetEdge(in store.GetVector(ptr.TargetName)), ptr.Orientation, ptr.Mask, ptr.Usage);

        public LineGeometry GetLine(in FeatureRecord fr)
        {
            var ptrs = fr.SpatialPointers;
            if (ptrs.Count == 1)
                return new EdgeGeometry(GetEdge(in store.GetVector(ptrs[0].TargetName)), ptrs[0].Orientation);
            var lineEdges = new Edge[ptrs.Count];
            var box = CylRect.Empty;
            for (int i = 0; i < ptrs.Count; ++i)
            {
                lineEdges[i] = GetEdge(in store.GetVector(ptrs[i].TargetName));
                box = box.Union(lineEdges[i].BoundingBox);
            }
            return new MultiEdgeLineGeometry(ptrs, lineEdges, box);
        }

        /// <summary>
        /// Exterior edges (usage 1 and 3) make the outer ring; interior edges (usage 2) make holes,
        /// a hole closing when an edge ends where the hole began.
        /// </summary>
        public AreaRing GetArea(in FeatureRecord fr)
        {
            var exterior = new List<OrientedEdge>();
            var holes = new List<AreaRing>();
            var hole = new List<OrientedEdge>();
            var box = CylRect.Empty;
            foreach (var ptr in fr.SpatialPointers)
            {
                var edge = GetEdge(in ptr);
                if (ptr.Usage == Usage.Interior)
                {
                    hole.Add(edge);
                    if (edge.End == hole[0].Start)
                    {
                        holes.Add(ToRing(hole));
                        hole.Clear();
                    }
                }
                else
                {
                    exterior.Add(edge);
                    box = box.Union(edge.Edge.BoundingBox);
                }
            }
            if (hole.Count > 0)
                holes.Add(ToRing(hole));
            return new AreaRing(exterior.ToArray(), holes.ToArray(), box);
        }

        private static AreaRing ToRing(List<OrientedEdge> ring)
        {
            var box = CylRect.Empty;
            foreach (var e in ring)
                box = box.Union(e.Edge.BoundingBox);
            return new AreaRing(ring.ToArray(), new AreaRing[0], box);
        }

        /// <summary>
        /// One isolated-node sounding set is returned as it is; several are chained.
        /// </summary>
        public ICoordinates<SoundingPoint> GetSounding(in FeatureRecord fr)
        {
            var sets = new List<ICoordinates<SoundingPoint>>(fr.SpatialPointers.Count);
            foreach (var ptr in fr.SpatialPointers)
            {
                if (store.GetVector(ptr.TargetName).Coordinates is ICoordinates<SoundingPoint> soundings)
                    sets.Add(soundings);
            }
            if (sets.Count == 1)
                return sets[0];
            var box = CylRect.Empty;
            foreach (var s in sets)
                box = box.Union(s.BoundingBox);
            return new CompositeSoundings(sets.ToArray(), box, sets.Sum(s => s.Count));
        }
    }
}
