/*
 * Reads an XML stream of waypoints into a single Track and wraps it in a one-item result list.
 * ParseRecords passes the lazy sequence from ReadWaypoints to Track. ReadWaypoints walks the
 * document with an XmlReader and loads each matching element as an XElement. ReadWaypoint and
 * ReadLimits then copy attribute values and child values into a WayPointBuilder that is reused
 * from one waypoint to the next.
 */
namespace GeoExport
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;

    internal sealed class TrackImporter2 : PageSourceBase
    {
        private static List<string> names;
        private static XNamespace routeNamespace;

        // Methods
        public TrackImporter2()
        {
        }

        /// <summary>
        /// Sets up the static lookup list with one entry, and the XML namespace used to find child
        /// elements by qualified name.
        /// </summary>
        static TrackImporter2()
        {
            List<string> list = new List<string>();
            list.Add(StringTable.ReadString(0x1bc));
            names = list;
            routeNamespace = XNamespace.Get(StringTable.ReadString(0xc09));
        }

        #region Properties

        // Properties
        public IEnumerable<string> Names
        {
            get
            {
                return names;
            }
        }

        public string Label
        {
            get
            {
                return StringTable.ReadString(0x728);
            }
        }

        #endregion

        // Methods
        public bool IsKnown(string name)
        {
            // The input is lower-cased before the lookup, so a match needs the stored entry to
            // equal the lowered name; a null name throws NullReferenceException.
            return names.Contains(name.ToLower());
        }

        /// <summary>
        /// This is an iterator, so nothing is read from the stream until the sequence is
        /// enumerated, and the stream must stay open until then.
        /// </summary>
        private static IEnumerable<Waypoint> ReadWaypoints(Stream stream)
        {
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
            xmlReaderSettings.DtdProcessing = (DtdProcessing)EmbeddedBlob.ReadInt32(4332);
            xmlReaderSettings.XmlResolver = null;
            using (XmlReader xmlReader = XmlReader.Create(stream, xmlReaderSettings))
            {
                xmlReader.MoveToContent();
                // The root must match both the local name and a namespace URI read from the same
                // table entry as routeNamespace; otherwise InvalidDataException is thrown.
                if (xmlReader.LocalName != StringTable.ReadString(3888)
                    || xmlReader.NamespaceURI != StringTable.ReadString(3081))
                {
                    throw new InvalidDataException(StringTable.ReadString(9940));
                }
                WayPointBuilder defaults = new WayPointBuilder();
                // Both builders are shared across the whole loop, so values one waypoint does not
                // set, such as the two distances, stay from earlier elements unless Build or Load
                // clear them.
                WayPointBuilder builder = new WayPointBuilder();
                while (true)
                {
                    if ((int)xmlReader.NodeType == EmbeddedBlob.ReadInt32(4340))
                    {
                        if (xmlReader.LocalName == StringTable.ReadString(1872))
                        {
                            // XNode.ReadFrom consumes the element and leaves the reader on the
                            // next node, so the loop continues without calling Read, which would
                            // skip a sibling.
                            ReadLimits((XElement)XNode.ReadFrom(xmlReader), defaults);
                            // Later waypoints start from these limits; a limits child inside a
                            // waypoint can still override them.
                            builder.Load(defaults);
                            continue;
                        }
                        if (xmlReader.LocalName == StringTable.ReadString(2564))
                        {
                            ReadWaypoint((XElement)XNode.ReadFrom(xmlReader), builder);
                            yield return builder.Build(EmbeddedBlob.ReadInt32(4344) != 0);
                            continue;
                        }
                    }
                    if (!xmlReader.Read())
                    {
                        break;
                    }
                }
            }
        }

        private static void ReadWaypoint(XElement element, WayPointBuilder builder)
        {
            ReadLimits(element.Element(routeNamespace + StringTable.ReadString(1872)), builder);
            builder.latitude =
                ValueParser.ConvertValue<Zalvedor.Core.Geo.Angle>(
                    element.Attribute(StringTable.ReadString(1246)),
                    (string value) =>
                        double.Parse(value, CultureInfo.InvariantCulture) * Zalvedor.Core.Geo.Angle.Degree);
            builder.longitude =
                ValueParser.ConvertValue<Zalvedor.Core.Geo.Angle>(
                    element.Attribute(StringTable.ReadString(1263)),
                    (string value) =>
                        double.Parse(value, CultureInfo.InvariantCulture) * Zalvedor.Core.Geo.Angle.Degree);

            // A missing attribute gives null, so it picks the same second value as any
            // non-matching text.
            builder.pointType =
                (CoordinateFormats.CoordinateFormat)(
                    element.Attribute(StringTable.ReadString(1282))?.Value == StringTable.ReadString(3024)
                    ? EmbeddedBlob.ReadInt32(740)
                    : EmbeddedBlob.ReadInt32(736));
        }

        private static void ReadLimits(XElement element, WayPointBuilder builder)
        {
            if (element == null)
            {
                return;
            }

            // ToDictionary throws ArgumentException on two children with the same key attribute,
            // and ToDictionary's own rules apply to a missing key.
            foreach (KeyValuePair<string, string> v in
                element
                    .Elements(routeNamespace + StringTable.ReadString(1893))
                    .ToDictionary(
                        (XElement item) => (string)item.Attribute(StringTable.ReadString(0x776)),
                        (XElement item) => item.Value))
            {
                string key = v.Key;
                if (key == null)
                {
                    continue;
                }

                if (key == StringTable.ReadString(3047))
                {
                    // Values are nautical miles with invariant-culture parsing, so "2.5" becomes
                    // 2.5 × NauticalMile; text that does not parse throws FormatException, and
                    // unknown keys are ignored.
                    builder.lowerDistance =
                        double.Parse(v.Value, CultureInfo.InvariantCulture) * Zalvedor.Core.Geo.Distance.NauticalMile;
                }
                else if (key == StringTable.ReadString(3064))
                {
                    builder.upperDistance =
                        double.Parse(v.Value, CultureInfo.InvariantCulture) * Zalvedor.Core.Geo.Distance.NauticalMile;
                }
            }
        }

        public List<RouteResult> ParseRecords(Stream stream)
        {
            // Errors from the reader, such as a wrong root, appear wherever the lazy sequence is
            // first enumerated, which need not be during this call.
            Track track = new Track(ReadWaypoints(stream), (ReadMode)EmbeddedBlob.ReadInt32(744));

            List<RouteResult> results = new List<RouteResult>();
            // The result always holds exactly one entry, with null as its second argument.
            results.Add(new RouteResult(track, null));
            return results;
        }
    }
}
