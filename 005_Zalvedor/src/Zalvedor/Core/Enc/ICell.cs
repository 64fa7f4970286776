/*
 * An opened cell: an S-57 data set with geometry and feature-topology queries, plus its identity,
 * intended usage, bounding box, compilation scale and product specification.
 */
using Zalvedor.Core.Enc.ProductSpecifications;
using Zalvedor.Core.Enc.Structures;
using Zalvedor.Core.Geo;

namespace Zalvedor.Core.Enc
{
    public interface ICell :
        IS57DataSet,
        IGeometryAccessor,
        IFeatureTopology
    {
        CellIdentity Identity { get; }
        IntendedUsage IntendedUsage { get; }
        CylRect BoundingBox { get; }
        long CompilationScale { get; }
        IS57ProductSpecification ProductSpecification { get; }
    }
}
