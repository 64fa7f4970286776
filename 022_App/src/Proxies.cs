using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace App
{
    internal sealed class Holder004
    {
        internal static Exception Create(string message) => new InvalidOperationException(message);
    }
    internal sealed class Holder005
    {
        internal static XmlNode Invoke(XmlDocument document, XmlNode node, bool deep) => document.ImportNode(node, deep);
    }
    internal sealed class Holder021
    {
        internal static Exception Create() => new InvalidOperationException();
    }
    internal sealed class Holder029
    {
        internal static bool Invoke(XmlElement element) => element.IsEmpty;
    }
    internal sealed class Holder032
    {
        internal static XmlElement Invoke(XmlDocument document, string name) => document.CreateElement(name);
    }
    internal sealed class Holder036
    {
        internal static string Create(string format, object arg0, object arg1) => string.Format(format, arg0, arg1);
    }
    internal sealed class Holder047
    {
        internal static Exception Create(string message) => new NotSupportedException(message);
    }
    internal sealed class Holder053
    {
        internal static bool Invoke(Dictionary<string, XmlElement> cache, string key) => cache.ContainsKey(key);
    }
    internal sealed class Holder054
    {
        internal static string Invoke(PredicateNode node) => node.Name;
    }
    internal sealed class Holder056
    {
        internal static XmlNode Invoke(InsertItem item) => item.Node;
    }
    internal sealed class Holder058
    {
        internal static XmlNameTable Invoke(XmlDocument document) => document.NameTable;
    }
    internal sealed class Holder072
    {
        internal static void Invoke(Dictionary<string, XmlElement> cache, string key, XmlElement element) => cache.Add(key, element);
    }
    internal sealed class Holder075
    {
        internal static XmlAttribute Invoke(XmlAttributeCollection attributes, XmlAttribute attribute) => attributes.Append(attribute);
    }
    internal sealed class Holder077
    {
        internal static void Invoke(XmlElement element, string name, string value) => element.SetAttribute(name, value);
    }
    internal sealed class Holder079
    {
        internal static string Invoke(StringBuilder builder) => builder.ToString();
    }
    internal sealed class Holder083
    {
        /// <summary>
        /// The root node's name: none, so the root stands for the document itself.
        /// </summary>
        internal static readonly string Label = null;
    }
    internal sealed class Holder089
    {
        internal static TransformItem.TransformKind Invoke(TransformItem item) => item.Kind;
    }
    internal sealed class Holder092
    {
        internal static XmlAttributeCollection Invoke(XmlNode node) => node.Attributes;
    }
    internal sealed class Holder104
    {
        internal static string Invoke(XmlAttribute attribute) => attribute.Value;
    }
    internal sealed class Holder122
    {
        internal static void Invoke(XmlElement element, string innerXml) => element.InnerXml = innerXml;
    }
    internal sealed class Holder127
    {
        internal static void Invoke(XmlElement element, bool isEmpty) => element.IsEmpty = isEmpty;
    }
    internal sealed class Holder136
    {
        internal static void Invoke(XmlNamespaceManager manager, string prefix, string uri) => manager.AddNamespace(prefix, uri);
    }
    internal sealed class Holder138
    {
        internal static StringBuilder Invoke(StringBuilder builder, string value) => builder.Append(value);
    }
    internal sealed class SingletonHolder03
    {
        internal static string Create(string format, object[] args) => string.Format(format, args);
    }
    internal sealed class SingletonHolder04
    {
        internal static XmlDocument Create() => new XmlDocument();
    }
    internal sealed class SingletonHolder08
    {
        internal static string[] Invoke(PredicateNode node) => node.Predicates;
    }
    internal sealed class SingletonHolder104
    {
        internal static string Invoke(XmlAttribute attribute) => attribute.Name;
    }
    internal sealed class SingletonHolder113
    {
        internal static StringBuilder Invoke(StringBuilder builder, object value) => builder.Append(value);
    }
    internal sealed class SingletonHolder123
    {
        internal static string Invoke(XmlAttribute attribute) => attribute.Name;
    }
    internal sealed class SingletonHolder128
    {
        internal static XmlNode Invoke(TransformItem item) => item.Node;
    }
    internal sealed class SingletonHolder129
    {
        internal static string Create(string separator, IEnumerable<string> values) => string.Join(separator, values);
    }
    internal sealed class SingletonHolder133
    {
        internal static string Invoke(XmlElement element, string localName, string namespaceUri, string value) => element.SetAttribute(localName, namespaceUri, value);
    }
    internal sealed class SingletonHolder19
    {
        internal static IEnumerable<XmlAttribute> Invoke(MatchItem item) => item.Attributes;
    }
    internal sealed class SingletonHolder22
    {
        internal static IEnumerable<PredicateNode> Invoke(ItemRecord item) => item.Path;
    }
    internal sealed class SingletonHolder23
    {
        internal static StringBuilder Create() => new StringBuilder();
    }
    internal sealed class SingletonHolder40
    {
        internal static void Invoke(XmlAttribute attribute, string value) => attribute.Value = value;
    }
    internal sealed class SingletonHolder51
    {
        internal static IEnumerable<XmlAttribute> Invoke(ConditionItem item) => item.Attributes;
    }
    internal sealed class SingletonHolder55
    {
        internal static Dictionary<string, XmlElement> Create() => new Dictionary<string, XmlElement>();
    }
    internal sealed class SingletonHolder73
    {
        internal static XmlElement Invoke(XmlDocument document) => document.DocumentElement;
    }
    internal sealed class SingletonHolder79
    {
        internal static string Create(string format, object arg0) => string.Format(format, arg0);
    }
    internal sealed class SingletonHolder83
    {
        internal static XmlNamespaceManager Create(XmlNameTable nameTable) => new XmlNamespaceManager(nameTable);
    }
    internal sealed class SingletonHolder85
    {
        internal static XmlElement Invoke(Dictionary<string, XmlElement> cache, string key) => cache[key];
    }
    internal sealed class SingletonHolder89
    {
        internal static XmlAttribute Invoke(XmlDocument document, string prefix, string localName, string namespaceUri) => document.CreateAttribute(prefix, localName, namespaceUri);
    }
    internal sealed class SingletonHolder94
    {
        internal static XmlDocument Invoke(TransformContext context) => context.Template;
    }
    internal sealed class SingletonHolder96
    {
        internal static XmlNode Invoke(XmlNode parent, XmlNode child) => parent.AppendChild(child);
    }
    internal sealed class SingletonHolder97
    {
        internal static string Invoke(XmlNode node) => node.InnerXml;
    }
    internal sealed class XmlElementTryCasts
    {
        internal static XmlElement TryCast(XmlNode node) => node as XmlElement;
    }
    internal sealed class XmlAttributeTryCasts
    {
        internal static XmlAttribute TryCast(XmlNode node) => node as XmlAttribute;
    }
}
