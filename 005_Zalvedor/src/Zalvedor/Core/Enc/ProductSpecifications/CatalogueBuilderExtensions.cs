/*
 * Shorthand overloads that build an attribute or object-class info record from its parts and pass
 * it to the builder's own Add method, returning that call's result so calls can chain.
 */
using System.Collections.Generic;

namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public static class CatalogueBuilderExtensions
    {
        /// <summary>
        /// Leaving out valueInfoList passes null to the attribute record.
        /// </summary>
        public static ICatalogueBuilder AddAttribute(
            this ICatalogueBuilder builder,
            string name,
            string acronym,
            ushort code,
            AttributeType type,
            IReadOnlyList<AttributeValueInfo> valueInfoList = null)
            => builder.AddAttribute(new AttributeInfo(name, acronym, code, type, valueInfoList));

        public static ICatalogueBuilder AddFeature(
            this ICatalogueBuilder builder,
            string name,
            string acronym,
            ushort code,
            PrimitiveSet primitives)
            => builder.AddFeature(new ObjectClassInfo(name, acronym, code, primitives));
    }
}
