/*
 * Declares contracts for spatial items and for value-type coordinate operations: IEnveloped
 * exposes a CylBounds envelope, IKeyed adds a key on top of it, IBounded exposes a CylRect box,
 * and ISpatialIndex groups range tests, clamping, splitting, combining, overlap and intersection
 * over one coordinate type.
 */
using System;
using System.Runtime.InteropServices;

using Zalvedor.Core.Geo;

namespace Geometry
{
    public interface IEnveloped
    {
        CylBounds Envelope { get; }
    }
    /// <summary>
    /// Inheriting IEnveloped means every keyed item must also supply an envelope.
    /// </summary>
    public interface IKeyed<TKey> : IEnveloped
    {
        TKey Key { get; }
    }
    public interface IBounded
    {
        CylRect BoundingBox { get; }
    }
    /// <summary>
    /// Parameters marked in pass T by read-only reference.
    /// </summary>
    public interface ISpatialIndex<T>
        where T : struct
    {
        bool IsBetween(
            in T lower,
            in T upper,
            in T value);

        void ClampPoint(
            in T lower,
            in T upper,
            ref T value);

        /// <summary>
        /// Returns nothing, so any clamped result can only land in the array passed in.
        /// </summary>
        void ClampPoints(
            in T lower,
            in T upper,
            T[] values);

        void GetBounds(
            in T value,
            out double x,
            out double y);

        /// <summary>
        /// Produces two values from a read-only span.
        /// </summary>
        void Split(
            out T first,
            out T second,
            System.ReadOnlySpan<T> values);

        T Combine(
            in T first,
            in T second);

        bool Overlaps(
            in T firstStart,
            in T firstEnd,
            in T secondStart,
            in T secondEnd);

        void Subdivide(
            in T start,
            in T end,
            out T left,
            out T right);

        Interval<T> Intersect(
            in T first,
            in T second,
            in T third);

        void FromCoordinates(double x, double y, out T result);
    }
}
