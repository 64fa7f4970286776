/*
 * Represents one chart record as a set of settable properties and builds it from an XML element.
 * FromXml fills each property from a named child element, taking both the status text and a date
 * attribute from the same status child. It then turns a nested list of point elements into a
 * LimitArea through ReadPoint.
 */
namespace App {
    using System.Linq;
    using App.Checksums;
    using sg=global::System.Collections.Generic;
    using z=global::Zalvedor.Core.Geo;
    using dbu=global::System.Xml.Linq;
    
    
    public sealed class ChartEntry {
        
        private string catalogNumber;
        
        private string title;
        
        private string fileName;
        
        private string fileHash;
        
        private long fileSizeKB;
        
        private ChartStatusCode chartStatus;
        
        private System.DateTime chartStatusDate;
        
        private string usage;
        
        /// <summary>
        /// Holds the area built from the entry's point list; the LimitArea receives those points as
        /// an unevaluated sequence.
        /// </summary>
        private LimitArea geographicLimit;
        
        public ChartEntry() {
        }
        
        public string CatalogNumber {
            get {
                return catalogNumber;
            }
            set {
                catalogNumber = value;
            }
        }
        
        public string Title {
            get {
                return title;
            }
            set {
                title = value;
            }
        }
        
        public string FileName {
            get {
                return fileName;
            }
            set {
                fileName = value;
            }
        }
        
        public string FileHash {
            get {
                return fileHash;
            }
            set {
                fileHash = value;
            }
        }
        
        public long FileSizeKB {
            get {
                return fileSizeKB;
            }
            set {
                fileSizeKB = value;
            }
        }
        
        public ChartStatusCode ChartStatus {
            get {
                return chartStatus;
            }
            set {
                chartStatus = value;
            }
        }
        
        public System.DateTime ChartStatusDate {
            get {
                return chartStatusDate;
            }
            set {
                chartStatusDate = value;
            }
        }
        
        public string Usage {
            get {
                return usage;
            }
            set {
                usage = value;
            }
        }
        
        public LimitArea GeographicLimit {
            get {
                return geographicLimit;
            }
            set {
                geographicLimit = value;
            }
        }
        
        internal static ChartEntry FromXml(dbu.XElement element) {
            ChartEntry entry = new ChartEntry();
            // Text fields go through CommonExtensions.GetElementValue, while size and usage are
            // read with ElementLong and ElementString from the child element itself.
            ChartEntryCatalogNumberSetter.Set(entry, CommonExtensions.GetElementValue(element, StringTable.Get(10515)));
            ChartEntryTitleSetter.Set(entry, CommonExtensions.GetElementValue(element, StringTable.Get(10546)));
            ChartEntryFileNameSetter.Set(entry, CommonExtensions.GetElementValue(element, StringTable.Get(10571)));
            ChartEntryFileHashSetter.Set(entry, CommonExtensions.GetElementValue(element, StringTable.Get(10610)));
            ChartEntryFileSizeSetter.Set(entry, ElementLong.From(ChildElement.Get(element, XNameFactory.Get(StringTable.Get(10641)))));
            // The enum parse receives a flag derived from comparing a constant with zero. The same
            // status child is looked up again on the next line to read its date attribute.
            ChartEntryStatusSetter.Set(entry, EnumParser<ChartStatusCode>.Parse(CommonExtensions.GetElementValue(element, StringTable.Get(10684)), Constants.Get(3696) != 0));
            // The date text is parsed with an explicit format string and an invariant culture
            // provider rather than the current culture.
            ChartEntryStatusDateSetter.Set(entry, ExactDate.Parse(AttributeValue.Get(ElementAttribute.Get(ChildElement.Get(element, XNameFactory.Get(StringTable.Get(10684))), XNameFactory.Get(StringTable.Get(10707)))), StringTable.Get(10716), CultureProvider.Invariant()));
            ChartEntryUsageSetter.Set(entry, ElementString.From(ChildElement.Get(element, XNameFactory.Get(StringTable.Get(10737)))));
            // This is a deferred query, so ReadPoint runs only when LimitArea enumerates the
            // sequence. A malformed point raises its error at that time, and each further
            // enumeration reads the XML again.
            sg.IEnumerable<z.SPoint> points = ChildElements.Get(ChildElement.Get(ChildElement.Get(element, XNameFactory.Get(StringTable.Get(10748))), XNameFactory.Get(StringTable.Get(10779))), XNameFactory.Get(StringTable.Get(10794)))
                .Select(new System.Func<dbu.XElement, z.SPoint>(ReadPoint));
            ChartEntryLimitSetter.Set(entry, new LimitArea(points));
            return entry;
        }
        
        /// <summary>
        /// Reads the latitude and longitude attributes as doubles and passes them to
        /// SPointFactory.FromDegs in that order; swapping the arguments would transpose the point.
        /// </summary>
        private static z.SPoint ReadPoint(dbu.XElement element) {
            double latitude = AttributeDouble.From(ElementAttribute.Get(element, XNameFactory.Get(StringTable.Get(10811))));
            double longitude = AttributeDouble.From(ElementAttribute.Get(element, XNameFactory.Get(StringTable.Get(10828))));
            return SPointFactory.FromDegs(latitude, longitude);
        }
    }
}
