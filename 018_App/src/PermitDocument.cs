/*
 * Holds a list of permits together with a last-update time, and maps them to and from one XML
 * element. Load reads the time attribute and turns each matching child element into a Permit
 * through Permit.Load. ToXElement writes the same attribute, followed by each permit's own
 * element.
 */
using System.Linq;

namespace App {
    public sealed class PermitDocument {
        private System.DateTime lastUpdate;
        private System.Collections.Generic.List<Permit> permits;

        public PermitDocument() {
            permits = new System.Collections.Generic.List<Permit>();
        }

        public System.DateTime LastUpdate { get => lastUpdate; set => lastUpdate = value; }
        public System.Collections.Generic.List<Permit> Permits { get => permits; set => permits = value; }

        public static PermitDocument Load(System.IO.Stream stream) => Load(System.Xml.Linq.XElement.Load(stream));
        public static PermitDocument Load(string xml) => Load(System.Xml.Linq.XElement.Parse(xml));
        public static PermitDocument Load(System.Uri uri) => Load(System.Xml.Linq.XElement.Load(uri.ToString()));
        /// <summary>
        /// The name of the root element itself is not checked.
        /// </summary>
        public static PermitDocument Load(System.Xml.Linq.XElement element) {
            var document = new PermitDocument();
            // Throws if the time attribute is absent.
            document.LastUpdate = (System.DateTime)element.Attribute(StringTable.Get(1481));
            // Only direct children carrying the name Permit.ToXElement writes are read, in
            // document order; if there are none, the list is empty.
            document.Permits = element.Elements(StringTable.Get(1502)).Select(Permit.Load).ToList();
            return document;
        }
        public System.Xml.Linq.XElement ToXElement() => new System.Xml.Linq.XElement(StringTable.Get(1531), new object[] {
            new System.Xml.Linq.XAttribute(StringTable.Get(1481), LastUpdate),
            Permits.Select(x => x.ToXElement()),
        });
    }
}
