/*
 * Stacks several feature and attribute catalogues so that a product specification can look them up
 * as one. Callers chain Create and the Add methods, then call the Build methods. When exactly one
 * catalogue of a kind was added, that catalogue is handed back as is. Otherwise the builder itself
 * is returned, and its explicit interface methods search the list from the most recently added
 * catalogue backwards, so later catalogues override earlier ones for the same code or acronym.
 */
using Zalvedor.Core.Enc.Structures;
using Support;
using System;
using System.Collections.Generic;

namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public class ProductSpecificationBuilder : IS57AttributeCatalogue, IS57FeatureCatalogue
    {
        private List<IS57AttributeCatalogue> _attributeCatalogues = new List<IS57AttributeCatalogue>();
        private List<IS57FeatureCatalogue> _featureCatalogues = new List<IS57FeatureCatalogue>();

        private ProductSpecificationBuilder() { }

        public static ProductSpecificationBuilder Create() => new ProductSpecificationBuilder();
        public static ProductSpecificationBuilder Create(IS57ProductSpecification @base) => Create(@base, @base);
        public static ProductSpecificationBuilder Create(IS57FeatureCatalogue features, IS57AttributeCatalogue attributes) => Create().AddFeatureCatalogue(features).AddAttributeCatalogue(attributes);
        public ProductSpecificationBuilder AddWellKnownS57() => AddFeatureCatalogue(S57DataDictionary.FeatureCatalogue).AddAttributeCatalogue(S57DataDictionary.AttributeCatalogue);

        public ProductSpecificationBuilder AddFeatureCatalogue(IS57FeatureCatalogue featureCatalogue) { _featureCatalogues.Add(featureCatalogue); return this; }
        public ProductSpecificationBuilder AddAttributeCatalogue(IS57AttributeCatalogue attributeCatalogue) { _attributeCatalogues.Add(attributeCatalogue); return this; }

        /// <summary>
        /// The in-memory catalogue joins both lists before the callback runs, after any catalogue
        /// added earlier, so its entries win over theirs. One instance serves both features and
        /// attributes.
        /// </summary>
        public ProductSpecificationBuilder AddFeaturesAndAttributes(Action<ICatalogueBuilder> builder)
        {
            var crate = new DictionaryCatalogueBuilder();
            var _ = AddFeatureCatalogue(crate);
            var __ = AddAttributeCatalogue(crate);
            builder(crate);
            return this;
        }

        /// <summary>
        /// With exactly one catalogue it is returned directly and the delegation loop is skipped.
        /// With none or several the builder is returned, and with none every lookup yields null.
        /// </summary>
        public IS57FeatureCatalogue BuildFeatureCatalogue()
        {
            if (_featureCatalogues.Count == 1) return _featureCatalogues[0];
            return this;
        }

        public IS57AttributeCatalogue BuildAttributeCatalogue()
        {
            if(_attributeCatalogues.Count == 1) return _attributeCatalogues[0];
            return this;
        }

        /// <summary>Gets the S57 feature information for the given code.</summary>
        IS57FeatureInfo IS57FeatureCatalogue.GetFeatureInfo(ushort code)
        {
            // Searches from the last catalogue added to the first and returns the first non-null
            // hit. A code defined in a later catalogue therefore hides the same code in an earlier
            // one.
            for (var i = _featureCatalogues.Count - 1; i >= 0; i--)
            { var c = _featureCatalogues[i]; var r = c.GetFeatureInfo(code); if (r != null) return r; }
            return null;
        }

        IS57FeatureInfo IS57FeatureCatalogue.GetFeatureInfo(string acronym)
        {
            for (var i = _featureCatalogues.Count - 1; i >= 0; i--)
            { var c = _featureCatalogues[i]; var r = c.GetFeatureInfo(acronym); if (r != null) return r; }
            return null;
        }

        IS57AttributeInfo IS57AttributeCatalogue.GetAttributeInfo(ushort code)
        {
            for (var i = _attributeCatalogues.Count - 1; i >= 0; i--)
            { var c = _attributeCatalogues[i]; var r = c.GetAttributeInfo(code); if (r != null) return r; }
            return null;
        }

        IS57AttributeInfo IS57AttributeCatalogue.GetAttributeInfo(string acronym)
        {
            for (var i = _attributeCatalogues.Count - 1; i >= 0; i--)
            { var c = _attributeCatalogues[i]; var r = c.GetAttributeInfo(acronym); if (r != null) return r; }
            return null;
        }
    }
}
