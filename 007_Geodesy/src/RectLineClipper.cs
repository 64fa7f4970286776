/*
 * Clips a pixel-space line segment to a rectangle in the Cohen–Sutherland manner and passes only
 * the visible part to a path writer. ClipLine gives each endpoint an outcode and drops segments
 * whose endpoints lie beyond the same side. It passes fully inside segments unchanged and
 * otherwise has ClipToRect move endpoints onto the rectangle edges, one edge at a time. The target
 * cell is only stored and read back.
 */
#pragma warning disable 1591

namespace Geodesy {
  internal struct RectLineClipper {
    private GeoCell target;
    private Zalvedor.Core.Geo.GeoPix.PixelRectF bounds;

    internal RectLineClipper(GeoCell target, Zalvedor.Core.Geo.GeoPix.PixelRectF bounds) {
      this.target = target;
      this.bounds = bounds;
    }

    internal GeoCell Target => target;

    internal void ClipLine(ref IPathWriter output, Zalvedor.Core.Geo.GeoPix.PixelPointF start, Zalvedor.Core.Geo.GeoPix.PixelPointF end) {
      int startCode = ComputeOutCode(bounds, start);
      int endCode = ComputeOutCode(bounds, end);
      // A shared bit means both endpoints lie beyond the same side, so no part of the segment can
      // be visible.
      if ((startCode & endCode) != 0) {
        return;
      }
      // Clipping runs only when at least one endpoint is outside, and ClipToRect may still reject
      // the segment after moving an endpoint.
      if ((startCode | endCode) != 0 && !ClipToRect(ref start, ref end, startCode, endCode, bounds)) {
        return;
      }
      output.AddSegment(start, end);
    }

    private static int ComputeOutCode(Zalvedor.Core.Geo.GeoPix.PixelRectF rect, Zalvedor.Core.Geo.GeoPix.PixelPointF point) {
      int code = NumericConstants.Get(10896);
      // Left and top tests are strict while right and bottom use >=, so a point exactly on the
      // right or bottom edge counts as outside.
      if (point._x < rect._left) {
        code |= NumericConstants.Get(10900);
      }
      if (point._x >= rect._right) {
        code |= NumericConstants.Get(10904);
      }
      if (point._y < rect._top) {
        code |= NumericConstants.Get(10908);
      }
      if (point._y >= rect._bottom) {
        code |= NumericConstants.Get(10912);
      }
      return code;
    }

    private static bool ClipToRect(ref Zalvedor.Core.Geo.GeoPix.PixelPointF start, ref Zalvedor.Core.Geo.GeoPix.PixelPointF end, int startCode, int endCode, Zalvedor.Core.Geo.GeoPix.PixelRectF rect) {
      for (int edge = NumericConstants.Get(10916); edge < NumericConstants.Get(10940); edge += NumericConstants.Get(10936)) {
        int mask = NumericConstants.Get(10920) << (edge & NumericConstants.Get(10924));
        // Only edges that separate the two endpoints need clipping; one endpoint is moved onto the
        // edge and the other stays as the anchor (x0, y0).
        if ((startCode & mask) != (endCode & mask)) {
          bool moveEnd = (startCode & mask) == NumericConstants.Get(10928);
          float x0 = moveEnd ? start._x : end._x;
          float y0 = moveEnd ? start._y : end._y;
          float x1 = moveEnd ? end._x : start._x;
          float y1 = moveEnd ? end._y : start._y;
          switch (edge) {
            case 0:
              // Interpolates from the anchor toward the moved point: anchor (0,0), moved (10,20)
              // and left 4 give t 0.4 and the new point (4,8). Equal x values skip the division
              // and leave the point where it was.
              if (x0 != x1) {
                float t = (rect._left - x0) / (x1 - x0);
                x1 = rect._left;
                y1 = y0 + t * (y1 - y0);
              }
              break;
            case 1:
              if (x0 != x1) {
                float t = (rect._right - x0) / (x1 - x0);
                x1 = rect._right;
                y1 = y0 + t * (y1 - y0);
              }
              break;
            case 2:
              if (y0 != y1) {
                float t = (rect._top - y0) / (y1 - y0);
                y1 = rect._top;
                x1 = x0 + t * (x1 - x0);
              }
              break;
            case 3:
              if (y0 != y1) {
                float t = (rect._bottom - y0) / (y1 - y0);
                y1 = rect._bottom;
                x1 = x0 + t * (x1 - x0);
              }
              break;
          }
          if (moveEnd) {
            end._x = x1;
            end._y = y1;
            endCode = ComputeOutCode(rect, end);
          } else {
            start._x = x1;
            start._y = y1;
            startCode = ComputeOutCode(rect, start);
          }
          // Codes are recomputed after every move, and a newly shared bit ends clipping early
          // because the rest of the segment lies beyond one side.
          if ((startCode & endCode) != 0) {
            return NumericConstants.Get(10932) != 0;
          }
        }
      }
      return NumericConstants.Get(10944) != 0;
    }
  }
}
