using Zalvedor.Core.Enc;

namespace Support
{
    internal partial class FeatureNameIndex
    {
        /// <summary>
        /// Links the feature to every spatial record its pointers name.
        /// </summary>
        internal void Insert(in FeatureRecord featureRecord)
        {
            var featureName = new FeatureName(featureRecord.Name);
            foreach (var sp in featureRecord.SpatialPointers)
                getFeatureNameListForSpatialName(sp.TargetName).Add(featureName);
        }

        /// <summary>
        /// Adds every feature that shares a spatial record with the given one, itself included.
        /// </summary>
        private void mergeSet(in FeatureRecord featureRecord, System.Collections.Generic.HashSet<FeatureName> set)
        {
            foreach (var sp in featureRecord.SpatialPointers)
            {
                var list = getFeatureNameList(sp.TargetName);
                if (list != null) set.UnionWith(list);
            }
        }

        /// <summary>
        /// Drops the links that Insert made; a default record has none.
        /// </summary>
        internal void Remove(in FeatureRecord featureRecord)
        {
            var featureName = new FeatureName(featureRecord.Name);
            foreach (var sp in featureRecord.SpatialPointers)
            {
                var list = getFeatureNameList(sp.TargetName);
                if (list == null) continue;
                list.Remove(featureName);
                if (list.Count == 0) map.Remove(sp.TargetName);
            }
        }
    }
}
