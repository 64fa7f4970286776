using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Zalvedor.Core.Geo;

namespace App
{
    /// <summary>
    /// The coverage of a catalogue entry: its areas and the rectangle around them.
    /// </summary>
    public sealed class MetricExtent
    {
        private readonly List<LimitArea> areas;

        public MetricExtent(IEnumerable<LimitArea> areas)
        {
            this.areas = areas.ToList();
            CylRect bounds = CylRect.Empty;
            foreach (var point in this.areas.SelectMany(area => area.Points))
            {
                bounds = bounds.Expand(point);
            }
            Bounds = bounds;
        }

        public IReadOnlyList<LimitArea> Areas => areas;

        public CylRect Bounds { get; private set; }

        /// <summary>
        /// Reads an extent element whose children are the areas; each child of an area is a vertex
        /// with "lat" and "lon" attributes in decimal degrees. A missing element gives an extent
        /// with no areas.
        /// </summary>
        public static MetricExtent FromXml(XElement element)
        {
            if (element == null)
            {
                return new MetricExtent(Enumerable.Empty<LimitArea>());
            }
            return new MetricExtent(element.Elements().Select(area => new LimitArea(area.Elements().Select(ReadPoint))));
        }

        private static SPoint ReadPoint(XElement element)
        {
            double latitude = double.Parse((string)element.Attribute("lat"), CultureInfo.InvariantCulture);
            double longitude = double.Parse((string)element.Attribute("lon"), CultureInfo.InvariantCulture);
            return SPoint.FromDegs(latitude, longitude);
        }

        /// <summary>
        /// Whether one of the areas overlaps the cell's outline.
        /// </summary>
        public bool Intersects(Cell cell)
        {
            if (!Bounds.Intersects(cell.Bounds))
            {
                return false;
            }
            return areas.Any(area => PolygonMath.Overlaps(area.Points, cell.Points));
        }
    }

    /// <summary>
    /// One closed coverage outline; the last vertex joins the first.
    /// </summary>
    public sealed class LimitArea
    {
        private readonly List<SPoint> points;

        public LimitArea(IEnumerable<SPoint> points)
        {
            this.points = points.ToList();
        }

        public IReadOnlyList<SPoint> Points => points;
    }

    /// <summary>
    /// An outline to select catalogue entries by, such as a drawn region.
    /// </summary>
    public sealed class Cell
    {
        private readonly List<SPoint> points;

        public Cell(IEnumerable<SPoint> points)
        {
            this.points = points.ToList();
            CylRect bounds = CylRect.Empty;
            foreach (var point in this.points)
            {
                bounds = bounds.Expand(point);
            }
            Bounds = bounds;
        }

        public IReadOnlyList<SPoint> Points => points;

        public CylRect Bounds { get; private set; }
    }

    /// <summary>
    /// Plane geometry on the integer latitude and longitude of points.
    /// </summary>
    internal static class PolygonMath
    {
        /// <summary>
        /// Whether the point lies inside the closed outline (even-odd rule).
        /// </summary>
        internal static bool Contains(IReadOnlyList<SPoint> outline, SPoint point)
        {
            bool inside = false;
            for (int i = 0, j = outline.Count - 1; i < outline.Count; j = i++)
            {
                double yi = outline[i].Latitude, xi = outline[i].Longitude;
                double yj = outline[j].Latitude, xj = outline[j].Longitude;
                if ((yi > point.Latitude) != (yj > point.Latitude)
                    && point.Longitude < (xj - xi) * (point.Latitude - yi) / (yj - yi) + xi)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>
        /// Whether the segment a-b crosses or touches the segment c-d.
        /// </summary>
        internal static bool SegmentsCross(SPoint a, SPoint b, SPoint c, SPoint d)
        {
            long d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
            {
                return true;
            }
            return (d1 == 0 && OnSegment(c, d, a)) || (d2 == 0 && OnSegment(c, d, b))
                || (d3 == 0 && OnSegment(a, b, c)) || (d4 == 0 && OnSegment(a, b, d));
        }

        /// <summary>
        /// Whether the segment a-b crosses the closed outline or lies inside it.
        /// </summary>
        internal static bool SegmentTouches(SPoint a, SPoint b, IReadOnlyList<SPoint> outline)
        {
            for (int i = 0, j = outline.Count - 1; i < outline.Count; j = i++)
            {
                if (SegmentsCross(a, b, outline[j], outline[i]))
                {
                    return true;
                }
            }
            return outline.Count > 2 && Contains(outline, a);
        }

        /// <summary>
        /// Whether two closed outlines share any point.
        /// </summary>
        internal static bool Overlaps(IReadOnlyList<SPoint> first, IReadOnlyList<SPoint> second)
        {
            if (first.Count == 0 || second.Count == 0)
            {
                return false;
            }
            for (int i = 0, j = first.Count - 1; i < first.Count; j = i++)
            {
                if (SegmentTouches(first[j], first[i], second))
                {
                    return true;
                }
            }
            return second.Count > 2 && first.Count > 2 && Contains(first, second[0]);
        }

        private static long Cross(SPoint o, SPoint a, SPoint b)
        {
            long value = ((long)a.Longitude - o.Longitude) * ((long)b.Latitude - o.Latitude)
                - ((long)a.Latitude - o.Latitude) * ((long)b.Longitude - o.Longitude);
            return Math.Sign(value);
        }

        private static bool OnSegment(SPoint a, SPoint b, SPoint p)
        {
            return Math.Min(a.Longitude, b.Longitude) <= p.Longitude && p.Longitude <= Math.Max(a.Longitude, b.Longitude)
                && Math.Min(a.Latitude, b.Latitude) <= p.Latitude && p.Latitude <= Math.Max(a.Latitude, b.Latitude);
        }
    }
}
