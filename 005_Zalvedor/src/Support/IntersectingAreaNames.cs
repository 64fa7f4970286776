/*
 * Each feature's area ring is fetched through the accessor and tested against the line in stages:
 * first the whole line's bounding box, then each edge's bounding box, and last whether the ring
 * contains that edge's start or end point. Names are yielded lazily, so the feature sequence is
 * walked again on each new enumeration.
 */
using Zalvedor.Core.Enc;
using Zalvedor.Core.Geo;
using System.Collections;
using System.Collections.Generic;

namespace Support {

    /// <summary>
    /// Enumerates the names of the area features whose rings contain an end point of an edge of a line.
    /// Each area feature is reported at most once.
    /// </summary>
    class IntersectingAreaNames : IEnumerable<FeatureName> {

        readonly LineGeometry line;
        readonly IEnumerable<FeatureRecord> features;
        readonly IGeometryAccessor accessor;

        public IntersectingAreaNames(LineGeometry line, IEnumerable<FeatureRecord> features, IGeometryAccessor accessor) {
            this.line = line;
            this.features = features;
            this.accessor = accessor;
        }

        public IEnumerator<FeatureName> GetEnumerator() {
            foreach (var candidate in this.features) {
                var feature = candidate;
                // A foreach variable cannot be passed by ref, so the record is copied into a local
                // first, and the yielded name is read from that local.
                var ring = this.accessor.GetArea(ref feature);
                var ringBox = ring.BoundingBox;
                var lineBox = this.line.BoundingBox;
                // A cheap box test on the whole line skips features whose ring cannot reach any
                // edge before edges are visited one by one.
                if (!ringBox.Intersects(ref lineBox)) {
                    continue;
                }
                foreach (var edge in this.line) {
                    var edgeBox = edge.Edge.BoundingBox;
                    ringBox = ring.BoundingBox;
                    if (!edgeBox.Intersects(ref ringBox)) {
                        continue;
                    }
                    if (ring.ContainsPoint(edge.Start) || ring.ContainsPoint(edge.End)) {
                        yield return new FeatureName(feature.Name);
                        // Leaving the edge loop after the first hit keeps a feature from being
                        // reported again when more edges have end points inside its ring.
                        break;
                    }
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
            => this.GetEnumerator();
    }
}
