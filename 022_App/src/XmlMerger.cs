/*
 * Builds a merged XML document by importing the template's root into a new document. Then, for
 * each item from the shared TransformContext, it walks or creates a chain of child elements along
 * the item's path and lets ElementWriter mark the last one. Merge creates the document and resets
 * the element cache that TransformElement reads and fills, so TransformElement depends on Merge
 * having run. Paths shared by several items therefore produce a single element chain.
 */
#pragma warning disable
#pragma warning disable
#pragma warning disable

namespace App {
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml;
	using System.Xml.XPath;
	
		public sealed class XmlMerger {
			private TransformContext transformContext;
			/// <summary>
			/// Maps a cumulative path key to the element created for it; it is reset on each Merge
			/// so elements belonging to an earlier document are not reused.
			/// </summary>
			private Dictionary<string,XmlElement> elementCache;
			public XmlMerger(XmlDocument template, XmlDocument instance){
				transformContext = new TransformContext (template, instance);
			}
			/// <summary>
			/// Mappings go into the same context whose items Merge later reads.
			/// </summary>
			public void AddNamespaceMapping (string xdtNamespaceUri, string transformationPrefix) {
				transformContext.AddNamespaceMapping(xdtNamespaceUri, transformationPrefix);
			}
			public XmlDocument Merge () {
				var document = XmlDocumentFactory.Create() ;

				var namespaceManager = NamespaceManagerFactory.Create (NameTableReader.Get (document)) ;

				// Registers the namespace from entries 84 and 265 in a manager built on the new
				// document's name table; this manager is passed to each TransformElement call.
				NamespaceAdder.Add (namespaceManager, StringTable.ReadString(84), StringTable.ReadString(265)) ;

				// Constant 208 becomes the deep flag for importing the template root.
				var importedRoot = NodeImporter.Import (document, DocumentElementReader.Get (TemplateReader.Get (transformContext)), ConstantTable.ReadInt(208) != 0) ;

				ChildAppender.Append (document, importedRoot) ;

				AttributeSetter.Set (DocumentElementReader.Get (document), StringTable.ReadString(453), StringTable.ReadString(265)) ;

				elementCache = ElementCacheFactory.Create() ;

				foreach (var transform in transformContext.GetItems ())
				{
					TransformElement (document, namespaceManager, transform);
				}

				return document;
			}
			internal void TransformElement(XmlDocument xmlDocument, XmlNamespaceManager namespaceManager, ItemRecord item) {
				XmlNode context = DocumentElementReader.Get (xmlDocument);

				var keyBuilder = StringBuilderFactory.Create() ;

				
				// Skips the leading selectors counted by constant 212; the remaining ones are
				// resolved starting from the document element.
				foreach (var selector in ItemPathReader.Get (item).Skip(ConstantTable.ReadInt(212))) 
				{

					BuilderTextAppender.Append (keyBuilder, StringTable.ReadString(472));
					BuilderObjectAppender.Append (keyBuilder, selector);
					// The key comes from a builder made once per item and extended at every step,
					// so it reflects the path so far, not just this step.
					var key =BuilderTextReader.Get (keyBuilder);


					// For example, items with paths a/b and a/c share the key for a, so the second
					// item reuses the a element and creates only c under it.
					if (ElementCacheLookup.Contains(elementCache, key))
					{
						context = ElementCacheReader.Get(elementCache, key);
					}
					else
					{
						var predicates =  from p in PredicatesReader.Get (selector) select OneArgFormatter.Format(StringTable.ReadString(971), p);
						var path = TwoArgFormatter.Format (StringTable.ReadString(475), PredicateNameReader.Get (selector), StringJoiner.Join ("", predicates));

						var element = ElementFactory.Create (xmlDocument, PredicateNameReader.Get (selector));
						// SingleOrDefault allows at most one predicate per selector: with none, no
						// match attribute is added, and with two or more it throws.
						var predicate = PredicatesReader.Get (selector).SingleOrDefault ();
						if (predicate != null) 
						{
							// The predicate is stored on the new element as an attribute built
							// from entries 84, 231 and 265, with its value formatted through entry
							// 488.
							var matchAttribute =
								AttributeFactory.Create (xmlDocument, StringTable.ReadString(84), StringTable.ReadString(231), StringTable.ReadString(265));
							AttributeValueWriter.Set(matchAttribute,(OneArgFormatter.Format(StringTable.ReadString(488),predicate)));
							AttributeAppender.Append(NodeAttributesReader.Get(element),matchAttribute);
						}

						// The new element goes under the current context, becomes the context for
						// the next selector and is cached under the cumulative key.
						ChildAppender.Append(context,element);
						context = element;
						ElementCacheWriter.Add(elementCache,key,element);
					}
				}

				// If no selectors remain, the context is still the document element; any other
				// non-element context fails here before a writer is built.
				if (XmlElementTryCasts.TryCast(context)==null) 
				{
					throw InvalidOperationError.Create();
				}


				var writer = new ElementWriter(xmlDocument, XmlElementTryCasts.TryCast(context));
				// The item calls the Visit overload for its own kind on the writer.
				item.Accept(writer);
			}
		}
}

#pragma warning restore
#pragma warning restore
#pragma warning restore
