/*
 * Applies a transform document to a source XML document, either one loaded fresh from a stream or
 * a deep copy of one passed in. The transform is read once, forward-only, into a tree of TreeNode
 * objects under a fixed root. Elements without an operation attribute become NamedNode steps, and
 * elements with one become OperationNode entries. After reading, Apply walks that tree depth-first
 * with ConfigNode wrappers over the target document, so each node is resolved against the
 * ConfigNode its parent produced. All the work happens inside the constructors, and the static
 * Transform methods just construct a loader and return Document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace App
{
    public sealed class DocumentLoader
    {
        /// <summary>
        /// The document being changed; the transform mutates it in place, and Document returns this
        /// same instance.
        /// </summary>
        private XmlDocument document;
        private TreeNode root = new NamedNode(RootName.Label);

        /// <summary>
        /// The source must be loaded before Load runs, because Load ends by applying the parsed
        /// tree to this.document.
        /// </summary>
        public DocumentLoader(Stream source, Stream transform)
        {
            this.document = new XmlDocument();
            this.document.Load(source);
            this.Load(XmlReader.Create(transform));
        }

        public DocumentLoader(XmlDocument source, XmlDocument transform)
        {
            this.root = new NamedNode(RootName.Label);
            // A deep clone leaves the caller's source document unchanged; the transform is then
            // read through an XmlNodeReader over its nodes.
            this.document = (XmlDocument)source.CloneNode(true);
            this.Load(new XmlNodeReader(transform));
        }

        /// <summary>
        /// Namespace used to find the locator and operation attributes on transform elements, and
        /// to skip or strip such attributes elsewhere.
        /// </summary>
        private static string xdtNamespace = StringTable.ReadString(265);

        public static XmlDocument Transform(Stream source, Stream transform)
        {
            var g = new DocumentLoader(source, transform);
            return g.Document;
        }

        public static XmlDocument Transform(XmlDocument source, XmlDocument transform)
        {
            var g = new DocumentLoader(source, transform);
            return g.Document;
        }

        public XmlDocument Document
        {
            get { return this.document; }
        }

        private void Apply()
        {
            this.Apply(this.root, new ConfigNode(this.document));
        }

        /// <summary>
        /// A NamedNode selects a child context through Child, and an OperationNode runs through
        /// Apply; the returned ConfigNode becomes the context for every child of node. For root,
        /// then a, then op, a is resolved within the root's context and op within a's.
        /// </summary>
        private void Apply(TreeNode node, ConfigNode config)
        {
            ConfigNode g;

            if (node is NamedNode)
                g = config.Child((NamedNode)node);
            else
                g = config.Apply((OperationNode)node);

            foreach (var i in node.Children)
                this.Apply(i, g);
        }

        /// <summary>
        /// g is the current parent cursor, and h records that the first element was already
        /// checked, so the required attribute is tested only on the outermost element of the
        /// transform.
        /// </summary>
        private void Load(XmlReader reader)
        {
            TreeNode g = this.root;
            var h = false;
            using (reader)
            {
                reader.MoveToContent();
                do
                {
                    XmlNodeType n = reader.NodeType;
                    if (n == XmlNodeType.Element)
                    {
                        // Captured before Read moves the reader, since an empty element produces
                        // no EndElement and its node must be closed here.
                        bool j = reader.IsEmptyElement;
                        string k = reader.LocalName;
                        if (!h)
                        {
                            if (reader.GetAttribute(StringTable.ReadString(84), StringTable.ReadString(91)) == null)
                                throw new InvalidOperationException(StringTable.ReadString(150));
                            h = true;
                        }

                        var l = reader.GetAttribute(StringTable.ReadString(231), xdtNamespace);
                        var m = reader.GetAttribute(StringTable.ReadString(246), xdtNamespace);
                        if (string.IsNullOrEmpty(m))
                        {
                            TreeNode o;
                            if (string.IsNullOrEmpty(l))
                                o = new NamedNode(k);
                            else
                                o = new NamedNode(k, l);
                            // Descending makes the following elements nest under o until the
                            // matching EndElement pops back.
                            g.AddChild(o);
                            g = o;
                            reader.Read();
                            // An empty element such as <a/> yields no EndElement, so the cursor
                            // returns to the parent at once, while <a></a> pops at its EndElement.
                            if (j)
                                g = g.Parent;
                        }
                        else
                        {
                            // Item1 true means Parse already consumed the whole element, so the
                            // loader neither descends nor reads further.
                            var p = OperationNode.Parse(m, l, reader);
                            g.AddChild(p.Item2);
                            if (!p.Item1)
                            {
                                g = p.Item2;
                                if (j)
                                {
                                    g = g.Parent;
                                    // An empty operation element is closed immediately, and the
                                    // reader is moved past it.
                                    reader.Read();
                                }
                            }
                        }
                    }
                    else if (n == XmlNodeType.EndElement)
                    {
                        // Each EndElement closes the node last descended into; pushes and pops
                        // stay paired because empty elements pop themselves and consumed elements
                        // never push.
                        g = g.Parent;
                        reader.Read();
                    }
                    else
                        reader.Read();
                }
                while (!reader.EOF);
            }
            // Runs only after the whole transform has been parsed, so the tree is complete when it
            // is applied.
            this.Apply();
        }

        internal abstract class TreeNode
        {
            private TreeNode parent;
            private string elementPath;
            private KeySpec locator;
            private List<TreeNode> children = new List<TreeNode>();

            protected TreeNode()
            {
            }

            public TreeNode Parent
            {
                get { return this.parent; }
                private set { this.parent = value; }
            }

            public IReadOnlyList<TreeNode> Children
            {
                // The read-only wrapper lets callers enumerate children while only AddChild can
                // add them, which keeps Parent set on every child.
                get { return this.children.AsReadOnly(); }
            }

            public void AddChild(TreeNode child)
            {
                // This is the only place Parent is assigned, and Load relies on it when it walks
                // back up the tree.
                child.Parent = this;
                this.children.Add(child);
            }

            public string ElementPath
            {
                get { return this.elementPath; }
                protected set { this.elementPath = value; }
            }

            public KeySpec Locator
            {
                get { return this.locator; }
                protected set { this.locator = value; }
            }

            /// <summary>
            /// The result is ElementPath followed, when a Locator exists, by the Locator text
            /// between two fixed delimiters from the string table; without a Locator it is the bare
            /// element name.
            /// </summary>
            public string Path
            {
                get
                {
                    var g = new StringBuilder();
                    g.Append(this.ElementPath);
                    if (this.Locator != null)
                    {
                        g.Append(StringTable.ReadString(853));
                        g.Append(this.Locator.ToString());
                        g.Append(StringTable.ReadString(856));
                    }
                    return g.ToString();
                }
            }
        }

        internal sealed class NamedNode : TreeNode
        {
            public NamedNode(string name)
            {
                this.ElementPath = name;
            }

            public NamedNode(string name, string locator)
            {
                this.ElementPath = name;
                this.Locator = new KeySpec(locator);
            }

            public string XPredicate => this.ElementPath;

            public KeySpec Selector => this.Locator;

            public override string ToString()
            {
                return string.Format(StringTable.ReadString(859), this.Path);
            }
        }

        internal sealed class OperationNode : TreeNode
        {
            private XmlPatchOperation operation;
            private XmlElement payload;
            private List<Tuple<string, string>> attributes = new List<Tuple<string, string>>();

            public OperationNode()
            {
            }

            /// <summary>
            /// Returns the node together with a flag that is true when the reader has already been
            /// moved past the whole element.
            /// </summary>
            internal static Tuple<bool, OperationNode> Parse(string transform, string locator, XmlReader reader)
            {
                // ElementPath uses the qualified Name here, whereas NamedNode steps in Load take
                // the LocalName.
                var g = new OperationNode
                {
                    Operation = new XmlPatchOperation(transform),
                    ElementPath = reader.Name
                };
                if (locator != null)
                    g.Locator = new KeySpec(locator);
                if (g.Operation.IsRemoval)
                {
                    // ReadNode reads the element with its whole subtree and leaves the reader
                    // after it, which is why true is returned.
                    g.ReadPayload(reader);
                    return Tuple.Create(true, g);
                }
                else if (g.Operation.IsRemoveAll)
                {
                    if (reader.HasAttributes)
                    {
                        // Walking the attributes leaves the reader on an attribute node, so the
                        // loader's next pass falls through to its plain Read branch.
                        while (reader.MoveToNextAttribute())
                        {
                            // Attributes in the transform namespace are skipped, so only the
                            // element's own name and value pairs are kept.
                            if (reader.NamespaceURI != DocumentLoader.xdtNamespace)
                                g.attributes.Add(Tuple.Create(reader.LocalName, reader.Value));
                        }
                    }
                }
                else
                    reader.MoveToElement();

                return Tuple.Create(false, g);
            }

            public IEnumerable<Tuple<string, string>> Attributes
            {
                get { return this.attributes; }
            }

            private void ReadPayload(XmlReader reader)
            {
                XmlNode g = new XmlDocument().ReadNode(reader);
                this.Payload = (XmlElement)g;
            }

            public override string ToString()
            {
                return string.Format(StringTable.ReadString(888), this.Path, this.Operation);
            }

            public XmlPatchOperation Operation
            {
                get { return this.operation; }
                private set { this.operation = value; }
            }

            private XmlElement Payload
            {
                get { return this.payload; }
                set { this.payload = value; }
            }

            public XmlElement CreateElement(XmlNode target)
            {
                XmlElement g;
                // An XmlDocument target has no OwnerDocument, so the payload is imported into the
                // target itself; any other node imports into the document that owns it.
                if (target as XmlDocument != null)
                    g = (XmlElement)((XmlDocument)target).ImportNode(this.Payload, true);
                else
                    g = (XmlElement)target.OwnerDocument.ImportNode(this.Payload, true);

                // ToList copies the matches first, because removing attributes while enumerating
                // the live collection would break the enumeration; only the imported copy loses
                // its transform-namespace attributes, while Payload keeps them.
                foreach (var k in g.Attributes.OfType<XmlAttribute>().Where(a => a.NamespaceURI == DocumentLoader.xdtNamespace).ToList())
                    g.RemoveAttributeNode(k);
                return g;
            }
        }
    }
}
