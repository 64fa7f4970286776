using System.Linq;
using System.Xml.Linq;

namespace App.Checksums
{

    /// <summary>
    /// This class contains an array of useful methods supporting the XElement class.
    /// </summary>
    public static class ElementExtensions
    {
        /// <summary>
        /// This method gets the value of the passed attribute, if available otherwise it returns null;
        /// </summary>
        /// <param name="Element"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetAttributeValue(this XElement Element, XName name)
        {
            // The lookup matches the full XName, so a name without a namespace does not find an
            // attribute that has one.
            XAttribute Attr = Element.Attribute(name);
            if (Attr == null) return null;
            return Attr.Value;
        }

        /// <summary>
        /// This method gets the value of a child element. If the element isn't found it returns null.
        /// </summary>
        /// <param name="Element"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetElementValue(this XElement Element, XName name)
        {
            // Element returns only the first matching child, and its Value joins the text of all
            // its descendants.
            XElement Attr = Element.Element(name);
            if (Attr == null) return null;
            return Attr.Value;
        }

        /// <summary>
        /// This method creates a copy of the XAttribute passed to it without its namespace.
        /// </summary>
        /// <param name="Attr"></param>
        /// <returns></returns>
        public static XAttribute StripNamespaces(this XAttribute Attr)
        {
            if (Attr == null) return null;
            // A string name converts to an XName with no namespace.
            return new XAttribute(Attr.Name.LocalName, Attr.Value);
        }

        /// <summary>
        /// This method creates a copy of the XElement passed to it without namespaces.
        /// </summary>
        /// <param name="Element"></param>
        /// <returns></returns>
        public static XElement StripNamespaces(this XElement Element)
        {
            if (!Element.IsEmpty)
            {
                //Copy what we can
                XElement Out = new XElement(Element.Name.LocalName);
                // Child elements are copied without namespaces; other nodes are copied as they are.
                foreach (XNode node in Element.Nodes())
                    Out.Add(node is XElement child ? child.StripNamespaces() : (object)node);
                foreach (XAttribute attr in Element.Attributes())
                    Out.Add(new XAttribute(attr.Name.LocalName, attr.Value));
                return Out;
            }
            else
            {
                //Copy the name
                XName name = Element.Name.LocalName;

                //Copy the attributes and elements
                object[] obj = new object[]
                {
                Element.Attributes().Select((attr) => attr.StripNamespaces()),
                Element.Elements().Select((ele) => ele.StripNamespaces())
                };
                return new XElement(name, obj);
            }
        }

        /// <summary>
        /// This method creates a clone of the XElement passed to it.
        /// </summary>
        /// <param name="Element"></param>
        /// <returns></returns>
        public static XElement CloneElement(this XElement Element)
        {
            if (Element == null) return null;
            if (Element.Value == null) return null;

            if (!Element.IsEmpty) //If we have content under this Element, we need to iterate through it
            {
                //Clone what we can
                XElement Out = new XElement(Element.Name);
                Out.Add(Element.Nodes());
                foreach (XAttribute attr in Element.Attributes())
                    Out.Add(attr);
                return Out;
            }
            else
            {
                //Clone the name
                XName name = Element.Name.LocalName;

                //Clone the Values
                object[] obj = new object[]
                {
                Element.Attributes(), //Enumerate out additional attributes
                Element.Elements().Select((ele) => ele.CloneElement()) //Enumerate out additional elements
                };
                return new XElement(name, obj);
            }
        }

        /// <summary>
        /// This method gets a child element, or a new element with the passed name if it isn't found.
        /// </summary>
        /// <param name="Element"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static XElement GetElementOrNew(this XElement Element, XName name)
        {
            XElement Child = Element.Element(name);
            if (Child != null) return Child;
            // The new element is not attached to Element, so the caller must add it to keep it in
            // the tree.
            return new XElement(name);
        }

        /// <summary>
        /// Adjusts the name of an element into a new value. Could be the old name - or, it might not even be the same namespace
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        public static XElement RenameRecursively(this XElement elem, XName oldName, XName newName)
        {
            if (!elem.IsEmpty)
            {
                // This branch renames matching elements in place, changing the caller's tree, and
                // returns the same instance.
                foreach (XElement e in elem.DescendantsAndSelf(oldName).ToList())
                    e.Name = newName;
                return elem;
            }
            else
            {
                XName name = elem.Name == oldName ? newName : elem.Name;
                object[] items = new object[] {
             elem.Attributes(),
            elem.Elements().Select(ele => ele.RenameRecursively(oldName, newName))
            };
                // This branch builds a new element, and the source tree is left unchanged.
                return new XElement(name, items);
            }
        }

        /// <summary>
        /// Sets the name of the element to the passed name and returns the element.
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static XElement SetName(this XElement elem, XName name)
        {
            // The element is renamed in place and returned, so calls can be chained.
            elem.Name = name;
            return elem;
        }
    }
}
