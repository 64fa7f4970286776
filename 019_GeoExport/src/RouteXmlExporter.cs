/*
 * Writes a route's waypoints to an XML file at the given path, with element and attribute names
 * read from StringTable. The ExporterBase entry point forwards to SaveRoute, which builds the
 * whole tree in memory and saves it once at the end. The root holds a child element named after
 * the file, then a container whose first child carries three fixed numbers from EmbeddedBlob,
 * followed by one element per waypoint.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

using Zalvedor.Core.Geo;
using Zalvedor.Geo.Routes;

namespace GeoExport
{
    sealed class RouteXmlExporter : ExporterBase
    {
        void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => SaveRoute(track, path, wayPoints);
        public void SaveRoute(Track route, string path, List<WayPointInfo> activeWptsTmp)
        {
            XDocument doc = new XDocument();

            XElement root = new XElement(StringTable.ReadString(6969),
                new XAttribute(StringTable.ReadString(3899), StringTable.ReadString(6984)));
            root.Add(new XElement(StringTable.ReadString(6991),
                new XAttribute(StringTable.ReadString(7012), Path.GetFileNameWithoutExtension(path))));
            XElement wpts = new XElement(StringTable.ReadString(1853));

            // This header entry comes before every waypoint entry, and its first two attribute
            // names are the same lookups later used for leg and total distance.
            wpts.Add(new XElement(StringTable.ReadString(7033),
                new XAttribute(StringTable.ReadString(1795), EmbeddedBlob.ReadDouble(1648)),
                new XAttribute(StringTable.ReadString(1804), EmbeddedBlob.ReadDouble(1660)),
                new XAttribute(StringTable.ReadString(7050), EmbeddedBlob.ReadDouble(1672))));
            foreach (Waypoint o in route.Waypoints)
            {
                XElement line = new XElement(StringTable.ReadString(2564));
                line.Add(new XAttribute(StringTable.ReadString(1813), o.Name));

                line.Add(new XAttribute(StringTable.ReadString(1818),
                    o.Location.Latitude.Degrees));

                line.Add(new XAttribute(StringTable.ReadString(1825),
                    o.Location.Longitude.Degrees));

                // An invalid distance gets a fixed EmbeddedBlob value instead of being left out,
                // so each waypoint element carries all five attributes.
                line.Add(new XAttribute(StringTable.ReadString(1795),
                    (o.LegDistance.IsValid ?
                        o.LegDistance.ToUnits(Distance.Units.NauticalMiles) : EmbeddedBlob.ReadDouble(1680))));

                line.Add(new XAttribute(StringTable.ReadString(1804),
                    (o.TotalDistance.IsValid ?
                        o.TotalDistance.ToUnits(Distance.Units.NauticalMiles) : EmbeddedBlob.ReadDouble(1692))));

                wpts.Add(line);
            }
            root.Add(wpts);
            doc.Add(root);
            // Save replaces any existing file at path.
            doc.Save(path);
        }
    }
}
