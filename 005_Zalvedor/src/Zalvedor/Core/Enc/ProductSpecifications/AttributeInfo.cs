/*
 * Catalogue description of an attribute: its acronym, code, name and AttributeType, with value
 * infos both as a list and as a dictionary keyed by ushort. AttributeType lives in
 * Zalvedor.Core.Enc and has Unknown last, so its default is CodedString.
 */
using System;
using System.Collections.Generic;

namespace Zalvedor.Core.Enc.ProductSpecifications
{
    public interface IS57AttributeInfo
    {
        string Acronym { get; }
        ushort Code { get; }
        string Name { get; }
        AttributeType Type { get; }
        IReadOnlyList<AttributeValueInfo> ValueInfoList { get; }
        IReadOnlyDictionary<ushort, AttributeValueInfo> ValueInfoDictionary { get; }
    }
}

namespace Zalvedor.Core.Enc
{
    public enum AttributeType
    {
        CodedString, FreeText, Enumerated, List, Float, Integer, Unknown
    }
}
