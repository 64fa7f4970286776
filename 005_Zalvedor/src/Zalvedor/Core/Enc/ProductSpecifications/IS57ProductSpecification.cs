/*
 * A product specification that serves both catalogues, checks whether a data set identification is
 * supported, and turns an intended-usage byte into a description.
 */
using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public interface IS57ProductSpecification :
        IS57AttributeCatalogue,
        IS57FeatureCatalogue
    {
        bool IsSupported(DataSetIdentification dsId);
        string Name { get; }
        string ShortName { get; }
        string DescribeIntendedUsage(byte intu);
    }

}
