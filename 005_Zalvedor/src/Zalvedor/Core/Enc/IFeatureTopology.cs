/*
 * Finds the group 1 features under a given feature, either the single one for a point or a
 * sequence; the record is passed by readonly reference so it is not copied.
 */
using Zalvedor.Core.Enc.Structures;
using System.Collections.Generic;

namespace Zalvedor.Core.Enc
{
    public interface IFeatureTopology
    {
        FeatureName GetUnderlyingGroup1FeatureOfPoint(in FeatureRecord feature);
        IEnumerable<FeatureName> GetUnderlyingGroup1Features(in FeatureRecord feature);
    }
}
