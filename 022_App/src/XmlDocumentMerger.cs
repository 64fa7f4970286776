/*
 * Compares a transform document with a target document and produces a lazy sequence of merge
 * operations. Content found only in the transform is removed, content found only in the target is
 * inserted, differing attributes are set or removed, and subtrees that differ too much are
 * replaced from the target. CreateOperations seeds a shared PatchSet path, and each level pushes a
 * step before recursing and pops it afterwards, so every operation records the path that is
 * current when it is built. Children are paired either by name and position, or, when all children
 * share one name, by a key that FindKeyName chooses. Mappings added with MapNamespace only take
 * effect if they are added before the sequence is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace App
{
    internal sealed class XmlDocumentMerger : XmlTransformBase
    {
        /// <summary>
        /// Maps an element name to a key expression. FindKeyNames tries this expression first, and
        /// uses it only when its values are unique on both sides.
        /// </summary>
        private Dictionary<string, string> target = new Dictionary<string, string>();

        public XmlDocumentMerger(XmlDocument transformDocument, XmlDocument targetDocument)
            : base(transformDocument, targetDocument)
        { }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the same element name is mapped twice.
        /// </summary>
        public void MapNamespace(string key, string value)
        {
            this.target.Add(key, value);
        }

        /// <summary>
        /// The path starts at the transform root's name, and the two document elements are paired
        /// without any check that their names match.
        /// </summary>
        internal override IEnumerable<MergeOperation> CreateOperations()
        {
            PatchSet patchSet = new PatchSet();
            patchSet.Add(this.TransformDocument.DocumentElement.Name);
            return MergeElements(patchSet, this.TransformDocument.DocumentElement, this.TargetDocument.DocumentElement);
        }

        /// <summary>
        /// Only the children are merged here. Each element's attributes are compared later, through
        /// MergeChildren, MergeLeaf or MergeKeyedGroup.
        /// </summary>
        private IEnumerable<MergeOperation> MergeElements(PatchSet patchSet, XmlElement transformElement, XmlElement targetElement)
        {
            foreach (MergeOperation operation in MergeChildren(patchSet, transformElement, targetElement))
                yield return operation;
        }

        /// <summary>
        /// Pairs attributes by qualified name. For example, with transform a="1" b="2" and target
        /// a="1" c="3", b is marked for removal, c is set, and a yields nothing.
        /// </summary>
        private IEnumerable<MergeOperation> MergeAttributes(PatchSet patchSet, XmlElement transformElement, XmlElement targetElement)
        {
            Dictionary<string, XmlAttribute> transformAttributes = transformElement.Attributes.OfType<XmlAttribute>().ToDictionary(attribute => attribute.Name);
            Dictionary<string, XmlAttribute> targetAttributes = targetElement.Attributes.OfType<XmlAttribute>().ToDictionary(attribute => attribute.Name);
            List<XmlAttribute> changedAttributes = new List<XmlAttribute>();
            List<XmlAttribute> removedAttributes = new List<XmlAttribute>();

            foreach (KeyValuePair<string, XmlAttribute> keyPair in transformAttributes.ToList())
            {
                string name = keyPair.Key;
                string value = keyPair.Value.Value;
                XmlAttribute targetAttribute;

                if (!targetAttributes.TryGetValue(keyPair.Key, out targetAttribute))
                {
                    // An attribute that appears only in the transform is listed for removal.
                    removedAttributes.Add(keyPair.Value);
                }
                else
                {
                    // A changed value collects the target's attribute, so the set operation
                    // carries the target value. Matched names are dropped so the next loop sees
                    // only target-only attributes.
                    if (targetAttribute.Value != value)
                        changedAttributes.Add(targetAttribute);
                    targetAttributes.Remove(name);
                }
            }

            foreach (KeyValuePair<string, XmlAttribute> keyPair in targetAttributes.ToList())
                changedAttributes.Add(keyPair.Value);

            // At most one set operation and then one remove operation is produced per element.
            if (changedAttributes.Any())
                yield return new SetAttributesOperation(patchSet.ToSequence(), changedAttributes);

            if (removedAttributes.Any())
                yield return new RemoveAttributesOperation(patchSet.ToSequence(), removedAttributes.ToArray());
        }

        private IEnumerable<MergeOperation> MergeChildren(PatchSet patchSet, XmlElement transformElement, XmlElement targetElement)
        {
            // Only element children take part in pairing. Text and comments count only through the
            // InnerXml comparison in MergeLeaf, which runs when neither side has child elements.
            List<XmlElement> transformNodeList = transformElement.ChildNodes.OfType<XmlElement>().ToList();
            List<XmlElement> targetNodeList = targetElement.ChildNodes.OfType<XmlElement>().ToList();

            if (transformNodeList.Count == 0 && targetNodeList.Count == 0)
            {
                foreach (MergeOperation operation in MergeLeaf(patchSet, transformElement, targetElement))
                    yield return operation;
                yield break;
            }

            Dictionary<string, List<XmlElement>> transformNodeTupleList = transformNodeList
                .GroupBy(element => element.Name)
                .ToDictionary(group => group.Key, group => group.ToList());
            Dictionary<string, List<XmlElement>> targetNodeTupleList = targetNodeList
                .GroupBy(element => element.Name)
                .ToDictionary(group => group.Key, group => group.ToList());

            // Keyed matching needs one name across both sides, such as a list of item elements.
            // Two sides that each hold a different single name give two distinct names, so they
            // fall through to positional matching.
            if (transformNodeTupleList.Count <= 1 && targetNodeTupleList.Count <= 1)
            {
                List<string> distinctNodes = transformNodeTupleList.Concat(targetNodeTupleList).Select(lookupNode => lookupNode.Key).Distinct().ToList();
                if (distinctNodes.Count == 1)
                {
                    foreach (MergeOperation operation in MergeAttributes(patchSet, transformElement, targetElement))
                        yield return operation;

                    foreach (MergeOperation operation in MergeKeyedGroup(patchSet, transformNodeList, targetNodeList, targetElement))
                        yield return operation;
                    yield break;
                }
            }

            List<MergeOperation> insertOperations = new List<MergeOperation>();
            List<MergeOperation> removeOperations = new List<MergeOperation>();
            List<MergeOperation> mergeOperations = new List<MergeOperation>();

            foreach (KeyValuePair<string, List<XmlElement>> group in transformNodeTupleList)
            {
                IEnumerable<PredicateNode> nodes;
                // Repeated names get 1-based position predicates, so three entry elements get the
                // predicates 1, 2 and 3. A lone element gets none.
                if (group.Value.Count != 1)
                    nodes = group.Value.Select((element, index) => new PredicateNode(element.Name, new string[] { (index + 1).ToString() }));
                else
                    nodes = group.Value.Select(element => new PredicateNode(element.Name, new string[0]));

                foreach (PredicateNode node in nodes)
                {
                    patchSet.Add(node);

                    // When a name is missing from the target, one predicate-less remove covers the
                    // whole group, and the group is abandoned.
                    if (!targetNodeTupleList.ContainsKey(node.Name))
                    {
                        patchSet.RemoveLast();
                        removeOperations.Add(new RemoveOperation(patchSet.ToSequence().Append(new PredicateNode(node.Name))));
                        break;
                    }

                    // This list belongs to targetNodeTupleList. Removing a matched child from it
                    // leaves only the unmatched target children for the insert loop below.
                    List<XmlElement> targetMatches = targetNodeTupleList[node.Name];
                    // Both sides are searched with the same step, so the n-th transform element of
                    // a name pairs with the n-th target element of that name.
                    XmlElement transformChild = transformElement.SelectSingleNode(node.XPath) as XmlElement;
                    XmlElement targetChild = targetElement.SelectSingleNode(node.XPath) as XmlElement;

                    if (targetChild == null)
                    {
                        // Later positions go first so earlier positions stay valid.
                        removeOperations.Insert(0, new RemoveOperation(patchSet.ToSequence()));
                        patchSet.RemoveLast();
                        continue;
                    }

                    // Child operations are buffered instead of yielded, so the replace check below
                    // can discard them.
                    foreach (MergeOperation operation in MergeElements(patchSet, transformChild, targetChild))
                        mergeOperations.Add(operation);

                    targetMatches.Remove(targetChild);
                    patchSet.RemoveLast();
                }
            }

            // Target children with no transform counterpart are inserted, either at the start or
            // after the element returned by PreviousElement.
            foreach (XmlElement element in targetNodeTupleList.SelectMany(pair => pair.Value))
            {
                XmlNode previous = element.PreviousElement();
                if (previous == null)
                {
                    insertOperations.Add(new InsertOperation(patchSet.ToSequence(), element, InsertOperation.InsertPosition.AtStart, null));
                }
                else
                {
                    // AfterSibling is used when the anchor is not the node directly before the
                    // element. Otherwise After is used.
                    InsertOperation.InsertPosition position = previous != element.PreviousSibling
                        ? InsertOperation.InsertPosition.AfterSibling
                        : InsertOperation.InsertPosition.After;
                    insertOperations.Add(new InsertOperation(patchSet.ToSequence(), element, position, previous));
                }
            }

            // Inserts and removes can outnumber the target's children. For example, with two
            // target children and three differently named transform children, there are 3 removes
            // and 2 inserts, which gives 5 > 2, so the whole element is replaced and buffered
            // merges are dropped.
            if (insertOperations.Count + removeOperations.Count > targetNodeList.Count)
            {
                yield return new ReplaceOperation(patchSet.ToSequence(), targetElement);
                yield break;
            }

            // Attributes are compared only when no replacement happened. Their operations come
            // first, then child merges, removals and insertions.
            foreach (MergeOperation operation in MergeAttributes(patchSet, transformElement, targetElement))
                yield return operation;

            foreach (MergeOperation operation in mergeOperations)
                yield return operation;

            foreach (MergeOperation operation in removeOperations)
                yield return operation;

            foreach (MergeOperation operation in insertOperations)
                yield return operation;
        }

        /// <summary>
        /// Labels each element with a string used as a dictionary key: either its 1-based position
        /// or a string built from the key expression and its value. Duplicate labels would make
        /// ToDictionary in MergeKeyedGroup throw.
        /// </summary>
        private IEnumerable<Tuple<string, XmlElement>> GetKeyedElements(string keyName, List<XmlElement> elements)
        {
            int index = 1;
            XPathExpression expression = null;

            foreach (XmlElement element in elements)
            {
                // The fallback name returned by FindKeyName selects numbering by position instead
                // of evaluating an expression.
                if (keyName == StringTable.ReadString(392))
                {
                    yield return Tuple.Create(string.Format(StringTable.ReadString(945), (object)index++), element);
                    continue;
                }

                // The expression is compiled once, on the first element that needs it.
                if (expression == null)
                    expression = XPathExpression.Compile(keyName);

                string value = GetKeyValue(expression, element);
                yield return Tuple.Create(string.Format(StringTable.ReadString(952), keyName, value), element);
            }
        }

        /// <summary>
        /// Pairs same-named children by label, removes transform-only children, recurses into
        /// matched pairs and inserts unmatched target children. As in the positional path, results
        /// are buffered so a replacement can supersede them.
        /// </summary>
        private IEnumerable<MergeOperation> MergeKeyedGroup(PatchSet patchSet, List<XmlElement> transformNodeList, List<XmlElement> targetNodeList, XmlElement targetElement)
        {
            string keyName = FindKeyName(transformNodeList, targetNodeList);
            Dictionary<string, XmlElement> transformKeyed = GetKeyedElements(keyName, transformNodeList).ToDictionary(tuple => tuple.Item1, tuple => tuple.Item2);
            Dictionary<string, XmlElement> targetKeyed = GetKeyedElements(keyName, targetNodeList).ToDictionary(tuple => tuple.Item1, tuple => tuple.Item2);
            Dictionary<string, XmlElement> unmatchedTargets = targetKeyed.ToDictionary(pair => pair.Key, pair => pair.Value);

            List<MergeOperation> insertOperations = new List<MergeOperation>();
            List<MergeOperation> removeOperations = new List<MergeOperation>();
            List<MergeOperation> mergeOperations = new List<MergeOperation>();

            foreach (KeyValuePair<string, XmlElement> keyPair in transformKeyed)
            {
                // Each pushed step carries the element's label as its predicate.
                patchSet.Add(keyPair.Value.Name, new string[] { keyPair.Key });

                if (!targetKeyed.ContainsKey(keyPair.Key))
                {
                    removeOperations.Add(new RemoveOperation(patchSet.ToSequence()));
                }
                else
                {
                    XmlElement match = targetKeyed[keyPair.Key];
                    unmatchedTargets.Remove(keyPair.Key);

                    foreach (MergeOperation operation in MergeElements(patchSet, keyPair.Value, match))
                        mergeOperations.Add(operation);
                }

                patchSet.RemoveLast();
            }

            // Anchors here always use After, without the AfterSibling distinction of the
            // positional path.
            foreach (KeyValuePair<string, XmlElement> keyPair in unmatchedTargets)
            {
                XmlElement element = keyPair.Value;
                XmlNode previous = element.PreviousElement();
                if (previous == null)
                    insertOperations.Add(new InsertOperation(patchSet.ToSequence(), element, InsertOperation.InsertPosition.AtStart, null));
                else
                    insertOperations.Add(new InsertOperation(patchSet.ToSequence(), element, InsertOperation.InsertPosition.After, previous));
            }

            // Merge operations count here too, and the test uses >=. With three target children,
            // one merge and no inserts or removes gives 1 >= 3, which is false, so the operations
            // are emitted. An empty target list always triggers replacement.
            if (insertOperations.Count + removeOperations.Count + mergeOperations.Count >= targetNodeList.Count)
            {
                yield return new ReplaceOperation(patchSet.ToSequence(), targetElement);
                yield break;
            }

            foreach (MergeOperation operation in mergeOperations)
                yield return operation;

            foreach (MergeOperation operation in removeOperations)
                yield return operation;

            foreach (MergeOperation operation in insertOperations)
                yield return operation;
        }

        /// <summary>
        /// A key qualifies only if every element yields a distinct, non-empty value. An empty
        /// element list therefore counts as unique.
        /// </summary>
        private bool IsUniqueKey(IEnumerable<XmlElement> nodes, string keyName)
        {
            SortedSet<string> keys = new SortedSet<string>();
            XPathExpression expression = XPathExpression.Compile(keyName);

            foreach (XmlElement node in nodes)
            {
                string value = GetKeyValue(expression, node);

                if (string.IsNullOrEmpty(value))
                    return false;

                // Values longer than 100 characters disqualify the key.
                if (value.Length > 100)
                    return false;

                if (keys.Contains(value))
                    return false;

                keys.Add(value);
            }

            return true;
        }

        /// <summary>
        /// Evaluates the compiled expression against the element, then formats the result according
        /// to the expression's static return type using the current culture, so number formatting
        /// depends on that culture.
        /// </summary>
        private string GetKeyValue(XPathExpression expression, XmlElement node)
        {
            object result = node.CreateNavigator().Evaluate(expression);
            if (result == null) return null;

            string item = null;

            switch (expression.ReturnType)
            {
                case XPathResultType.String:
                    item = string.Format(CultureInfo.CurrentCulture, StringTable.ReadString(368), (string)result);
                    break;

                case XPathResultType.Number:
                    // Number results are unboxed as double before formatting.
                    item = string.Format(CultureInfo.CurrentCulture, StringTable.ReadString(379), (object)(double)result);
                    break;

                case XPathResultType.NodeSet:
                    // Only the first node of a node set is used. An empty set leaves item null,
                    // which IsUniqueKey rejects.
                    XPathNavigator navigator = ((XPathNodeIterator)result).OfType<XPathNavigator>().FirstOrDefault();

                    if (navigator != null)
                        item = string.Format(CultureInfo.CurrentCulture, StringTable.ReadString(368), navigator);

                    break;

                default:
                    // Boolean and other result types throw instead of producing a key.
                    throw new NotSupportedException();
            }

            return item;
        }

        /// <summary>
        /// Lazily yields candidate key expressions in priority order: first the mapped expression,
        /// then one built from each attribute of the first transform element, then one built from
        /// each of its child element names. A candidate is yielded only if it is unique in both
        /// lists.
        /// </summary>
        private IEnumerable<string> FindKeyNames(IList<XmlElement> transformNodeList, IList<XmlElement> targetNodeList)
        {
            if (!transformNodeList.Any())
                yield break;

            string keyName;
            // The mapping is looked up by the first transform element's name, which all elements
            // in a keyed group share.
            if (this.target.TryGetValue(transformNodeList[0].Name, out keyName)
                && IsUniqueKey(transformNodeList, keyName)
                && IsUniqueKey(targetNodeList, keyName))
            {
                yield return keyName;
            }

            // Attribute and child candidates come only from the first transform element, so a key
            // that element lacks is never tried.
            XmlElement firstNode = transformNodeList[0];

            IEnumerable<string> attributeKeys = firstNode.Attributes.OfType<XmlAttribute>()
                .Select(attribute => string.Concat(StringTable.ReadString(927), attribute.Name));
            foreach (string attributeKey in attributeKeys)
            {
                if (IsUniqueKey(transformNodeList, attributeKey) && IsUniqueKey(targetNodeList, attributeKey))
                    yield return attributeKey;
            }

            IEnumerable<string> childKeys = firstNode.ChildNodes.OfType<XmlElement>()
                .Select(child => string.Concat(child.Name, StringTable.ReadString(930)));
            foreach (string childKey in childKeys)
            {
                if (IsUniqueKey(transformNodeList, childKey) && IsUniqueKey(targetNodeList, childKey))
                    yield return childKey;
            }
        }

        /// <summary>
        /// Returns the first unique candidate, or the fallback name that makes GetKeyedElements
        /// number elements by position.
        /// </summary>
        private string FindKeyName(IEnumerable<XmlElement> transformElements, IEnumerable<XmlElement> targetElements)
        {
            List<XmlElement> transformNodeList = transformElements.ToList();
            List<XmlElement> targetNodeList = targetElements.ToList();

            // With fewer than two elements in total there is nothing to tell apart, so the
            // fallback is used.
            if (transformNodeList.Count + targetNodeList.Count >= 2)
            {
                // FirstOrDefault stops the lazy FindKeyNames after the first candidate, so later
                // candidates are never evaluated.
                string keyName = FindKeyNames(transformNodeList, targetNodeList).FirstOrDefault();

                if (keyName != null)
                    return keyName;
            }

            return StringTable.ReadString(392);
        }

        /// <summary>
        /// Any difference in inner markup replaces the element from the target. Only identical
        /// content goes on to the attribute comparison.
        /// </summary>
        private IEnumerable<MergeOperation> MergeLeaf(PatchSet patchSet, XmlElement transformElement, XmlElement targetElement)
        {
            if (transformElement.InnerXml != targetElement.InnerXml)
            {
                yield return new ReplaceOperation(patchSet.ToSequence(), targetElement);
                yield break;
            }

            foreach (MergeOperation operation in MergeAttributes(patchSet, transformElement, targetElement))
                yield return operation;
        }
    }
}
