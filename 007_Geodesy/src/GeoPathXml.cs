/*
 * Converts a CircleIntersection's points to and from an XML element whose "data" attribute holds
 * degree pairs as "lat|lon", joined by commas. Both directions use the invariant culture, so
 * ParseGeoPath reads back what ToXElement writes.
 */
using Zalvedor.Core.Geo;
using System.Globalization;
using System.Xml.Linq;
using System.Linq;

namespace Geodesy
{
    public static class GeoPathXml
    {
        public static CircleIntersection ParseGeoPath(this XElement element)
        {
            string data = (string)element.Attribute("data");
            char[] sep = {','};
            string[] points = data.Split(sep);
            var pts = points.Select(
                text => {
                    string[] parts = text.Split(new[] {'|'});
                    var values = parts.Select(part => double.Parse(part, CultureInfo.InvariantCulture)).ToArray();
                    // For "12.5|-3", this gives latitude 12.5 and longitude -3. Extra parts are
                    // parsed but ignored, and fewer than two parts throw.
                    return new GeoPoint(values[0], values[1], AngleUnits.Degrees);
                }
            ).ToList();
            return new CircleIntersection(pts);
        }
        public static XElement ToXElement(this CircleIntersection path)
        {
            var strings = path.Points.Select(
                point => point.Latitude.Degrees.ToString(CultureInfo.InvariantCulture) + "|" + point.Longitude.Degrees.ToString(CultureInfo.InvariantCulture)
            );
            string pts = string.Join(",", strings);
            // ParseGeoPath never checks the element name, only the attribute.
            return new XElement("GEO", new XAttribute("data", pts));
        }
    }
}
