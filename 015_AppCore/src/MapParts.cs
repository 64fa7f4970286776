using System;
using System.Collections.Generic;
using System.Windows;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
using Zalvedor.Draw;

/// <summary>
/// A run of points in a shape's point array: the index of the first point and the count.
/// </summary>
public struct PathSegment
{
    public PathSegment(int start, int count)
    {
        Start = start;
        Count = count;
    }

    public int Start { get; }
    public int Count { get; }
}

namespace App.Core
{
    /// <summary>
    /// The map control that a selection, touch zoom or scale bar works on.
    /// </summary>
    public interface ISelectionListener : IInputElement
    {
        Projection Projection { get; }
        PixelSize DisplaySize { get; }
        int ZoomLevel { get; }
        void UpdateSelection(PixelSize size);
        void MovePixelPoint(PixelSize move);
        void Scale(double factor, Point center);
        void RoundToFullDistance(int zoomLevel, Point center);
    }

    /// <summary>
    /// A point of a shape in the group's own coordinates.
    /// </summary>
    public struct Vertex
    {
        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }

    /// <summary>
    /// A shape drawn for a group (Scene): its points and the runs of points that make its parts.
    /// </summary>
    public abstract class ShapeBase
    {
        private readonly List<Vertex> vertices = new List<Vertex>();
        private readonly List<PathSegment> segments = new List<PathSegment>();

        protected ShapeBase(ShapeHost host, SPoint position)
        {
            Host = host;
            Position = position;
        }

        public ShapeHost Host { get; }
        public SPoint Position { get; }
        public List<Vertex> Vertices { get { return vertices; } }
        public List<PathSegment> Segments { get { return segments; } }
    }

    public abstract class ShapeFactoryBase
    {
        public abstract ShapeBase CreateShape(ShapeHost host, SPoint position);
    }

    /// <summary>
    /// The area around a pixel that a hit search looks in.
    /// </summary>
    internal static class HitRegionHelper
    {
        internal static CylRect GetQueryRegion(Projection projection, PixelPointF pixel, int radius)
        {
            GeoPoint topLeft = projection.PixelToGeo(new PixelPointF(pixel._x - radius, pixel._y - radius));
            GeoPoint bottomRight = projection.PixelToGeo(new PixelPointF(pixel._x + radius, pixel._y + radius));
            return new CylRect(new SPoint(topLeft), new SPoint(bottomRight));
        }
    }

    /// <summary>
    /// Snaps a zoom level (a scale denominator) to the 1-2-5 series: 1, 2, 5, 10, 20, 50, ...
    /// </summary>
    internal static class ZoomLevelCalculator
    {
        internal enum SnapMode { Down = 0, Up = 1 }

        internal static int Snap(int zoom, SnapMode mode)
        {
            if (zoom <= 1)
                return 1;
            long decade = 1;
            while (decade * 10 <= zoom)
                decade *= 10;
            long[] steps = { decade, decade * 2, decade * 5, decade * 10 };
            if (mode == SnapMode.Down)
            {
                for (int i = steps.Length - 1; i >= 0; i--)
                {
                    if (steps[i] <= zoom)
                        return (int)steps[i];
                }
                return (int)decade;
            }
            foreach (long step in steps)
            {
                if (step >= zoom)
                    return (int)Math.Min(step, int.MaxValue);
            }
            return (int)Math.Min(decade * 10, int.MaxValue);
        }
    }

    sealed partial class HitFinder
    {
        /// <summary>
        /// Exact test of one item against the query point, in pixels.
        /// </summary>
        bool IsHit(Point queryPoint, HitItem item, MapRenderer renderer)
        {
            PointItem point = item as PointItem;
            if (point != null)
            {
                PixelPointF p = point.GetPoint();
                return Distance2(queryPoint, p._x, p._y) <= point.Size * point.Size;
            }
            PolylineItem area = item as PolylineItem;
            if (area != null)
            {
                foreach (IList<PixelPoint> part in area.GetSource().Parts)
                {
                    if (Contains(part, queryPoint))
                        return true;
                }
                return false;
            }
            GeometryItem line = item as GeometryItem;
            if (line != null)
            {
                double reach = Math.Max(line.Weight, 1.0) / 2 + 2;
                foreach (IList<PixelPoint> part in line.GetParent().Parts)
                {
                    for (int i = 1; i < part.Count; i++)
                    {
                        if (SegmentDistance(queryPoint, part[i - 1], part[i]) <= reach)
                            return true;
                    }
                }
                return false;
            }
            LabelItem label = item as LabelItem;
            if (label != null)
            {
                PixelPointF anchor = label.GetAnchorPoint();
                double half = label.Font.FontSize;
                return Math.Abs(queryPoint.X - anchor._x) <= half && Math.Abs(queryPoint.Y - anchor._y) <= half;
            }
            return false;
        }

        static double Distance2(Point a, double x, double y)
        {
            return (a.X - x) * (a.X - x) + (a.Y - y) * (a.Y - y);
        }

        static double SegmentDistance(Point p, PixelPoint a, PixelPoint b)
        {
            double dx = b._x - a._x, dy = b._y - a._y;
            double length2 = dx * dx + dy * dy;
            double t = length2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a._x) * dx + (p.Y - a._y) * dy) / length2));
            return Math.Sqrt(Distance2(p, a._x + t * dx, a._y + t * dy));
        }

        static bool Contains(IList<PixelPoint> ring, Point p)
        {
            bool inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                if ((ring[i]._y > p.Y) != (ring[j]._y > p.Y) &&
                    p.X < (double)(ring[j]._x - ring[i]._x) * (p.Y - ring[i]._y) / (ring[j]._y - ring[i]._y) + ring[i]._x)
                    inside = !inside;
            }
            return inside;
        }
    }
}
