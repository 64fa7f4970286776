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
			private Dictionary<string,XmlElement> elementCache;
			public XmlMerger(XmlDocument template, XmlDocument instance){
				// The context pairs the template with the instance; Merge reads the items to apply
				// from it.
				transformContext = new TransformContext (template, instance);
			}
			public void AddNamespaceMapping (string xdtNamespaceUri, string transformationPrefix) {
				transformContext.AddNamespaceMapping(xdtNamespaceUri, transformationPrefix);
			}
			/// <summary>
			/// Each call starts a new document and a new element cache, so repeated merges do not
			/// share elements.
			/// </summary>
			public XmlDocument Merge () {
				var document = SingletonHolder04.Create() ;

				var namespaceManager = SingletonHolder83.Create (Holder058.Invoke (document)) ;

				Holder136.Invoke (namespaceManager, StringTable.ReadString(84), StringTable.ReadString(265)) ;

				var importedRoot = Holder005.Invoke (document, SingletonHolder73.Invoke (SingletonHolder94.Invoke (transformContext)), ConstantTable.ReadInt(208) != 0) ;

				SingletonHolder96.Invoke (document, importedRoot) ;

				Holder077.Invoke (SingletonHolder73.Invoke (document), StringTable.ReadString(453), StringTable.ReadString(265)) ;

				// The cache lives for one merge across all items, so items whose paths share a
				// prefix write onto the same elements.
				elementCache = SingletonHolder55.Create() ;

				foreach (var transform in transformContext.GetItems ())
				{
					TransformElement (document, namespaceManager, transform);
				}

				return document;
			}
			/// <summary>
			/// Walks the item's selectors from the document root, creating or reusing one element
			/// per step, then lets the item write onto the last element reached.
			/// </summary>
			internal void TransformElement(XmlDocument xmlDocument, XmlNamespaceManager namespaceManager, ItemRecord item) {
				XmlNode context = SingletonHolder73.Invoke (xmlDocument);

				var context2 = SingletonHolder23.Create() ;

				
				// The leading selectors are skipped; the walk starts at the document root, not at
				// the first selector.
				foreach (var selector in SingletonHolder22.Invoke (item).Skip(ConstantTable.ReadInt(212))) 
				{

					Holder138.Invoke (context2, StringTable.ReadString(472));
					SingletonHolder113.Invoke (context2, selector);
					// The key comes from a context built once per item and extended at every step,
					// so it reflects the path so far, not just this step.
					var key =Holder079.Invoke (context2);


					if (Holder053.Invoke(elementCache, key))
					{
						context = SingletonHolder85.Invoke(elementCache, key);
					}
					else
					{
						var predicates =  from p in SingletonHolder08.Invoke (selector) select SingletonHolder79.Create(StringTable.ReadString(971), p);
						var path = Holder036.Create (StringTable.ReadString(475), Holder054.Invoke (selector), SingletonHolder129.Create ("", predicates));

						var element = Holder032.Invoke (xmlDocument, Holder054.Invoke (selector));
						// SingleOrDefault throws when a selector has more than one predicate, so
						// only zero or one predicate is accepted here.
						var predicate = SingletonHolder08.Invoke (selector).SingleOrDefault ();
						if (predicate != null) 
						{
							var matchAttribute =
								SingletonHolder89.Invoke (xmlDocument, StringTable.ReadString(84), StringTable.ReadString(231), StringTable.ReadString(265));
							SingletonHolder40.Invoke(matchAttribute,(SingletonHolder79.Create(StringTable.ReadString(488),predicate)));
							Holder075.Invoke(Holder092.Invoke(element),matchAttribute);
						}

						// The new element hangs under the previous step's element and becomes the
						// parent for the next step.
						var appended=SingletonHolder96.Invoke(context,element);
						context = element;
						Holder072.Invoke(elementCache,key,element);
					}
				}

				// The walk can end on the root node when no selector remains; only an element can
				// take transform attributes.
				if (XmlElementTryCasts.TryCast(context)==null) 
				{
					throw Holder021.Create();
				}


				var writer = new ElementWriter(xmlDocument, XmlElementTryCasts.TryCast(context));
				item.Accept(writer);
			}
		}
}

#pragma warning restore
#pragma warning restore
#pragma warning restore
