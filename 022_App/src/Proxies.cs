using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace App
{
    internal sealed class InvalidOperationWithMessage
    {
        internal static Exception Create(string message) => new InvalidOperationException(message);
    }
    internal sealed class NodeImporter
    {
        internal static XmlNode Import(XmlDocument document, XmlNode node, bool deep) => document.ImportNode(node, deep);
    }
    internal sealed class InvalidOperationError
    {
        internal static Exception Create() => new InvalidOperationException();
    }
    internal sealed class ElementIsEmptyReader
    {
        internal static bool Get(XmlElement element) => element.IsEmpty;
    }
    internal sealed class ElementFactory
    {
        internal static XmlElement Create(XmlDocument document, string name) => document.CreateElement(name);
    }
    internal sealed class TwoArgFormatter
    {
        internal static string Format(string format, object arg0, object arg1) => string.Format(format, arg0, arg1);
    }
    internal sealed class NotSupportedError
    {
        internal static Exception Create(string message) => new NotSupportedException(message);
    }
    internal sealed class ElementCacheLookup
    {
        internal static bool Contains(Dictionary<string, XmlElement> cache, string key) => cache.ContainsKey(key);
    }
    internal sealed class PredicateNameReader
    {
        internal static string Get(PredicateNode node) => node.Name;
    }
    internal sealed class InsertItemNodeReader
    {
        internal static XmlNode Get(InsertItem item) => item.Node;
    }
    internal sealed class NameTableReader
    {
        internal static XmlNameTable Get(XmlDocument document) => document.NameTable;
    }
    internal sealed class ElementCacheWriter
    {
        internal static void Add(Dictionary<string, XmlElement> cache, string key, XmlElement element) => cache.Add(key, element);
    }
    internal sealed class AttributeAppender
    {
        internal static XmlAttribute Append(XmlAttributeCollection attributes, XmlAttribute attribute) => attributes.Append(attribute);
    }
    internal sealed class AttributeSetter
    {
        internal static void Set(XmlElement element, string name, string value) => element.SetAttribute(name, value);
    }
    internal sealed class BuilderTextReader
    {
        internal static string Get(StringBuilder builder) => builder.ToString();
    }
    internal sealed class RootName
    {
        /// <summary>
        /// The root node's name: none, so the root stands for the document itself.
        /// </summary>
        internal static readonly string Label = null;
    }
    internal sealed class TransformKindReader
    {
        internal static TransformItem.TransformKind Get(TransformItem item) => item.Kind;
    }
    internal sealed class NodeAttributesReader
    {
        internal static XmlAttributeCollection Get(XmlNode node) => node.Attributes;
    }
    internal sealed class AttributeValueReader
    {
        internal static string Get(XmlAttribute attribute) => attribute.Value;
    }
    internal sealed class InnerXmlWriter
    {
        internal static void Set(XmlElement element, string innerXml) => element.InnerXml = innerXml;
    }
    internal sealed class ElementIsEmptyWriter
    {
        internal static void Set(XmlElement element, bool isEmpty) => element.IsEmpty = isEmpty;
    }
    internal sealed class NamespaceAdder
    {
        internal static void Add(XmlNamespaceManager manager, string prefix, string uri) => manager.AddNamespace(prefix, uri);
    }
    internal sealed class BuilderTextAppender
    {
        internal static StringBuilder Append(StringBuilder builder, string value) => builder.Append(value);
    }
    internal sealed class ArgsFormatter
    {
        internal static string Format(string format, object[] args) => string.Format(format, args);
    }
    internal sealed class XmlDocumentFactory
    {
        internal static XmlDocument Create() => new XmlDocument();
    }
    internal sealed class PredicatesReader
    {
        internal static string[] Get(PredicateNode node) => node.Predicates;
    }
    internal sealed class AttributeNameSelector
    {
        internal static string Get(XmlAttribute attribute) => attribute.Name;
    }
    internal sealed class BuilderObjectAppender
    {
        internal static StringBuilder Append(StringBuilder builder, object value) => builder.Append(value);
    }
    internal sealed class AttributeNameReader
    {
        internal static string Get(XmlAttribute attribute) => attribute.Name;
    }
    internal sealed class TransformItemNodeReader
    {
        internal static XmlNode Get(TransformItem item) => item.Node;
    }
    internal sealed class StringJoiner
    {
        internal static string Join(string separator, IEnumerable<string> values) => string.Join(separator, values);
    }
    internal sealed class NamespacedAttributeSetter
    {
        internal static string Set(XmlElement element, string localName, string namespaceUri, string value) => element.SetAttribute(localName, namespaceUri, value);
    }
    internal sealed class MatchItemAttributesReader
    {
        internal static IEnumerable<XmlAttribute> Get(MatchItem item) => item.Attributes;
    }
    internal sealed class ItemPathReader
    {
        internal static IEnumerable<PredicateNode> Get(ItemRecord item) => item.Path;
    }
    internal sealed class StringBuilderFactory
    {
        internal static StringBuilder Create() => new StringBuilder();
    }
    internal sealed class AttributeValueWriter
    {
        internal static void Set(XmlAttribute attribute, string value) => attribute.Value = value;
    }
    internal sealed class ConditionItemAttributesReader
    {
        internal static IEnumerable<XmlAttribute> Get(ConditionItem item) => item.Attributes;
    }
    internal sealed class ElementCacheFactory
    {
        internal static Dictionary<string, XmlElement> Create() => new Dictionary<string, XmlElement>();
    }
    internal sealed class DocumentElementReader
    {
        internal static XmlElement Get(XmlDocument document) => document.DocumentElement;
    }
    internal sealed class OneArgFormatter
    {
        internal static string Format(string format, object arg0) => string.Format(format, arg0);
    }
    internal sealed class NamespaceManagerFactory
    {
        internal static XmlNamespaceManager Create(XmlNameTable nameTable) => new XmlNamespaceManager(nameTable);
    }
    internal sealed class ElementCacheReader
    {
        internal static XmlElement Get(Dictionary<string, XmlElement> cache, string key) => cache[key];
    }
    internal sealed class AttributeFactory
    {
        internal static XmlAttribute Create(XmlDocument document, string prefix, string localName, string namespaceUri) => document.CreateAttribute(prefix, localName, namespaceUri);
    }
    internal sealed class TemplateReader
    {
        internal static XmlDocument Get(TransformContext context) => context.Template;
    }
    internal sealed class ChildAppender
    {
        internal static XmlNode Append(XmlNode parent, XmlNode child) => parent.AppendChild(child);
    }
    internal sealed class InnerXmlReader
    {
        internal static string Get(XmlNode node) => node.InnerXml;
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
