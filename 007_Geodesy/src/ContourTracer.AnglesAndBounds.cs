/*
 * Converts pixel positions and angles into cylindrical map bounds for the contour tracer. The main
 * path runs through MergeRects: it shifts and unions two pixel rectangles, sends their four
 * corners through ConvertPixelToTile, picks rows and columns according to the heading, then clamps
 * them and wraps them into a CylRect. ConvertPixelToTile reads the shared fields origin,
 * pixelOrigin, cosLat, cosLon, northX, northY and baseLatitude, so those fields must be set before
 * any conversion. The angle helpers clamp a latitude or longitude into a rectangle's extent less a
 * margin. Several methods only forward to baseProjection.
 */
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Geodesy {
    internal sealed partial class ContourTracer : IGeoPixelTransform, IPixelConverter, IPixelConverter2<SPoint> {
        /// <summary>
        /// The sign of limit, checked against two thresholds, picks the direction of the shift. A
        /// value beyond half the circumference moves back by one full circumference plus a fixed
        /// offset, and any other value is only cast.
        /// </summary>
        private static int WrapPixelColumn(long value, int limit) {
            if (limit > NumericConstants.GetInt32(8296)) {
                if (value > HalfCircumferenceUnits.Get()) {
                    return (int)(value - CircumferenceUnits.Get() - NumericConstants.GetInt32(8300));
                }
            }
            else if (limit < NumericConstants.GetInt32(8304)) {
                if (value < -HalfCircumferenceUnits.Get()) {
                    return (int)(value + CircumferenceUnits.Get() + NumericConstants.GetInt32(8308));
                }
            }
            return (int)value;
        }

        /// <summary>
        /// Takes the sum and the difference of the two angles in the requested units, bounds the
        /// sum from below and the difference from above, scales their total, then returns the
        /// cosine of that result read as degrees.
        /// </summary>
        private double ComputeCentralAngle(Angle first, Angle second) {
            double sumTerm = Maximum.Of(AngleInUnits.Get(ref first, (AngleUnits)NumericConstants.GetInt32(8312)) + AngleInUnits.Get(ref second, (AngleUnits)NumericConstants.GetInt32(8316)), NumericConstants.GetDouble(8320));
            double diffTerm = DoubleMinMax.Min(AngleInUnits.Get(ref first, (AngleUnits)NumericConstants.GetInt32(8328)) - AngleInUnits.Get(ref second, (AngleUnits)NumericConstants.GetInt32(8332)), NumericConstants.GetDouble(8336));
            double low = DoubleMinMax.Min(sumTerm, diffTerm);
            double high = Maximum.Of(sumTerm, diffTerm);
            return Cosine.Of(DegreesToRadians.Of((low + high) * NumericConstants.GetDouble(8344)));
        }

        /// <summary>
        /// Only one stage value is accepted, and any other stage throws. Large steps return a
        /// constant and small steps return the cosine from ComputeCentralAngle. A step in between
        /// gives a linear blend of step and that cosine.
        /// </summary>
        private double InterpolateAlongArc(ProcessingStage stage, Angle first, Angle second, int step) {
            if ((int)stage == NumericConstants.GetInt32(8352)) {
                if (step > NumericConstants.GetDouble(8356)) {
                    return NumericConstants.GetDouble(8364);
                }
                double central = ComputeCentralAngle(first, second);
                if (step < NumericConstants.GetDouble(8372)) {
                    return central;
                }
                return ((NumericConstants.GetDouble(8380) - central) * step - NumericConstants.GetDouble(8388) + central * NumericConstants.GetDouble(8396)) / NumericConstants.GetDouble(8404);
            }
            throw InvalidStateErrorFactory.Create(ResourceLookup.GetString(1547));
        }

        /// <summary>
        /// Passes every argument to baseProjection unchanged, so the out values are whatever
        /// baseProjection writes.
        /// </summary>
        private void ResolveSegment(out double first, out double second, ProcessingStage stage, Angle firstAngle, Angle secondAngle, int step) {
            baseProjection.ResolveSegment(
                out first, out second, stage, firstAngle,
                secondAngle, step);
        }

        /// <summary>
        /// North and south are divided by UnitsPerDegree to get degrees. The band shrinks on each
        /// side by a scaled offset, the larger of the scaled height and the heading, and each edge
        /// is also capped by a constant before the angle is clamped into the band.
        /// </summary>
        private Angle PixelToAngle(Angle angle, Angle headingAngle, CylRect rect) {
            double top = (double)CylRectNorth.Get(ref rect) / (double)UnitsPerDegree.Get();
            double bottom = (double)CylRectSouth.Get(ref rect) / (double)UnitsPerDegree.Get();
            double offset = Maximum.Of((top - bottom) * NumericConstants.GetDouble(8412), AngleInUnits.Get(ref headingAngle, (AngleUnits)NumericConstants.GetInt32(8420))) * NumericConstants.GetDouble(8424);
            double upper = Maximum.Of(top - offset, NumericConstants.GetDouble(8432));
            double lower = DoubleMinMax.Min(bottom + offset, NumericConstants.GetDouble(8440));
            return AngleFromDegrees.Create(RangeClamp.Of(AngleInUnits.Get(ref angle, (AngleUnits)NumericConstants.GetInt32(8448)), lower, upper));
        }

        /// <summary>
        /// A rectangle that covers the whole circumference leaves the angle untouched. Narrower
        /// rectangles clamp the longitude between edges pulled inward by a margin.
        /// </summary>
        private Angle ProjectAngleOnRect(Angle angle, Angle headingAngle, CylRect rect) {
            if (CylRectHorizontalLength.Get(ref rect) < CircumferenceUnits.Get()) {
                double left = (double)CylRectWest.Get(ref rect) / (double)UnitsPerDegree.Get();
                double right = (double)CylRectEast.Get(ref rect) / (double)UnitsPerDegree.Get();
                double width = left - right;
                double bias;
                // The bias depends on whether the west edge lies below the east edge, which
                // changes the width used to size the margin.
                if (left < right) {
                    bias = NumericConstants.GetDouble(8460);
                }
                else {
                    bias = NumericConstants.GetDouble(8452);
                }
                double margin = Maximum.Of((width + bias) * NumericConstants.GetDouble(8468), Maximum.Of(AngleInUnits.Get(ref headingAngle, (AngleUnits)NumericConstants.GetInt32(8476)), NumericConstants.GetDouble(8480))) * NumericConstants.GetDouble(8488);
                double upper = left - margin;
                double lower = right + margin;
                double value = AngleInUnits.Get(ref angle, (AngleUnits)NumericConstants.GetInt32(8496));
                SPoint center = CylRectCenter.Get(ref rect);
                // A longitude far from the rectangle's center is first moved one period toward the
                // other side, so the clamp compares values on the same side of the wrap.
                if (AbsoluteValue.Of(value - SPointLongitudeDegrees.Get(ref center)) > NumericConstants.GetDouble(8500)) {
                    if (value > NumericConstants.GetDouble(8508)) {
                        value -= NumericConstants.GetDouble(8516);
                    }
                    else {
                        value += NumericConstants.GetDouble(8524);
                    }
                }
                value = RangeClamp.Of(value, lower, upper);
                // After clamping, the value is brought back into the normal longitude range by one
                // period if the clamp pushed it past either end.
                if (value > NumericConstants.GetDouble(8532)) {
                    value -= NumericConstants.GetDouble(8540);
                }
                else if (value < NumericConstants.GetDouble(8548)) {
                    value += NumericConstants.GetDouble(8556);
                }
                return AngleFromDegrees.Create(value);
            }
            return angle;
        }

        private double WrapValue(double value) {
            return baseProjection.WrapValue(value);
        }

        private double ComputeMercatorY(double value) {
            return baseProjection.ComputeMercatorY(value);
        }

        /// <summary>
        /// Takes the pixel offset from pixelOrigin and rotates it with the stored cosine and north
        /// factors. The column comes directly in units from origin, and the latitude in degrees is
        /// added to baseLatitude and turned into a Mercator row.
        /// </summary>
        private void ConvertPixelToTile(ref long row, ref long column, in PixelPointF point) {
            double deltaX = point._x - pixelOrigin._x;
            double deltaY = point._y - pixelOrigin._y;
            double rawColumn = SPointLongitude.Get(ref origin) + cosLat * deltaX + northX * deltaY;
            double latitude = baseLatitude + (cosLon * deltaX + northY * deltaY) / UnitsPerDegree.Get();
            double rawRow = ComputeMercatorY(latitude) * UnitsPerDegree.Get();
            double clampedColumn = RangeClamp.Of(rawColumn, NumericConstants.GetDouble(8564), NumericConstants.GetDouble(8572));
            double clampedRow = RangeClamp.Of(rawRow, NumericConstants.GetDouble(8580), NumericConstants.GetDouble(8588));
            // Negative values are negated before the constant is added and the result is
            // truncated, then negated again. Because the cast truncates toward zero, the added
            // constant acts on the magnitude in the same way for both signs.
            if (clampedColumn < NumericConstants.GetDouble(8596)) {
                column = -(long)(-clampedColumn + NumericConstants.GetDouble(8612));
            }
            else {
                column = (long)(clampedColumn + NumericConstants.GetDouble(8604));
            }
            row = clampedRow < NumericConstants.GetDouble(8620) ? -(long)(-clampedRow + NumericConstants.GetDouble(8636)) : (long)(clampedRow + NumericConstants.GetDouble(8628));
        }

        public CylRect ViewBounds {
            get {
                return bounds2;
            }
        }

        public CylRect OuterBounds {
            get {
                return horizontalWrap.Cylinder;
            }
        }

        public CylRect InnerBounds {
            get {
                return endSide.Cylinder;
            }
        }

        /// <summary>
        /// Shifts both the given boundaries and the tracer's own pixelBounds by recentMove, then
        /// covers both with one union rectangle.
        /// </summary>
        public CylRect MergeRects(PixelRect boundaries, PixelRect recentMove) {
            PixelRect merged = default;
            PixelRectFromEdges.Assign(ref merged, NumericConstants.GetInt32(8644), NumericConstants.GetInt32(8648), NumericConstants.GetInt32(8652), NumericConstants.GetInt32(8656));
            PixelRect movedBounds = PixelRectShift.Of(boundaries, recentMove);
            PixelRect movedImage = PixelRectShift.Of(pixelBounds, recentMove);
            merged = PixelRectUnion.Of(movedBounds, movedImage);
            PixelPointF[] corners = PixelPointFArrayFactory.Create(NumericConstants.GetInt32(8660));
            // The corners go in the order left-top, right-top, right-bottom, left-bottom, so
            // neighbouring indices are neighbouring corners.
            corners[NumericConstants.GetInt32(8664)] = new PixelPointF((float)merged._left, (float)merged._top);
            corners[NumericConstants.GetInt32(8668)] = new PixelPointF((float)merged._right, (float)merged._top);
            corners[NumericConstants.GetInt32(8672)] = new PixelPointF((float)merged._right, (float)merged._bottom);
            corners[NumericConstants.GetInt32(8676)] = new PixelPointF((float)merged._left, (float)merged._bottom);
            long[] rows = LongArrayFactory.Create(NumericConstants.GetInt32(8680));
            long[] columns = LongArrayFactory.Create(NumericConstants.GetInt32(8684));
            for (int s = NumericConstants.GetInt32(8688); s < NumericConstants.GetInt32(8696); s += NumericConstants.GetInt32(8692)) {
                ConvertPixelToTile(ref rows[s], ref columns[s], in corners[s]);
            }
            // The starting corner comes from the heading bearing divided into sectors. Each later
            // step moves to the next corner, wrapping at the end, and alternately takes a row or a
            // column, so the choice of edges turns with the heading.
            int index = NumericConstants.GetInt32(8700) - (int)(BearingInUnits.Get(ref heading, (AngleUnits)NumericConstants.GetInt32(8704)) / NumericConstants.GetDouble(8708));
            if (index == NumericConstants.GetInt32(8716)) {
                index = NumericConstants.GetInt32(8720);
            }
            long first = rows[index];
            index = index == NumericConstants.GetInt32(8724) ? NumericConstants.GetInt32(8732) : index + NumericConstants.GetInt32(8728);
            long second = columns[index];
            index = index == NumericConstants.GetInt32(8736) ? NumericConstants.GetInt32(8744) : index + NumericConstants.GetInt32(8740);
            long third = rows[index];
            index = index == NumericConstants.GetInt32(8748) ? NumericConstants.GetInt32(8756) : index + NumericConstants.GetInt32(8752);
            long fourth = columns[index];
            // The column edges are limited to less than half a circle on either side of the
            // origin's longitude. This keeps the east and west edges from passing each other
            // before they are wrapped.
            long upperLimit = SPointLongitude.Get(ref origin) + HalfCircleUnits.Get() - NumericConstants.GetInt32(8760);
            long lowerLimit = SPointLongitude.Get(ref origin) - HalfCircleUnits.Get() + NumericConstants.GetInt32(8764);
            if (second > upperLimit) {
                second = upperLimit;
            }
            if (fourth < lowerLimit) {
                fourth = lowerLimit;
            }
            // Both row edges are clamped to the allowed latitude range in either direction.
            first = LongRangeClamp.Of(first, -MaxLatitudeLong.Get(), MaxLatitudeLong.Get());
            third = LongRangeClamp.Of(third, -MaxLatitudeLong.Get(), MaxLatitudeLong.Get());
            // Columns wrap by whole periods of CircumferenceUnits until they lie within plus or minus
            // HalfCircleUnits, so a value several periods out is still brought back in range.
            while (second > HalfCircleUnits.Get()) {
                second -= CircumferenceUnits.Get();
            }
            while (second < -HalfCircleUnits.Get()) {
                second += CircumferenceUnits.Get();
            }
            while (fourth > HalfCircleUnits.Get()) {
                fourth -= CircumferenceUnits.Get();
            }
            while (fourth < -HalfCircleUnits.Get()) {
                fourth += CircumferenceUnits.Get();
            }
            // The edges are passed in the order first row, third row, second column, fourth
            // column.
            return CylRectFromUnits.Create((int)first, (int)third, (int)second, (int)fourth);
        }
    }
}
