/*
 * Extension methods that fit a pixel transform's level so its view covers a rectangle, and turn a
 * pixel square back into geographic bounds, by setting and reading the transform's own centre,
 * level and view bounds.
 */
using System.Linq;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
namespace Geodesy{
public static class CylRectExtensions{
public static void ExpandToCover(this IGeoPixelTransform transform,CylRect rect){
							var levels=ArrayTable.GetArray((ArrayTable.ArrayKey)NumericConstants.GetInt(7696));
							var low=NumericConstants.GetInt(7700);
							var high=IntArrayLength.GetLength(levels);
							// If no probed level covers the rectangle, the first table entry
							// remains the result.
							var best=levels.First();
							int mid,level;do{
								mid=(low+high)/NumericConstants.GetInt(7704);
								level=levels[mid];
				if(CoversAt(transform,rect,level))
								{
									// The largest covering level is kept and the search moves past
									// it.
									best=IntMaximum.Of(best,level);
									low=mid+NumericConstants.GetInt(7708);
								}
				else 
				{
					high=mid;
				}
							}while(low<high);
// The search leaves the transform at the last probed level, so it is re-centred and set to the
// best level.
var s=transform;var m = CylRectCenter.Get(ref rect);s.MapPoint(SPointGeoPoint.Get(ref m),DefaultPixelPoint.Create());
							transform.MapLevel(best,DefaultPixelPoint.Create());
}
private static bool CoversAt(IGeoPixelTransform transform,CylRect rect,int level){
var i=transform;var g = CylRectCenter.Get(ref rect);i.MapPoint(SPointGeoPoint.Get(ref g),DefaultPixelPoint.Create());
							transform.MapLevel(level,DefaultPixelPoint.Create());
var h=transform.ViewBounds;
return CylRectCovers.Test(ref h,ref rect);
						}
public static CylRect GetCellBounds(this IGeoPixelTransform transform,PixelPointF center,int radius
){PixelPointF corner;CylRect result;SPoint first;bool firstOk;bool secondOk;SPoint second;corner=new PixelPointF(center._x-radius,center._y-radius
);firstOk=transform.TryFromPixel(
out first,ref corner
);corner=new PixelPointF(center._x+radius,center._y+radius
);secondOk=transform.TryFromPixel(out second,ref corner
);if(firstOk&secondOk){CylRect bounds=EmptyCylRectFactory.Create();bounds=CylRectPointUnion.Of(ref bounds,first);result=CylRectPointUnion.Of(ref bounds,second);}else{result=transform.InnerBounds;}return result;
}
}
}
