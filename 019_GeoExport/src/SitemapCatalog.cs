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
        bool PageSourceBase.IsKnown(string fileName) => ContainsName(fileName);
        System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => ReadItems(stream);
        System.Collections.Generic.IEnumerable<string> PageSourceBase.Names => KnownNames;
        string PageSourceBase.Label => SourceUrl;
        private static List<string> _SupportedFileExtensions;


        static SitemapCatalog()
        {
            List<string> list1 = new List<string>();
            list1.Add(@"gpx");
            _SupportedFileExtensions = list1;
        }

        public IEnumerable<string> KnownNames =>
            _SupportedFileExtensions;

        public string SourceUrl =>
            @"GPX";

        public bool ContainsName(string fileExtension)
        {
            // The argument is lowercased first, so "GPX" and "gpx" both match the lowercase list
            // entry.
            return this.KnownNames.Contains<string>(fileExtension.ToLowerInvariant());
        }

        private static Dictionary<string, List<Waypoint>> _LoadGpx(XDocument document, out DateTimeOffset? createdAt)
        {
            Dictionary<string, List<Waypoint>> dictionary1 = new Dictionary<string, List<Waypoint>>();
            // Only the local name of the root is checked. The child lookups use names with no
            // namespace, so elements inside an XML namespace are not found.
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
            XElement element2 = element1;
            createdAt = null;
            DateTimeOffset offset1 = new DateTimeOffset();
            // A missing, empty or unparsable time leaves createdAt null instead of failing the
            // load.
            if ((element2 != null) && (!string.IsNullOrEmpty(element2.Value) && DateTimeOffset.TryParse(element2.Value, out offset1)))
            {
                createdAt = new DateTimeOffset?(offset1);
            }
            using (IEnumerator<XElement> enumerator1 = document.Root.Elements(XName.Get(@"trk")).GetEnumerator())
            {
                while (enumerator1.MoveNext())
                {
                    string text1;
                    Waypoint point1;
                    XElement element4 = enumerator1.Current;
                    point1 = SitemapCatalog._LoadGpxPoint(element4, out text1);
                    text1 = text1 ?? string.Empty;
                    // Points are grouped by their name, and NumberInRoute is the point's index
                    // within its group, kept as a string. For example, the third point named "A"
                    // gets "2".
                    if (dictionary1.ContainsKey(text1))
                    {
                        List<Waypoint> list1 = dictionary1[text1];
                        Waypoint item = point1;
                        int num1 = list1.Count;
                        item.NumberInRoute = num1.ToString();
                        list1.Add(item);
                    }
                    else
                    {
                        point1.NumberInRoute = @"0";
                        Dictionary<string, List<Waypoint>> dictionary2 = dictionary1;
                        string text2 = text1;
                        List<Waypoint> list2 = new List<Waypoint>();
                        list2.Add(point1);
                        dictionary2[text2] = list2;
                    }
                }
            }
            return dictionary1;
        }

        private static Waypoint _LoadGpxPoint(XElement element, out string result)
        {
            string text1;
            string text2;
            Angle angle1;
            if (element.Element(XName.Get(@"name")) == null)
            {
                text1 = null;
            }
            else
            {
                text1 = element.Element(XName.Get(@"name")).Value;
            }
            result = text1;
            if (element.Element(XName.Get(@"time")) == null)
            {
                text2 = EmptyText.Value;
            }
            else
            {
                text2 = element.Element(XName.Get(@"time")).Value;
            }
            string text3 = text2;
            // The explicit double cast on XElement throws if lat or lon is missing or is not a
            // number, so one bad point stops the whole load.
            angle1 = new Angle((double)element.Element(XName.Get(@"lat")), Angle.Degree);
            Angle angle2 = new Angle((double)element.Element(XName.Get(@"lon")), Angle.Degree);
            string text4 = element.Element(XName.Get(@"sym"))?.Value;
            string text5 = text3;
            GeoPoint? position = null;
            Angle? latitude = new Angle?(angle1);
            Angle? longitude = new Angle?(angle2);
            // Only an exact, case-sensitive "Waypoint" symbol selects OpenMapTrack. Every other
            // value, or no sym element at all, gives GpxTrack.
            CoordinateFormats.CoordinateFormat? provider = new CoordinateFormats.CoordinateFormat?((text4 == @"Waypoint") ? CoordinateFormats.CoordinateFormat.OpenMapTrack : CoordinateFormats.CoordinateFormat.GpxTrack);
            Distance? depth = new Distance?();
            return WayPointBuilder.Create(null, text5, position, latitude, longitude, provider, depth, new Distance?(), new Distance?());
        }

        public List<RouteResult> ReadItems(Stream stream)
        {
            List<RouteResult> list1 = new List<RouteResult>();
            DateTimeOffset? offset1;
            using (Dictionary<string, List<Waypoint>>.Enumerator enumerator1 = SitemapCatalog._LoadGpx(XDocument.Load(stream), out offset1).GetEnumerator())
            {
                while (enumerator1.MoveNext())
                {
                    KeyValuePair<string, List<Waypoint>> pair1 = enumerator1.Current;
                    // Each name group becomes one route, built from its points in document order.
                    Track route1 = new Track(pair1.Value, ReadMode.Gpx);
                    list1.Add(new RouteResult(route1, Defaults.Value));
                }
            }
            // The creation time is added only to the first route, and only when at least one route
            // was read.
            if (offset1.HasValue && list1.Count > 0)
            {
                List<WayPointInfo> list2 = list1.First<RouteResult>().WayPointsInfo;
                WayPointInfo info1 = new WayPointInfo();
                info1.Name = @"0";
                DateTimeOffset time1 = offset1.Value;
                // DateTimeOffset.DateTime keeps the clock time and drops the offset. For example,
                // 10:00+02:00 is stored as 10:00.
                info1.Timestamp = new DateTime?(time1.DateTime);
                list2.Add(info1);
            }
            return list1;
        }
    }
}
