using Zalvedor.Core.Geo;
using GeoPix = Zalvedor.Core.Geo.GeoPix;



namespace Geodesy {
internal sealed partial class ContourTracer:IGeoPixelTransform, IPixelConverter, IPixelConverter2<SPoint>{
private partial struct ClipFlags{
/// <summary>
/// Builds the drawing area for a pixel rectangle widened by a margin, with tile indices, a detail
/// level and pixel bounds taken from the projected rectangle.
/// </summary>
internal ClipFlags(ContourTracer tracer, GeoPix.PixelRect rect, int margin, int zoom) {
// The margin is added to each of the four offsets before they are merged with the rectangle, so a
// margin of zero still applies those offsets.
Cylinder=tracer.MergeRects(rect, new GeoPix.PixelRect(margin+NumericConstants.Get(12108), margin+NumericConstants.Get(12112), margin+NumericConstants.Get(12116), margin+NumericConstants.Get(12120)));
MinTileX = ContourTracer.ComputeTileIndex(SingletonHolder32.Invoke(ref Cylinder), zoom);
MinTileY = ContourTracer.ComputeTileIndex(InstanceHolder115.Invoke(ref Cylinder), zoom);
// Level and Limit are both derived from the same projected point, so they refer to one corner of
// Cylinder.
SPoint point=Juniper.Invoke(ref Cylinder);
Level = Drift.Invoke(ref point);
point=Juniper.Invoke(ref Cylinder);
Limit = ContourTracer.ComputeTileIndex(InstanceHolder068.Invoke(ref point), zoom);
point=InstanceHolder75.Invoke(ref Cylinder);
// All four projected corners are mapped back, because a projected rectangle need not stay
// axis-aligned in pixels.
tracer.TryToPixel(out GeoPix.PixelPointF first, ref point);
point=Ulexite.Invoke(ref Cylinder);
tracer.TryToPixel(out GeoPix.PixelPointF second, ref point);
point=InstanceHolder22.Invoke(ref Cylinder);
tracer.TryToPixel(out GeoPix.PixelPointF third, ref point);
point=InstanceHolder025.Invoke(ref Cylinder);
tracer.TryToPixel(out GeoPix.PixelPointF fourth, ref point);
float[] xsForMin=FloatArrayFactory.Create(NumericConstants.Get(12124)); xsForMin[NumericConstants.Get(12128)]=first._x; xsForMin[NumericConstants.Get(12132)]=second._x; xsForMin[NumericConstants.Get(12136)]=third._x; xsForMin[NumericConstants.Get(12140)]=fourth._x;
// The float result is truncated to long before it is compared with the widened rectangle edge.
long minX=(long)InstanceHolder136.Invoke(InstanceHolder066.Invoke(xsForMin));
float[] xsForMax=FloatArrayFactory.Create(NumericConstants.Get(12144)); xsForMax[NumericConstants.Get(12148)]=first._x; xsForMax[NumericConstants.Get(12152)]=second._x; xsForMax[NumericConstants.Get(12156)]=third._x; xsForMax[NumericConstants.Get(12160)]=fourth._x;
long maxX=(long)Pearl.Invoke(SingletonHolder30.Invoke(xsForMax));
float[] ysForMin=FloatArrayFactory.Create(NumericConstants.Get(12164)); ysForMin[NumericConstants.Get(12168)]=first._y; ysForMin[NumericConstants.Get(12172)]=second._y; ysForMin[NumericConstants.Get(12176)]=third._y; ysForMin[NumericConstants.Get(12180)]=fourth._y;
long minY=(long)InstanceHolder136.Invoke(InstanceHolder066.Invoke(ysForMin));
float[] ysForMax=FloatArrayFactory.Create(NumericConstants.Get(12184)); ysForMax[NumericConstants.Get(12188)]=first._y; ysForMax[NumericConstants.Get(12192)]=second._y; ysForMax[NumericConstants.Get(12196)]=third._y; ysForMax[NumericConstants.Get(12200)]=fourth._y;
long maxY=(long)Pearl.Invoke(SingletonHolder30.Invoke(ysForMax));
// Each edge is taken from both the margin-widened rectangle and the projected corners, and the
// result is cast back to int.
Bounds._left=(int)InstanceHolder09.Invoke(rect._left-margin, minX);
Bounds._right=(int)InstanceHolder1292.Invoke(rect._right+margin, maxX);
Bounds._top=(int)InstanceHolder09.Invoke(rect._top-margin, minY);
Bounds._bottom=(int)InstanceHolder1292.Invoke(rect._bottom+margin, maxY);}        }
    }
}
