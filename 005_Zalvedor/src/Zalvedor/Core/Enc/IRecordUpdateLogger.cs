/*
 * Callbacks for feature and vector records being inserted, replaced or deleted. A replacement
 * receives both the existing and the incoming record, and every record is passed by readonly
 * reference.
 */
using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc
{
    public interface IRecordUpdateLogger
    {
        void FeatureInserted(in FeatureRecord feature);
        void FeatureReplaced(in FeatureRecord existing, in FeatureRecord incoming);
        void FeatureDeleted(in FeatureRecord feature);
        void VectorInserted(in VectorRecord vector);
        void VectorReplaced(in VectorRecord existing, in VectorRecord incoming);
        void VectorDeleted(in VectorRecord vector);
    }
}
