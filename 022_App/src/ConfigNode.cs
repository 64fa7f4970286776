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
        readonly XmlNode _Index;

        readonly Dictionary<string, ElementIndex> Indices
            = new Dictionary<string, ElementIndex>();

        public ConfigNode(XmlNode node)
        {
            if (node == null)
                throw new ArgumentNullException();

            _Index = node;
        }

        /// <summary>
        /// A null predicate means the selector names this same node, so no lookup is done.
        /// </summary>
        internal ConfigNode Child(DocumentLoader.NamedNode name)
        {
            if (name.XPredicate == null)
                return this;

            // A path or key that matches nothing yields null, which the ConfigNode constructor
            // rejects with ArgumentNullException.
            return name.Selector == null
                ? new ConfigNode(this[name.XPredicate])
                : new ConfigNode(GetIndexed(name.XPredicate, name.Selector));
        }

        private XmlElement this[string name]
        {
            get => _Index.SelectSingleNode(name) as XmlElement;
        }

        private XmlElement GetIndexed(string name, KeySpec keySpec)
        {
            if (keySpec.IsKey)
            {
                var item = GetIndexedItem(name, keySpec.KeySelector);
                return item.GetElement(keySpec.KeyValue);
            }

            // Without a key, the predicate is searched at any depth below the first match of name.
            var statement = String.Format(CultureInfo.InvariantCulture, "{0}.//{1}", name, keySpec.XPredicate);

            return this[statement];
        }

        private ElementIndex GetIndexedItem(string name, string selector)
        {
            // The cache key joins path and selector, so each distinct pair builds its index only
            // once. Elements added or changed in the document later are not seen by a cached
            // index.
            var cacheKey = String.Format(CultureInfo.InvariantCulture, "{0}.//{1}", name, selector);
            ElementIndex item;

            if (Indices.TryGetValue(cacheKey, out item) == false)
            {
                // This cast fails when the wrapped node is not an element, such as a whole
                // XmlDocument.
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
                // The selector is compiled once and evaluated against every element that name
                // matches.
                var expr = XPathExpression.Compile(selector);

                foreach (XmlElement item in element.SelectNodes(name).OfType<XmlElement>())
                {
                    var node = item.CreateNavigator();

                    string key;
                    switch (expr.ReturnType)
                    {
                        case XPathResultType.Number:
                            key = node.Evaluate(expr).ToString();
                            break;
                        case XPathResultType.String:
                            string v = (string)node.Evaluate(expr);
                            // Surrounding single quotes are stripped so that 'a' and a map to the
                            // same key.
                            key = v.Trim('\'');
                            break;
                        case XPathResultType.NodeSet:
                            // Only the first matching node supplies the key. First throws if the
                            // selector matches nothing.
                            key = node.Select(expr)
                                .OfType<XPathNavigator>()
                                .First().Value;
                            break;
                        default:
                            throw new InvalidOperationException(expr.ReturnType.ToString());
                    }

                    // Every indexed element must produce a non-blank key, or building the whole
                    // index fails.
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

                    // A duplicate key overwrites the earlier entry, so the last element in
                    // document order wins.
                    Map[key] = item;
                }
            }

            public XmlElement GetElement(string key)
            {
                // Unknown keys return null rather than throwing.
                XmlElement item = default;
                Map.TryGetValue(key, out item);

                return item;
            }
        }
    }
}
