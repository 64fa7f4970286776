/*
 * Describes the Additional Military Layers product as an S-57 product specification with ID 80,
 * reusing the standard attribute and feature catalogues.
 */
using System.Diagnostics.CodeAnalysis;

namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public sealed class AioProductSpecification : S57ProductSpecification
    {
        public AioProductSpecification() :
            base(80, S57DataDictionary.AttributeCatalogue, S57DataDictionary.FeatureCatalogue)
        { }

        public override string Name => "Additional Military Layers";
        public override string ShortName => "AML";

        /// <summary>
        /// Only intended-usage value 8 has a description, and any other value yields null.
        /// </summary>
        [SuppressMessage("Style", "IDE0072:Add missing cases", Justification = "Other meanings are not defined in AML.")]
        public override string DescribeIntendedUsage(byte intu) =>
            intu switch
            {
                8 => "Additional Military Layers",
                _ => null
            };

        /// <summary>
        /// True only when the edition string equals the default edition constant, so a null edition
        /// gives false.
        /// </summary>
        public override bool IsSupportedEdition(string productSpecificationEdition) =>
            productSpecificationEdition is AioProductSpecificationConstants.Edition.Default;
    }

}
