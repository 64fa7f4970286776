/*
 * Extension helpers for S-57 attributes: they turn a raw field into an attribute whose info comes
 * from a catalogue lookup, find the first attribute with a given code, and parse values as
 * invariant-culture numbers. The private helper chains lookup and parsing, and returns null
 * instead of throwing.
 */
using Zalvedor.Core.Enc.ProductSpecifications;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zalvedor.Core.Enc
{
    public static class AttributeExtensions
    {
        public static S57Attribute ToS57Attribute(this in AttributeField att, IS57AttributeCatalogue cat)
            => new S57Attribute(cat.GetAttributeInfo(att.Code), att.Code, att.Value);

        /// <summary>
        /// Returns the first match in enumeration order, so later duplicates are ignored;
        /// default(T) when none match.
        /// </summary>
        public static T WithCode<T>(this IEnumerable<T> atts, ushort code) where T : IS57Attribute
            => atts.FirstOrDefault(att => att.Code == code);

        /// <summary>
        /// Throws if Value is null, not an integer, or outside 0..4294967295.
        /// </summary>
        public static uint GetValueAsUInt32<T>(this T t) where T : IS57Attribute
            => UInt32.Parse(t.Value, CultureInfo.InvariantCulture);

        public static double GetValueAsDouble<T>(this T t) where T : IS57Attribute
            => Double.Parse(t.Value, CultureInfo.InvariantCulture);

        private static uint? GetValueAsUInt32IfAttribute<T>(this IEnumerable<T> atts, ushort code)
            where T : IS57Attribute
        {
            var att = atts.WithCode(code);
            // When nothing matches, FirstOrDefault yields default(T); for a struct attribute that
            // has code 0, which counts here as not found.
            if (att.Code == 0 || att.Value == "") return null;
            try
            {
                return att.GetValueAsUInt32();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
