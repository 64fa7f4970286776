/*
 * Reads a route file as XML and turns it into a single route result. Each waypoint element has its
 * attributes parsed into a Waypoint, and a parallel WayPointInfo list keeps its display text. An
 * optional header table, matched to waypoints by position, can add speed and time values to those
 * info entries. The explicit ParseRecords implementation is the entry point for the base type and
 * forwards to ReadTrackPoints. The extension list is built once in the static constructor and
 * shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zalvedor.Core.Geo;

namespace GeoExport
{
    /// <summary>
    /// Route format used to read route files.
    /// </summary>
    internal sealed class TrackFileReader : PageSourceBase
    {
        /// <summary>
        /// Makes the base type's ParseRecords call go straight to ReadTrackPoints, so both paths
        /// give the same result.
        /// </summary>
        System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => ReadTrackPoints(stream);
        /// <summary>
        /// This list is static, so every instance shares it; it is filled only by the static
        /// constructor.
        /// </summary>
        private static List<string> extensionsField;

        #region API

        /// <summary>
        /// Runs once, before the type is first used, and stores a single extension entry from the
        /// string table.
        /// </summary>
        static TrackFileReader()
        {
            List<string> extensions = new List<string>();
            extensions.Add(StringTable.ReadString(361));
            extensionsField = extensions;
        }

        /// <summary>
        /// Gets a list of extensions which are normally used for the files of this format.
        /// </summary>
        /// <value>The extensions.</value>
        public IEnumerable<string> Names
        {
            get
            {
                // Returns the shared list itself rather than a copy.
                return extensionsField;
            }
        }

        /// <summary>
        /// Gets the label of this format.
        /// </summary>
        public string Label
        {
            get
            {
                return StringTable.ReadString(1780);
            }
        }

        /// <summary>
        /// Tests whether this format is capable of opening (parsing) routes from the specified file extension.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>
        /// <c>true</c> if this instance is capable of parsing routes from the specified file extension; otherwise, <c>false</c>.
        /// </returns>
        public bool IsKnown(string extension)
        {
            // The argument is lowercased before the exact lookup, so matching ignores case only if
            // the stored entry is lowercase; a null argument throws NullReferenceException.
            return extensionsField.Contains(extension.ToLower());
        }

        /// <summary>
        /// Parses the provided stream to return the routes in that stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        /// <exception cref="FormatException"></exception>
        public List<RouteResult> ReadTrackPoints(Stream stream)
        {
            // Loads the whole stream into memory; malformed XML throws from here before any
            // waypoint is read.
            XDocument document = XDocument.Load(stream);

            List<XElement> waypoints = document.Descendants(StringTable.ReadString(2174)).Descendants(StringTable.ReadString(2193)).ToList();
            List<Waypoint> waypointList = new List<Waypoint>();
            List<WayPointInfo> names = new List<WayPointInfo>();

            foreach (XElement waypointx in waypoints)
            {
                // The explicit string cast turns a missing attribute into null, so a waypoint's
                // name may be null.
                string name = (string)waypointx.Attribute(StringTable.ReadString(2210));
                string wrap = waypointx.Attribute(StringTable.ReadString(1540))?.Value;
                // A missing attribute becomes an empty string, so later messages and the info
                // entry never hold null.
                if (wrap == null)
                {
                    wrap = "";
                }
                // The info entry is added before any parsing that can throw. On success the names
                // list therefore has one entry per waypoint, in the same order as waypointList.
                names.Add(new WayPointInfo { Name = wrap });

                string lat = (string)waypointx.Attribute(StringTable.ReadString(1545));
                string lon = (string)waypointx.Attribute(StringTable.ReadString(1552));
                // Throws FormatException if either coordinate text can't be parsed, which aborts
                // the whole read.
                GeoPoint position = ParsePosition(lat, lon, wrap);

                // A missing attribute gives null, which Int32.TryParse rejects, so this attribute
                // is in effect required.
                string nametypestr = (string)waypointx.Attribute(StringTable.ReadString(1559));
                CoordinateFormats.CoordinateFormat nameType = ParseWaypointNameType(nametypestr, wrap);
                Waypoint waypoint = new Waypoint(name, wrap, position, nameType);

                XAttribute descrAttr = waypointx.Attribute(StringTable.ReadString(2223));
                string descr = descrAttr == null ? null : descrAttr.Value;

                XAttribute attributesAttr = waypointx.Attribute(StringTable.ReadString(2238));
                string attributes = attributesAttr == null ? null : attributesAttr.Value;

                XAttribute attributes2Attr = waypointx.Attribute(StringTable.ReadString(2251));
                string attributes2 = attributes2Attr == null ? null : attributes2Attr.Value;

                // The optional attributes are parsed only when present. Properties are appended in
                // attribute order, so a waypoint can gain zero, one or two entries.
                if (descr != null)
                {
                    waypoint.Description = ValueParser.ParseDistance(descr, wrap);
                }
                if (attributes != null)
                {
                    waypoint.Properties.Add(ValueParser.ParseDistance(attributes, wrap));
                }
                if (attributes2 != null)
                {
                    waypoint.Properties.Add(ValueParser.ParseDistance(attributes2, wrap));
                }

                waypointList.Add(waypoint);
            }

            // Look for a "header", containing speed and dateTime.
            var headers = document.Descendants(StringTable.ReadString(2274));
            // Only the first header element, and within it the first row element, is looked at;
            // any others are ignored.
            if (headers.Any())
            {
                var rows = headers.First().Descendants(StringTable.ReadString(2299)).FirstOrDefault();
                if (rows != null)
                {
                    List<XElement> cells = rows.Elements(StringTable.ReadString(2322)).Descendants(StringTable.ReadString(2345)).ToList();
                    // Cells are paired with waypoints by position only when the counts match
                    // exactly. Otherwise the whole table is skipped silently, and the info entries
                    // keep only their names.
                    if (cells.Count == names.Count)
                    {
                        // The index j addresses names and cells together; the equal-count check
                        // above keeps it in range for both.
                        for (int j = EmbeddedBlob.ReadInt32(588); j < cells.Count; j += EmbeddedBlob.ReadInt32(604))
                        {
                            WayPointInfo info = names[j];

                            XElement cell = cells[j];
                            var speedAttr = cell.Attribute(StringTable.ReadString(2366));
                            string speedStr = speedAttr == null ? null : speedAttr.Value;
                            // A speed or date that is missing or doesn't parse is skipped without
                            // an error, unlike the coordinate and name-type attributes.
                            if (speedStr != null)
                            {
                                double speedValue;
                                if (Double.TryParse(speedStr, (NumberStyles)EmbeddedBlob.ReadInt32(592), CultureInfo.InvariantCulture, out speedValue))
                                {
                                    info.Speed = new Speed(speedValue, (Speed.Units)EmbeddedBlob.ReadInt32(596));
                                }
                            }

                            var dateAttr = cell.Attribute(StringTable.ReadString(2377));
                            string dateStr = dateAttr == null ? null : dateAttr.Value;
                            if (dateStr != null)
                            {
                                DateTime dateTime;
                                // The date is parsed with the invariant culture, so the result
                                // does not depend on the machine's locale.
                                if (DateTime.TryParse(dateStr, CultureInfo.InvariantCulture, (DateTimeStyles)EmbeddedBlob.ReadInt32(600), out dateTime))
                                {
                                    info.Timestamp = dateTime;
                                }
                            }
                        }
                    }
                }
            }

            // All waypoints from the file go into one Track, in document order.
            Track route = new Track(waypointList, (ReadMode)EmbeddedBlob.ReadInt32(608));

            // On success the returned list always holds exactly one result, even when the file has
            // no waypoints.
            List<RouteResult> routes = new List<RouteResult>();
            routes.Add(new RouteResult(route, names));

            return routes;
        }

        #endregion API

        #region Implementation

        /// <summary>
        /// Latitude is checked before longitude, so if both are bad only the latitude error is
        /// reported. Each parsed value is divided by a fixed divisor before being passed to
        /// GeoPoint.FromLatLon.
        /// </summary>
        private static GeoPoint ParsePosition(string latStr, string longStr, string wrap)
        {
            double lat;
            if (!Double.TryParse(latStr, (NumberStyles)EmbeddedBlob.ReadInt32(612), CultureInfo.InvariantCulture, out lat))
            {
                throw new FormatException(String.Format(StringTable.ReadString(2384), wrap));
            }
            double lon;
            if (!Double.TryParse(longStr, (NumberStyles)EmbeddedBlob.ReadInt32(616), CultureInfo.InvariantCulture, out lon))
            {
                throw new FormatException(String.Format(StringTable.ReadString(2443), wrap));
            }
            double latDegs = lat / EmbeddedBlob.ReadDouble(620);
            double lonDegs = lon / EmbeddedBlob.ReadDouble(628);
            return GeoPoint.FromLatLon(latDegs, lonDegs, (AngleUnits)EmbeddedBlob.ReadInt32(636));
        }

        /// <summary>
        /// Only two ids are accepted: zero and one other fixed value, and each maps to its own
        /// coordinate format. Any other integer throws with the id in the message, and text that
        /// isn't an integer throws with the raw text. This TryParse overload uses the current
        /// culture and the default integer style, which allows surrounding whitespace and a sign.
        /// </summary>
        private static CoordinateFormats.CoordinateFormat ParseWaypointNameType(string str, string wrap)
        {
            int id;
            if (!Int32.TryParse(str, out id))
            {
                throw new FormatException(String.Format(StringTable.ReadString(1992), str, wrap));
            }
            if (id == 0)
            {
                return (CoordinateFormats.CoordinateFormat)EmbeddedBlob.ReadInt32(644);
            }
            if (id == EmbeddedBlob.ReadInt32(640))
            {
                return (CoordinateFormats.CoordinateFormat)EmbeddedBlob.ReadInt32(648);
            }
            throw new FormatException(String.Format(StringTable.ReadString(2079), id, wrap));
        }
        #endregion Implementation
    }
}
