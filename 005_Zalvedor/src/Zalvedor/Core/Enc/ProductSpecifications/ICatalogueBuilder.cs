/*
 * A catalogue that can be filled: AddFeature and AddAttribute return the builder, so calls can be
 * chained.
 */
using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public interface ICatalogueBuilder :
        IS57AttributeCatalogue,
        IS57FeatureCatalogue
    {
        ICatalogueBuilder AddFeature(IS57FeatureInfo feature);
        ICatalogueBuilder AddAttribute(IS57AttributeInfo attribute);
    }

}
