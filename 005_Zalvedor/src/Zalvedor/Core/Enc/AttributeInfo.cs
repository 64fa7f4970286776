/*
 * Immutable description of one attribute type: its name, acronym, numeric code, type and the list
 * of permitted values. The constructor builds a dictionary keyed by value code from that list
 * once, so later lookups by code need no list scan.
 */
using Zalvedor.Core.Enc.ProductSpecifications;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvedor.Core.Enc
{
    public sealed class AttributeInfo : IS57AttributeInfo
    {
        private readonly string name;
        private readonly string acronym;
        private readonly ushort code;
        private readonly AttributeType type;
        private readonly IReadOnlyList<AttributeValueInfo> valueInfoList;
        private readonly IReadOnlyDictionary<ushort, AttributeValueInfo> valueInfoDictionary;

        public AttributeInfo(string name, string acronym, ushort code, AttributeType type, IReadOnlyList<AttributeValueInfo> valueInfoList)
        {
            this.name = name;
            this.acronym = acronym;
            this.code = code;
            this.type = type;
            this.valueInfoList = valueInfoList;
            // A null list leaves the dictionary null as well; duplicate value codes make
            // ToDictionary throw ArgumentException, so the list must hold unique codes.
            this.valueInfoDictionary = valueInfoList?.ToDictionary(v => v.Code, v => v);
        }

        public string Name => name;
        public string Acronym => acronym;
        public ushort Code => code;
        public AttributeType Type => type;
        public IReadOnlyList<AttributeValueInfo> ValueInfoList => valueInfoList;
        /// <summary>
        /// Null when the constructor received a null list, so check it before indexing.
        /// </summary>
        public IReadOnlyDictionary<ushort, AttributeValueInfo> ValueInfoDictionary => valueInfoDictionary;
    }
}
