/*
 * Holds one map point in geographic and projected form together with its pixel position, which the
 * constructor computes once through the supplied transform; bInExtent keeps the result TryToPixel
 * returned, and no member changes any value after construction.
 */
#pragma warning disable 1591

namespace Geodesy {
  internal sealed class ProjectedMapPoint {
    private readonly Zalvedor.Core.Geo.GeoPix.PixelPointF pixelPoint;
    private Zalvedor.Core.Geo.GeoPix.ProjectedPoint projected;
    private Zalvedor.Core.Geo.GeoPoint geo;
    private bool inExtent;

    internal ProjectedMapPoint(Zalvedor.Core.Geo.GeoPoint geoPoint, Zalvedor.Core.Geo.GeoPix.ProjectedPoint projectedPoint, IGeoPixelTransform transform) {
      Geo = geoPoint;
      Projected = projectedPoint;
      // The transform is cast to IPixelConverter, so a transform that does not implement it throws
      // InvalidCastException here.
      bInExtent = ((IPixelConverter)transform).TryToPixel(out pixelPoint, ref geoPoint);
    }

    public Zalvedor.Core.Geo.GeoPix.ProjectedPoint Projected {
      get => projected;
      private set => projected = value;
    }

    public Zalvedor.Core.Geo.GeoPoint Geo {
      get => geo;
      private set => geo = value;
    }

    public bool bInExtent {
      get => inExtent;
      private set => inExtent = value;
    }

    public Zalvedor.Core.Geo.GeoPix.PixelPointF PixelPoint => pixelPoint;
  }
}
