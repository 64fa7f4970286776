using System.Collections.Generic;
using System.Linq;
using Support;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// Finds the group 1 (skin of earth) areas under a feature by testing every such area: the one
    /// containing a point, the ones an edge end of a line falls in, or those sharing an area's
    /// geometry.
    /// </summary>
    internal sealed class NaiveFeatureTopology : IFeatureTopology
    {
        private readonly S57Store store;

        public NaiveFeatureTopology(S57Store store) => this.store = store;

        private IEnumerable<FeatureRecord> Group1Areas()
            => store.GetSkinOfEarthFeatures().Where(f => f.Primitive == Primitive.Area);

        /// <summary>
        /// The default name when the feature is no point or no area holds it.
        /// </summary>
        public FeatureName GetUnderlyingGroup1FeatureOfPoint(in FeatureRecord feature)
        {
            if (feature.Primitive != Primitive.Point || feature.SpatialPointers.Count == 0)
                return default;
            var point = store.GetVector(feature.SpatialPointers[0].TargetName).Coordinates.AsSPoint();
            foreach (var area in Group1Areas())
            {
                if (store.GetArea(in area).ContainsPoint(point))
                    return new FeatureName(area.Name);
            }
            return default;
        }

        public IEnumerable<FeatureName> GetUnderlyingGroup1Features(in FeatureRecord feature)
        {
            switch (feature.Primitive)
            {
                case Primitive.Point:
                    var name = GetUnderlyingGroup1FeatureOfPoint(in feature);
                    return name.IsEmpty ? Enumerable.Empty<FeatureName>() : new[] { name };
                case Primitive.Line:
                    return new IntersectingAreaNames(store.GetLine(in feature), Group1Areas().ToList(), store);
                case Primitive.Area:
                    return store.GetColocatedFeatures(in feature)
                        .Where(f => store.GetFeature(f.Name).Group == Group.SkinOfEarth)
                        .ToList();
                default:
                    return Enumerable.Empty<FeatureName>();
            }
        }
    }
}
