/*
 * Layers an S-57 data set. The vector and feature stores give enumeration, counts and lookup by
 * name, and IS57RecordStore adds parameters, identification, base identification and structure
 * info. IS57DataSet adds geometry access and queries for colocated features and for features on a
 * vector.
 */
using Zalvedor.Core.Enc.Structures;
using System.Collections.Generic;

namespace Zalvedor.Core.Enc
{
    public interface IS57DataSet :
        IS57RecordStore,
        IGeometryAccessor
    {
        IEnumerable<FeatureName> GetColocatedFeatures(in FeatureRecord feature);
        IEnumerable<FeatureName> GetFeaturesAtVector(Name vectorName);
    }
    public interface IS57VectorStore
    {
        IEnumerable<VectorRecord> GetVectors();
        int VectorEdgeCount { get; }
        int ConnectedVectorCount { get; }
        int IsolatedVectorCount { get; }
        /// <summary>
        /// Returns a ref into the store, so writes through it change the stored record rather than
        /// a copy.
        /// </summary>
        ref VectorRecord GetVector(Name name);
    }
    public interface IS57RecordStore : IS57VectorStore, IS57FeatureStore
    {
        DataSetParameters Parameters { get; }
        DataSetIdentification Identification { get; }
        DataSetIdentification BaseIdentification { get; }
        DSSIField StructureInfo { get;  }
    }
    public interface IS57FeatureStore
    {
        IEnumerable<FeatureRecord> GetFeatures();
        int FeatureCount { get; }
        IEnumerable<FeatureRecord> GetMetaFeatures();
        IEnumerable<FeatureRecord> GetSkinOfEarthFeatures();
        /// <summary>
        /// Both overloads return refs like GetVector, one keyed by Name and one by LongName.
        /// </summary>
        ref FeatureRecord GetFeature(Structures.Name name);
        ref FeatureRecord GetFeature(LongName name);
    }
}
