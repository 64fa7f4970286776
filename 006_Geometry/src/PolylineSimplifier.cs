/*
 * Simplifies a polyline with the Ramer–Douglas–Peucker method, driven by an explicit stack instead
 * of recursion. The core generic Simplify marks kept points in a bit array and then reports every
 * input point, in input order, to an included or an excluded callback. The other overloads either
 * supply a vector distance from Distances, collect the kept points into a list, or wrap arbitrary
 * items as vectors through ProjectedItem and map the callbacks back to the source item. Distances
 * offers a perpendicular line distance for pixel points, a squared line distance for tuples and a
 * squared clamped-segment distance for vectors.
 */
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace Geometry
{
    // https://en.wikipedia.org/wiki/Ramer%E2%80%93Douglas%E2%80%93Peucker_algorithm
    public static class PolylineSimplifier
    {
        /// <summary>
        /// Measures how far q lies from the line or segment through p0 and p1; Simplify compares
        /// the result directly against epsilon, so the unit of epsilon must match it.
        /// </summary>
        public delegate double DistanceFunc<in T>(T q, T p0, T p1);

        public static void Simplify<T>(IEnumerable<T> polyline, DistanceFunc<T> getDistance, double epsilon, Action<T> yieldIncludedPoint, Action<T> yieldExcludedPoint = null)
        {
            // Points are read by index many times, so the sequence is enumerated once here; a lazy
            // projection such as the one built for item selectors is evaluated only at this point.
            var pointsList = polyline.ToList();
            var pointsCount = pointsList.Count;
            if (pointsCount == 0)
                return;
            var included = new BitArray(pointsCount);

            var start = 0;
            var end = pointsCount - 1;

            // Holds deferred ranges as pairs, start pushed before end, so each pop takes end first
            // and then start.
            var ranges = new Stack<int>();
            // Both endpoints are always kept; with a single point, both refer to index 0 and the
            // loop never runs.
            included[start] = included[end] = true;
            while (end > 0)
            {
                double greatestDistance = 0;
                var furthestPointIndex = 0;
                // Only interior points are tested; when start and end are adjacent none exist,
                // greatestDistance stays 0 and the range counts as finished.
                for (int i = start + 1; i < end; i++)
                {
                    var distance = getDistance(pointsList[i], pointsList[start], pointsList[end]);
                    if (distance > greatestDistance)
                    {
                        furthestPointIndex = i;
                        greatestDistance = distance;
                    }
                }

                // The test is strict, so a point exactly at epsilon is dropped.
                if (greatestDistance > epsilon)
                {
                    included[furthestPointIndex] = true;
                    // Defers the left range [start, furthest] and continues at once with the right
                    // range [furthest, end].
                    ranges.Push(start);
                    ranges.Push(furthestPointIndex);
                    start = furthestPointIndex;
                }
                else if(ranges.Count != 0)
                {
                    end = ranges.Pop();
                    start = ranges.Pop();
                    continue;
                }
                else
                    break;
                
            }

            // Marks are turned into callbacks in input order; a null excluded callback is skipped
            // through the null-conditional call.
            for (int i = 0; i < pointsCount; i++)
            {
                var action = included[i] ? yieldIncludedPoint : yieldExcludedPoint;
                action?.Invoke(pointsList[i]);
            }
        }
        /// <summary>
        /// SegmentDistance returns a squared distance, so epsilon here is in squared units; for a
        /// tolerance of 0.5 pass 0.25.
        /// </summary>
        public static void Simplify<T>(IEnumerable<T> points, double epsilon, Action<T> yieldIncludedPoint, Action<T> yieldExcludedPoint = null) where T : IVector<double>
        {
            Simplify(points, Distances.SegmentDistance<T>, epsilon, yieldIncludedPoint, yieldExcludedPoint);
        }

        public static IList<T> Simplify<T>(IEnumerable<T> polyline, DistanceFunc<T> getDistance, double epsilon)
        {
            var pointsList = new List<T>();
            Simplify(polyline, getDistance, epsilon, pointsList.Add);
            return pointsList;
        }

        public static IList<T> Simplify<T>(IEnumerable<T> polyline, double epsilon) where T : IVector<double>
        {
            var pointsList = new List<T>();
            Simplify(polyline, epsilon, pointsList.Add);
            return pointsList;
        }

        public static IList<TItem> Simplify<TItem, T>(IEnumerable<TItem> polyline, Func<TItem, T> selector, double epsilon) where T : IVector<double>
        {
            var pointsList = new List<TItem>();
            Simplify(polyline, selector, epsilon, pointsList.Add);
            return pointsList;
        }

        public static void Simplify<TItem, T>(IEnumerable<TItem> polyline, Func<TItem, T> selector, double epsilon, Action<TItem> yieldIncludedPoint, Action<TItem> yieldExcludedPoint = default) where T : IVector<double>
        {
            // The selector runs only when the core method enumerates this sequence, once per item.
            var polylineConverted = polyline.Select(item => new ProjectedItem<TItem, T>(item, selector(item)));
            Simplify(polylineConverted, epsilon, CallAction<TItem, T>(yieldIncludedPoint), CallAction<TItem, T>(yieldExcludedPoint));
        }

        private static Action<ProjectedItem<TItem, T>> CallAction<TItem, T>(Action<TItem> action) where T : IVector<double>
        {
            // A null action stays null, so the core method's skip of a missing excluded callback
            // still holds.
            if (action == null)
                return null;
            return item => action(item.Source);
        }

        public static class Distances
        {
            public static double PerpendicularDistance(Zalvedor.Core.Geo.GeoPix.PixelPointF q, Zalvedor.Core.Geo.GeoPix.PixelPointF p0, Zalvedor.Core.Geo.GeoPix.PixelPointF p1)
            {
                var length = Math.Sqrt(Math.Pow(p1._x - p0._x, 2) + Math.Pow(p1._y - p0._y, 2));
                return Math.Abs((q._x * (p1._y - p0._y) - q._y * (p1._x - p0._x) + p1._x * p0._y - p1._y * p0._x) / length);
            }
            /// <summary>
            /// Example: q=(0,1), p0=(0,0), p1=(2,0) gives denum=4, a numerator of -2, and (-2)²/4 =
            /// 1.
            /// </summary>
            public static double SegmentDistance((double, double) q, (double, double) p0, (double, double) p1)
            {
                double x = p1.Item1 - p0.Item1;
                double y = p1.Item2 - p0.Item2;
                var denum = x * x + y * y;
                // When p0 and p1 coincide, the result is the squared distance from q to p0;
                // otherwise it is the squared distance from q to the line through p0 and p1.
                if (denum == 0)
                {
                    x = q.Item1 - p0.Item1;
                    y = q.Item2 - p0.Item2;
                    return x * x + y * y;
                }
                return Math.Pow(q.Item1 * (p1.Item2 - p0.Item2) - q.Item2 * (p1.Item1 - p0.Item1) + p1.Item1 * p0.Item2 - p1.Item2 * p0.Item1, 2) / denum;
            }

            /// <summary>
            /// Returns the squared distance from q to the nearest point of the segment: coef is the
            /// projection of q-p0 onto p1-p0 divided by its squared length, clamped to [0,1].
            /// Example with p0=(0,0), p1=(2,0): q=(1,1) gives coef 0.5, nearest (1,0), result 1;
            /// q=(3,1) gives coef 1.5, nearest p1, result 2.
            /// </summary>
            public static double SegmentDistance<T>(T q, T p0, T p1) where T : IVector<double>
            {
                var point = q.Components;
                var dimension = point.Count();

                var start = p0.Components;
                var end = p1.Components;

                var numerateur = end.Zip(start, (a, b) => a - b).ToArray();
                // When p0 and p1 are exactly equal, start stays p0 and the result is the squared
                // distance to p0.
                if (!numerateur.All(Is0))
                {
                    
                    var antecedent = point.Zip(start, (a, b) => a - b)
                       .Zip(numerateur, (a, b) => a * b);
                    var denominateur1 = numerateur.Select(x => x * x);


                    var coef = antecedent.Sum() / denominateur1.Sum();
                    if (coef > 1)
                        start = end;
                    else
                    {
                        if (coef > 0) { 


                        for (int i = 0; i < dimension; i++)
                        {
                            start[i] += numerateur[i] * coef;
                        }
                    }}
                }
                // Reuses the difference array to hold q minus the nearest point; the loops use q's
                // component count, so all points are expected to have the same dimension.
                for (int i = 0; i < dimension; i++)
                {
                    numerateur[i] = point[i] - start[i];
                }
                return numerateur.Sum(x => x * x);
            }
        }

        private static bool Is0(double x)
        {
            return x == 0;
        }

        /// <summary>
        /// Lets any item take part as a vector: Components forwards to the projected value, while
        /// Source carries the original item back to the caller's callbacks.
        /// </summary>
        private struct ProjectedItem<T, T2> : IVector<double> where T2 : IVector<double>
        {
            public T Source;
            T2 projected;

            public ProjectedItem(T source, T2 projected) : this()
            {
                Source = source;
                this.projected = projected;
            }

            public double[] Components => projected.Components;
        }
    }
}
