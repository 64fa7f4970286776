/*
 * Reads a GPX XML stream into route results. ReadItems loads the document and hands it to
 * _LoadGpx, which checks the root, reads an optional metadata time and groups the waypoint built
 * from each trk element by that element's name text. _LoadGpxPoint builds each waypoint from the
 * trk's lat, lon, time and sym child elements. Each name group becomes one Track-backed
 * RouteResult. A parsed creation time is attached to the first result only. The extension check
 * and the format label come from a static list holding the single entry "gpx".
 */
namespace GeoExport
{
    using Zalvedor.Core.Geo;
    using Zalvedor.Geo.Routes;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    internal sealed class SitemapCatalog : PageSourceBase
    {
        /// <summary>
        /// These explicit interface members only forward to the public members below.
        /// </summary>
        bool PageSourceBase.IsKnown(string fileName) => ContainsName(fileName);
        System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => ReadItems(stream);
        System.Collections.Generic.IEnumerable<string> PageSourceBase.Names => KnownNames;
        string PageSourceBase.Label => FormatName;
        private static List<string> _SupportedFileExtensions;


        static SitemapCatalog()
        {
            List<string> extensions = new List<string>();
            extensions.Add(@"gpx");
            _SupportedFileExtensions = extensions;
        }

        public IEnumerable<string> KnownNames =>
            _SupportedFileExtensions;

        public string FormatName =>
            @"GPX";

        public bool ContainsName(string fileExtension)
        {
            // The input is lowercased first, so "GPX" matches the stored "gpx" and returns true; a
            // null argument throws here.
            return this.KnownNames.Contains<string>(fileExtension.ToLowerInvariant());
        }

        private static Dictionary<string, List<Waypoint>> _LoadGpx(XDocument document, out DateTimeOffset? createdAt)
        {
            Dictionary<string, List<Waypoint>> pointsByName = new Dictionary<string, List<Waypoint>>();
            // Only the local name is compared, so a gpx root in any XML namespace passes.
            if (document.Root.Name.LocalName != @"gpx")
            {
                throw new InvalidDataException(@"Cannot read XML");
            }
            XElement element1 = document.Root.Element(XName.Get("metadata"));
            if (element1 == null)
            {
                element1 = NoElement.Value;
            }
            else
            {
                element1 = element1.Element(XName.Get(@"time"));
            }
            // If metadata exists but has no time child, this is null and createdAt stays null.
            XElement timeElement = element1;
            createdAt = null;
            DateTimeOffset parsedTime = new DateTimeOffset();
            // An empty or unparseable time also leaves createdAt null instead of throwing.
            if ((timeElement != null) && (!string.IsNullOrEmpty(timeElement.Value) && DateTimeOffset.TryParse(timeElement.Value, out parsedTime)))
            {
                createdAt = new DateTimeOffset?(parsedTime);
            }
            using (IEnumerator<XElement> trackEnumerator = document.Root.Elements(XName.Get(@"trk")).GetEnumerator())
            {
                while (trackEnumerator.MoveNext())
                {
                    string name;
                    Waypoint point;
                    XElement trackElement = trackEnumerator.Current;
                    point = SitemapCatalog._LoadGpxPoint(trackElement, out name);
                    // A trk without a name child gets the empty key, so all unnamed tracks fall
                    // into one group.
                    name = name ?? string.Empty;
                    // NumberInRoute is the point's position within its group, taken from the
                    // group's count before adding. For example, tracks named A, B, A get "0", "0"
                    // and "1".
                    if (pointsByName.ContainsKey(name))
                    {
                        List<Waypoint> group = pointsByName[name];
                        int index = group.Count;
                        point.NumberInRoute = index.ToString();
                        group.Add(point);
                    }
                    else
                    {
                        point.NumberInRoute = @"0";
                        List<Waypoint> newGroup = new List<Waypoint>();
                        newGroup.Add(point);
                        pointsByName[name] = newGroup;
                    }
                }
            }
            return pointsByName;
        }

        private static Waypoint _LoadGpxPoint(XElement element, out string result)
        {
            string name;
            string time;
            Angle latitudeAngle;
            if (element.Element(XName.Get(@"name")) == null)
            {
                name = null;
            }
            else
            {
                name = element.Element(XName.Get(@"name")).Value;
            }
            result = name;
            if (element.Element(XName.Get(@"time")) == null)
            {
                time = EmptyText.Value;
            }
            else
            {
                time = element.Element(XName.Get(@"time")).Value;
            }
            // The explicit double conversion throws when the lat or lon child is missing, and also
            // when its text is not a number.
            latitudeAngle = new Angle((double)element.Element(XName.Get(@"lat")), Angle.Degree);
            Angle longitudeAngle = new Angle((double)element.Element(XName.Get(@"lon")), Angle.Degree);
            string symbol = element.Element(XName.Get(@"sym"))?.Value;
            GeoPoint? position = null;
            Angle? latitude = new Angle?(latitudeAngle);
            Angle? longitude = new Angle?(longitudeAngle);
            // Only a sym value of exactly "Waypoint" selects OpenMapTrack; any other value, or no
            // sym child, selects GpxTrack.
            CoordinateFormats.CoordinateFormat? format = new CoordinateFormats.CoordinateFormat?((symbol == @"Waypoint") ? CoordinateFormats.CoordinateFormat.OpenMapTrack : CoordinateFormats.CoordinateFormat.GpxTrack);
            Distance? distance = new Distance?();
            // The waypoint's name argument is null; the trk name reaches the caller only through
            // the out parameter.
            return WayPointBuilder.Create(null, time, position, latitude, longitude, format, distance, new Distance?(), new Distance?());
        }

        public List<RouteResult> ReadItems(Stream stream)
        {
            List<RouteResult> results = new List<RouteResult>();
            DateTimeOffset? createdAt;
            using (Dictionary<string, List<Waypoint>>.Enumerator groupEnumerator = SitemapCatalog._LoadGpx(XDocument.Load(stream), out createdAt).GetEnumerator())
            {
                while (groupEnumerator.MoveNext())
                {
                    KeyValuePair<string, List<Waypoint>> group = groupEnumerator.Current;
                    Track route = new Track(group.Value, ReadMode.Gpx);
                    results.Add(new RouteResult(route, Defaults.Value));
                }
            }
            // The Count check keeps First from throwing when the document has no trk elements.
            if (createdAt.HasValue && results.Count > 0)
            {
                List<WayPointInfo> infos = results.First<RouteResult>().WayPointsInfo;
                WayPointInfo info = new WayPointInfo();
                info.Name = @"0";
                DateTimeOffset createdTime = createdAt.Value;
                // Only the DateTime part is kept, so the parsed offset is dropped.
                info.Timestamp = new DateTime?(createdTime.DateTime);
                infos.Add(info);
            }
            return results;
        }
    }
}
