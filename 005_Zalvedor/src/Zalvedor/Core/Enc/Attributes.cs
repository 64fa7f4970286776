using Zalvedor.Core.Enc.ProductSpecifications;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// A struct that encapsulates a collection of feature attributes.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    public readonly struct Attributes : IReadOnlyList<S57Attribute>
    {
        /// <summary>
        /// The catalogue is kept so that each raw field can be resolved to its attribute info only
        /// when it is read.
        /// </summary>
        private readonly IS57AttributeCatalogue cat;
        private readonly IReadOnlyList<AttributeField> atts;

        /// <summary>
        /// Structure constructor.
        /// </summary>
        /// <param name="attCat">The depended on attribute catalogue</param>
        /// <param name="atts">A readonly list of attribute field decoding records</param>
        public Attributes(IS57AttributeCatalogue attCat, IReadOnlyList<AttributeField> atts)
        {
            cat = attCat;
            this.atts = atts;
        }

        /// <summary>
        /// The number of feature attributes that are stored in this structure.
        /// </summary>
        public int Count => atts.Count;

        /// <summary>
        /// Get a feature attribute by index.
        /// </summary>
        /// <param name="index">The zero-based index</param>
        /// <returns>A feature attribute</returns>
        public S57Attribute this[int index] => FromRawAttribute(atts[index]);

        /// <summary>
        /// A new S57Attribute is built on every access; nothing is cached, so repeated indexing
        /// repeats the catalogue lookup.
        /// </summary>
        private S57Attribute FromRawAttribute(AttributeField a) 
            => new S57Attribute(cat, a);

        /// <summary>
        /// Attempt to find an attribute by code.
        /// </summary>
        /// <param name="code">The attribute code to find</param>
        /// <returns>A feature attribute if found, or <c>default(Attribute)</c> if not found.</returns>
        public S57Attribute WithCode(ushort code)
        {
            // Linear scan in stored order: with duplicate codes only the first is returned, and
            // the cost grows with the number of attributes.
            for (int i = 0; i < atts.Count; ++i)
            {
                var att = atts[i];
                if (att.Code == code) return FromRawAttribute(att);
            }
            // The default attribute stands for "not found"; Has relies on its Exists being false.
            return default;
        }

        /// <summary>
        /// Check if there is an attribute with the specified code.
        /// </summary>
        /// <param name="code">The attribute code to check</param>
        /// <returns>True if the attribue is found, else false</returns>
        public bool Has(ushort code) => WithCode(code).Exists;

        /// <summary>
        /// Get an enumerator.
        /// </summary>
        /// <returns>An enumerator</returns>
        public IEnumerator<S57Attribute> GetEnumerator()
        {
            // Declared in a struct, this iterator works on a copy of the struct, which is fine
            // because both fields are readonly references.
            foreach (var a in atts)
            {
                yield return FromRawAttribute(a);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
