/*
 * A feature class: its acronym, code, name and allowed primitives.
 */
namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public interface IS57FeatureInfo
    {
        string Acronym { get; }
        ushort Code { get; }
        string Name { get; }
        PrimitiveSet AllowedPrimitives { get; }
    }

}
