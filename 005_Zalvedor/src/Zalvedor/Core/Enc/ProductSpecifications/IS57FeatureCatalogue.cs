
/*
 * Looks up feature info by numeric code or by acronym.
 */
namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public interface IS57FeatureCatalogue
    {
        IS57FeatureInfo GetFeatureInfo(ushort code);
        IS57FeatureInfo GetFeatureInfo(string acronym);
    }
}
