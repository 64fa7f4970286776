/*
 * Finds where a geodesic circle, given by its center and a start point on its rim, crosses a line
 * on which one coordinate is held at fixedValue, and keeps only crossings that lie on the arc from
 * start to end. ComputeIntersections and ComputeIntersectionRange share the same pattern. Each
 * rules out circles that cannot reach the line and estimates a half-width in degrees from the
 * radius. Each then refines the two mirrored candidates, through FindBearingAtDistance or
 * MeasureAlongRoute, filters them with IsBetweenBearings, and orders any surviving pair by
 * nearness to the start. Longitudes are passed through WrapAngleNear with one shared wrap center
 * so that differences do not jump across the wrap.
 */
namespace Geodesy {
    using System;
    
    
    public sealed partial class CircleIntersection {
        
        /// <summary>
        /// Tests a point against one edge of the clip bounds chosen by side 0 to 3. Sides 0 and 1
        /// compare the coordinate read through GeoLatitude with M22 and M23. Sides 2 and 3
        /// compare the coordinate read through GeoLongitude, after wrapping it near M33, with M21 and
        /// M13. Any other side value falls through to the default result.
        /// </summary>
        private static bool TestBoundary(ClipBounds bounds, Zalvedor.Core.Geo.GeoPoint point, int side) {
            Zalvedor.Core.Geo.Angle angle;
            switch (side) {
                case 0:
                    angle = GeoLatitude.Get(ref point);
                    // The comparison is negated and turned into 1 or 0, then matched against a
                    // stored constant, so which outcome yields true is set by that constant and
                    // not by the operator alone.
                    return (!(AngleDegrees.Get(ref angle) <= bounds.M22) ? 1 : 0) == NumericConstants.GetInt32(3096);
                case 1:
                    angle = GeoLatitude.Get(ref point);
                    return (!(AngleDegrees.Get(ref angle) >= bounds.M23) ? 1 : 0) == NumericConstants.GetInt32(3100);
                case 2:
                    angle = GeoLongitude.Get(ref point);
                    // Wrapping near M33 before comparing keeps a longitude on the same side of the
                    // wrap as the bounds, so a point just past the wrap is not judged far outside.
                    return (!(WrapAngleNear(AngleDegrees.Get(ref angle), bounds.M33) <= bounds.M21) ? 1 : 0) == NumericConstants.GetInt32(3104);
                case 3:
                    angle = GeoLongitude.Get(ref point);
                    return (!(WrapAngleNear(AngleDegrees.Get(ref angle), bounds.M33) >= bounds.M13) ? 1 : 0) == NumericConstants.GetInt32(3108);
                // An unknown side never reaches a coordinate test and returns a fixed answer.
                default:
                    return NumericConstants.GetInt32(3112) != 0;
            }
        }
        
        private int ComputeIntersections(out double first, out double second, Zalvedor.Core.Geo.GeoPoint start, Zalvedor.Core.Geo.GeoPoint end, Zalvedor.Core.Geo.GeoPoint center, double anchor, double fixedValue, double wrapCenter, bool clockwise) {
            // Both outputs are assigned up front so every return path leaves them set; paths with
            // fewer than two crossings keep these values in the untouched output.
            first = NumericConstants.GetDouble(3116);
            second = NumericConstants.GetDouble(3124);
            Zalvedor.Core.Geo.Distance anchorOffset;
            Zalvedor.Core.Geo.Distance centerOffset;
            Zalvedor.Core.Geo.Distance radius;
            double centerFirst;
            double centerSecond;
            Zalvedor.Core.Geo.Distance offset;
            double delta;
            double span;
            double halfWidth;
            System.Nullable<double> solution;
            Zalvedor.Core.Geo.GeoPoint lowerPoint;
            Zalvedor.Core.Geo.GeoPoint upperPoint;
            bool lowerAccepted;
            bool upperAccepted;
            Zalvedor.Core.Geo.GeoPoint anchorPoint = GeoPointFromNumbers.Create(anchor, NumericConstants.GetDouble(3132), (Zalvedor.Core.Geo.AngleUnits)NumericConstants.GetInt32(3140));
            anchorOffset = MeridionalArc.Of(ref anchorPoint);
            centerOffset = MeridionalArc.Of(ref center);
            // The radius is the geodesic distance from center to start, so start is taken to lie
            // on the circle.
            radius = GeodesicLine.ComputeDistance2(start, center);
            Zalvedor.Core.Geo.Distance radiusCopy = radius;
            Zalvedor.Core.Geo.Distance gap = DistanceDifference.Of(centerOffset, anchorOffset);
            // If the radius is shorter than the meridional gap between center and anchor, the
            // circle cannot reach the anchor's position, so the method returns before any square
            // root or solver call.
            if (DistanceShorter.Test(radiusCopy, DistanceAbsolute.Of(ref gap))) {
                return NumericConstants.GetInt32(3144);
            }
            Zalvedor.Core.Geo.Angle angle = GeoLatitude.Get(ref center);
            centerFirst = AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref center);
            centerSecond = WrapAngleNear(AngleDegrees.Get(ref angle), wrapCenter);
            offset = DistanceDifference.Of(anchorOffset, centerOffset);
            delta = fixedValue - centerFirst;
            // When the meridional offset is large enough, span scales the radius by delta over
            // that offset. Otherwise it falls back to the radius expressed per angular unit at the
            // center, so a near-zero offset is never used as a divisor.
            if (DistanceGreater.Test(DistanceAbsolute.Of(ref offset), new Zalvedor.Core.Geo.Distance(NumericConstants.GetDouble(3148), (Zalvedor.Core.Geo.Distance.Units)NumericConstants.GetInt32(3156)))) {
                span = DistanceRatio.Of(DistanceTimesFactor.Of(radius, delta), offset);
            } else {
                span = DistanceRatio.Of(radius, MeridionalArcPerPart.Of(ref center, (Zalvedor.Core.Geo.AngleUnits)NumericConstants.GetInt32(3160)));
            }
            // The half-width combines span and delta through Power and SquareRoot, and only serves
            // as the starting guess for the solver below.
            halfWidth = SquareRoot.Of(Power.Of(span, NumericConstants.GetDouble(3164)) - Power.Of(delta, NumericConstants.GetDouble(3172)));
            angle = GeoPointLatitude.Get(ref center);
            solution = FindBearingAtDistance(AngleDegrees.Get(ref angle), radius, anchor, fixedValue, halfWidth);
            // A solver that never reaches its tolerance yields no value, and the method reports a
            // separate early code instead of building points.
            if (!NullableDoubleHasValue.Test(ref solution)) {
                return NumericConstants.GetInt32(3180);
            }
            // The two candidates sit mirrored at minus and plus the solved width around the
            // wrapped center longitude, with fixedValue as their first coordinate.
            lowerPoint = GeoPointFromValues.Create(fixedValue, centerSecond - NullableDoubleValue.Get(ref solution), (Zalvedor.Core.Geo.AngleUnits)NumericConstants.GetInt32(3184));
            upperPoint = GeoPointFromValues.Create(fixedValue, centerSecond + NullableDoubleValue.Get(ref solution), (Zalvedor.Core.Geo.AngleUnits)NumericConstants.GetInt32(3188));
            // Each candidate is checked on its own, so zero, one or both may lie on the arc
            // between start and end in the given direction.
            lowerAccepted = IsBetweenBearings(center, start, end, clockwise, lowerPoint);
            upperAccepted = IsBetweenBearings(center, start, end, clockwise, upperPoint);
            if (lowerAccepted & upperAccepted) {
                angle = GeoLongitude.Get(ref start);
                double startOffset = WrapAngleNear(AngleDegrees.Get(ref angle), wrapCenter) - centerSecond;
                angle = GeoLongitude.Get(ref end);
                double endOffset = WrapAngleNear(AngleDegrees.Get(ref angle), wrapCenter) - centerSecond;
                double negativeRoot = -NullableDoubleValue.Get(ref solution);
                double positiveRoot = NullableDoubleValue.Get(ref solution);
                bool lowerFirst;
                // When start and end fall on the same side of the threshold, the endpoint nearer
                // the fixed line picks the order. If start is nearer, the root closest to start
                // comes first; otherwise the farther root does.
                if (startOffset > NumericConstants.GetDouble(3192) == endOffset > NumericConstants.GetDouble(3200)) {
                    angle = GeoLatitude.Get(ref start);
                    double startFirst = AngleDegrees.Get(ref angle) - centerFirst;
                    angle = GeoLatitude.Get(ref end);
                    double endFirst = AngleDegrees.Get(ref angle) - centerFirst;
                    double fixedOffset = fixedValue - centerFirst;
                    if (AbsoluteValue.Of(startFirst - fixedOffset) < AbsoluteValue.Of(endFirst - fixedOffset)) {
                        lowerFirst = AbsoluteValue.Of(startOffset - negativeRoot) < AbsoluteValue.Of(startOffset - positiveRoot);
                    } else {
                        lowerFirst = AbsoluteValue.Of(startOffset - positiveRoot) < AbsoluteValue.Of(startOffset - negativeRoot);
                    }
                } else {
                    // Example: startOffset -3 and a root of 2 give distances 1 to -2 and 5 to 2,
                    // so the lower point comes first.
                    lowerFirst = AbsoluteValue.Of(startOffset - negativeRoot) < AbsoluteValue.Of(startOffset - positiveRoot);
                }
                // The first output receives the longitude of the crossing reached first, the
                // second output the other.
                if (lowerFirst) {
                    angle = GeoLongitude.Get(ref lowerPoint);
                    first = AngleDegrees.Get(ref angle);
                    angle = GeoLongitude.Get(ref upperPoint);
                    second = AngleDegrees.Get(ref angle);
                } else {
                    angle = GeoLongitude.Get(ref upperPoint);
                    first = AngleDegrees.Get(ref angle);
                    angle = GeoLongitude.Get(ref lowerPoint);
                    second = AngleDegrees.Get(ref angle);
                }
                return NumericConstants.GetInt32(3208);
            }
            // With one accepted candidate only the first output changes; the second keeps its
            // initial value.
            if (lowerAccepted) {
                angle = GeoLongitude.Get(ref lowerPoint);
                first = AngleDegrees.Get(ref angle);
                return NumericConstants.GetInt32(3212);
            }
            if (upperAccepted) {
                angle = GeoLongitude.Get(ref upperPoint);
                first = AngleDegrees.Get(ref angle);
                return NumericConstants.GetInt32(3216);
            }
            return NumericConstants.GetInt32(3220);
        }
        
        /// <summary>
        /// Iterates a value for the second coordinate, holding the first at fixedValue, until the
        /// geodesic distance to the target point matches the radius within a tolerance. It returns
        /// null when the iteration budget runs out.
        /// </summary>
        private System.Nullable<double> FindBearingAtDistance(double coordinate, Zalvedor.Core.Geo.Distance radius, double anchor, double fixedValue, double initialEstimate) {
            Zalvedor.Core.Geo.GeoPoint target = GeoPointFromNumbers.Create(coordinate, NumericConstants.GetDouble(3224), (Zalvedor.Core.Geo.AngleUnits)NumericConstants.GetInt32(3232));
            Zalvedor.Core.Geo.Distance anchorSpan;
            double estimate;
            Zalvedor.Core.Geo.GeoPoint anchorPoint = GeoPointFromNumbers.Create(anchor, NumericConstants.GetDouble(3236), (Zalvedor.Core.Geo.AngleUnits)NumericConstants.GetInt32(3244));
            // The anchor's meridional arc per unit feeds the fixed slope used in every step.
            anchorSpan = MeridionalArcPerPart.Of(ref anchorPoint, (Zalvedor.Core.Geo.AngleUnits)NumericConstants.GetInt32(3248));
            estimate = initialEstimate;
            int iteration;
            Zalvedor.Core.Geo.Distance error;
            double step;
            for (iteration = NumericConstants.GetInt32(3252); iteration < NumericConstants.GetInt32(3300); iteration += NumericConstants.GetInt32(3296)) {
                // The error is the measured distance minus the radius, so its sign shows whether
                // the estimate overshoots or falls short.
                error = DistanceDifference.Of(GeodesicLine.ComputeDistance2(GeoPointFromValues.Create(fixedValue, estimate, (Zalvedor.Core.Geo.AngleUnits)NumericConstants.GetInt32(3256)), target), radius);
                if (DistanceLess.Test(DistanceAbsolute.Of(ref error), new Zalvedor.Core.Geo.Distance(NumericConstants.GetDouble(3260), (Zalvedor.Core.Geo.Distance.Units)NumericConstants.GetInt32(3268)))) {
                    return new System.Nullable<double>(estimate);
                }
                // The step scales the distance error by the radius. It divides by a DegreesToRadians function
                // of the initial estimate, not the current one, times a power of the anchor scale.
                // This keeps the slope fixed rather than re-deriving it on every pass.
                step = SquareRootValue.Of(DistanceMeters.Get(ref radius) * DistanceMeters.Get(ref error) / (DegreesToRadians.Of(initialEstimate) * Power.Of(DistanceMeters.Get(ref anchorSpan), NumericConstants.GetDouble(3272))));
                estimate -= step;
                // Clamping to a band built from multiples of initialEstimate bounds how far the
                // iteration can drift. With an initialEstimate of zero both bounds are zero and
                // the estimate is pinned there.
                estimate = RangeClamp.Of(estimate, initialEstimate * NumericConstants.GetDouble(3280), initialEstimate * NumericConstants.GetDouble(3288));
            }
            // The result is explicitly reset to no value so callers see failure through HasValue.
            System.Nullable<double> none = default;
            NullableDoubleResetter.Reset(ref none);
            return none;
        }
        
        private int ComputeIntersectionRange(ref double first, ref double second, Zalvedor.Core.Geo.GeoPoint start, Zalvedor.Core.Geo.GeoPoint end, Zalvedor.Core.Geo.GeoPoint center, double fixedValue, double limit, double wrapCenter, bool clockwise) {
            // Here the radius comes from GeodesicLine.ComputeLength rather than ComputeDistance2
            // as in ComputeIntersections.
            Zalvedor.Core.Geo.Distance radius = new GeodesicLine(start, center).ComputeLength();
            double centerSecond;
            double span;
            double margin;
            double halfWidth;
            double centerFirst;
            System.Nullable<double> lower;
            System.Nullable<double> upper;
            Zalvedor.Core.Geo.GeoPoint lowerPoint;
            Zalvedor.Core.Geo.GeoPoint upperPoint;
            bool lowerAccepted;
            bool upperAccepted;
            Zalvedor.Core.Geo.Angle angle = GeoLongitude.Get(ref center);
            centerSecond = WrapAngleNear(AngleDegrees.Get(ref angle), wrapCenter);
            // Span is the radius in angular units at the center, and margin is how far limit lies
            // from the center's wrapped longitude.
            span = DistanceRatio.Of(radius, MeridionalArcPerPart.Of(ref center, (Zalvedor.Core.Geo.AngleUnits)NumericConstants.GetInt32(3304)));
            margin = limit - centerSecond;
            // Example: span 2 and margin 3 return early because the circle cannot reach limit,
            // while span 5 and margin 3 go on.
            if (span <= AbsoluteValue.Of(margin)) {
                return NumericConstants.GetInt32(3308);
            }
            halfWidth = SquareRoot.Of(Power.Of(span, NumericConstants.GetDouble(3312)) - Power.Of(margin, NumericConstants.GetDouble(3320)));
            angle = GeoLatitude.Get(ref center);
            centerFirst = AngleDegrees.Get(ref angle);
            // MeasureAlongRoute is called at the center's first coordinate minus and plus the
            // half-width. If either call fails, the method stops with an early code.
            lower = MeasureAlongRoute(center, radius, fixedValue, centerFirst - halfWidth);
            upper = MeasureAlongRoute(center, radius, fixedValue, centerFirst + halfWidth);
            if (!NullableDoubleHasValue.Test(ref lower) || !NullableDoubleHasValue.Test(ref upper)) {
                return NumericConstants.GetInt32(3328);
            }
            // Here the measured values become the first coordinate and fixedValue the second, the
            // reverse of ComputeIntersections.
            lowerPoint = GeoPointFromValues.Create(NullableDoubleValue.Get(ref lower), fixedValue, (Zalvedor.Core.Geo.AngleUnits)NumericConstants.GetInt32(3332));
            upperPoint = GeoPointFromValues.Create(NullableDoubleValue.Get(ref upper), fixedValue, (Zalvedor.Core.Geo.AngleUnits)NumericConstants.GetInt32(3336));
            lowerAccepted = IsBetweenBearings(center, start, end, clockwise, lowerPoint);
            upperAccepted = IsBetweenBearings(center, start, end, clockwise, upperPoint);
            if (lowerAccepted & upperAccepted) {
                angle = GeoLatitude.Get(ref start);
                double startOffset = AngleDegrees.Get(ref angle) - centerFirst;
                angle = GeoLatitude.Get(ref end);
                double endOffset = AngleDegrees.Get(ref angle) - centerFirst;
                double lowerOffset = NullableDoubleValue.Get(ref lower) - centerFirst;
                double upperOffset = NullableDoubleValue.Get(ref upper) - centerFirst;
                bool lowerFirst;
                // The ordering mirrors ComputeIntersections with the axes swapped. The tie-break
                // compares each endpoint's wrapped second coordinate with margin.
                if (startOffset > NumericConstants.GetDouble(3340) == endOffset > NumericConstants.GetDouble(3348)) {
                    angle = GeoLongitude.Get(ref start);
                    double startSecond = WrapAngleNear(AngleDegrees.Get(ref angle), wrapCenter) - centerSecond;
                    angle = GeoLongitude.Get(ref end);
                    double endSecond = WrapAngleNear(AngleDegrees.Get(ref angle), wrapCenter) - centerSecond;
                    if (AbsoluteValue.Of(startSecond - margin) < AbsoluteValue.Of(endSecond - margin)) {
                        lowerFirst = AbsoluteValue.Of(startOffset - lowerOffset) < AbsoluteValue.Of(startOffset - upperOffset);
                    } else {
                        lowerFirst = AbsoluteValue.Of(startOffset - upperOffset) < AbsoluteValue.Of(startOffset - lowerOffset);
                    }
                } else {
                    lowerFirst = AbsoluteValue.Of(startOffset - lowerOffset) < AbsoluteValue.Of(startOffset - upperOffset);
                }
                // The outputs are ref parameters, so on paths with one or no accepted crossing the
                // caller's existing values stay in place.
                if (lowerFirst) {
                    first = NullableDoubleValue.Get(ref lower);
                    second = NullableDoubleValue.Get(ref upper);
                } else {
                    first = NullableDoubleValue.Get(ref upper);
                    second = NullableDoubleValue.Get(ref lower);
                }
                return NumericConstants.GetInt32(3356);
            }
            // A single surviving candidate is written to the first output only.
            if (lowerAccepted) {
                first = NullableDoubleValue.Get(ref lower);
                return NumericConstants.GetInt32(3360);
            }
            if (upperAccepted) {
                first = NullableDoubleValue.Get(ref upper);
                return NumericConstants.GetInt32(3364);
            }
            return NumericConstants.GetInt32(3368);
        }
    }
}
