/*
 * Keeps a map view's pixel rectangle and its pixel-to-geographic transform in step with the
 * current origin, heading, scale and view size. UpdateBounds centres the pixel rectangle on
 * pixelOrigin, projects the origin, and fills two linked sets of coefficients: cosLat, northX,
 * cosLon and northY, and their inverse matrixA to matrixD. Contains rebuilds the same state for a
 * heading-free view fitted to a rectangle, choosing a new scale. MapLevel and CanFit change scale
 * or origin and then call UpdateBounds or TraceBoundary, so every field read by the conversions is
 * refreshed after each change.
 */
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Geodesy
{
  internal sealed partial class ContourTracer : IGeoPixelTransform, IPixelConverter, IPixelConverter2<SPoint>
  {
    #region Bounds

    /// <summary>
    /// Recomputes all derived viewport fields from pixelOrigin, viewSize, heading, distance, scale
    /// and origin. Right and bottom are left and top plus the view size, so an 800-wide view whose
    /// left edge is 100 gets a right edge of 900.
    /// </summary>
    private void UpdateBounds() {
      pixelBounds._left = pixelOrigin._x - (viewSize._width + NumericConstants.GetInt32(8768)) / NumericConstants.GetInt32(8772);
      pixelBounds._top = pixelOrigin._y - (viewSize._height + NumericConstants.GetInt32(8776)) / NumericConstants.GetInt32(8780);
      pixelBounds._right = pixelBounds._left + viewSize._width;
      pixelBounds._bottom = pixelBounds._top + viewSize._height;
      // Sine and cosine of the heading rotate every coefficient below. The pixel size, forward
      // coefficients and inverse matrix all mix these two values.
      var rotX = BearingSine.Of(ref heading);
      var rotY = BearingCosine.Of(ref heading);
      var viewExtent = IntMaximum.Of(viewSize._width, viewSize._height) * NumericConstants.GetDouble(8784);
      var span = DistanceTimesFactor.Of(distance, scale);
      var spanValue = DistanceInUnits.Get(ref span, (Distance.Units) NumericConstants.GetInt32(8792)) / NumericConstants.GetDouble(8796);
      var originValue = SPointLatitudeDegrees.Get(ref origin);
      // Reads origin's latitude before origin is overwritten further down, so the segment sizes
      // come from the previous origin. ratioX and ratioY divide by them, so they must be nonzero
      // to stay finite.
      ResolveSegment(out var segmentX, out var segmentY, tileLevel, AngleFromDegrees.Create(originValue), Angle.Zero, scale);
      var ratioX = spanValue / segmentX;
      var ratioY = spanValue / segmentY;
      var angleX = AngleFromDegrees.Create(ratioX * viewExtent);
      var angleY = AngleFromDegrees.Create(ratioY * viewExtent);
      var projectedX = PixelToAngle(AngleFromDegrees.Create(originValue), angleX, cylBounds);
      var projectedY = ProjectAngleOnRect(AngleFromDegrees.Create(SPointLongitudeDegrees.Get(ref origin)), angleY, cylBounds);
      // Overwrites baseLongitude and angleScale, which factorY and factorX divide by next. This
      // call must therefore run before those lines.
      ResolveSegment(out baseLongitude, out angleScale, tileLevel, projectedX, angleX, scale);
      origin = new SPoint(AngleInUnits.Get(ref projectedX, (AngleUnits) NumericConstants.GetInt32(8804)),
                          AngleInUnits.Get(ref projectedY, (AngleUnits) NumericConstants.GetInt32(8808)),
                          (AngleUnits) NumericConstants.GetInt32(8812));
      baseLatitude = WrapValue(AngleInUnits.Get(ref projectedX, (AngleUnits) NumericConstants.GetInt32(8816)));
      pixelSize = new PixelSizeF((float) rotX * NumericConstants.GetSingle(8820), -(float) rotY * NumericConstants.GetSingle(8824));
      var factorY = spanValue / angleScale;
      var factorX = spanValue / baseLongitude;
      // Forward coefficients: each is a span factor times the heading's sine or cosine times units
      // per degree, giving a rotated scaling.
      cosLat = factorY * rotX * UnitsPerDegree.Get();
      northX = -factorY * rotY * UnitsPerDegree.Get();
      cosLon = -factorX * rotY * UnitsPerDegree.Get();
      northY = -factorX * rotX * UnitsPerDegree.Get();
      bounds2 = MergeRects(pixelBounds, new PixelRect(NumericConstants.GetInt32(8828), NumericConstants.GetInt32(8832),
                                                      NumericConstants.GetInt32(8836), NumericConstants.GetInt32(8840)));
      // The inverse matrix uses the reciprocals of the same factors with the same sine and cosine,
      // so it pairs with the forward coefficients above.
      var inverseX = NumericConstants.GetDouble(8844) / factorX;
      var inverseY = NumericConstants.GetDouble(8852) / factorY;
      matrixA = rotX * inverseY / UnitsPerDegree.Get();
      matrixB = -rotY * inverseX / UnitsPerDegree.Get();
      matrixC = -rotY * inverseY / UnitsPerDegree.Get();
      matrixD = -rotX * inverseX / UnitsPerDegree.Get();
      // Collects the absolute values of the four matrix entries so the loop below can be sized by
      // the largest of them.
      var values = DoubleArrayFactory.Create(NumericConstants.GetInt32(8860));
      values[NumericConstants.GetInt32(8864)] = AbsoluteValue.Of(matrixA);
      values[NumericConstants.GetInt32(8868)] = AbsoluteValue.Of(matrixB);
      values[NumericConstants.GetInt32(8872)] = AbsoluteValue.Of(matrixC);
      values[NumericConstants.GetInt32(8876)] = AbsoluteValue.Of(matrixD);
      var largest = DoubleArrayMax.Of(values);
      maxTileX = NumericConstants.GetInt32(8880);
      double tileSpan = (long) NumericConstants.GetInt32(8884) << (maxTileX & NumericConstants.GetInt32(8888));
      // Starts from a power-of-two tileSpan set by a masked shift. Each pass lowers maxTileX and
      // rescales tileSpan until the largest entry times tileSpan no longer exceeds the limit.
      while(largest * tileSpan > NumericConstants.GetDouble(8904)) {
        maxTileX -= NumericConstants.GetInt32(8892);
        tileSpan *= NumericConstants.GetDouble(8896);
      }
      // The matrix entries are floored into integer fields at the chosen tileSpan, so those fields
      // depend on the loop's result.
      minTileX = IntegerFloor.Of(tileSpan * NumericConstants.GetDouble(8912) - NumericConstants.GetDouble(8920));
      minTileY = IntegerFloor.Of(matrixA * tileSpan);
      maxTileY = IntegerFloor.Of(matrixB * tileSpan);
      minZoom = IntegerFloor.Of(matrixC * tileSpan);
      maxZoom = IntegerFloor.Of(matrixD * tileSpan);
      // Both ClipFlags are built from the finished pixelBounds and the new origin longitude, so
      // they must come after every assignment above.
      clipMode = new ClipFlags(this, pixelBounds, zoom, SPointLongitude.Get(ref origin));
      endSide = new ClipFlags(this, pixelBounds, NumericConstants.GetInt32(8928), SPointLongitude.Get(ref origin));
      horizontalWrap = clipMode;
      isLocked = IsReady();
    }

    /// <summary>
    /// Fits the view to a rectangle instead of testing membership. It centres origin on the
    /// rectangle, resets heading, picks a new scale and rebuilds the unrotated transform. The fixed
    /// result comes from a constant.
    /// </summary>
    public bool Contains(CylRect rect) {
      // An empty rectangle returns at once and leaves every field unchanged.
      if(CylRectEmpty.Test(ref rect))
        return NumericConstants.GetInt32(8932) != 0;
      var north = WrapValue(CylRectNorthDegrees.Get(ref rect));
      var center = default(SPoint);
      var span = default(Distance);
      var south = WrapValue(CylRectSouthDegrees.Get(ref rect));
      // The centre latitude comes from the mid value of the wrapped north and south edges, passed
      // through ComputeMercatorY. Longitude comes from the rectangle's centre point.
      var middle = (north + south) * NumericConstants.GetDouble(8936);
      var mercatorY = ComputeMercatorY(middle);
      var corner = CylRectCenter.Get(ref rect);
      SPointFromGeoPoint.Assign(ref center, GeoPointFromNumbers.Create(mercatorY, SPointLongitudeDegrees.Get(ref corner),
                                                           (AngleUnits) NumericConstants.GetInt32(8944)));
      origin = center;
      baseLatitude = WrapValue(SPointLatitudeDegrees.Get(ref origin));
      bounds2 = rect;
      heading = Bearing.Zero;
      pixelBounds._left = pixelOrigin._x - (viewSize._width + NumericConstants.GetInt32(8948)) / NumericConstants.GetInt32(8952);
      pixelBounds._top = pixelOrigin._y - (viewSize._height + NumericConstants.GetInt32(8956)) / NumericConstants.GetInt32(8960);
      pixelBounds._right = pixelBounds._left + viewSize._width;
      pixelBounds._bottom = pixelBounds._top + viewSize._height;
      // Degrees per pixel on each axis. A zero view width or height makes these steps and their
      // reciprocals below non-finite.
      var stepY = (WrapValue(CylRectNorthDegrees.Get(ref bounds2)) - WrapValue(CylRectSouthDegrees.Get(ref bounds2))) / viewSize._height;
      var stepX = (double) CylRectHorizontalLength.Get(ref bounds2) / (double) UnitsPerDegree.Get() / viewSize._width;
      DistanceFromValue.Assign(ref span, NumericConstants.GetDouble(8964) * stepY, (Distance.Units) NumericConstants.GetInt32(8972));
      var geoOrigin = SPointGeoPoint.Get(ref origin);
      var originAngle = GeoPointLatitude.Get(ref geoOrigin);
      ResolveSegment(out var segmentX, out var segmentY, tileLevel, originAngle, Angle.Zero, NumericConstants.GetInt32(8976));
      // The new scale is the floor of the span-to-distance ratio times the segment size.
      scale = FloorToInt.Of(DistanceRatio.Of(span, distance) * segmentX);
      baseLongitude = NumericConstants.GetDouble(8980);
      angleScale = NumericConstants.GetDouble(8988);
      pixelSize = new PixelSizeF(NumericConstants.GetSingle(8996), NumericConstants.GetSingle(9000));
      cosLat = stepX * UnitsPerDegree.Get();
      // With heading reset, the terms UpdateBounds scales by the heading cosine are set here from
      // constants instead of being computed.
      northX = NumericConstants.GetDouble(9004);
      cosLon = NumericConstants.GetDouble(9012);
      northY = -stepY * UnitsPerDegree.Get();
      var inverseY = NumericConstants.GetDouble(9020) / stepY;
      var inverseX = NumericConstants.GetDouble(9028) / stepX;
      matrixA = inverseX / UnitsPerDegree.Get();
      matrixB = NumericConstants.GetDouble(9036);
      matrixC = NumericConstants.GetDouble(9044);
      matrixD = -inverseY / UnitsPerDegree.Get();
      var values = DoubleArrayFactory.Create(NumericConstants.GetInt32(9052));
      values[NumericConstants.GetInt32(9056)] = AbsoluteValue.Of(matrixA);
      values[NumericConstants.GetInt32(9060)] = AbsoluteValue.Of(matrixB);
      values[NumericConstants.GetInt32(9064)] = AbsoluteValue.Of(matrixC);
      values[NumericConstants.GetInt32(9068)] = AbsoluteValue.Of(matrixD);
      var largest = DoubleArrayMax.Of(values);
      maxTileX = NumericConstants.GetInt32(9072);
      double tileSpan = (long) NumericConstants.GetInt32(9076) << (maxTileX & NumericConstants.GetInt32(9080));
      while(largest * tileSpan > NumericConstants.GetDouble(9096)) {
        maxTileX -= NumericConstants.GetInt32(9084);
        tileSpan *= NumericConstants.GetDouble(9088);
      }
      minTileX = FloorToInt.Of(tileSpan * NumericConstants.GetDouble(9104) - NumericConstants.GetDouble(9112));
      minTileY = FloorToInt.Of(matrixA * tileSpan);
      maxTileY = NumericConstants.GetInt32(9120);
      minZoom = NumericConstants.GetInt32(9124);
      maxZoom = FloorToInt.Of(matrixD * tileSpan);
      clipMode = new ClipFlags(this, pixelBounds, zoom, SPointLongitude.Get(ref origin));
      endSide = new ClipFlags(this, pixelBounds, NumericConstants.GetInt32(9128), SPointLongitude.Get(ref origin));
      horizontalWrap = clipMode;
      isLocked = IsReady();
      return NumericConstants.GetInt32(9132) != 0;
    }

    /// <summary>
    /// Result rests only on a constant.
    /// </summary>
    private bool IsReady() => NumericConstants.GetInt32(9136) != 0;

    #endregion
    #region Viewport

    public PixelRect PixelViewport => pixelBounds;

    public int ZoomLevel => scale;

    /// <summary>
    /// An unchanged level does nothing. Otherwise the anchor decides whether the whole viewport is
    /// simply recomputed or the anchor pixel's geographic point is passed on.
    /// </summary>
    public void MapLevel(int level, PixelPoint anchor) {
      if(scale == level)
        return;
      // An anchor coordinate equal to the constant skips the anchor and only recomputes bounds at
      // the new level.
      if(anchor._x == NumericConstants.GetInt32(9140) || anchor._y == NumericConstants.GetInt32(9144)) {
        scale = level;
        UpdateBounds();
        return;
      }
      // The anchor is converted under the old scale before scale changes, and the bool result of
      // TryFromPixel is not checked.
      var anchorF = new PixelPointF(anchor);
      TryFromPixel(out SPoint anchorGeo, ref anchorF);
      scale = level;
      TraceBoundary(anchorGeo, anchor);
    }

    /// <summary>
    /// Moves origin to the geographic point at pixelOrigin offset by size, then recomputes the
    /// viewport.
    /// </summary>
    public bool CanFit(PixelSize size, bool exact) {
      // A zero width or height leaves all state unchanged and returns the constant-based result.
      if(size._width != 0 && size._height != 0) {
        var corner = new PixelPointF((float) (pixelOrigin._x + size._width),
                                     (float) (pixelOrigin._y + size._height));
        TryFromPixel(out SPoint cornerGeo, ref corner);
        origin = cornerGeo;
        UpdateBounds();
        return NumericConstants.GetInt32(9148) != 0;
      }
      return NumericConstants.GetInt32(9152) != 0;
    }

    #endregion
  }
}
