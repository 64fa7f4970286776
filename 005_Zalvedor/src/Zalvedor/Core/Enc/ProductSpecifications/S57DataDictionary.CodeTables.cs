using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Support;

namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public static partial class S57DataDictionary
    {
        /// <summary>
        /// Fills the dictionaries from the code tables: every ObjectCode constant becomes an object
        /// class and every AttributeCode constant an attribute, each under its acronym. The tables
        /// hold no long names, value types or value lists, so the acronym stands as the name and
        /// the type is Unknown.
        /// </summary>
        static S57DataDictionary()
        {
            var catalogue = new DictionaryCatalogueBuilder();
            ObjectClassInfoList = new Dictionary<ushort, ObjectClassInfo>();
            ObjectClassAcronymList = new Dictionary<string, ObjectClassInfo>();
            foreach (var (acronym, code) in Codes(typeof(ObjectCode)))
            {
                var info = new ObjectClassInfo(acronym, acronym, code, PrimitiveSet.All);
                ObjectClassInfoList[code] = info;
                ObjectClassAcronymList[acronym] = info;
                catalogue.AddFeature(info);
            }
            AttributeInfoList = new Dictionary<ushort, AttributeInfo>();
            AttributeAcronymList = new Dictionary<string, ushort>();
            foreach (var (acronym, code) in Codes(typeof(AttributeCode)))
            {
                var info = new AttributeInfo(acronym, acronym, code, AttributeType.Unknown, null);
                AttributeInfoList[code] = info;
                AttributeAcronymList[acronym] = code;
                catalogue.AddAttribute(info);
            }
            AttributeCatalogue = catalogue;
            FeatureCatalogue = catalogue;
        }

        private static IEnumerable<(string, ushort)> Codes(System.Type table)
            => table.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsLiteral && f.FieldType == typeof(ushort))
                .Select(f => (f.Name, (ushort)f.GetRawConstantValue()));
    }
}
