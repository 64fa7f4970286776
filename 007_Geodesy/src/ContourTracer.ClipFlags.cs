/*
 * Builds the clip state for one tracing pass. The pixel rectangle is combined by MergeRects with a
 * margin-based rectangle into Cylinder. Tile indices at the given zoom are taken from Cylinder's
 * west and east edges and its center longitude, and the center latitude is kept as Level. The four
 * corners are then projected back to pixels, and Bounds becomes the margin-widened input rectangle
 * cut down to the corners' pixel bounding box.
 */
using Zalvedor.Core.Geo;
using GeoPix = Zalvedor.Core.Geo.GeoPix;



namespace Geodesy {
internal sealed partial class ContourTracer:IGeoPixelTransform, IPixelConverter, IPixelConverter2<SPoint>{
private partial struct ClipFlags{
internal ClipFlags(ContourTracer tracer, GeoPix.PixelRect rect, int margin, int zoom) {
Cylinder=tracer.MergeRects(rect, new GeoPix.PixelRect(margin+NumericConstants.Get(12108), margin+NumericConstants.Get(12112), margin+NumericConstants.Get(12116), margin+NumericConstants.Get(12120)));
MinTileX = ContourTracer.ComputeTileIndex(CylRectWest.Get(ref Cylinder), zoom);
MinTileY = ContourTracer.ComputeTileIndex(CylRectEast.Get(ref Cylinder), zoom);
SPoint point=CylRectCenter.Get(ref Cylinder);
Level = SPointLatitude.Get(ref point);
point=CylRectCenter.Get(ref Cylinder);
Limit = ContourTracer.ComputeTileIndex(SPointLongitude.Get(ref point), zoom);
point=CylRectNorthWest.Get(ref Cylinder);
// Taking the minimum and maximum over all four corners gives a box that holds every corner, even
// when the projection skews the rectangle.
tracer.TryToPixel(out GeoPix.PixelPointF first, ref point);
point=CylRectSouthWest.Get(ref Cylinder);
tracer.TryToPixel(out GeoPix.PixelPointF second, ref point);
point=CylRectNorthEast.Get(ref Cylinder);
tracer.TryToPixel(out GeoPix.PixelPointF third, ref point);
point=CylRectSouthEast.Get(ref Cylinder);
tracer.TryToPixel(out GeoPix.PixelPointF fourth, ref point);
float[] xsForMin=FloatArrayFactory.Create(NumericConstants.Get(12124)); xsForMin[NumericConstants.Get(12128)]=first._x; xsForMin[NumericConstants.Get(12132)]=second._x; xsForMin[NumericConstants.Get(12136)]=third._x; xsForMin[NumericConstants.Get(12140)]=fourth._x;
// Floor for minima and Ceiling for maxima round outward, so corners spanning x 95.3 to 204.6 yield
// 95 and 205.
long minX=(long)Floor.Of(FloatArrayMin.Of(xsForMin));
float[] xsForMax=FloatArrayFactory.Create(NumericConstants.Get(12144)); xsForMax[NumericConstants.Get(12148)]=first._x; xsForMax[NumericConstants.Get(12152)]=second._x; xsForMax[NumericConstants.Get(12156)]=third._x; xsForMax[NumericConstants.Get(12160)]=fourth._x;
long maxX=(long)Ceiling.Of(FloatArrayMax.Of(xsForMax));
float[] ysForMin=FloatArrayFactory.Create(NumericConstants.Get(12164)); ysForMin[NumericConstants.Get(12168)]=first._y; ysForMin[NumericConstants.Get(12172)]=second._y; ysForMin[NumericConstants.Get(12176)]=third._y; ysForMin[NumericConstants.Get(12180)]=fourth._y;
long minY=(long)Floor.Of(FloatArrayMin.Of(ysForMin));
float[] ysForMax=FloatArrayFactory.Create(NumericConstants.Get(12184)); ysForMax[NumericConstants.Get(12188)]=first._y; ysForMax[NumericConstants.Get(12192)]=second._y; ysForMax[NumericConstants.Get(12196)]=third._y; ysForMax[NumericConstants.Get(12200)]=fourth._y;
long maxY=(long)Ceiling.Of(FloatArrayMax.Of(ysForMax));
// Each edge takes the tighter of the margin-widened rect and the corner box. With rect._left 100,
// margin 10 and minX 95, the left edge becomes max(90, 95) = 95.
Bounds._left=(int)LongMaximum.Of(rect._left-margin, minX);
Bounds._right=(int)LongMinimum.Of(rect._right+margin, maxX);
Bounds._top=(int)LongMaximum.Of(rect._top-margin, minY);
Bounds._bottom=(int)LongMinimum.Of(rect._bottom+margin, maxY);}        }
    }
}
