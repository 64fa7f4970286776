/*
 * Builds a chart catalog from an XML document reached by stream, file path or URI. All three
 * public Load overloads funnel into one private Load, which reads a header, a list of chart
 * entries and a pricing block from children of the document root. The entries are kept twice: as a
 * list in document order and as a dictionary keyed by catalog number, so FindEntry can answer by
 * number without scanning. A directly constructed instance has no entry list and an empty lookup
 * until Load fills them.
 */
namespace App {
    using System.Linq;
    using sg=global::System.Collections.Generic;
    using sz=global::System.IO;
    using dbu=global::System.Xml.Linq;
    
    
    public sealed partial class ChartCatalog : IWeekOutline {
        
        private System.DateTime updateDate;
        
        private YearWeek weekNumber;
        
        private bool isLocalOutline;
        
        /// <summary>
        /// Null until Load assigns it. Entries hands out this list itself rather than a copy, so
        /// changes made through it are not seen by entriesByNumber.
        /// </summary>
        private sg.List<ChartEntry> entries;
        
        private ProductCatalog pricing = new ProductCatalog();
        
        private sg.Dictionary<string, ChartEntry> entriesByNumber = new sg.Dictionary<string, ChartEntry>();
        
        public ChartCatalog() {
        }
        
        public System.DateTime UpdateDate {
            get {
                return updateDate;
            }
            private set {
                updateDate = value;
            }
        }
        
        public YearWeek WeekNumber {
            get {
                return weekNumber;
            }
            set {
                weekNumber = value;
            }
        }
        
        public bool IsLocalOutline {
            get {
                return isLocalOutline;
            }
            private set {
                isLocalOutline = value;
            }
        }
        
        public ProductCatalog Pricing {
            get {
                return pricing;
            }
            set {
                pricing = value;
            }
        }
        
        public static ChartCatalog Load(sz.Stream stream) {
            return Load(XDocumentFromStream.Load(stream));
        }
        
        public static ChartCatalog Load(string path) {
            return Load(XDocumentFromPath.Load(path));
        }
        
        public static ChartCatalog Load(System.Uri uri) {
            return Load(XDocumentFromUri.Load(UriText.From(uri)));
        }
        
        private static ChartCatalog Load(dbu.XDocument document) {
            ChartCatalog catalog = new ChartCatalog();
            ReadHeader(catalog, ChildElement.Get(DocumentRoot.Get(document), XNameFactory.Get(StringTable.Get(6439))));
            catalog.entries = ChildElements.Get(ChildElement.Get(DocumentRoot.Get(document), XNameFactory.Get(StringTable.Get(10467))), XNameFactory.Get(StringTable.Get(10492)))
                .Select(element => ChartEntry.FromXml(element))
                .ToList();
            // Built after the list, so both collections hold the same ChartEntry instances.
            // ToDictionary throws when two entries yield the same catalog number, so a document
            // with a duplicate number fails to load.
            catalog.entriesByNumber = catalog.entries.ToDictionary(entry => ChartEntryCatalogNumber.Get(entry));
            ChartCatalogPricingSetter.Set(catalog, ReadPricing(ChildElement.Get(DocumentRoot.Get(document), XNameFactory.Get(StringTable.Get(9710)))));
            return catalog;
        }
        
        private static ProductCatalog ReadPricing(dbu.XElement element) {
            return new ProductCatalog(element);
        }
        
        public sg.IList<ChartEntry> Entries {
            get {
                return entries;
            }
        }
        
        public ChartEntry FindEntry(string catalogNumber) {
            // Returns null rather than throwing when the number is absent, and the lookup reflects
            // the entries only as they were at load time.
            if (EntryMapKey.Contains(entriesByNumber, catalogNumber)) {
                return EntryMapItem.Get(entriesByNumber, catalogNumber);
            }
            return null;
        }
    }
}
