/*
 * Reads and writes a small XML order carrying a vessel identifier and a customer identifier. The
 * stream and string overloads both hand their root element to the XElement parser.
 */
using System.Xml.Linq;
using System.IO;

namespace App
{
    public sealed class VesselOrder
    {
        public static VesselOrder Parse(Stream xmlStream) => Parse(XDocument.Load(xmlStream).Root);

        public static VesselOrder Parse(string xml) => Parse(XElement.Parse(xml));

        public string VesselId { get; set; }

        public string CustomerId { get; set; }

        public static VesselOrder Parse(XElement element)
        {
            var result = new VesselOrder();

            // Both children are required: Element returns null when a child is absent, and reading
            // Value then throws.
            result.VesselId = element.Element("VesselId").Value;
            result.CustomerId = element.Element("CustomerId").Value;

            return result;
        }

        /// <summary>
        /// Parse finds children by name, so this output round-trips regardless of element order.
        /// </summary>
        public XElement ToXElement() => new XElement("CatalogueInitialConditions",
            new XElement("CustomerId", CustomerId),
            new XElement("VesselId", VesselId));
    }
}
