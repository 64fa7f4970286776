/*
 * Reads route XML into a lazily produced sequence of waypoints. ParseRecords wraps the iterator in
 * a single Track, so the stream is read only when that track is enumerated and must stay open
 * until then. The iterator checks the root element, then parses each defaults element into a
 * header that is loaded into the shared waypoint builder, and parses each waypoint element into
 * that builder before building it. ReadXml takes distance, both headings and the point type from
 * an element's routeInfo child.
 */
using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace GeoExport
{
    /// <summary>
    /// Reads routes from Sperry route files.
    /// </summary>
    internal sealed class RouteFileReader : PageSourceBase
    {
        /// <summary>
        /// List of file extensions this format supports.
        /// </summary>
        public IEnumerable<string> Names
        {
            get
            {
                return _extensions;
            }
        }

        /// <summary>
        /// The description.
        /// </summary>
        public string Label
        {
            get
            {
                return "Sperry Route (xml)";
            }
        }

        /// <summary>
        /// Determines whether the specified file extensions is in <see cref="Names"/>.
        /// </summary>
        /// <param name="ext">The extensions of the file.</param>
        public bool IsKnown(string ext)
        {
            // The extension is lowercased first, so ".XML" matches ".xml"; a null extension throws
            // from ToLower.
            return _extensions.Contains(ext.ToLower());
        }

        /// <summary>
        /// Reads a number or routes from the specified input stream.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public List<RouteResult> ParseRecords(Stream input)
        {
            // Nothing is read here; the iterator runs when the track is consumed, so format errors
            // surface then rather than from this call.
            var er = new Track(ReadRoutesIterator(input), ReadMode.Sequential);

            var ret = new List<RouteResult>();

            ret.Add(new RouteResult(er, null));

            return ret;
        }

        private static readonly List<string> _extensions;

        static RouteFileReader()
        {
            var el = new List<string>();

            el.Add(".xml");

            _extensions = el;
        }
        private static XNamespace _ns = "https://schemas.sperry.co.uk/2013/sperryroutes.xsd";
        private static IEnumerable<Waypoint> ReadRoutesIterator(Stream input)
        {
            var header = new WayPointBuilder();
            var wp = new WayPointBuilder();

            var settings = new XmlReaderSettings();

            settings.DtdProcessing = DtdProcessing.Ignore;

            using (var xmlr = System.Xml.XmlReader.Create(input, settings))
            {
                xmlr.MoveToContent();
                // Both name and namespace URI must match, so a root with the right name in another
                // namespace, or in none, is rejected.
                if (xmlr.Name != RouteXmlNames.Root || xmlr.NamespaceURI != _ns)
                {
                    throw new InvalidDataException(Zalvedor.Geo.InvalidRouteStrings.OneOrMoreRoutesRequired);
                }

                while (true)
                {
                    if (xmlr.NodeType == XmlNodeType.Element)
                    {
                        // Names are compared without a namespace, so prefixed elements such as
                        // x:waypoint are not matched.
                        switch (xmlr.Name)
                        {
                            case "defaults":
                                ReadXml(xmlr, header);
                                // Defaults are copied into the waypoint builder, so a defaults
                                // element placed after some waypoints affects only the waypoints
                                // that follow it.
                                wp.Load(header);
                                // No Read before continuing: ReadXml has already moved the reader
                                // past the element, and a Read here would skip the node after it.
                                continue;
                            case "waypoint":
                                ReadXml(xmlr, wp);
                                yield return wp.Build(true);
                                continue;
                        }
                    }

                    if (!xmlr.Read())
                    {
                        break;
                    }
                }
            }
        }

        static void ReadXml(XmlReader reader, WayPointBuilder dest)
        {
            // ReadFrom consumes the whole element and leaves the reader on the node that follows
            // it.
            var er = XElement.ReadFrom(reader) as XElement;

            var route = er.Element(_ns + "routeInfo");

            // -1 marks no distance; only parsed values above -1 reach SetDistance, so "-5" is
            // dropped while "1500" becomes 1500 metres.
            double distance = -1.0;

            string distString = null;

            if (route != null)
            {
                var item = route.Element(_ns + "distance");

                if (item != null)
                {
                    distString = item.Value;
                }
            }

            // Parsing uses the invariant culture, so "1500.5" gives 1500.5 × Distance.Metre
            // whatever the machine locale.
            if (ValueParser.TryConvert<double>(distString, ValueParser.WithInvariantCulture<double>(double.Parse), ref distance))
            {
                if (distance > -1)
                {
                    dest.SetDistance(distance * Distance.Metre);
                }
            }

            route = er.Element(_ns + "routeInfo");

            // Attributes are looked up without a namespace, unlike the elements; initialHeading
            // goes into dest.latitude and finalHeading into dest.longitude, each scaled by
            // Angle.Degree.
            XAttribute latitudeAttribute = route == null ? null : route.Attribute("initialHeading");
            ValueParser.TryConvert<Angle>(latitudeAttribute, a => ValueParser.ConvertWith<double>(a, double.Parse) * Angle.Degree, ref dest.latitude);

            route = er.Element(_ns + "routeInfo");

            XAttribute longitudeAttribute = route == null ? null : route.Attribute("finalHeading");
            ValueParser.TryConvert<Angle>(longitudeAttribute, a => ValueParser.ConvertWith<double>(a, double.Parse) * Angle.Degree, ref dest.longitude);

            route = er.Element(_ns + "routeInfo");

            string typeString;
            if (route==null)
            {
                typeString = null;
            }
            else
            {
                typeString = route.Value;
            }

            // Only the exact text "GreatCircle" selects GreatCircle; any other text reaching the
            // lambda, including other casing, gives RhumbLine.
            ValueParser.TryConvert<CoordinateFormats.CoordinateFormat>(typeString, a => a == "GreatCircle" ? CoordinateFormats.CoordinateFormat.GreatCircle : CoordinateFormats.CoordinateFormat.RhumbLine, ref dest.pointType);
        }
    }
}
