/*
 * Reads an XML track file into one route result. ReadTracks loads the document, turns each
 * WAYPOINT element's PARAM children into a name-to-value dictionary, and builds a Waypoint from
 * the required and optional entries. Points that carry a SPEED entry also add a WayPointInfo with
 * that speed in km/h to recordedActuals. All points then form one Track, which is returned with
 * the collected speeds. The explicit PageSourceBase members forward to the public extension, label
 * and parsing members.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Zalvedor.Core.Geo;
using Zalvedor.Geo.Routes.RouteFormats;

namespace GeoExport
{
    internal sealed class TrackImporter : PageSourceBase
    {
        bool PageSourceBase.IsKnown(string fileName) => SupportsExtension(fileName);
        System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => ReadTracks(stream);
        System.Collections.Generic.IEnumerable<string> PageSourceBase.Names => SupportedExtensions;
        string PageSourceBase.Label => SourceName;
        /// <summary>
        /// Replaced by a new list at the start of each ReadTracks call, so a result from an earlier
        /// call keeps its own list.
        /// </summary>
        private List<WayPointInfo> recordedActuals;

        private static List<string> cachedExtensions;
        /// <summary>
        /// Builds the extension list once per process, before any instance is used.
        /// </summary>
        static TrackImporter()
        {
            List<string> extensions = new List<string>();
            extensions.Add(RouteFormat.GetResourceString(RouteFormatResourceIdentifier.UnionPointTripFormat));
            cachedExtensions = extensions;
        }
        public TrackImporter() : base() { }

        public IEnumerable<string> SupportedExtensions
        {
            get
            {
                return cachedExtensions;
            }
        }

        public string SourceName
        {
            get
            {
                return "Velletra Logger";
            }
        }

        public bool SupportsExtension(string extension)
        {
            // The argument is lowercased before the lookup, and a null argument throws.
            return cachedExtensions.Contains(extension.ToLower());
        }

        public List<RouteResult> ReadTracks(System.IO.Stream stream)  
        {
            recordedActuals = new List<WayPointInfo>();
            // Root.Descendants() matches each WAYPOINT element below the root once, at any
            // depth; the root element itself is not read.
            IEnumerable<XElement> nodes = XDocument.Load(stream).Root.Descendants("WAYPOINT");

            List<Waypoint> points = new List<Waypoint>();
            foreach (XElement element in nodes)
            {
                IEnumerable<XElement> attributes = element.Elements("PARAM");
                // A repeated name among one waypoint's PARAM elements throws here, and a PARAM
                // without a value attribute maps to null.
                Dictionary<string, string> dict = attributes.ToDictionary(a => a.Attribute("name").Value, a => (string)a.Attribute("value"));
                // These indexer reads throw KeyNotFoundException when a required entry is missing.
                string pointName = dict["name"];
                string description = dict["descripton"];
                string latstr = dict["lat"];
                string lonstr = dict["lon"];
                // Latitude and longitude are joined with a space, so lat "48.1" and lon "11.5"
                // become "48.1 11.5".
                GeoPoint geoPoint = ValueParser.ParseGeoPoint(String.Format(CultureInfo.InvariantCulture, "{0} {1}", latstr, lonstr), description);
                CoordinateFormats.CoordinateFormat format = ParseFormat(dict["TripArrivalTime"], description);
                Waypoint point = new Waypoint(pointName, description, geoPoint, format);
                if (dict.ContainsKey("dTimeActualArr")) point.ActualArrival = ValueParser.ParseDistance(dict["dTimeActualArr"], description);
                if (dict.ContainsKey("dTimeActualDep")) point.ActualDeparture = ValueParser.ParseDistance(dict["dTimeActualDep"], description);
                if (dict.ContainsKey("SPEED"))
                {
                    double spd = Double.Parse(dict["SPEED"], CultureInfo.InvariantCulture);
                    // Speeds are keyed by the waypoint's description, not its name.
                    recordedActuals.Add(new WayPointInfo() {
                        Name = description,
                        Speed = new Speed(spd, Speed.Units.KPH)
                    });
                }
                points.Add(point);
            }

            Track trip = new Track(points, ReadMode.Tag);
            List<RouteResult> results = new List<RouteResult>();
            results.Add(new RouteResult(trip, recordedActuals));
            return results;
        }

        private static CoordinateFormats.CoordinateFormat ParseFormat(string formatString, string description)
        {
            int dt;

            // "0" gives None, "1" gives Current, and "2" or "abc" throws.
            if (!Int32.TryParse(formatString, out dt))
            {
                throw new Exception(String.Format("UnionPointTripFormat: {0} cannot be cast as an integer {1}", formatString, description));
            }
            if (dt == 0) return CoordinateFormats.CoordinateFormat.None;
            if (dt == 1) return CoordinateFormats.CoordinateFormat.Current;
            throw new Exception(String.Format("UnionPointTripFormat: {0} cannot be cast as a datetime {1}", dt, description));
        }
    }
}
