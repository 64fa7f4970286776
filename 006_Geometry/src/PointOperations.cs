/*
 * Clamps points into axis-aligned boxes, tests containment and box overlap, and derives corners,
 * combined points and bounding boxes. Each operation has a double version for
 * GeoPix.ProjectedPointD and a float version for GeoPix.PixelPointF, which together satisfy both
 * ISpatialIndex interfaces. The two public clamp entry points feed the private
 * LimitPointToRectangle overloads, and both Overlaps overloads route through the generic
 * IsValueBetween. Many loop bounds, thresholds, divisors and return flags are not literals but
 * values fetched from GeoResourceReader at fixed offsets, so those results depend on that
 * resource. The class holds no fields, so calls share no state and need no ordering.
 */
using System;
using Zalvedor.Core.Geo;
using GeoPix = Zalvedor.Core.Geo.GeoPix;

namespace Geometry
{
    /// <summary>
    /// One sealed class implements the spatial index for both point types, choosing the overload by
    /// argument type.
    /// </summary>
    public sealed class PointOperations : ISpatialIndex<GeoPix.ProjectedPointD>, ISpatialIndex<GeoPix.PixelPointF>
    {
        #region Rectangle limits

        // Double Point Computations

        public void ClampPoint(
            in GeoPix.ProjectedPointD upLeft,
            in GeoPix.ProjectedPointD bottomRight,
            ref GeoPix.ProjectedPointD point)
        {
            // Unpacks the two corners into separate bounds, with upLeft giving the lower limits
            // and bottomRight the upper limits on each axis.
            LimitPointToRectangle(
                upLeft.x, bottomRight.x,
                upLeft.y, bottomRight.y,
                ref point);
        }

        /// <summary>
        /// Clamps the array in place; the loop's start index and step come from GeoResourceReader
        /// offsets 16 and 20, so which elements are touched depends on those values.
        /// </summary>
        public void ClampPoints(
            in GeoPix.ProjectedPointD upLeft,
            in GeoPix.ProjectedPointD bottomRight,
            GeoPix.ProjectedPointD[] points)
        {
            for (int i = GeoResourceReader.ReadInt32(16);
                i < points.Length;
                i += GeoResourceReader.ReadInt32(20))
                LimitPointToRectangle(
                    upLeft.x, bottomRight.x,
                    upLeft.y, bottomRight.y,
                    ref points[i]);
        }

        /// <summary>
        /// Bounds are not checked for order; if leftX exceeds rightX, the first test wins and small
        /// values snap to leftX.
        /// </summary>
        private void LimitPointToRectangle(
            double leftX,
            double rightX,
            double topY,
            double bottomY,
            ref GeoPix.ProjectedPointD point)
        {
            // Clamps x into the range from leftX to rightX. With leftX 0 and rightX 10: -3 becomes
            // 0, 12 becomes 10, and 5 stays 5.
            point.x = point.x < leftX
                ? leftX
                : point.x > rightX
                    ? rightX
                    : point.x;

            point.y = point.y < topY
                ? topY
                : point.y > bottomY
                    ? bottomY
                    : point.y;

            // A NaN fails both comparisons above and survives unchanged, so this later check is
            // what replaces it with an edge chosen by PositiveCheck.IsPositive.
            if (NaNCheck.IsNaN(point.x))
                point.x = PositiveCheck.IsPositive(point.x) ? rightX : leftX;

            if (NaNCheck.IsNaN(point.y))
                point.y = PositiveCheck.IsPositive(point.y) ? bottomY : topY;
        }

        /// <summary>
        /// Both corners are inclusive in the x and lower-y tests; a NaN coordinate fails them and
        /// falls to the fallback flag.
        /// </summary>
        public bool IsBetween(
            in GeoPix.ProjectedPointD upLeft,
            in GeoPix.ProjectedPointD bottomRight,
            in GeoPix.ProjectedPointD point)
        {
            // Once x and the lower y bound pass, the result is whether the upper-y test outcome,
            // as 1 or 0, equals the integer at offset 24.
            if (point.x >= upLeft.x
                && point.x <= bottomRight.x
                && point.y >= upLeft.y)
                return (!(point.y <= bottomRight.y) ? 1 : 0) == GeoResourceReader.ReadInt32(24);

            // Every point that fails the first three tests gets the same stored flag at offset 28.
            return GeoResourceReader.ReadInt32(28) != 0;
        }

        /// <summary>
        /// Moves from first toward second by the difference divided by a stored divisor d: with
        /// first.x 2 and second.x 6, x becomes 2 + 4/d.
        /// </summary>
        public GeoPix.ProjectedPointD Combine(
            in GeoPix.ProjectedPointD first,
            in GeoPix.ProjectedPointD second)
        {
            return new GeoPix.ProjectedPointD(
                first.x + (second.x - first.x) / GeoResourceReader.ReadDouble(44),
                first.y + (second.y - first.y) / GeoResourceReader.ReadDouble(52));
        }

        // Point Computations

        public void ClampPoint(
            in GeoPix.PixelPointF upLeft,
            in GeoPix.PixelPointF bottomRight,
            ref GeoPix.PixelPointF point)
        {
            // Same corner unpacking as the double overload, using the float fields.
            LimitPointToRectangle(
                upLeft._x, bottomRight._x,
                upLeft._y, bottomRight._y,
                ref point);
        }

        public void ClampPoints(
            in GeoPix.PixelPointF upLeft,
            in GeoPix.PixelPointF bottomRight,
            GeoPix.PixelPointF[] points)
        {
            // Start index and step here come from offsets 60 and 64, separate from the double
            // overload's.
            for (int i = GeoResourceReader.ReadInt32(60); i < points.Length; i += GeoResourceReader.ReadInt32(64))
                LimitPointToRectangle(
                    upLeft._x, bottomRight._x,
                    upLeft._y, bottomRight._y,
                    ref points[i]);
        }

        /// <summary>
        /// Float twin of the double clamp, with the same ordering and NaN handling.
        /// </summary>
        void LimitPointToRectangle(
            float leftX,
            float rightX,
            float topY,
            float bottomY,
            ref GeoPix.PixelPointF point)
        {
            point._x = point._x < leftX
                   ? leftX
                   : point._x > rightX
                       ? rightX
                       : point._x;

            point._y = point._y < topY
                       ? topY
                       : point._y > bottomY
                           ? bottomY
                           : point._y;

            // As in the double version, NaN survives the ternaries; FloatPositiveCheck picks the
            // replacement edge.
            if (NaNCheck.IsNaN(point._x))
                point._x = FloatPositiveCheck.IsPositive(point._x) ? rightX : leftX;

            if (NaNCheck.IsNaN(point._y))
                point._y = FloatPositiveCheck.IsPositive(point._y) ? bottomY : topY;
        }

        /// <summary>
        /// Float twin of IsBetween, using the flags at offsets 68 and 72.
        /// </summary>
        public bool IsBetween(
            in GeoPix.PixelPointF upLeft,
            in GeoPix.PixelPointF bottomRight,
            in GeoPix.PixelPointF point)
        {
            if (point._x >= upLeft._x
                && point._x <= bottomRight._x
                && point._y >= upLeft._y)
                return (!(point._y <= bottomRight._y) ? 1 : 0) == GeoResourceReader.ReadInt32(68);

            return GeoResourceReader.ReadInt32(72) != 0;
        }

        /// <summary>
        /// Unlike the double Combine, this sums the coordinates before dividing: with first._x 2
        /// and second._x 6, x becomes 8/d for a stored divisor d.
        /// </summary>
        public GeoPix.PixelPointF Combine(
            in GeoPix.PixelPointF first,
            in GeoPix.PixelPointF second)
        {
            return new GeoPix.PixelPointF(
                (first._x + second._x) / GeoResourceReader.ReadSingle(88),
                (first._y + second._y) / GeoResourceReader.ReadSingle(92));
        }

        // Rectangle double

        static bool IsValueBetween<T>(
            ( T Item1, T Item2) first,
            ( T Item1, T Item2) second)
            where T : struct, IComparable<T>
        {
            // The first test pairs first.Item1 with both ends of second, each CompareTo result
            // measured against its own stored threshold.
            if (first.Item1.CompareTo(second.Item1) >= GeoResourceReader.ReadInt32(96)
                && first.Item1.CompareTo(second.Item2) <= GeoResourceReader.ReadInt32(100))
                return GeoResourceReader.ReadInt32(104) != 0;

            // The second test repeats the pairing for first.Item2.
            if (first.Item2.CompareTo(second.Item1) >= GeoResourceReader.ReadInt32(108)
                && first.Item2.CompareTo(second.Item2) <= GeoResourceReader.ReadInt32(112))
                return GeoResourceReader.ReadInt32(116) != 0;

            // The third test compares first.Item1 with second.Item1 and first.Item2 with
            // second.Item2 together, which catches a first range that encloses second.
            if (first.Item1.CompareTo(second.Item1) <= GeoResourceReader.ReadInt32(120)
                && first.Item2.CompareTo(second.Item2) >= GeoResourceReader.ReadInt32(124))
                return GeoResourceReader.ReadInt32(128) != 0;

            // Reached only when all three tests fail.
            return GeoResourceReader.ReadInt32(132) != 0;
        }

        /// <summary>
        /// The y ranges are only compared when the x test returns true; otherwise the flag at
        /// offset 136 is returned without looking at y.
        /// </summary>
        public bool Overlaps(
            in GeoPix.ProjectedPointD first,
            in GeoPix.ProjectedPointD second,
            in GeoPix.ProjectedPointD firstR,
            in GeoPix.ProjectedPointD secondR) =>
            IsValueBetween<double>(
                first: (first.x, second.x),
                second: (firstR.x, secondR.x))
            ? IsValueBetween<double>(
               first: (first.y, second.y),
               second: (firstR.y, secondR.y))
            : GeoResourceReader.ReadInt32(136) != 0;

        // Rectangle float

        public bool Overlaps(
            in GeoPix.PixelPointF first,
            in GeoPix.PixelPointF second,
            in GeoPix.PixelPointF firstR,
            in GeoPix.PixelPointF secondR) =>
            IsValueBetween<float>(
                first: (first._x, second._x),
                second: (firstR._x, secondR._x))
            ? IsValueBetween<float>(
               first: (first._y, second._y),
               second: (firstR._y, secondR._y))
            : GeoResourceReader.ReadInt32(140) != 0;

        /// <summary>
        /// Swaps the second components of the two pairs to give the other two corners of the box.
        /// </summary>
        void Subdivide<T>(
            in (T, T) first,
            in (T, T) second,
            out (T, T) firstResult,
            out (T, T) secondResult)
            where T : struct
        {
            // With first (0,0) and second (4,3), the results are (0,3) and (4,0).
            firstResult = (first.Item1, second.Item2);
            secondResult = (second.Item1, first.Item2);
        }

        public void Subdivide(
            in GeoPix.ProjectedPointD first,
            in GeoPix.ProjectedPointD second,
            out GeoPix.ProjectedPointD firstPoint,
            out GeoPix.ProjectedPointD secondPoint)
        {
            // Packs the coordinates into tuples so the generic helper can serve both point types.
            var firstPoints = (first.x, first.y);
            var secondPoints = (second.x, second.y);

            // firstPoint takes first.x with second.y, and secondPoint takes second.x with first.y.
            Subdivide<double>(in firstPoints, in secondPoints, out var firstResult, out var secondResult);

            firstPoint = new GeoPix.ProjectedPointD(
                firstResult.Item1,
                firstResult.Item2);
            secondPoint = new GeoPix.ProjectedPointD(
                secondResult.Item1,
                secondResult.Item2);
        }

        /// <summary>
        /// Float twin of the double Subdivide.
        /// </summary>
        public void Subdivide(
            in GeoPix.PixelPointF first,
            in GeoPix.PixelPointF second,
            out GeoPix.PixelPointF firstPoint,
            out GeoPix.PixelPointF secondPoint)
        {
            var firstPoints = (first._x, first._y);
            var secondPoints = (second._x, second._y);

            Subdivide<float>(in firstPoints, in secondPoints, out var firstResult, out var secondResult);

            firstPoint = new GeoPix.PixelPointF(
                firstResult.Item1,
                firstResult.Item2);
            secondPoint = new GeoPix.PixelPointF(
                secondResult.Item1,
                secondResult.Item2);
        }

        /// <summary>
        /// The interval's start comes from ProjectedMax.Of over first and point, and its end from
        /// ProjectedMin.Of over second and point.
        /// </summary>
        public Interval<GeoPix.ProjectedPointD> Intersect(
            in GeoPix.ProjectedPointD first,
            in GeoPix.ProjectedPointD second,
            in GeoPix.ProjectedPointD point)
        {
            return new Interval<GeoPix.ProjectedPointD>(
                ProjectedMax.Of(first, point),
                ProjectedMin.Of(second, point));
        }

        /// <summary>
        /// Float twin, using PixelMax.Of and PixelMin.Of.
        /// </summary>
        public Interval<GeoPix.PixelPointF> Intersect(
            in GeoPix.PixelPointF first,
            in GeoPix.PixelPointF second,
            in GeoPix.PixelPointF point)
        {
            return new Interval<GeoPix.PixelPointF>(
                PixelMax.Of(first, point),
                PixelMin.Of(second, point));
        }

        /// <summary>
        /// Copies the two coordinates out unchanged.
        /// </summary>
        public void GetBounds(
            in GeoPix.ProjectedPointD point,
            out double x,
            out double y)
        {
            var x_ = point.x;
            var y_ = point.y;

            x = x_;
            y = y_;
        }

        public void GetBounds(
            in GeoPix.PixelPointF point,
            out double x,
            out double y)
        {
            // Widening float to double is exact, so no precision is lost.
            double x_ = point._x;
            double y_ = point._y;

            x = x_;
            y = y_;
        }

        public void FromCoordinates(
            double x,
            double y,
            out GeoPix.ProjectedPointD point)
        {
            point = new GeoPix.ProjectedPointD(x, y);
        }

        public void FromCoordinates(
            double x,
            double y,
            out GeoPix.PixelPointF point)
        {
            // Narrowing to float rounds to the nearest float, and values beyond the float range
            // become infinity.
            point = new GeoPix.PixelPointF((float)x, (float)y);
        }

        /// <summary>
        /// The two corners of the box around all the points: smallest x and y first, largest
        /// second. An empty span gives two default points.
        /// </summary>
        public void Split(
            out GeoPix.ProjectedPointD first,
            out GeoPix.ProjectedPointD second,
            ReadOnlySpan<GeoPix.ProjectedPointD> values)
        {
            // Seeding from values[0] instead of infinities means the first iteration compares that
            // point with itself and leaves it as is.
            first = second = values.IsEmpty ? default : values[0];
            foreach (var point in values)
            {
                // Math.Min and Math.Max return NaN if either argument is NaN, so one NaN
                // coordinate makes that bound NaN. For (3,1) and (-2,5) the result is (-2,1) and
                // (3,5).
                first = new GeoPix.ProjectedPointD(Math.Min(first.x, point.x), Math.Min(first.y, point.y));
                second = new GeoPix.ProjectedPointD(Math.Max(second.x, point.x), Math.Max(second.y, point.y));
            }
        }

        public void Split(
            out GeoPix.PixelPointF first,
            out GeoPix.PixelPointF second,
            ReadOnlySpan<GeoPix.PixelPointF> values)
        {
            // Float twin, with the same empty-span default and seeding.
            first = second = values.IsEmpty ? default : values[0];
            foreach (var point in values)
            {
                first = new GeoPix.PixelPointF(Math.Min(first._x, point._x), Math.Min(first._y, point._y));
                second = new GeoPix.PixelPointF(Math.Max(second._x, point._x), Math.Max(second._y, point._y));
            }
        }
        #endregion
    }
}
