/*
 * Narrows a feature store to its skin-of-earth features, and gives line geometries a base whose
 * edges are reached by index, from which edge and point enumeration are built.
 */
using Zalvedor.Core.Geo;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Zalvedor.Core.Enc {
    public static class StoreExtensions {

        /// <summary>
        /// Where is deferred, so the store's features are only read when the result is iterated.
        /// </summary>
        public static IEnumerable<FeatureRecord> GetSkinOfEarthFeatures(this IS57FeatureStore featureStore)
            => featureStore.GetFeatures().Where(f => f.Group == Group.SkinOfEarth);

    }
    public abstract class LineGeometry : IEncGeometry, IEnumerable<OrientedEdge> {

        public abstract CylRect BoundingBox { get; }

        public abstract int EdgeCount { get; }

        public abstract OrientedEdge this[int i] { get; }

        /// <summary>
        /// EdgeCount is read on every pass; a count of zero yields no edges.
        /// </summary>
        public IEnumerator<OrientedEdge> GetEnumerator() {
            for (var i = 0; i < this.EdgeCount; ++i) {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
            => this.GetEnumerator();

        public IEnumerable<SPoint> EnumerateCoordinates()
            => EdgeIterator.ToPoints(this);
    }
}
