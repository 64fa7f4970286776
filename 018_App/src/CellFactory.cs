using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace App {
	/// <summary>
	/// Represents a catalog document
	/// </summary>
	/// <remarks>
	/// see https://www.iho.int/mtg_docs/com_wg/S-63/S-63Ed1.3_UCsX_Interop.pdf page 10
	/// </remarks>
	[SuppressMessage("Design","CA1711")]
	public sealed partial class CellFactory : IWeekOutline {

		private SpatialIndex providers;
		private List<IMetric> providerList;
		private Dictionary<string,IMetric> providerLookup=new Dictionary<string,IMetric>();

		/// <summary>
		/// Create a new catalog from the specified stream
		/// </summary>
		/// <param name="s">stream containing the catalog data</param>
		/// <param name="provider">provider of every entry, or null when it is not known</param>
		/// <returns>catalog</returns>
		[SuppressMessage("Design","CA1807")]
		[SuppressMessage("Design","CA1056")]
		public static CellFactory LoadFromStream(Stream s,IMetricProvider provider=null) {
			// The given encoding applies unless the stream starts with a byte order mark.
			var sr=new StreamReader(s,XmlOptions.DefaultEncoding);
			var settings=new XmlReaderSettings();
			// Whitespace nodes are skipped so the scan loop lands straight on elements.
			settings.IgnoreWhitespace=true;
			return LoadFromReader(XmlReader.Create(sr,settings),provider);
		}

		/// <summary>
		/// Create a new catalog from the specified XML string
		/// </summary>
		/// <param name="xml">XML</param>
		/// <returns>catalog</returns>
		[SuppressMessage("Design","CA1054")]
		public static CellFactory LoadFromString(string xml) {
			var sr=new StringReader(xml);
			var settings=new XmlReaderSettings();
			settings.IgnoreWhitespace=true;
			return LoadFromReader(XmlReader.Create(sr,settings));
		}

		/// <summary>
		/// Create a new catalog from the specified uri
		/// </summary>
		/// <param name="u">uri of the XML</param>
		/// <returns>catalog</returns>
		public static CellFactory LoadFromUri(Uri u) {
			var url=u.ToString();
			var settings=new XmlReaderSettings();
			settings.IgnoreWhitespace=true;
			return LoadFromReader(XmlReader.Create(url,settings));
		}


		[SuppressMessage("Design","CA1820")]
		private static CellFactory LoadFromReader(XmlReader x,IMetricProvider provider=null) {
			var nt=x.MoveToContent();
			var c=new CellFactory();
			c.Provider=provider;
			var providers=new List<IMetric>();
			// Every branch must move the reader forward or the loop never ends. XNode.ReadFrom
			// consumes a whole element, while Read steps one node, so unknown elements such as the
			// root are entered and their children still scanned.
			while(!x.EOF) {
				if(x.IsStartElement("Updated")) {
					ReadUpdated(c,x);
				} else if(x.IsStartElement("WeekNumber")) {
					ReadWeekNumber(c,x);
				} else if(x.IsStartElement("Provider")) {
					var p=ReadProvider(c,x);
					providers.Add(p);
					// Names must be unique: a repeated provider name makes Add throw and aborts
					// the load, while the list keeps document order.
					c.providerLookup.Add(p.Name,p);
				} else if(x.IsStartElement("Pricing")) {
					c.Pricing=ReadPricing(x);
				} else {
					var skip=x.Read();
				}
			}
			c.providerList=providers;
			return c;
		}

		private static void ReadWeekNumber(CellFactory c,XmlReader x) {
			// The cast holds because the loop only calls this on a start element.
			var e=(XElement)XNode.ReadFrom(x);
			c.WeekNumber=ProviderBuilder.ReadWeekNumber(e);
		}

		private static IMetric ReadProvider(CellFactory c, XmlReader x) {
			return MetricDefinition.Read(c.Provider,x);
		}


		private static ProductCatalog ReadPricing(XmlReader x) {
			return new ProductCatalog((XElement)XNode.ReadFrom(x));
		}

		/// <summary>
		/// Date of the last catalog update
		/// </summary>
		public DateTime UpdateDate {
			get; private set;
		}

		/// <summary>
		/// Week number of the catalog
		/// </summary>
		public YearWeek WeekNumber {
			get; set;
		}

		/// <summary>
		/// True if the outline is local
		/// </summary>
		public bool IsLocalOutline {
			get; private set;
		}

		/// <summary>
		/// Pricing
		/// </summary>
		public ProductCatalog Pricing {
			// Stays an empty catalog when the document has no Pricing element.
			get; set;
		} = new ProductCatalog();


		/// <summary>
		/// Provider
		/// </summary>
		public IMetricProvider Provider {
			get; private set;
		}

		/// <summary>
		/// Providers
		/// </summary>
		[SuppressMessage("Design","CA1721")]
		[SuppressMessage("Design","CA1024")]
		public SpatialIndex Items {
			get {
				if(providers==null) {
					// Built once on first access and not rebuilt afterwards.
					providers=new SpatialIndex(providerList);
				}
				return providers;
			}
		}

		/// <summary>
		/// Provider list for private use
		/// </summary>
		[SuppressMessage("Design","CA1051")]
		public IList<IMetric> ItemList {
			get{ return providerList; }
		}

		/// <summary>
		/// Get a provider by it's name
		/// </summary>
		/// <param name="prov">provider name</param>
		/// <returns>provider object or null if provider with that name does not exist</returns>
		public IMetric FindItem(string prov) {
			// Lookup is case-sensitive; a null name throws rather than returning null.
			if(providerLookup.ContainsKey(prov)) {
				return providerLookup[prov];
			}
			return null; 
		}
	}
}
