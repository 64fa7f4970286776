namespace App {
    internal static class XmlElementExtensions {
        /// <summary>
        /// The nearest preceding sibling that is an element, or null.
        /// </summary>
        internal static System.Xml.XmlElement PreviousElement(this System.Xml.XmlElement element) {
            System.Xml.XmlNode node = element.PreviousSibling;
            while (node != null && !(node is System.Xml.XmlElement))
                node = node.PreviousSibling;
            return (System.Xml.XmlElement)node;
        }
    }
}
