/*
 * Try-pattern lookup of the product specification for a data set identification.
 */
using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public interface IProductSpecificationLocator
    {
        bool TryGetProductSpecification(DataSetIdentification dsid, out IS57ProductSpecification productSpec);
    }
}
