/*
 * Declares static lookup tables for object classes and attributes, keyed by numeric code or by
 * string, alongside references to the attribute and feature catalogues.
 */
using System.Collections.Generic;

namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public static partial class S57DataDictionary
    {
        public static readonly Dictionary<ushort, ObjectClassInfo> ObjectClassInfoList;
        private static readonly Dictionary<string, ObjectClassInfo> ObjectClassAcronymList;

        private static readonly Dictionary<ushort, AttributeInfo> AttributeInfoList;
        /// <summary>
        /// Yields ushort codes, the key type of AttributeInfoList, rather than info records as the
        /// object class string table does.
        /// </summary>
        private static readonly Dictionary<string, ushort> AttributeAcronymList;

        internal static readonly IS57AttributeCatalogue AttributeCatalogue;
        internal static readonly IS57FeatureCatalogue FeatureCatalogue;
    }
}
