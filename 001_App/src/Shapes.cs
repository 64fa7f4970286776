using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace App
{
    public enum ShapeKind
    {
        None,
        WholeWorld,
        Rectangle,
        Polygon,
        Text,
        Route
    }

    /// <summary>
    /// The selected area: none, a rectangle, or a feature made of parts and segments.
    /// </summary>
    public abstract class FeatureShape
    {
        protected FeatureShape(ShapeKind kind)
        {
            Kind = kind;
        }

        public ShapeKind Kind { get; protected set; }

        public ShapeKind Mode
        {
            get { return Kind; }
        }

        /// <summary>The bounds of the shape.</summary>
        public virtual CylRect Geometry
        {
            get { return default(CylRect); }
        }

        public virtual IEnumerable<PixelShapePart> PixelParts
        {
            get { return Enumerable.Empty<PixelShapePart>(); }
        }

        public virtual IEnumerable<ShapePart> Parts
        {
            get { return Enumerable.Empty<ShapePart>(); }
        }

        public virtual IEnumerable<ISegment> Segments
        {
            get { return Enumerable.Empty<ISegment>(); }
        }
    }

    public sealed class EmptyShape : FeatureShape
    {
        public EmptyShape()
            : base(ShapeKind.None)
        {
        }
    }

    public sealed class RectangleShape : FeatureShape
    {
        public RectangleShape(CylRect rect)
            : base(ShapeKind.Rectangle)
        {
            Rect = rect;
        }

        public CylRect Rect { get; private set; }

        public override CylRect Geometry
        {
            get { return Rect; }
        }
    }

    /// <summary>A labelled point of a shape, drawn as a drag marker.</summary>
    public sealed class ShapePart
    {
        public ShapePart(GeoPoint location, string label)
        {
            Location = location;
            Label = label;
        }

        public GeoPoint Location { get; private set; }

        public string Label { get; private set; }
    }

    /// <summary>One ring or line of points of a shape.</summary>
    public sealed class PixelShapePart
    {
        private readonly List<SPoint> points;

        public PixelShapePart(IEnumerable<SPoint> points)
        {
            this.points = points.ToList();
        }

        public IEnumerable<GeoPoint> Points
        {
            get { return points.Select(point => point.ToGeoPoint()); }
        }

        public CylRect BoundingBox
        {
            get
            {
                CylRect result = CylRect.Empty;
                foreach (SPoint point in points)
                {
                    result = result.Expand(point);
                }
                return result;
            }
        }
    }

    /// <summary>A segment between two positions.</summary>
    public interface ISegment
    {
        GeoPoint Start { get; }

        GeoPoint End { get; }

        /// <summary>The text saved as the segment's kind.</summary>
        string SegmentKind { get; }

        GeoPoint GetMidpoint();

        Distance GetLength();
    }

    /// <summary>A straight (rhumb) segment; its kind text is what the shape reader turns back into one.</summary>
    public sealed class AnchorSegment : ISegment
    {
        public AnchorSegment(GeoPoint start, GeoPoint end)
        {
            Start = start;
            End = end;
        }

        public GeoPoint Start { get; private set; }

        public GeoPoint End { get; private set; }

        public string SegmentKind
        {
            get { return StringTable.ReadString(5417); }
        }

        public GeoPoint GetMidpoint()
        {
            return Geodesy.GeodesicLine.ComputeMidpoint(Start, End);
        }

        public Distance GetLength()
        {
            return Geodesy.GeodesicLine.ComputeDistance2(Start, End);
        }
    }

    /// <summary>A great-circle segment.</summary>
    public sealed class Journal : ISegment
    {
        public Journal(GeoPoint start, GeoPoint end)
        {
            Start = start;
            End = end;
        }

        public GeoPoint Start { get; private set; }

        public GeoPoint End { get; private set; }

        public string SegmentKind
        {
            get { return nameof(Journal); }
        }

        public GeoPoint GetMidpoint()
        {
            return Geodesy.GeodesicLine.ComputeMidpoint(Start, End);
        }

        public Distance GetLength()
        {
            return Geodesy.GeodesicLine.ComputeDistance2(Start, End);
        }
    }

    /// <summary>
    /// A pair of name lists (as 003's CellSelection): the first is read as Names or Excluded, the
    /// second as Settings or Included.
    /// </summary>
    public sealed class EmptyResult
    {
        public EmptyResult()
            : this(new List<string>(), new List<string>())
        {
        }

        public EmptyResult(IEnumerable<string> first, IEnumerable<string> second)
        {
            Names = first;
            Settings = second;
        }

        public IEnumerable<string> Names { get; private set; }

        public IEnumerable<string> Settings { get; private set; }

        public IEnumerable<string> Excluded
        {
            get { return Names; }
        }

        public IEnumerable<string> Included
        {
            get { return Settings; }
        }

        public IEnumerable<string> Excludes
        {
            get { return Names; }
        }

        public IEnumerable<string> Includes
        {
            get { return Settings; }
        }
    }
}

/// <summary>
/// A feature shape: a route or polygon made of parts and segments, or a text shape naming its
/// start and end ports.
/// </summary>
public sealed class Feature : App.FeatureShape
{
    private readonly List<App.PixelShapePart> parts;
    private readonly List<App.PixelShapePart> hitParts;
    private readonly List<App.ISegment> segments;

    public Feature(App.ShapeKind kind)
        : this(Enumerable.Empty<App.PixelShapePart>(), Enumerable.Empty<App.PixelShapePart>(), Enumerable.Empty<App.ISegment>(), kind, string.Empty)
    {
    }

    public Feature(IEnumerable<App.PixelShapePart> parts, IEnumerable<App.PixelShapePart> hitParts, IEnumerable<App.ISegment> segments, App.ShapeKind kind, string extent)
        : base(kind)
    {
        this.parts = parts.ToList();
        this.hitParts = hitParts.ToList();
        this.segments = segments.ToList();
        Extent = extent;
    }

    public string Extent { get; private set; }

    public string StartPortName { get; set; }

    public string EndPortName { get; set; }

    public IReadOnlyList<App.PixelShapePart> VisibleParts
    {
        get { return parts; }
    }

    public IReadOnlyList<App.PixelShapePart> HitTestParts
    {
        get { return hitParts; }
    }

    public override IEnumerable<App.PixelShapePart> PixelParts
    {
        get { return parts; }
    }

    public override IEnumerable<App.ISegment> Segments
    {
        get { return segments; }
    }

    public override Zalvedor.Core.Geo.CylRect Geometry
    {
        get
        {
            Zalvedor.Core.Geo.CylRect result = default(Zalvedor.Core.Geo.CylRect);
            bool first = true;
            foreach (App.PixelShapePart part in parts)
            {
                Zalvedor.Core.Geo.CylRect box = part.BoundingBox;
                result = first ? box : Zalvedor.Core.Geo.CylRect.Union(ref result, ref box);
                first = false;
            }
            return result;
        }
    }
}
