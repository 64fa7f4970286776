/*
 * Represents a span between two points of any struct point type, with one static ISpatialIndex<T>
 * shared by every Interval<T> of the same T. Clamping, containment, overlap and centre go to that
 * index; Union and the deltas read points as (x, y) doubles through GetBounds and rebuild them
 * through Compose.
 */
using System;

namespace Geometry
{
    public readonly struct Interval<T> where T : struct
    {
        private readonly T first;
        private readonly T second;
        /// <summary>
        /// Set once for each closed T; the as-cast gives null when PointOperations does not
        /// implement ISpatialIndex&lt;T&gt; for that T.
        /// </summary>
        private static ISpatialIndex<T> Operations = (object)new PointOperations() as ISpatialIndex<T>;

        public Interval(T first, T second)
        {
            this.first = first;
            this.second = second;
        }

        public Interval(ReadOnlySpan<T> buffer)
        {
            // Split assigns both readonly fields through its out parameters, which a readonly
            // struct constructor needs.
            Operations.Split(out first, out second, buffer);
        }

        public T First => first;

        public T Second => second;

        /// <summary>
        /// Second's x minus first's x, so it is negative when second lies to the left.
        /// </summary>
        public double DeltaFirst
        {
            get
            {
                var (secondX, _) = Coordinates(in second);
                var (firstX, _) = Coordinates(in first);
                return secondX - firstX;
            }
        }

        public double DeltaSecond
        {
            get
            {
                var (_, secondY) = Coordinates(in second);
                var (_, firstY) = Coordinates(in first);
                return secondY - firstY;
            }
        }

        private static (double, double) Coordinates(in T item)
        {
            Operations.GetBounds(in item, out double x, out double y);
            return (x, y);
        }

        /// <summary>
        /// Takes the per-axis minimum of both First points and the maximum of both Second points,
        /// treating First as the lower corner; (0,0)-(2,2) with (1,-1)-(3,1) gives (0,-1)-(3,2).
        /// </summary>
        public Interval<T> Union(Interval<T> other)
        {
            Operations.GetBounds(in first, out double firstX, out double firstY);
            Operations.GetBounds(in second, out double secondX, out double secondY);
            Operations.GetBounds(in other.first, out double otherFirstX, out double otherFirstY);
            Operations.GetBounds(in other.second, out double otherSecondX, out double otherSecondY);
            double minX = Math.Min(firstX, otherFirstX);
            double minY = Math.Min(firstY, otherFirstY);
            double maxX = Math.Max(secondX, otherSecondX);
            double maxY = Math.Max(secondY, otherSecondY);
            return new Interval<T>(Operations.Compose(minX, minY), Operations.Compose(maxX, maxY));
        }

        public Interval<T> Clamp(T value) => Operations.Intersect(in first, in second, in value);

        public void ClampPoints(T[] values) => Operations.ClampPoints(in first, in second, values);

        public void ClampPoint(ref T value) => Operations.ClampPoint(in first, in second, ref value);

        public bool Contains(in T value) => Operations.IsBetween(in first, in second, in value);

        public bool Overlaps(in Interval<T> other) => Operations.Overlaps(in first, in second, in other.first, in other.second);

        public T Center => Operations.Combine(in first, in second);

        /// <summary>
        /// The format string comes from resource entry 1 and gets First and Second as its two
        /// arguments.
        /// </summary>
        public override string ToString() => string.Format(GeoStringResourceReader.ReadString(1), First, Second);
    }

    public static class IntervalExtensions
    {
        public static (double, double) Decompose<T>(this ISpatialIndex<T> index, in T item) where T : struct
        {
            index.GetBounds(in item, out double x, out double y);
            return (x, y);
        }

        /// <summary>
        /// Turns the out-parameter FromCoordinates into a return value, so Union can build its
        /// corner points inline.
        /// </summary>
        public static T Compose<T>(this ISpatialIndex<T> index, double x, double y) where T : struct
        {
            index.FromCoordinates(x, y, out T value);
            return value;
        }
    }
}
