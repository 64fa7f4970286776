using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc.ProductSpecifications
{
    /// <summary>
    /// Base of the S-57 product specifications: the PRSP code a data set names, the catalogues its
    /// features and attributes resolve through, and the editions it accepts.
    /// </summary>
    public abstract class S57ProductSpecification : IS57ProductSpecification
    {
        private readonly IS57AttributeCatalogue attributes;
        private readonly IS57FeatureCatalogue features;

        protected S57ProductSpecification(byte productSpecificationId, IS57AttributeCatalogue attributes, IS57FeatureCatalogue features)
        {
            ProductSpecificationId = productSpecificationId;
            this.attributes = attributes;
            this.features = features;
        }

        /// <summary>
        /// The PRSP code of the DSID field.
        /// </summary>
        public byte ProductSpecificationId { get; }

        public abstract string Name { get; }

        public abstract string ShortName { get; }

        public abstract string DescribeIntendedUsage(byte intu);

        public abstract bool IsSupportedEdition(string productSpecificationEdition);

        /// <summary>
        /// A data set is supported when it names this specification and one of its editions.
        /// </summary>
        public virtual bool IsSupported(DataSetIdentification dsId)
            => dsId != null && dsId.ProductSpecification == ProductSpecificationId
               && IsSupportedEdition(dsId.ProductSpecificationEdition?.Trim());

        public IS57AttributeInfo GetAttributeInfo(ushort code) => attributes?.GetAttributeInfo(code);

        public IS57AttributeInfo GetAttributeInfo(string acronym) => attributes?.GetAttributeInfo(acronym);

        public IS57FeatureInfo GetFeatureInfo(ushort code) => features?.GetFeatureInfo(code);

        public IS57FeatureInfo GetFeatureInfo(string acronym) => features?.GetFeatureInfo(acronym);

        public override string ToString() => $"{ShortName} ({ProductSpecificationId})";
    }

    /// <summary>
    /// Product specification editions (PRED) the specifications accept.
    /// </summary>
    public static class AioProductSpecificationConstants
    {
        public static class Edition
        {
            public const string Default = "2.0";
        }
    }
}
