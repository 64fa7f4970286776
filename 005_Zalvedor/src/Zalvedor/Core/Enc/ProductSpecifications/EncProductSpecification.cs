/*
 * Describes the ENC product as an S-57 specification with ID 1 over the standard catalogues. The
 * constructor is private, so callers get the one shared instance through Instance.
 */
using System.Diagnostics.CodeAnalysis;

namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public sealed class EncProductSpecification : S57ProductSpecification
    {
        private EncProductSpecification() :
            base(1, S57DataDictionary.AttributeCatalogue, S57DataDictionary.FeatureCatalogue)
        { }

        private static readonly EncProductSpecification _instance = new EncProductSpecification();
        public static EncProductSpecification Instance => _instance;

        public override string Name => "Electronic Navigational Chart (ENC)";
        public override string ShortName => "ENC";

        /// <summary>
        /// Maps intended-usage values 1 to 6 to navigational purposes from overview to berthing,
        /// and 0 or any value of 7 and above returns null.
        /// </summary>
        [SuppressMessage("Style", "IDE0072:Add missing cases", Justification = "Other meanings are not defined in ENC.")]
        public override string DescribeIntendedUsage(byte intu) =>
            intu switch
            {
                1 => "overview",
                2 => "general",
                3 => "coastal",
                4 => "approach",
                5 => "harbour",
                6 => "berthing",
                _ => null
            };

        /// <summary>
        /// Accepts only an edition equal to the default edition constant named here, so a null
        /// edition returns false.
        /// </summary>
        public override bool IsSupportedEdition(string productSpecificationEdition) =>
            productSpecificationEdition is AioProductSpecificationConstants.Edition.Default;
    }
}
