using System;
using System.Collections.Generic;

namespace Zalvedor.Core.Geo.GeoPix
{
    /// <summary>
    /// A pixel position with float coordinates; the fields are written directly by callers.
    /// </summary>
    public struct PixelPointF : IEquatable<PixelPointF>
    {
        public float _x, _y;

        public PixelPointF(float x, float y)
        {
            _x = x;
            _y = y;
        }

        public PixelPointF(PixelPoint p) : this(p._x, p._y)
        {
        }

        public bool Equals(PixelPointF other) => _x == other._x && _y == other._y;
        public override bool Equals(object obj) => obj is PixelPointF p && Equals(p);
        public override int GetHashCode() => HashCode.Combine(_x, _y);
        public static bool operator ==(PixelPointF a, PixelPointF b) => a.Equals(b);
        public static bool operator !=(PixelPointF a, PixelPointF b) => a.Equals(b) == false;

        public override string ToString() => string.Concat("(", _x.ToString(), ", ", _y.ToString(), ")");
    }

    /// <summary>
    /// A pixel position with int coordinates.
    /// </summary>
    public struct PixelPoint : IEquatable<PixelPoint>
    {
        public int _x, _y;

        public PixelPoint(int x, int y)
        {
            _x = x;
            _y = y;
        }

        /// <summary>
        /// The coordinates are cut to whole pixels toward zero.
        /// </summary>
        public PixelPoint(PixelPointF p) : this((int)p._x, (int)p._y)
        {
        }

        public bool Equals(PixelPoint other) => _x == other._x && _y == other._y;
        public override bool Equals(object obj) => obj is PixelPoint p && Equals(p);
        public override int GetHashCode() => HashCode.Combine(_x, _y);
        public static bool operator ==(PixelPoint a, PixelPoint b) => a.Equals(b);
        public static bool operator !=(PixelPoint a, PixelPoint b) => a.Equals(b) == false;

        public override string ToString() => string.Concat("(", _x.ToString(), ", ", _y.ToString(), ")");
    }

    public struct PixelSize
    {
        public int _width, _height;

        public PixelSize(int width, int height)
        {
            _width = width;
            _height = height;
        }

        /// <summary>
        /// The step from <paramref name="from"/> to <paramref name="to"/>.
        /// </summary>
        public PixelSize(PixelPoint from, PixelPoint to) : this(to._x - from._x, to._y - from._y)
        {
        }

        public override string ToString() => string.Concat(_width.ToString(), " x ", _height.ToString());
    }

    public struct PixelSizeF
    {
        public float _width, _height;

        public PixelSizeF(float width, float height)
        {
            _width = width;
            _height = height;
        }
    }

    public struct PixelRect
    {
        public int _left, _top, _right, _bottom;

        public PixelRect(int left, int top, int right, int bottom)
        {
            _left = left;
            _top = top;
            _right = right;
            _bottom = bottom;
        }

        /// <summary>
        /// The corners as a closed path: top-left, top-right, bottom-right, bottom-left.
        /// </summary>
        public List<PixelPoint> ToPoints() => new List<PixelPoint>
        {
            new PixelPoint(_left, _top),
            new PixelPoint(_right, _top),
            new PixelPoint(_right, _bottom),
            new PixelPoint(_left, _bottom),
        };

        public override string ToString() => string.Concat("(", _left.ToString(), ", ", _top.ToString(), ", ", _right.ToString(), ", ", _bottom.ToString(), ")");
    }

    public struct PixelRectF
    {
        public float _left, _top, _right, _bottom;

        public PixelRectF(float left, float top, float right, float bottom)
        {
            _left = left;
            _top = top;
            _right = right;
            _bottom = bottom;
        }

        public PixelRectF(PixelRect r) : this(r._left, r._top, r._right, r._bottom)
        {
        }
    }

    /// <summary>
    /// A point in projected (map) integer coordinates.
    /// </summary>
    public struct ProjectedPoint : IEquatable<ProjectedPoint>
    {
        public int _x, _y;

        public ProjectedPoint(int x, int y)
        {
            _x = x;
            _y = y;
        }

        public bool Equals(ProjectedPoint other) => _x == other._x && _y == other._y;
        public override bool Equals(object obj) => obj is ProjectedPoint p && Equals(p);
        public override int GetHashCode() => HashCode.Combine(_x, _y);
    }

    /// <summary>
    /// A rectangle in projected (map) integer coordinates.
    /// </summary>
    public struct ProjectedRect
    {
        public int _left, _top, _right, _bottom;

        public ProjectedRect(int left, int top, int right, int bottom)
        {
            _left = left;
            _top = top;
            _right = right;
            _bottom = bottom;
        }
    }

    /// <summary>
    /// A point in projected (map) double coordinates; the fields are written directly by callers.
    /// </summary>
    public struct ProjectedPointD
    {
        public double x, y;

        public ProjectedPointD(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() => string.Concat("(", x.ToString(), ", ", y.ToString(), ")");
    }
}
