/*
 * Writes a track's segment points to an XML route file in a single namespace, and saves it to the
 * given path. Export builds a root element with a Header and a Waypoints list. Each point becomes
 * a Waypoint holding its position, a name picked from its status, and its distance in meters. The
 * header's Version text comes from the entry assembly's version and from company and product
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Zalvedor.Core.Geo;

using Zalvedor.Geo.Routes;
using Zalvedor.Geo.Routes.Enums;

namespace GeoExport
{
    internal sealed class XmlTrackExporter : ExporterBase
    {
        /// <summary>
        /// Routes the base exporter's Process call to Export; the path argument is used as both the
        /// save path and the source of the route name.
        /// </summary>
        void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => Export(track, path, wayPoints);
        public XmlTrackExporter() { }

        public void Export(Track aRoute, String routeName, List<WayPointInfo> waypoints)
        {
            var doc = new XDocument();

            var rootNs = (XNamespace)"http://www.Zalvedor.com/Zalvedor.Com/Zalvedor Route (v1.0)";

            var rootName = (XName)(rootNs + "NauticalRoute");

            Object[] objArr = new Object[4];
            // The route Name is the file name without folder or extension, so "C:\routes\leg1.xml"
            // gives "leg1".
            objArr[0] = new XAttribute("Name", Path.GetFileNameWithoutExtension(routeName));
            objArr[1] = new XAttribute("Timestamp", 1);

            // XElement skips null content, so the two unset array slots add nothing.
            var nauticalRoute = new XElement(rootName, objArr);

            var waypointsNode = new XElement(rootNs + "Waypoints");

            foreach (var wayPoint in aRoute.SegmentPoints)
            {
                var waypointNode = new XElement(rootNs + "Waypoint");

                var positionNode = new XElement(rootNs + "Position");

                // Double values in XAttribute are written in XML format, so the decimal separator
                // is '.' whatever the current culture.
                positionNode.Add(new XAttribute("Latitude", wayPoint.Point.Latitude.Degrees));
                positionNode.Add(new XAttribute("Longitude", wayPoint.Point.Longitude.Degrees));

                waypointNode.Add(positionNode);

                var nameNode = new XElement(rootNs + "Name");

                nameNode.Add(GetWaypointName(wayPoint));

                waypointNode.Add(nameNode);

                // Points whose distance is approximately zero are written as 0 rather than a tiny
                // leftover value.
                var distance = 0d;

                if (wayPoint.Distance.IsNotApproxZero() || wayPoint.Distance.IsNotApproxZero())
                {
                    distance = wayPoint.Distance.Meters;
                }

                var legNode = new XElement(rootNs + "Distance");
                var distanceNode = new XElement(rootNs + "TrueDistance");

                // Invariant culture keeps the number culture-neutral, so 1234.5 is written as
                // "1234.5" and never "1234,5".
                distanceNode.Add(distance.ToString(CultureInfo.InvariantCulture));

                legNode.Add(distanceNode);
                waypointNode.Add(legNode);

                waypointsNode.Add(waypointNode);
            }

            var headerName = (XName)(rootNs + "Header");

            Object[] content = new Object[2];
            content[0] = GetHeaderElement(rootNs);
            content[1] = GetApplicationElement(rootNs);

            var headerNode = new XElement(headerName, content);

            // Header is added before Waypoints, so it comes first in the saved document.
            nauticalRoute.Add(headerNode);
            nauticalRoute.Add(waypointsNode);
            doc.Add(nauticalRoute);

            doc.Save(routeName);
        }

        private XElement GetApplicationElement(XNamespace xmlns)
        {
            // UTC time to whole seconds with a literal "Z" suffix, in ISO 8601 form.
            var datettime = String.Concat(DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture), "Z");

            var applicationName = (XName)(xmlns + "Timestamp");

            return new XElement(applicationName, datettime);
        }

        private XElement GetHeaderElement(XNamespace xmlns)
        {
            var appentryMM = Assembly.GetEntryAssembly().GetName().Version.ToString();

            var companyName = GetAttributeValue<AssemblyCompanyAttribute>(attr => attr.Company);
            var productName = GetAttributeValue<AssemblyProductAttribute>(attr => attr.Product);

            // Company, product and version are joined with newlines; a missing attribute leaves an
            // empty line in its place.
            var data = String.Concat(new[]{
                        companyName,
                        "\n",
                        productName,
                        "\n",
                        appentryMM,
                    });

            var applicationName = (XName)(xmlns + "Version");

            return new XElement(applicationName, data);
        }


        private String GetAttributeValue<TAttribute>(Func<TAttribute, String> resolveFunc)
            where TAttribute : Attribute
        {
            // The entry assembly is checked first, so its attributes win; Distinct avoids a second
            // lookup when both are the same assembly.
            var assemblies = new[] { Assembly.GetEntryAssembly(), Assembly.GetExecutingAssembly() }.Distinct();

            var result = String.Empty;

            foreach (var assembly in assemblies)
            {
                var attrData = assembly.GetCustomAttribute<TAttribute>();

                if (attrData != null)
                {
                    result = resolveFunc(attrData);
                    break;
                }
            }

            // Returns an empty string if neither assembly has the attribute.
            return result;
        }

        private String GetWaypointName(Waypoint wayPoint)
        {
            if (wayPoint.WaypointStatus == WaypointStatusEnum.COURSESEGMENT)
                return "Course Change";
            else
                return "Normal Course";
        }
    }
}
