global using HitPoint = Zalvedor.Draw.Projection;
global using LayerKey = Zalvedor.Draw.HitTestKind;
global using FeatureStyle = Zalvedor.Draw.PaletteItem;
using System;
using System.Collections.Generic;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Zalvedor.Draw
{
    /// <summary>
    /// The map projection a layer set is drawn in.
    /// </summary>
    public enum Transform { Mercator = 0, Equirectangular = 1 }

    /// <summary>
    /// How a layer takes part in hit testing: not at all, every hit, or the first hit only.
    /// </summary>
    public enum HitTestKind { None = 0, All = 1, First = 2 }

    /// <summary>
    /// The nine placements of a label around its anchor.
    /// </summary>
    public enum FontStyle { TopLeft = 0, TopCenter = 1, TopRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, BottomLeft = 6, BottomCenter = 7, BottomRight = 8 }

    /// <summary>
    /// The font family of a label (TextFont.FontFace).
    /// </summary>
    public enum HorizontalAlign { Default = 0, Serif = 1, Monospace = 2, Symbol = 3 }

    /// <summary>
    /// The font variant of a label (TextFont.FontStyle).
    /// </summary>
    public enum VerticalAlign { Default = 0, Italic = 1, Bold = 2 }

    /// <summary>
    /// How an area is filled: plain or with a hatch pattern.
    /// </summary>
    public enum DrawMode { Solid = 0, Hatched = 1 }

    /// <summary>
    /// The dash style of a line.
    /// </summary>
    public enum ItemKind { Solid = 0, Dashed = 1, Dotted = 2 }

    /// <summary>
    /// An item that an ItemSet can find by area.
    /// </summary>
    public interface IIdentifiable
    {
        CylRect BoundingBox { get; }
    }

    /// <summary>
    /// A layer of map items. The items for a view come from Query, which the hit test also uses.
    /// </summary>
    public abstract class MapLayer : HitTestTarget
    {
        protected MapLayer()
        {
        }

        public abstract EntryResult Query(Projection projection, CylRect bounds);

        public sealed override EntryResult TestHit(Projection projection, CylRect rect)
        {
            return Query(projection, rect);
        }
    }

    /// <summary>
    /// Items kept for area searches; adds, removes and searches take the list's lock.
    /// </summary>
    public sealed class ItemList<T> where T : IIdentifiable, IEquatable<T>
    {
        private readonly object syncRoot;
        private readonly List<T> items = new List<T>();

        public ItemList(object syncRoot)
        {
            this.syncRoot = syncRoot;
        }

        public void Add(T item)
        {
            lock (syncRoot)
                items.Add(item);
        }

        public void Remove(T item)
        {
            lock (syncRoot)
                items.Remove(item);
        }

        /// <summary>
        /// Returns the items whose bounding box meets the bounds.
        /// </summary>
        public IEnumerable<T> Search(ref CylRect bounds)
        {
            List<T> result = new List<T>();
            lock (syncRoot)
            {
                foreach (T item in items)
                {
                    if (item.BoundingBox.Intersects(bounds))
                        result.Add(item);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// A group of items drawn with one shape, scaled and then moved by an offset in pixels.
    /// </summary>
    public sealed class Scene : MarkerBase
    {
        private readonly List<MarkerBase> layerItems = new List<MarkerBase>();

        public Scene(MarkerCategory color) : base(color)
        {
            ScaleX = 1;
            ScaleY = 1;
        }

        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }

        /// <summary>
        /// The platform shape the items of the group index into (SceneItem.Id).
        /// </summary>
        public object Shape { get; set; }

        public IList<MarkerBase> LayerItems { get { return layerItems; } }
    }

    /// <summary>
    /// Geometry in pixels: one list of points per part.
    /// </summary>
    public class Container
    {
        private readonly IList<IList<PixelPoint>> parts;

        public Container(IList<IList<PixelPoint>> parts)
        {
            this.parts = parts;
        }

        public IList<IList<PixelPoint>> Parts { get { return parts; } }
    }

    /// <summary>
    /// A closed area in pixels.
    /// </summary>
    public sealed class ProjectedRing : Container
    {
        public ProjectedRing(IList<IList<PixelPoint>> parts) : base(parts)
        {
        }
    }

    /// <summary>
    /// Geometry on the earth that a projection turns into pixels.
    /// </summary>
    public abstract class PolygonSource
    {
        protected abstract IEnumerable<IList<GeoPoint>> GetParts();

        internal IList<IList<PixelPoint>> ProjectParts(Projection projection)
        {
            List<IList<PixelPoint>> result = new List<IList<PixelPoint>>();
            foreach (IList<GeoPoint> part in GetParts())
            {
                List<PixelPoint> points = new List<PixelPoint>(part.Count);
                foreach (GeoPoint point in part)
                    points.Add(new PixelPoint(projection.GeoToPixel(point)));
                result.Add(points);
            }
            return result;
        }

        public Container Project(Projection projection)
        {
            return new Container(ProjectParts(projection));
        }
    }

    public sealed class Polygon : PolygonSource
    {
        private readonly IList<SPoint> points;

        public Polygon(IList<SPoint> points)
        {
            this.points = points;
        }

        protected override IEnumerable<IList<GeoPoint>> GetParts()
        {
            List<GeoPoint> ring = new List<GeoPoint>(points.Count);
            foreach (SPoint point in points)
                ring.Add(point.GeoPoint);
            yield return ring;
        }

        public ProjectedRing ProjectRing(Projection projection)
        {
            return new ProjectedRing(ProjectParts(projection));
        }
    }

    public sealed class LineSegment : PolygonSource
    {
        private readonly GeoPoint start;
        private readonly GeoPoint end;

        public LineSegment(GeoPoint start, GeoPoint end)
        {
            this.start = start;
            this.end = end;
        }

        protected override IEnumerable<IList<GeoPoint>> GetParts()
        {
            yield return new GeoPoint[] { start, end };
        }
    }

    /// <summary>
    /// The outline of the box spanned by two opposite corners.
    /// </summary>
    public sealed class GeoBounds : PolygonSource
    {
        private readonly GeoPoint first;
        private readonly GeoPoint second;

        public GeoBounds(GeoPoint first, GeoPoint second)
        {
            this.first = first;
            this.second = second;
        }

        protected override IEnumerable<IList<GeoPoint>> GetParts()
        {
            GeoPoint third = new GeoPoint(first.Latitude.Degrees, second.Longitude.Degrees, AngleUnits.Degrees);
            GeoPoint fourth = new GeoPoint(second.Latitude.Degrees, first.Longitude.Degrees, AngleUnits.Degrees);
            yield return new GeoPoint[] { first, third, second, fourth, first };
        }
    }

    /// <summary>
    /// A view of the map: centre, size in pixels, dpi and the ground distance one pixel covers at
    /// the centre. Converts between positions and pixels.
    /// </summary>
    public class Projection
    {
        private const double EarthRadius = 6378137.0;

        private readonly Transform transform;
        private GeoPoint center;
        private int dpi;
        private DateTime changed;
        private PixelSize size;
        private Distance pixelDistance;

        public Projection(Transform transform)
        {
            this.transform = transform;
            this.pixelDistance = new Distance(1.0);
        }

        public Transform Transform { get { return transform; } }

        public GeoPoint Center { get { return center; } }

        public int Dpi { get { return dpi; } }

        public PixelSize VPSizeDipInPixelPoint
        {
            get { return size; }
            set { size = value; }
        }

        public Distance PixelDistance
        {
            get { return pixelDistance; }
            set { pixelDistance = value; }
        }

        public void SetDpi(int dpi, DateTime time)
        {
            this.dpi = dpi;
            changed = time;
        }

        public void SetCenter(GeoPoint center, DateTime time)
        {
            this.center = center;
            changed = time;
        }

        /// <summary>
        /// The area the view covers.
        /// </summary>
        public CylRect Bounds
        {
            get
            {
                GeoPoint topLeft = PixelToGeo(new PixelPointF(0, 0));
                GeoPoint bottomRight = PixelToGeo(new PixelPointF(size._width, size._height));
                return new CylRect(new SPoint(topLeft), new SPoint(bottomRight));
            }
        }

        private double UnitsPerPixel()
        {
            double metres = pixelDistance.Meters;
            if (transform == Transform.Mercator)
                return metres / Math.Cos(center.Latitude.Degrees * Math.PI / 180.0);
            return metres;
        }

        private double ToX(double lonDegrees)
        {
            return EarthRadius * lonDegrees * Math.PI / 180.0;
        }

        private double ToY(double latDegrees)
        {
            double lat = latDegrees * Math.PI / 180.0;
            if (transform == Transform.Mercator)
                return EarthRadius * Math.Log(Math.Tan(Math.PI / 4 + lat / 2));
            return EarthRadius * lat;
        }

        private double FromY(double y)
        {
            if (transform == Transform.Mercator)
                return (2 * Math.Atan(Math.Exp(y / EarthRadius)) - Math.PI / 2) * 180.0 / Math.PI;
            return y / EarthRadius * 180.0 / Math.PI;
        }

        /// <summary>
        /// The ground distance across a pixel extent, measured at the centre.
        /// </summary>
        public Distance GetDistance(PixelSize size)
        {
            double pixels = Math.Sqrt((double)size._width * size._width + (double)size._height * size._height);
            return new Distance(pixelDistance.Meters * pixels);
        }

        public PixelPointF GeoToPixel(GeoPoint point)
        {
            double scale = UnitsPerPixel();
            double x = (ToX(point.Longitude.Degrees) - ToX(center.Longitude.Degrees)) / scale + size._width / 2.0;
            double y = (ToY(center.Latitude.Degrees) - ToY(point.Latitude.Degrees)) / scale + size._height / 2.0;
            return new PixelPointF((float)x, (float)y);
        }

        public GeoPoint PixelToGeo(PixelPointF pixel)
        {
            double scale = UnitsPerPixel();
            double x = ToX(center.Longitude.Degrees) + (pixel._x - size._width / 2.0) * scale;
            double y = ToY(center.Latitude.Degrees) - (pixel._y - size._height / 2.0) * scale;
            return new GeoPoint(FromY(y), x / EarthRadius * 180.0 / Math.PI, AngleUnits.Degrees);
        }

        /// <summary>
        /// Projects a position; false where it has no pixel (an invalid position or no pixel size).
        /// </summary>
        public bool TryGeoToPixel(ref PixelPointF pixel, ref GeoPoint point)
        {
            if (!point.IsValid || pixelDistance.Meters <= 0)
                return false;
            pixel = GeoToPixel(point);
            return true;
        }

        public PixelPointF Convert(ref SPoint point)
        {
            return GeoToPixel(point.GeoPoint);
        }

        public void Convert(ref SPoint point, ref PixelPointF pixel)
        {
            point = new SPoint(PixelToGeo(pixel));
        }
    }
}
