/*
 * Declares a contract for converting between geographic or spatial points and pixel coordinates,
 * loading grid cells into a path writer, finding a nearest result from a circle intersection and
 * computing bounds. It also declares two three-valued enums. Each Try method returns a success
 * flag with its result in an out parameter.
 */
using System;
using System.Collections.Generic;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Geodesy
{

    [Obsolete("Don't use this in new code")]
    public interface IPixelConverter
    {
        bool TryToPixel(out PixelPointF pixel, in GeoPoint geoPoint);

        bool TryToPixel(out PixelPointF pixel, in SPoint point);

        bool TryFromPixel(out SPoint point, in PixelPointF pixel);

        /// <summary>
        /// Unlike the Try overloads, this gives its pixel directly and has no success flag.
        /// </summary>
        PixelPointF ToPixel(in SPoint point);

        bool TryLoadItems(out IPathWriter writer, GeoCell cell);

        /// <summary>
        /// Batch form of the single-cell overload, which takes one cell.
        /// </summary>
        bool TryLoadItems(out IPathWriter writer, IEnumerable<GeoCell> cells);

        bool TryGetNearest(out CustomStruct result, CircleIntersection intersection);

        CustomStruct ComputeBounds(List<SPoint> points);
    }

    public enum LoadState
    {
        Alpha = 0,
        Beta = 1,
        Gamma = 2
    }

    public enum ProcessingStage
    {
        First = 0,
        Second = 1,
        Third = 2
    }
}
