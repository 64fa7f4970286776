/*
 * Declares interfaces for converting a generic point type to and from PixelPointF, plus a
 * rectangle sequence type that a three-CylRect combiner returns.
 */
using System.Xml.XPath;
using Zalvedor.Core.Geo;
using System.Runtime.InteropServices;
using Zalvedor.Core.Geo.GeoPix;
using System.Collections.Generic;

namespace Geodesy
{
    public interface IRectSequence<PairItem> : System.Collections.Generic.IEnumerable<PairItem>, System.Collections.IEnumerable
    {
        bool IsClosed { get; }
    }

    public interface ICylRectCombiner<PairItem>
    {
        IRectSequence<PairItem> Union(Zalvedor.Core.Geo.CylRect first, Zalvedor.Core.Geo.CylRect second, Zalvedor.Core.Geo.CylRect third);
    }

    public enum RenderMode
    {
        Default, Extended, Reduced
    }

    public interface IPixelConverter2<PairItem> : IGeoPixelTransform, IPixelConverter
    {
        /// <summary>
        /// Reports success as a bool and returns the pixel through out; in passes the point by
        /// read-only reference.
        /// </summary>
        bool TryToPixel(out Zalvedor.Core.Geo.GeoPix.PixelPointF pixel, in PairItem point);
        bool TryFromPixel(out PairItem point, in Zalvedor.Core.Geo.GeoPix.PixelPointF pixel);
        /// <summary>
        /// Returns the pixel directly, with no success flag.
        /// </summary>
        Zalvedor.Core.Geo.GeoPix.PixelPointF ToPixel(in PairItem point);
        bool TryGetRange(out IPathWriter writer, IRectEnumerable<PairItem> rects);
        /// <summary>
        /// Like the other Try members, signals success by its bool result and returns bounds
        /// through out.
        /// </summary>
        bool TryGetBounds(out CustomStruct bounds, ICylRectCombiner<PairItem> combiner);
    }
}
