/*
 * Builds a pixel transform for a render mode over a cylindrical rectangle, using the whole-world
 * rectangle when none is given; a mode outside the three handled cases throws.
 */
using System;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
namespace Geodesy{
[Obsolete("Don't use this in new code")]
public static class CellFactory{
public static IGeoPixelTransform Create(RenderMode mode)
{
return Create(mode, WholeWorldRect.Get());
}
public static IGeoPixelTransform Create(RenderMode mode,CylRect rect
){switch(mode){case RenderMode.Default:return new ContourTracer(IGeoConverter.Standard,rect
);case RenderMode.Extended:return new ExtentProjector(IGeoConverter.Extended,rect
);case RenderMode.Reduced:return new ExtentProjector(IGeoConverter.Reduced,rect
);default:throw InvalidArgumentFactory.Create(ValueFormatter.Format(ResourceLookup.GetString(1484),mode
));}}
}
}
