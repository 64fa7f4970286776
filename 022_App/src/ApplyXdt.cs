using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace App
{
    // A single XDT operation in the source XDT Transform file.
    internal sealed class XmlPatchOperation
    {
        // Operation kind. Matches the operation names in the source XDT Transform file.
        public enum OperationKind
        {
            Replace = 0,
            RemoveAll = 1,
            InsertBefore = 2,
            InsertAfter = 3,
            SetAttributes = 4,
        }

        public string Parameter { get; private set; }
        public string XPredicate { get; private set; }
        // Operation type.
        public XmlPatchOperation.OperationKind Operation { get; private set; }

        public bool IsRemoveAll
        {
            get { return Operation == OperationKind.RemoveAll; } 
        }

        /// <summary>
        /// This is true for every kind except RemoveAll, including Replace and the insert kinds.
        /// </summary>
        public bool IsRemoval
        {
            get { return !IsRemoveAll; }
        }

        // Construct from a serialized XDT transform operation string.
        public XmlPatchOperation(String xdtOperation)
        {
            var separators = new char[IntegerTable.ReadInt32(232)];
            separators[IntegerTable.ReadInt32(236)] = (char)IntegerTable.ReadInt32(240);
            var parts = xdtOperation.Split(separators, IntegerTable.ReadInt32(244), (StringSplitOptions)IntegerTable.ReadInt32(248));
            
            // Enum.Parse is case-sensitive here and throws ArgumentException when the first part
            // is not an OperationKind name.
            this.Operation = (XmlPatchOperation.OperationKind)Enum.Parse(typeof(XmlPatchOperation.OperationKind), parts[IntegerTable.ReadInt32(252)]);
            
            // The predicate is set only when the split yields a further part. Otherwise XPredicate
            // stays null and ToString prints the kind alone.
            if (parts.Length > IntegerTable.ReadInt32(256))
            {
                // This drops a fixed number of characters from the part. A part shorter than that
                // makes Substring throw ArgumentOutOfRangeException.
                this.XPredicate = parts[IntegerTable.ReadInt32(260)].Substring(IntegerTable.ReadInt32(264), parts[IntegerTable.ReadInt32(268)].Length - IntegerTable.ReadInt32(272));
            }

            // For these two kinds the predicate also serves as the parameter. For all other kinds
            // Parameter stays null.
            if ((int)this.Operation == IntegerTable.ReadInt32(276) || (int)this.Operation == IntegerTable.ReadInt32(280))
            {
                 Parameter = XPredicate;
            }
        }

        public override string ToString() 
        {
            var value = new StringBuilder();
            value.Append(Operation.ToString());
            if (XPredicate != null) 
            {
                value.Append(StringTable.ReadString(818));
                value.Append(XPredicate);
            }

            return value.ToString();
        }
    }

    // Base class for XML transformations that work on a Source and a Target document.
    internal abstract class XmlTransformBase
    {
        // Initialize the generic XML transform.
        protected XmlTransformBase(System.Xml.XmlDocument source, System.Xml.XmlDocument target)
        {
            // Neither document is checked for null.
            this.Source = source;
            this.Target = target;
        }

        // Source XML document.
        protected internal System.Xml.XmlDocument Source { get; private set; }

        // Target XML document.
        protected internal System.Xml.XmlDocument Target { get; private set; }

        // Implemented by concrete XML transformation implementations.
        internal abstract IEnumerable<MergeOperation> CreateOperations();

        protected internal System.Xml.XmlDocument TransformDocument => this.Source;

        protected internal System.Xml.XmlDocument TargetDocument => this.Target;

    }
}
