/*
 * One attribute: its ushort code, matching the AttributeCode values, its string value, and two
 * separate flags, HasValue and Exists.
 */
using Zalvedor.Core.Geo;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Net.WebSockets;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Schema;

namespace Zalvedor.Core.Enc
{
    public interface IS57Attribute
    {
        bool HasValue { get; }
        bool Exists { get;  }
        ushort Code { get; }
        string Value { get; }
    }
}
