/*
 * Wraps one XML node and resolves paths and patch operations against it. Child turns a named step
 * into a wrapped child element, either by a plain XPath lookup or through a KeySpec. Key lookups
 * use an ElementIndex, cached per name and selector on this node. Apply edits the tree below the
 * node and returns the node that the operation's children run against: the new element for
 * inserts, otherwise this same node.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace App
{
    internal sealed class ConfigNode
    {
        /// <summary>
        /// The wrapped node; every XPath in this class is evaluated relative to it.
        /// </summary>
        readonly XmlNode _Index;

        /// <summary>
        /// Indices built by GetIndexedItem, keyed by "name.//selector"; each holds the elements
        /// present when it was built, so later edits through Apply do not reach it.
        /// </summary>
        readonly Dictionary<string, ElementIndex> Indices
            = new Dictionary<string, ElementIndex>();

        public ConfigNode(XmlNode node)
        {
            if (node == null)
                throw new ArgumentNullException();

            _Index = node;
        }

        /// <summary>
        /// A missing XPredicate keeps the step on this node. When the lookup finds no element, the
        /// constructor receives null and throws ArgumentNullException.
        /// </summary>
        internal ConfigNode Child(DocumentLoader.NamedNode name)
        {
            if (name.XPredicate == null)
                return this;

            return name.Selector == null
                ? new ConfigNode(this[name.XPredicate])
                : new ConfigNode(GetIndexed(name.XPredicate, name.Selector));
        }

        /// <summary>
        /// Performs the node's operation on the elements its path selects below this node. The
        /// children of the operation node then run against the node returned.
        /// </summary>
        internal ConfigNode Apply(DocumentLoader.OperationNode node)
        {
            XmlPatchOperation operation = node.Operation;
            switch (operation.Operation)
            {
                case XmlPatchOperation.OperationKind.Replace:
                    // The selection is copied to a list first because the loop changes the same
                    // tree it reads from.
                    foreach (XmlElement element in SelectElements(node).ToList())
                        element.ParentNode.ReplaceChild(node.CreateElement(element), element);
                    return this;

                case XmlPatchOperation.OperationKind.RemoveAll:
                    // The element's own attributes, when given, narrow the removal to the
                    // elements that carry all of them with the same values.
                    foreach (XmlElement element in SelectElements(node).ToList())
                    {
                        // With no attributes given, All is true and every selected element is
                        // removed.
                        if (node.Attributes.All(a => element.GetAttribute(a.Item1) == a.Item2))
                            element.ParentNode.RemoveChild(element);
                    }
                    return this;

                case XmlPatchOperation.OperationKind.InsertBefore:
                case XmlPatchOperation.OperationKind.InsertAfter:
                {
                    // The parameter selects the sibling; without a match the element goes to
                    // the end (before) or the start (after) of this node.
                    XmlNode sibling = operation.Parameter == null ? null : _Index.SelectSingleNode(operation.Parameter);
                    // A matched sibling may sit deeper than this node, so the new element goes
                    // under that sibling's own parent.
                    XmlNode parent = sibling == null ? _Index : sibling.ParentNode;
                    XmlElement created = node.CreateElement(parent);
                    if (operation.Operation == XmlPatchOperation.OperationKind.InsertBefore)
                        parent.InsertBefore(created, sibling);
                    else
                        parent.InsertAfter(created, sibling);
                    // Returning the created element makes the operation's children run inside it
                    // rather than beside it.
                    return new ConfigNode(created);
                }

                case XmlPatchOperation.OperationKind.SetAttributes:
                {
                    // The predicate, when given, lists the attribute names to copy; otherwise
                    // every attribute of the payload is set.
                    string[] names = operation.XPredicate == null
                        ? null
                        : operation.XPredicate.Split(',').Select(n => n.Trim()).ToArray();
                    // For example, a predicate "id, name" gives the names id and name, and only
                    // those attributes are copied; names are compared by qualified name but set by
                    // local name and namespace.
                    foreach (XmlElement element in SelectElements(node).ToList())
                    {
                        XmlElement payload = node.CreateElement(element);
                        foreach (XmlAttribute attribute in payload.Attributes.OfType<XmlAttribute>().ToList())
                        {
                            if (names == null || names.Contains(attribute.Name))
                                element.SetAttribute(attribute.LocalName, attribute.NamespaceURI, attribute.Value);
                        }
                    }
                    return this;
                }

                default:
                    throw new NotSupportedException(operation.ToString());
            }
        }

        private XmlElement this[string name]
        {
            // Yields null both when nothing matches and when the first match is not an element,
            // such as an attribute or text node.
            get => _Index.SelectSingleNode(name) as XmlElement;
        }

        private XmlElement GetIndexed(string name, KeySpec keySpec)
        {
            // Key lookups go through the cached index and return null when no element has that key
            // value.
            if (keySpec.IsKey)
            {
                var item = GetIndexedItem(name, keySpec.KeySelector);
                return item.GetElement(keySpec.KeyValue);
            }

            // Without a key, the predicate filters the elements of that name, e.g. add[2] or add[@key='a'].
            var statement = String.Format(CultureInfo.InvariantCulture, "{0}[{1}]", name, keySpec.XPredicate);

            return this[statement];
        }

        private ElementIndex GetIndexedItem(string name, string selector)
        {
            // For example, name "add" and selector "@key" give the cache key "add.//@key".
            var cacheKey = String.Format(CultureInfo.InvariantCulture, "{0}.//{1}", name, selector);
            ElementIndex item;

            if (Indices.TryGetValue(cacheKey, out item) == false)
            {
                // The cast requires this node to be an element; wrapping a document or another
                // node type makes it throw InvalidCastException.
                item = new ElementIndex(name, selector, (XmlElement)_Index);
                Indices.Add(cacheKey, item);
            }

            return item;
        }

        public IEnumerable<XmlElement> SelectElements(DocumentLoader.TreeNode name)
        {
            return SelectElements(name.Path);
        }

        public IEnumerable<XmlElement> SelectElements(string name)
        {
            var items = _Index.SelectNodes(name).OfType<XmlElement>();

            return items;
        }

        public override string ToString()
        {
            return String.Concat("XmlIndex - ", _Index.Name);
        }

        /// <summary>
        /// Maps the key text, read by one selector from each element of a given name, to that
        /// element for lookups by key value.
        /// </summary>
        internal sealed class ElementIndex
        {
            public string ElementName
            {
                get;
                private set;
            }

            public string KeySelector
            {
                get;
                private set;
            }

            private readonly Dictionary<string, XmlElement> Map
                = new Dictionary<string, XmlElement>();

            public ElementIndex(string name, string selector, XmlElement element)
            {
                var expr = XPathExpression.Compile(selector);

                foreach (XmlElement item in element.SelectNodes(name).OfType<XmlElement>())
                {
                    var node = item.CreateNavigator();

                    string key;
                    switch (expr.ReturnType)
                    {
                        case XPathResultType.Number:
                            // A numeric result becomes text with the current culture's formatting,
                            // e.g. 3 becomes "3".
                            key = node.Evaluate(expr).ToString();
                            break;
                        case XPathResultType.String:
                            string v = (string)node.Evaluate(expr);
                            // Single quotes are stripped from both ends, so a value of 'db' is
                            // stored as db.
                            key = v.Trim('\'');
                            break;
                        case XPathResultType.NodeSet:
                            // Only the first node's value counts; an empty node set makes First
                            // throw InvalidOperationException.
                            key = node.Select(expr)
                                .OfType<XPathNavigator>()
                                .First().Value;
                            break;
                        default:
                            throw new InvalidOperationException(expr.ReturnType.ToString());
                    }

                    if (String.IsNullOrWhiteSpace(key))
                    {
                        throw new InvalidOperationException(
                            String.Concat(
                                "The key provided by ",
                                name,
                                " is empty for selector ",
                                selector
                            )
                        );
                    }

                    // When two elements share a key, the later one in document order replaces the
                    // earlier.
                    Map[key] = item;
                }
            }

            public XmlElement GetElement(string key)
            {
                XmlElement item = default;
                // A missing key leaves item as null, which is what callers get back.
                Map.TryGetValue(key, out item);

                return item;
            }
        }
    }
}
