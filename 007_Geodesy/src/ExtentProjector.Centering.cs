/*
 * Keeps the projector's stored centre and heading in step with requests to show a geographic
 * position under a chosen pixel, and adapts the other point types to the SPoint conversions.
 * MapPoint and MapBearing either set the centre or heading directly, when the pixel matches the
 * configured values they check, or hand off to TraceBoundary. TraceBoundary nudges the view over
 * several passes until the target lands on the pixel, then shifts the centre by the remaining
 * offset. Every change to center or heading is followed by RecalculateBounds, so later pixel
 * conversions see the new state. The EdgeRecord, GeoPoint and explicit interface members convert
 * to SPoint and delegate to the same conversion routines.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Geodesy {

  internal sealed partial class ExtentProjector : IPixelConverter2<SPoint>, IGeoPixelTransform, IPixelConverter, IPixelConverter2<EdgeRecord> {

    #region Main members
    /// <summary>
    /// The parameter center shadows the field; this.center is the stored view centre. Each pass
    /// measures the pixel offset between where the target lands and mapCenter. The loop stops on an
    /// exact hit, when the offset's measure grows past a multiple of the previous pass's, or when
    /// the correction step rounds to zero. Large offsets adopt the target as the centre outright,
    /// and small ones are reduced through CanFit. After the loop, the residual offset is turned
    /// back into geographic units and applied to this.center.
    /// </summary>
    void TraceBoundary(SPoint center, PixelPoint mapCenter) {
      RecalculateBounds();

      double minPixVal = NumericConstants.GetDouble(10604);
      PixelSize size = default(PixelSize);
      PixelSize newPad = default(PixelSize);
      PixelSize scalarDrop = default(PixelSize);

      int fevals;
      for (fevals = NumericConstants.GetInt32(10612); fevals < NumericConstants.GetInt32(10720); fevals += NumericConstants.GetInt32(10716)) {
        TryToPixel(out PixelPointF scPixel, in center);
        PixelSizeFromPoints.Assign(ref size, mapCenter, new PixelPoint(scPixel));
        if (size._width == 0 && size._height == 0) break;
        // The measure adds width and height, each raised to a configured power; minPixVal holds
        // the previous pass's value for the growth check below.
        var thisValue = Power.Of(size._width, NumericConstants.GetDouble(10616)) + Power.Of(size._height, NumericConstants.GetDouble(10624));
        // Stopping once the measure grows beyond the configured multiple of the last one ends the
        // loop when corrections stop converging.
        if (thisValue > NumericConstants.GetDouble(10632) * minPixVal) break;
        minPixVal = thisValue;
        if (thisValue > NumericConstants.GetDouble(10640)) {
          this.center = center;
          RecalculateBounds();
        } else {
          PixelPointF mpPixel = new PixelPointF(mapCenter);
          TryFromPixel(out SPoint mapPoint, in mpPixel);
          double mapScale = NumericConstants.GetDouble(10648);
          GeoPoint geo = SPointGeoPoint.Get(ref mapPoint);
          Angle lat = GeoPointLatitude.Get(ref geo);
          // Each reach divides a configured scale by the cosine of its latitude, so dLength grows
          // with the latitude mismatch. With both scales at 1, a point at 60 degrees gives 2 and
          // one at the equator gives 1, a dLength of 1.
          double mapReach = AbsoluteValue.Of(mapScale / Cosine.Of(AngleRadians.Get(ref lat)));
          double centerScale = NumericConstants.GetDouble(10656);
          geo = SPointGeoPoint.Get(ref center);
          lat = GeoPointLatitude.Get(ref geo);
          double dLength = AbsoluteValue.Of(mapReach - AbsoluteValue.Of(centerScale / Cosine.Of(AngleRadians.Get(ref lat))));
          int factor = NumericConstants.GetInt32(10664);
          // Thresholds are tested from the first down, so the first one dLength exceeds picks the
          // factor; if none is exceeded, the default factor stays.
          if (dLength > NumericConstants.GetDouble(10668)) factor = NumericConstants.GetInt32(10676);
          else if (dLength > NumericConstants.GetDouble(10680)) factor = NumericConstants.GetInt32(10688);
          else if (dLength > NumericConstants.GetDouble(10692)) factor = NumericConstants.GetInt32(10700);
          PixelSizeResetter.Reset(ref newPad);
          // Dividing by factor turns a larger latitude mismatch into a smaller step. C# integer
          // division truncates toward zero, so small offsets can give a zero step, which ends the
          // loop below.
          newPad._width = (size._width + factor - NumericConstants.GetInt32(10704)) / factor;
          newPad._height = (size._height + factor - NumericConstants.GetInt32(10708)) / factor;
          PixelSizeFromDimensions.Assign(ref scalarDrop, -newPad._width, -newPad._height);
          if (scalarDrop._height == 0 && scalarDrop._width == 0) break;
          CanFit(scalarDrop, NumericConstants.GetInt32(10712) != 0);
        }
      }

      PixelPointF mcPixel = new PixelPointF(mapCenter);
      TryFromPixel(out SPoint topLeft, in mcPixel);
      // The residual is taken in SPoint units as the point under mapCenter minus the target.
      var latPx = (long)SPointLatitude.Get(ref topLeft) - (long)SPointLatitude.Get(ref center);
      var lngPx = (double)SPointLongitude.Get(ref topLeft) - (double)SPointLongitude.Get(ref center);
      GeoPoint fromGeo = SPointGeoPoint.Get(ref center);
      Angle fromLat = GeoPointLatitude.Get(ref fromGeo);
      // The longitude difference is scaled by the cosine of the target's latitude and divided by
      // that of the stored centre's, keeping the same east-west distance at the new latitude. For
      // example, 1000 units at 60 degrees becomes 500 at the equator.
      var lngDist = lngPx * Cosine.Of(AngleRadians.Get(ref fromLat));
      GeoPoint toGeo = SPointGeoPoint.Get(ref this.center);
      Angle toLat = GeoPointLatitude.Get(ref toGeo);
      var newSC_X = (long)(lngDist / Cosine.Of(AngleRadians.Get(ref toLat)));
      // Subtracting the residual shifts the stored centre by the remaining offset.
      long newSC_Y = SPointLatitude.Get(ref this.center) - latPx;
      // Latitude is clamped to the symmetric range given by MaxLatitudeUnits.
      newSC_Y = LongRangeClamp.Of(newSC_Y, -MaxLatitudeUnits.Get(), MaxLatitudeUnits.Get());
      long newSC_Z = SPointLongitude.Get(ref this.center) - newSC_X;
      // Longitude is wrapped by one full span when it leaves the range given by HalfCircumferenceUnits,
      // so the centre stays on the same side of the date line.
      if (newSC_Z > HalfCircumferenceUnits.Get()) {
        newSC_Z -= CircumferenceUnits.Get();
      } else if (newSC_Z < -HalfCircumferenceUnits.Get()) {
        newSC_Z += CircumferenceUnits.Get();
      }
      this.center = new SPoint((int)newSC_Y, (int)newSC_Z);
      RecalculateBounds();
    }
    #endregion

    #region utilities
    public GeoPoint Origin {
      get { return SPointGeoPoint.Get(ref center); }
    }

    /// <summary>
    /// On a pixel match with the configured values, only geographic distance counts, and the centre
    /// jumps to the new position when far enough from the current one. Otherwise the point now
    /// under mapCenter is compared, and TraceBoundary pins newCenter to that pixel.
    /// </summary>
    public void MapPoint(GeoPoint newCenter, PixelPoint mapCenter) {
      // Positions rejected by GeoPointValid leave the view unchanged.
      if (!GeoPointValid.Test(ref newCenter)) return;
      SPoint oldCenter = new SPoint();
      SPointFromGeoPoint.Assign(ref oldCenter, newCenter);
      // The threshold is distance times stepCount, further multiplied by a separate configured
      // factor in each branch.
      Distance scale = DistanceTimesFactor.Of(distance, stepCount);
      if (mapCenter._x == NumericConstants.GetInt32(10724) || mapCenter._y == NumericConstants.GetInt32(10728)) {
        if (SPointsApart.Test(ref center, oldCenter, DistanceTimesFactor.Of(scale, NumericConstants.GetDouble(10732)))) {
          center = oldCenter;
          RecalculateBounds();
        }
      } else {
        PixelPointF calcCenter = new PixelPointF((float)mapCenter._x, (float)mapCenter._y);
        TryFromPixel(out SPoint latestCenter, in calcCenter);
        if (SPointsApart.Test(ref latestCenter, oldCenter, DistanceTimesFactor.Of(scale, NumericConstants.GetDouble(10740)))) {
          TraceBoundary(oldCenter, mapCenter);
        }
      }
    }

    public Bearing Heading {
      get { return heading; }
    }

    public void MapBearing(Bearing newBearing, PixelPoint mapCenter) {
      if (!BearingUnequal.Test(heading, newBearing)) return;
      else if (mapCenter._x == NumericConstants.GetInt32(10748) || mapCenter._y == NumericConstants.GetInt32(10752)) {
        heading = newBearing;
        RecalculateBounds();
        return;
      } else {
        PixelPointF calcCenter = new PixelPointF((float)mapCenter._x, (float)mapCenter._y);
        // The position under mapCenter is read before heading changes, so TraceBoundary can put
        // that same position back under the pixel after the rotation. Read afterwards, it would
        // already reflect the new heading.
        TryFromPixel(out SPoint latestCenter, in calcCenter);
        heading = newBearing;
        TraceBoundary(latestCenter, mapCenter);
      }
    }
    #endregion

    public bool TryToPixel(out PixelPointF screenPoint, in EdgeRecord geoPoint) {
      SPoint unprojectedPoint = geoPoint.ToSPoint();
      return TryToPixel(out screenPoint, in unprojectedPoint);
    }

    /// <summary>
    /// The EdgeRecord is built whether or not the conversion succeeds, so only the returned flag
    /// tells callers it is usable.
    /// </summary>
    public bool TryFromPixel(out EdgeRecord geoPoint, in PixelPointF screenPoint) {
      SPoint unprojectedPoint;
      var retVal = TryFromPixel(out unprojectedPoint, in screenPoint);
      geoPoint = new EdgeRecord(SPointGeoPoint.Get(ref unprojectedPoint));
      return retVal;
    }

    public PixelPointF ToPixel(in EdgeRecord geoPoint) {
      SPoint unprojectedPoint = geoPoint.ToSPoint();
      return ToPixel(in unprojectedPoint);
    }

    /// <summary>
    /// Each EdgeRecord becomes an SPoint in a new list before delegating; a null list throws from
    /// Select.
    /// </summary>
    public CustomStruct ComputeBounds(List<EdgeRecord> geoPoints) {
      return ComputeBounds(geoPoints.Select(x => x.ToSPoint()).ToList());
    }

    public bool TryToPixel(out PixelPointF screenPoint, in GeoPoint geoPoint) {
      SPoint unprojectedPoint = new SPoint(geoPoint);
      return TryToPixel(out screenPoint, in unprojectedPoint);
    }

    /// <summary>
    /// Both range methods for SPoint pass pointToPixel as the per-point converter, while the
    /// EdgeRecord versions pass entryToPixel.
    /// </summary>
    bool IPixelConverter2<SPoint>.TryGetRange(out IPathWriter output, IRectEnumerable<SPoint> rects) {
      return TryCollectPath<SPoint, IRectEnumerable<SPoint>>(out output, rects, pointToPixel);
    }

    bool IPixelConverter2<SPoint>.TryGetBounds(out CustomStruct output, ICylRectCombiner<SPoint> combiner) {
      return TryCollectStreamedPath<SPoint, ICylRectCombiner<SPoint>>(out output, combiner, pointToPixel);
    }

    bool IPixelConverter2<EdgeRecord>.TryGetRange(out IPathWriter output, IRectEnumerable<EdgeRecord> rects) {
      return TryCollectPath<EdgeRecord, IRectEnumerable<EdgeRecord>>(out output, rects, entryToPixel);
    }

    bool IPixelConverter2<EdgeRecord>.TryGetBounds(out CustomStruct output, ICylRectCombiner<EdgeRecord> combiner) {
      return TryCollectStreamedPath<EdgeRecord, ICylRectCombiner<EdgeRecord>>(out output, combiner, entryToPixel);
    }

    /// <summary>
    /// The explicit members route to the public overloads, so every interface shares one set of
    /// conversions.
    /// </summary>
    bool IPixelConverter2<SPoint>.TryToPixel(out PixelPointF screenPoint, in SPoint geoPoint) {
      return TryToPixel(out screenPoint, in geoPoint);
    }

    bool IPixelConverter2<SPoint>.TryFromPixel(out SPoint geoPoint, in PixelPointF screenPoint) {
      return TryFromPixel(out geoPoint, in screenPoint);
    }

    PixelPointF IPixelConverter2<SPoint>.ToPixel(in SPoint geoPoint) {
      return ToPixel(in geoPoint);
    }

    bool IPixelConverter2<EdgeRecord>.TryToPixel(out PixelPointF screenPoint, in EdgeRecord geoPoint) {
      return TryToPixel(out screenPoint, in geoPoint);
    }

    bool IPixelConverter2<EdgeRecord>.TryFromPixel(out EdgeRecord geoPoint, in PixelPointF screenPoint) {
      return TryFromPixel(out geoPoint, in screenPoint);
    }

    PixelPointF IPixelConverter2<EdgeRecord>.ToPixel(in EdgeRecord geoPoint) {
      return ToPixel(in geoPoint);
    }

    bool IPixelConverter.TryToPixel(out PixelPointF screenPoint, in GeoPoint geoPoint) {
      return TryToPixel(out screenPoint, in geoPoint);
    }

    bool IPixelConverter.TryToPixel(out PixelPointF screenPoint, in SPoint geoPoint) {
      return TryToPixel(out screenPoint, in geoPoint);
    }

    bool IPixelConverter.TryFromPixel(out SPoint geoPoint, in PixelPointF screenPoint) {
      return TryFromPixel(out geoPoint, in screenPoint);
    }

    PixelPointF IPixelConverter.ToPixel(in SPoint geoPoint) {
      return ToPixel(in geoPoint);
    }

    private partial struct ClipPosition {
      /// <summary>
      /// timestamp is set from the wrapped x coordinate before zoom, because ComputeOutcode reads
      /// it together with the y coordinate and the shared context.
      /// </summary>
      public ClipPosition(ProjectedPoint point, int level, ref ClipContext context) {
        position = point;
        timestamp = ExtentProjector.WrapLongitude(ProjectedPointX.Get(ref point), level);
        zoom = ExtentProjector.ComputeOutcode(ProjectedPointY.Get(ref point), timestamp, ref context);
      }
    }
  }
}
