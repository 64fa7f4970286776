/*
 * Holds feature and attribute definitions in memory and answers catalogue lookups from them.
 * AddFeature and AddAttribute store each item twice, once by numeric code and once by acronym, and
 * return the builder so calls can chain. The four Get methods read those maps and return null for
 * anything not added.
 */
using System;
using System.Collections.Generic;
using Zalvedor.Core.Enc.ProductSpecifications;

namespace Support
{
    internal class DictionaryCatalogueBuilder : IS57FeatureCatalogue, IS57AttributeCatalogue, ICatalogueBuilder
    {
        private Dictionary<ushort, IS57FeatureInfo> _featureInfosByCode = new Dictionary<ushort, IS57FeatureInfo>();
        /// <summary>
        /// Acronym keys compare ordinally, so acronym lookups are case-sensitive.
        /// </summary>
        private Dictionary<string, IS57FeatureInfo> _featureInfo = new Dictionary<string, IS57FeatureInfo>(StringComparer.Ordinal);
        private Dictionary<ushort, IS57AttributeInfo> _attributeInfosByCode = new Dictionary<ushort, IS57AttributeInfo>();
        private Dictionary<string, IS57AttributeInfo> _attributeInfo = new Dictionary<string, IS57AttributeInfo>(StringComparer.Ordinal);

        /// <summary>
        /// A later feature with the same code or acronym overwrites only that map's entry, so
        /// adding code 5 as "AAA" and then code 5 as "BBB" leaves "AAA" still resolving to the
        /// first feature.
        /// </summary>
        public ICatalogueBuilder AddFeature(IS57FeatureInfo feature)
        {
            _featureInfosByCode[feature.Code] = feature;
            _featureInfo[feature.Acronym] = feature;
            return this;
        }

        public ICatalogueBuilder AddAttribute(IS57AttributeInfo attribute)
        {
            _attributeInfosByCode[attribute.Code] = attribute;
            _attributeInfo[attribute.Acronym] = attribute;
            return this;
        }

        public IS57FeatureInfo GetFeatureInfo(ushort code) =>
            _featureInfosByCode.TryGetValue(code, out var result) ? result : null;
        public IS57FeatureInfo GetFeatureInfo(string acronym) =>
            _featureInfo.TryGetValue(acronym, out var result) ? result : null;
        public IS57AttributeInfo GetAttributeInfo(ushort code) =>
            _attributeInfosByCode.TryGetValue(code, out var result) ? result : null;
        public IS57AttributeInfo GetAttributeInfo(string acronym) =>
            _attributeInfo.TryGetValue(acronym, out var result) ? result : null;
    }
}
