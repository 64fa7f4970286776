
/*
 * Looks up attribute info by numeric code or by acronym.
 */
namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public interface IS57AttributeCatalogue
    {
        IS57AttributeInfo GetAttributeInfo(ushort code);
        IS57AttributeInfo GetAttributeInfo(string acronym);
    }
}
