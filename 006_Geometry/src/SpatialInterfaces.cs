using System;
using System.Runtime.InteropServices;

using Zalvedor.Core.Geo;

namespace Geometry
{
    public interface IEnveloped
    {
        CylBounds Envelope { get; }
    }
    public interface IKeyed<TKey> : IEnveloped
    {
        TKey Key { get; }
    }
    public interface IBounded
    {
        CylRect BoundingBox { get; }
    }
    /// <summary>
    /// The coordinate operations live on a separate strategy object over the value type T, so T
    /// itself needs no interface of its own.
    /// </summary>
    public interface ISpatialIndex<T>
        where T : struct
    {
        /// <summary>
        /// Parameters marked [In] are passed by reference for reading only; ClampPoint's value is
        /// the one ref argument written back.
        /// </summary>
        bool IsBetween(
            [In] [ByRefMarker] ref T lower,
            [In] [ByRefMarker] ref T upper,
            [In] [ByRefMarker] ref T value);

        void ClampPoint(
            [In] [ByRefMarker] ref T lower,
            [In] [ByRefMarker] ref T upper,
            ref T value);

        /// <summary>
        /// Array elements are changed in place.
        /// </summary>
        void ClampPoints(
            [In] [ByRefMarker] ref T lower,
            [In] [ByRefMarker] ref T upper,
            T[] values);

        void GetBounds(
            [In] [ByRefMarker] ref T value,
            out double x,
            out double y);

        /// <summary>
        /// Both out values must be assigned on every return, including when values is empty.
        /// </summary>
        void Split(
            out T first,
            out T second,
            System.ReadOnlySpan<T> values);

        T Combine(
            [In] [ByRefMarker] ref T first,
            [In] [ByRefMarker] ref T second);

        bool Overlaps(
            [In] [ByRefMarker] ref T firstStart,
            [In] [ByRefMarker] ref T firstEnd,
            [In] [ByRefMarker] ref T secondStart,
            [In] [ByRefMarker] ref T secondEnd);

        void Subdivide(
            [In] [ByRefMarker] ref T start,
            [In] [ByRefMarker] ref T end,
            out T left,
            out T right);

        Interval<T> Intersect(
            [In] [ByRefMarker] ref T first,
            [In] [ByRefMarker] ref T second,
            [In] [ByRefMarker] ref T third);

        /// <summary>
        /// Pairs with GetBounds, going from two coordinates back to T.
        /// </summary>
        void FromCoordinates(double x, double y, out T result);
    }
}
