namespace App {
	using System;
	using System.Linq;
	using System.Xml;
	using System.Xml.XPath;
	
	        /// <summary>
	        /// Writes one item's attributes onto the element found by the path walk in XmlMerger.
	        /// </summary>
	        internal sealed class ElementWriter : ItemVisitor{
            XmlDocument document;
            XmlElement element;

            public ElementWriter(XmlDocument xmlDocument, XmlElement xmlElement) {
                document = xmlDocument;
                element = xmlElement;
            }

            internal override void Visit(InsertItem insertItem) {
                // The instruction attribute goes on first; the inserted node's attributes are
                // copied after it.
                var _xpath = SingletonHolder133.Invoke(element, StringTable.ReadString(246), StringTable.ReadString(265), StringTable.ReadString(517));

                foreach (var xmlAttribute in Holder092.Invoke(Holder056.Invoke(insertItem)).OfType<XmlAttribute>()) {
                    Holder077.Invoke(element, SingletonHolder123.Invoke(xmlAttribute), Holder104.Invoke(xmlAttribute));
                }
                Holder122.Invoke(element, SingletonHolder97.Invoke(Holder056.Invoke(insertItem)));

                // Only an element source contributes the extra step below; other node kinds stop
                // after the attributes.
                var xmlInsertedElement = XmlElementTryCasts.TryCast(Holder056.Invoke(insertItem));
                if (xmlInsertedElement != null) {
                    Holder127.Invoke(element, Holder029.Invoke(xmlInsertedElement));
                }
            }

            internal override void Visit(GenericInsertItem genericInsertItem) {
                SingletonHolder133.Invoke(element, StringTable.ReadString(246), StringTable.ReadString(265), StringTable.ReadString(532));
            }

            internal override void Visit(TransformItem transformItem) {
                var _value = transformItem.Value;
                // The item's node is imported into the target document before it is appended,
                // because a node cannot be appended to a document other than its owner.
                var xmlElement =
                    XmlElementTryCasts.TryCast(
                        Holder005.Invoke(document,
                            SingletonHolder128.Invoke(transformItem),
                            ConstantTable.ReadInt(216) != 0));
                if (xmlElement == null) {
                    throw Holder004.Create(StringTable.ReadString(551));
                }
                // The copy is attached before its transform attribute is set, so the attribute
                // sits on the appended node.
                SingletonHolder96.Invoke(element, xmlElement);

                // Each kind writes one transform attribute and returns. SetAttributes and
                // RemoveAttributes also include the item's value in the attribute.
                switch (Holder089.Invoke(transformItem)) {
                    case TransformItem.TransformKind.Replace:
                        SingletonHolder133.Invoke(xmlElement, StringTable.ReadString(246), StringTable.ReadString(265), SingletonHolder03.Create(StringTable.ReadString(606), System.Array.Empty<object>()));
                        return;
                    case TransformItem.TransformKind.Remove:
                        SingletonHolder133.Invoke(xmlElement, StringTable.ReadString(246), StringTable.ReadString(265), StringTable.ReadString(643));
                        return;
                    case TransformItem.TransformKind.SetAttributes:
                        var _value1 = SingletonHolder133.Invoke(xmlElement, StringTable.ReadString(246), StringTable.ReadString(265), SingletonHolder79.Create(StringTable.ReadString(656), _value));
                        return;
                    case TransformItem.TransformKind.RemoveAttributes:
                        var _value2 = SingletonHolder133.Invoke(xmlElement, StringTable.ReadString(246), StringTable.ReadString(265), SingletonHolder79.Create(StringTable.ReadString(691), _value));
                        return;
                    default:
                        // An unrecognised kind throws instead of leaving the copy without a
                        // transform attribute.
                        throw Holder047.Create(StringTable.ReadString(724));
                }
            }

            internal override void Visit(MatchItem matchItem) {
                // The names of all matched attributes are joined into one value, so a single
                // attribute carries the whole match list.
                string _value = SingletonHolder129.Create(StringTable.ReadString(745),
                                         from _xmlAttribute in SingletonHolder19.Invoke(matchItem) select SingletonHolder104.Invoke(_xmlAttribute));
                var _xpath = SingletonHolder133.Invoke(element, StringTable.ReadString(246), StringTable.ReadString(265), SingletonHolder79.Create(StringTable.ReadString(748), _value));
            }

            internal override void Visit(ConditionItem conditionItem) {
                SingletonHolder133.Invoke(element, StringTable.ReadString(246), StringTable.ReadString(265), StringTable.ReadString(791));

                foreach (var _xmlAttribute in SingletonHolder51.Invoke(conditionItem)) 
                {
                    // The cast yields null when the imported node is not an attribute.
                    Holder075.Invoke(Holder092.Invoke(element),
                        XmlAttributeTryCasts.TryCast(Holder005.Invoke(document, _xmlAttribute, ConstantTable.ReadInt(220) != 0)));
                }
            }
        }
}
