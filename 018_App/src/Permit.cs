/*
 * Holds one permit record and converts it to and from an XML element whose attribute names come
 * from StringTable lookups. Each Load overload parses its input and passes the resulting element
 * to the XElement overload. ToXElement writes the same attribute names back, under the element
 * name that PermitDocument.Load looks for.
 */
namespace App {
    public sealed class Permit {
        private string userPermit;
        private System.DateTime updateDate;
        private System.DateTime modifiedDate;
        private string niceName;
        private string permitHash;

        public Permit() {
        }

        public string UserPermit { get => userPermit; set => userPermit = value; }
        public System.DateTime UpdateDate { get => updateDate; set => updateDate = value; }
        public System.DateTime ModifiedDate { get => modifiedDate; set => modifiedDate = value; }
        public string NiceName { get => niceName; set => niceName = value; }
        public string PermitHash { get => permitHash; set => permitHash = value; }

        public static Permit Load(System.IO.Stream stream) => Load(System.Xml.Linq.XElement.Load(stream));
        public static Permit Load(string xml) => Load(System.Xml.Linq.XElement.Parse(xml));
        public static Permit Load(System.Uri uri) => Load(System.Xml.Linq.XElement.Load(uri.ToString()));
        public static Permit Load(System.Xml.Linq.XElement element) {
            var permit = new Permit();
            // The string casts give null when the attribute is absent, so UserPermit and NiceName
            // can come back null.
            permit.UserPermit = (string)element.Attribute(StringTable.Get(1565));
            // The DateTimeOffset casts throw when the attribute is absent, and .DateTime keeps the
            // clock time but drops the offset.
            permit.ModifiedDate = ((System.DateTimeOffset)element.Attribute(StringTable.Get(1586))).DateTime;
            permit.UpdateDate = ((System.DateTimeOffset)element.Attribute(StringTable.Get(1607))).DateTime;
            permit.NiceName = (string)element.Attribute(StringTable.Get(1632));
            // A missing hash attribute becomes an empty string rather than null.
            permit.PermitHash = element.Attribute(StringTable.Get(1649))?.Value ?? "";
            return permit;
        }
        /// <summary>
        /// XAttribute rejects null values, so NiceName and PermitHash fall back to empty strings,
        /// while UserPermit must be set before calling this.
        /// </summary>
        public System.Xml.Linq.XElement ToXElement() => new System.Xml.Linq.XElement(StringTable.Get(1502), new object[] {
            new System.Xml.Linq.XAttribute(StringTable.Get(1565), UserPermit),
            new System.Xml.Linq.XAttribute(StringTable.Get(1607), UpdateDate),
            new System.Xml.Linq.XAttribute(StringTable.Get(1586), ModifiedDate),
            new System.Xml.Linq.XAttribute(StringTable.Get(1632), NiceName ?? ""),
            new System.Xml.Linq.XAttribute(StringTable.Get(1649), PermitHash ?? ""),
        });
    }
}
