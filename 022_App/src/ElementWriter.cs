/*
 * Writes one item's transform markup onto a target element of the merged document. XmlMerger hands
 * this visitor to each item once the element for the item's path has been found or built. Every
 * Visit overload sets the same namespaced attribute, from string-table entries 246 and 265, with a
 * value chosen by item kind. Insert and condition items also copy content or attributes from the
 * item, while transform items put the marker on a newly imported child rather than on the target.
 */
namespace App {
	using System;
	using System.Linq;
	using System.Xml;
	using System.Xml.XPath;
	
	        internal sealed class ElementWriter : ItemVisitor{
            /// <summary>
            /// Owner document for the target, used to import nodes from elsewhere so they can be
            /// appended to the target element; the target itself is fixed per writer.
            /// </summary>
            XmlDocument document;
            XmlElement element;

            public ElementWriter(XmlDocument xmlDocument, XmlElement xmlElement) {
                document = xmlDocument;
                element = xmlElement;
            }

            /// <summary>
            /// Copies the inserted node's attributes one at a time and then its inner XML onto the
            /// target, so the target takes on the source node's content under its own name.
            /// </summary>
            internal override void Visit(InsertItem insertItem) {
                NamespacedAttributeSetter.Set(element, StringTable.ReadString(246), StringTable.ReadString(265), StringTable.ReadString(517));

                foreach (var xmlAttribute in NodeAttributesReader.Get(InsertItemNodeReader.Get(insertItem)).OfType<XmlAttribute>()) {
                    AttributeSetter.Set(element, AttributeNameReader.Get(xmlAttribute), AttributeValueReader.Get(xmlAttribute));
                }
                InnerXmlWriter.Set(element, InnerXmlReader.Get(InsertItemNodeReader.Get(insertItem)));

                // Only an element source has an empty flag to copy; other node kinds leave the
                // target's flag as it was after its inner XML was written.
                var xmlInsertedElement = XmlElementTryCasts.TryCast(InsertItemNodeReader.Get(insertItem));
                if (xmlInsertedElement != null) {
                    ElementIsEmptyWriter.Set(element, ElementIsEmptyReader.Get(xmlInsertedElement));
                }
            }

            internal override void Visit(GenericInsertItem genericInsertItem) {
                NamespacedAttributeSetter.Set(element, StringTable.ReadString(246), StringTable.ReadString(265), StringTable.ReadString(532));
            }

            internal override void Visit(TransformItem transformItem) {
                // Value is read up front because only the SetAttributes and RemoveAttributes kinds
                // format it into the marker.
                var _value = transformItem.Value;
                // The item's node is imported into the output document before it can be appended,
                // with the deep flag taken from constant 216; a result that is not an element is
                // rejected.
                var xmlElement =
                    XmlElementTryCasts.TryCast(
                        NodeImporter.Import(document,
                            TransformItemNodeReader.Get(transformItem),
                            ConstantTable.ReadInt(216) != 0));
                if (xmlElement == null) {
                    throw InvalidOperationWithMessage.Create(StringTable.ReadString(551));
                }
                // The marker goes on this imported child, not on the target, so one target can
                // hold several transformed children, each with its own marker.
                ChildAppender.Append(element, xmlElement);

                switch (TransformKindReader.Get(transformItem)) {
                    case TransformItem.TransformKind.Replace:
                        NamespacedAttributeSetter.Set(xmlElement, StringTable.ReadString(246), StringTable.ReadString(265), ArgsFormatter.Format(StringTable.ReadString(606), System.Array.Empty<object>()));
                        return;
                    case TransformItem.TransformKind.Remove:
                        NamespacedAttributeSetter.Set(xmlElement, StringTable.ReadString(246), StringTable.ReadString(265), StringTable.ReadString(643));
                        return;
                    case TransformItem.TransformKind.SetAttributes:
                        NamespacedAttributeSetter.Set(xmlElement, StringTable.ReadString(246), StringTable.ReadString(265), OneArgFormatter.Format(StringTable.ReadString(656), _value));
                        return;
                    case TransformItem.TransformKind.RemoveAttributes:
                        NamespacedAttributeSetter.Set(xmlElement, StringTable.ReadString(246), StringTable.ReadString(265), OneArgFormatter.Format(StringTable.ReadString(691), _value));
                        return;
                    // An unlisted kind throws after the child has already been appended to the
                    // target.
                    default:
                        throw NotSupportedError.Create(StringTable.ReadString(724));
                }
            }

            internal override void Visit(MatchItem matchItem) {
                // Only the attribute names are joined, with entry 745 as the separator; for
                // attributes key and name the result is key, separator, name, which entry 748 then
                // wraps into the marker value.
                string _value = StringJoiner.Join(StringTable.ReadString(745),
                                         from _xmlAttribute in MatchItemAttributesReader.Get(matchItem) select AttributeNameSelector.Get(_xmlAttribute));
                NamespacedAttributeSetter.Set(element, StringTable.ReadString(246), StringTable.ReadString(265), OneArgFormatter.Format(StringTable.ReadString(748), _value));
            }

            internal override void Visit(ConditionItem conditionItem) {
                NamespacedAttributeSetter.Set(element, StringTable.ReadString(246), StringTable.ReadString(265), StringTable.ReadString(791));

                // Each condition attribute is imported into the output document before it is added
                // to the target's attribute collection.
                foreach (var _xmlAttribute in ConditionItemAttributesReader.Get(conditionItem)) 
                {
                    AttributeAppender.Append(NodeAttributesReader.Get(element),
                        XmlAttributeTryCasts.TryCast(NodeImporter.Import(document, _xmlAttribute, ConstantTable.ReadInt(220) != 0)));
                }
            }
        }
}
