/*
 * Converts between geographic points and pixel positions in a viewport centred on a reference
 * point, and builds path writers from cells. Each ProjectToPixel overload takes the longitude and
 * vertical offsets from the centre, applies a 2x2 matrix and adds the pixel origin. The
 * constructor seeds every field from NumericConstants before calling RecalculateBounds, and the
 * Radius, Tilt and PixelDimensions setters store their value and then call it too. SetBounds picks
 * a zoom level for a geographic rectangle, then calls MapLevel and MapPoint. TryToPixel and
 * TryFromPixel combine the projection with containment tests against bounds3, pixelBounds and
 * pixelExtent.
 */
using System;
using System.Collections.Generic;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Geodesy
{
    internal sealed partial class ExtentProjector : IPixelConverter2<SPoint>, IGeoPixelTransform, IPixelConverter, IPixelConverter2<EdgeRecord>
    {
        private readonly ProcessingStage ellipsoid;
        /// <summary>
        /// Supplies the Project overloads bound into the two delegates, and the NormalizeLongitude
        /// and ComputeLatitudeScale calls used by SetBounds.
        /// </summary>
        private IGeoConverter projector;
        private CylRect extent;
        private ClipContext clipCursor;
        private ClipContext rightTiles;
        private ClipContext boundsCursor;
        /// <summary>
        /// Its longitude is subtracted from every input longitude before the matrix is applied.
        /// </summary>
        private SPoint center;
        private Bearing heading;
        private Distance distance;
        private bool isReady;
        private PixelRect pixelExtent;
        private CylRect bounds3;
        /// <summary>
        /// With the next three fields, forms the matrix used by all three ProjectToPixel overloads:
        /// x = Xx*dx + Xy*dy + origin.x and y = Yx*dx + Yy*dy + origin.y.
        /// </summary>
        private double jacobianXx;
        private double jacobianXy;
        private double jacobianYx;
        private double jacobianYy;
        private int primaryLevel;
        private double basisA;
        private double basisB;
        private double basisC;
        private double basisD;
        /// <summary>
        /// Vertical reference subtracted from a point's vertical value before that offset is scaled
        /// by UnitsPerDegree.
        /// </summary>
        private double centerAngle;
        private double aspectRatio;
        private double baseAngle;
        private int stepCount;
        private PixelSizeF pixelSize2;
        private PixelSize pixelSize;
        private PixelRect pixelBounds;
        /// <summary>
        /// Pixel added after the matrix product; the PixelDimensions setter recomputes it from the
        /// new width and height.
        /// </summary>
        private PixelPoint origin;
        /// <summary>
        /// Both delegates are bound to the projector instance passed to the constructor.
        /// </summary>
        private Func<SPoint, ProjectedPoint> pointToPixel;
        private Func<EdgeRecord, ProjectedPoint> entryToPixel;

        internal ExtentProjector(IGeoConverter projector, CylRect bounds)
        {
            this.projector = projector;
            pointToPixel = new Func<SPoint, ProjectedPoint>(this.projector.Project);
            entryToPixel = new Func<EdgeRecord, ProjectedPoint>(this.projector.Project);
            distance = DistanceFromMeters.Create(NumericConstants.GetDouble(10756));
            // North and south are each clamped into a range from NumericConstants; east and west
            // pass through unchanged.
            extent = new CylRect(
                RangeClamp.Of(CylRectNorthDegrees.Get(ref bounds), NumericConstants.GetDouble(10764), NumericConstants.GetDouble(10772)),
                RangeClamp.Of(CylRectSouthDegrees.Get(ref bounds), NumericConstants.GetDouble(10780), NumericConstants.GetDouble(10788)),
                CylRectEastDegrees.Get(ref bounds),
                CylRectWestDegrees.Get(ref bounds),
                (AngleUnits)NumericConstants.GetInt32(10796));
            ellipsoid = (ProcessingStage)NumericConstants.GetInt32(10800);
            stepCount = NumericConstants.GetInt32(10804);
            center = new SPoint(NumericConstants.GetDouble(10808), NumericConstants.GetDouble(10816), (AngleUnits)NumericConstants.GetInt32(10824));
            centerAngle = NumericConstants.GetDouble(10828);
            aspectRatio = NumericConstants.GetDouble(10836);
            baseAngle = NumericConstants.GetDouble(10844);
            origin = new PixelPoint(NumericConstants.GetInt32(10852), NumericConstants.GetInt32(10856));
            pixelSize = new PixelSize(NumericConstants.GetInt32(10860), NumericConstants.GetInt32(10864));
            primaryLevel = NumericConstants.GetInt32(10868);
            pixelExtent = new PixelRect(NumericConstants.GetInt32(10872), NumericConstants.GetInt32(10876), NumericConstants.GetInt32(10880), NumericConstants.GetInt32(10884));
            heading = BearingFromDegrees.Create(NumericConstants.GetDouble(10888));
            // Called only after every field above has been set.
            RecalculateBounds();
        }

        public void SetBounds(CylRect bounds)
        {
            // The span is the absolute difference of the normalized north and south values, and
            // latScale is computed from their midpoint.
            double lonSpan = AbsoluteValue.Of(projector.NormalizeLongitude(CylRectNorthDegrees.Get(ref bounds)) - projector.NormalizeLongitude(CylRectSouthDegrees.Get(ref bounds)));
            double midValue = (projector.NormalizeLongitude(CylRectNorthDegrees.Get(ref bounds)) + projector.NormalizeLongitude(CylRectSouthDegrees.Get(ref bounds))) / NumericConstants.GetDouble(9412);
            double latScale = projector.ComputeLatitudeScale(midValue);
            double horizontal = lonSpan * NumericConstants.GetDouble(9420) * NumericConstants.GetDouble(9428);
            PixelRect viewport = PixelViewport;
            double viewWidth = PixelRectWidth.Get(ref viewport);
            Distance radius = Radius;
            // Metres represented by one pixel of width at the current radius; the vertical ratio
            // below is built the same way from the rectangle's vertical angle and the viewport
            // height.
            double horizontalRatio = horizontal / (viewWidth * DistanceMeters.Get(ref radius));
            Angle height = CylRectVerticalAngle.Get(ref bounds);
            double vertical = AngleDegrees.Get(ref height) * NumericConstants.GetDouble(9436) * NumericConstants.GetDouble(9444);
            viewport = PixelViewport;
            double viewHeight = PixelRectHeight.Get(ref viewport);
            radius = Radius;
            double verticalRatio = vertical / (viewHeight * DistanceMeters.Get(ref radius));
            // The smaller ratio wins and the cast truncates it: ratios 7.8 and 5.3 give level 5.
            int level = (int)DoubleMinMax.Min(horizontalRatio, verticalRatio);
            int rounded = ZoomLevels.Round(level, (ZoomLevels.Rounding)NumericConstants.GetInt32(9452));
            // If the first rounding falls below a constant fraction of the truncated level, the
            // rounded value is rounded again with a second mode.
            if (rounded < NumericConstants.GetDouble(9456) * level)
            {
                rounded = ZoomLevels.Round(rounded, (ZoomLevels.Rounding)NumericConstants.GetInt32(9464));
            }
            // The level is applied before the point is mapped. The mapped point takes latScale as
            // its first coordinate and the rectangle centre's longitude as its second.
            MapLevel(rounded, DefaultPixelPoint.Create());
            SPoint corner = CylRectCenter.Get(ref bounds);
            MapPoint(GeoPointFromNumbers.Create(latScale, SPointLongitudeDegrees.Get(ref corner), (AngleUnits)NumericConstants.GetInt32(9468)), DefaultPixelPoint.Create());
        }

        public Distance Radius
        {
            get { return distance; }
            // Each assignment calls RecalculateBounds, even when the new radius equals the old
            // one.
            set
            {
                distance = value;
                RecalculateBounds();
            }
        }

        public int Tilt
        {
            get { return primaryLevel; }
            set
            {
                primaryLevel = value;
                RecalculateBounds();
            }
        }

        public PixelSize PixelDimensions
        {
            get { return pixelSize; }
            set
            {
                pixelSize = value;
                // Integer division truncates, so each origin coordinate is a whole pixel.
                origin = new PixelPoint(
                    (pixelSize._width + NumericConstants.GetInt32(9472)) / NumericConstants.GetInt32(9476),
                    (pixelSize._height + NumericConstants.GetInt32(9480)) / NumericConstants.GetInt32(9484));
                RecalculateBounds();
            }
        }

        private void ProjectToPixel(out PixelPointF result, in ProjectedPoint point)
        {
            double dx, dy;
            float x, y;
            // An in parameter cannot be passed by ref, so the getters read a local copy. The copy
            // is reset from point before the second read because the first getter took it by ref.
            ProjectedPoint copy = point;
            // WrapLongitude receives the centre longitude with the X value, and the centre
            // longitude is then subtracted to give dx.
            dx = WrapLongitude(ProjectedPointX.Get(ref copy), SPointLongitude.Get(ref center)) - SPointLongitude.Get(ref center);
            copy = point;
            dy = (ProjectedPointYAsDouble.Get(ref copy) - centerAngle) * UnitsPerDegree.Get();
            // Both results are narrowed from double to float.
            x = (float)(jacobianXx * dx + jacobianXy * dy + origin._x);
            y = (float)(jacobianYx * dx + jacobianYy * dy + origin._y);
            result = new PixelPointF(x, y);
        }

        private void ProjectToPixel(out PixelPointF result, in SPoint point)
        {
            SPoint copy = point;
            double dx = WrapLongitude(SPointLongitude.Get(ref copy), SPointLongitude.Get(ref center)) - SPointLongitude.Get(ref center);
            // The vertical value comes from MeasurePoint rather than from a projected Y.
            double dy = (MeasurePoint(point) - centerAngle) * UnitsPerDegree.Get();
            float x = (float)(jacobianXx * dx + jacobianXy * dy + origin._x);
            float y = (float)(jacobianYx * dx + jacobianYy * dy + origin._y);
            result = new PixelPointF(x, y);
        }

        private PixelPointF ProjectToPixel(in ClipPosition position)
        {
            double dx, dy;
            // The clip position's timestamp is used directly as the longitude value, with no
            // WrapLongitude step, unlike the other two overloads.
            dx = position.GetTimestamp() - SPointLongitude.Get(ref center);
            ProjectedPoint projected = position.GetPosition();
            dy = (ProjectedPointYAsDouble.Get(ref projected) - centerAngle) * UnitsPerDegree.Get();
            return new PixelPointF(
                (float)(jacobianXx * dx + jacobianXy * dy + origin._x),
                (float)(jacobianYx * dx + jacobianYy * dy + origin._y));
        }

        public bool TryToPixel(out PixelPointF pixel, in SPoint point)
        {
            // pixel is written whatever the method returns.
            ProjectToPixel(out pixel, point);
            PixelPoint cell = default;
            if (CylRectContains.Test(ref bounds3, point))
            {
                // The cast truncates toward zero, so -0.5 becomes cell coordinate 0.
                PixelPointFromXY.Assign(ref cell, (int)pixel._x, (int)pixel._y);
                if (PixelRectContains.Test(ref pixelBounds, cell))
                {
                    // The first constant result is returned only when the point lies in bounds3,
                    // its cell lies in pixelBounds and the cell lies outside pixelExtent; every
                    // other case falls through to the second constant.
                    if (!PixelRectContains.Test(ref pixelExtent, cell))
                    {
                        return NumericConstants.GetInt32(9488) != 0;
                    }
                }
            }
            return NumericConstants.GetInt32(9492) != 0;
        }

        public PixelPointF ToPixel(in SPoint point)
        {
            PixelPointF pixel;
            ProjectToPixel(out pixel, point);
            return pixel;
        }

        public bool TryFromPixel(out SPoint point, in PixelPointF pixel)
        {
            long x, y;
            ConvertPixelToTile(out x, out y, pixel);
            // A single wrap first: y equal to HalfCircumference plus 10 becomes -HalfCircumference
            // plus 10.
            if (y > HalfCircumferenceUnits.Get())
            {
                y -= CircumferenceUnits.Get();
            }
            else if (y < -HalfCircumferenceUnits.Get())
            {
                y += CircumferenceUnits.Get();
            }
            // Values still out of range take this branch: x is clamped to the latitude limit and y
            // is wrapped repeatedly. point is still assigned before the constant result is
            // returned.
            if (x < -MaxLatitudeUnits.Get() || x > MaxLatitudeUnits.Get() || y < -HalfCircumferenceUnits.Get() || y > HalfCircumferenceUnits.Get())
            {
                x = LongRangeClamp.Of(x, -MaxLatitudeUnits.Get(), MaxLatitudeUnits.Get());
                while (y > HalfCircumferenceUnits.Get())
                {
                    y -= CircumferenceUnits.Get();
                }
                while (y < -HalfCircumferenceUnits.Get())
                {
                    y += CircumferenceUnits.Get();
                }
                point = new SPoint((int)x, (int)y);
                return NumericConstants.GetInt32(9496) != 0;
            }
            point = new SPoint((int)x, (int)y);
            PixelPoint cell = default;
            // Inside bounds3 and pixelBounds, the result depends on whether the cell lies in
            // pixelExtent; the other failing tests return their own constants.
            if (CylRectContains.Test(ref bounds3, point))
            {
                PixelPointFromXY.Assign(ref cell, (int)pixel._x, (int)pixel._y);
                if (PixelRectContains.Test(ref pixelBounds, cell))
                {
                    return (PixelRectContains.Test(ref pixelExtent, cell) ? 1 : 0) == NumericConstants.GetInt32(9500);
                }
                return NumericConstants.GetInt32(9504) != 0;
            }
            return NumericConstants.GetInt32(9508) != 0;
        }

        public bool TryLoadItems(out IPathWriter writer, IEnumerable<GeoCell> cells)
        {
            writer = default;
            // The writer is reset before any segment is added, so a fresh writer is filled on each
            // call.
            PathWriterResetter.Reset(ref writer);
            // Cells are appended in enumeration order; an empty sequence appends nothing but is
            // still trimmed and tested.
            foreach (GeoCell cell in cells)
            {
                AppendEdgeSegment(ref writer, cell);
            }
            writer.TrimLastSegment();
            // The result compares whether the writer holds more than a single point against a
            // constant.
            return (!writer.HasSinglePoint ? 1 : 0) == NumericConstants.GetInt32(9512);
        }

        public bool TryLoadItems(out IPathWriter writer, GeoCell cell)
        {
            writer = default;
            // Follows the same reset, append, trim and test steps as the sequence overload, for
            // one cell.
            PathWriterResetter.Reset(ref writer);
            AppendEdgeSegment(ref writer, cell);
            writer.TrimLastSegment();
            return (!writer.HasSinglePoint ? 1 : 0) == NumericConstants.GetInt32(9516);
        }
    }
}
