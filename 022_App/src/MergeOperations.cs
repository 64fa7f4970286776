using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace App
{
    /// <summary>
    /// One step of an emitted transform: the path of selectors that XmlMerger walks from the
    /// document root, and the visitor call that writes the step onto the element reached.
    /// </summary>
    internal abstract class ItemRecord
    {
        protected ItemRecord(RootedSequence path)
        {
            this.Path = path;
        }

        public RootedSequence Path { get; private set; }

        internal abstract void Accept(ItemVisitor visitor);

        /// <summary>
        /// The path without its last step, which names the element the step itself writes.
        /// </summary>
        protected static RootedSequence ParentOf(RootedSequence path)
        {
            List<PredicateNode> steps = path.ToList();
            return new RootedSequence(path.Rooted, steps.Take(steps.Count - 1));
        }
    }

    internal abstract class ItemVisitor
    {
        internal abstract void Visit(InsertItem insertItem);

        internal abstract void Visit(GenericInsertItem genericInsertItem);

        internal abstract void Visit(TransformItem transformItem);

        internal abstract void Visit(MatchItem matchItem);

        internal abstract void Visit(ConditionItem conditionItem);
    }

    /// <summary>
    /// A change found by XmlDocumentMerger that turns the transform document into the target.
    /// </summary>
    internal abstract class MergeOperation : ItemRecord
    {
        protected MergeOperation(RootedSequence path)
            : base(path)
        {
        }
    }

    /// <summary>
    /// Inserts a node: the walked element becomes the inserted element itself.
    /// </summary>
    internal abstract class InsertItem : MergeOperation
    {
        protected InsertItem(RootedSequence path, XmlNode node)
            : base(path)
        {
            this.Node = node;
        }

        public XmlNode Node { get; private set; }

        internal override void Accept(ItemVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    internal sealed class GenericInsertItem : ItemRecord
    {
        public GenericInsertItem(RootedSequence path)
            : base(path)
        {
        }

        internal override void Accept(ItemVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// A node appended under the walked element and marked with one transform kind.
    /// </summary>
    internal abstract class TransformItem : MergeOperation
    {
        internal enum TransformKind
        {
            Replace,
            Remove,
            SetAttributes,
            RemoveAttributes,
        }

        protected TransformItem(RootedSequence path, TransformKind kind, XmlNode node, string value)
            : base(ParentOf(path))
        {
            this.Kind = kind;
            this.Node = node;
            this.Value = value;
        }

        public TransformKind Kind { get; private set; }

        public XmlNode Node { get; private set; }

        public string Value { get; private set; }

        internal override void Accept(ItemVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// A shallow copy of the attributes' owner holding only the given attributes.
        /// </summary>
        protected static XmlElement ElementWith(IList<XmlAttribute> attributes)
        {
            XmlElement owner = attributes[0].OwnerElement;
            XmlElement element = (XmlElement)owner.CloneNode(false);
            element.RemoveAllAttributes();
            foreach (XmlAttribute attribute in attributes)
                element.Attributes.Append((XmlAttribute)attribute.Clone());
            return element;
        }

        protected static string NamesOf(IEnumerable<XmlAttribute> attributes)
        {
            return string.Join(",", attributes.Select(attribute => attribute.Name));
        }
    }

    internal sealed class MatchItem : ItemRecord
    {
        public MatchItem(RootedSequence path, IEnumerable<XmlAttribute> attributes)
            : base(path)
        {
            this.Attributes = attributes.ToList();
        }

        public IReadOnlyList<XmlAttribute> Attributes { get; private set; }

        internal override void Accept(ItemVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    internal sealed class ConditionItem : ItemRecord
    {
        public ConditionItem(RootedSequence path, IEnumerable<XmlAttribute> attributes)
            : base(path)
        {
            this.Attributes = attributes.ToList();
        }

        public IReadOnlyList<XmlAttribute> Attributes { get; private set; }

        internal override void Accept(ItemVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    internal sealed class InsertOperation : InsertItem
    {
        internal enum InsertPosition
        {
            AtStart,
            After,
            AfterSibling,
        }

        /// <summary>
        /// The path names the parent; the inserted element's own step is added to it.
        /// </summary>
        public InsertOperation(RootedSequence path, XmlElement element, InsertPosition position, XmlNode previous)
            : base(path.Append(new PredicateNode(element.Name)), element)
        {
            this.Position = position;
            this.Previous = previous;
        }

        public InsertPosition Position { get; private set; }

        public XmlNode Previous { get; private set; }
    }

    internal sealed class ReplaceOperation : TransformItem
    {
        public ReplaceOperation(RootedSequence path, XmlElement element)
            : base(path, TransformKind.Replace, element, null)
        {
        }
    }

    internal sealed class RemoveOperation : TransformItem
    {
        /// <summary>
        /// The removed element is named by the path's last step.
        /// </summary>
        public RemoveOperation(RootedSequence path)
            : base(path, TransformKind.Remove, new XmlDocument().CreateElement(path.Last().Name), null)
        {
        }
    }

    internal sealed class SetAttributesOperation : TransformItem
    {
        public SetAttributesOperation(RootedSequence path, IList<XmlAttribute> attributes)
            : base(path, TransformKind.SetAttributes, ElementWith(attributes), NamesOf(attributes))
        {
        }
    }

    internal sealed class RemoveAttributesOperation : TransformItem
    {
        public RemoveAttributesOperation(RootedSequence path, XmlAttribute[] attributes)
            : base(path, TransformKind.RemoveAttributes, ElementWith(attributes), NamesOf(attributes))
        {
        }
    }

    /// <summary>
    /// Pairs the template with the instance and yields the merger's operations as items to emit.
    /// </summary>
    internal sealed class TransformContext
    {
        private readonly XmlDocumentMerger merger;

        public TransformContext(XmlDocument template, XmlDocument instance)
        {
            this.Template = template;
            this.merger = new XmlDocumentMerger(template, instance);
        }

        public XmlDocument Template { get; private set; }

        public void AddNamespaceMapping(string key, string value)
        {
            this.merger.MapNamespace(key, value);
        }

        public IEnumerable<ItemRecord> GetItems()
        {
            return this.merger.CreateOperations();
        }
    }
}
