/*
 * Holds a single coordinate of type T and answers the coordinate-sequence queries for it. The
 * count is one, enumeration yields just that value whatever the orientation, and no span is
 * offered. The bounding box is built from the point itself, which works only when T is SPoint or
 * SoundingPoint.
 */
namespace Zalvedor.Core.Enc
{
    using System;
    using System.Collections.Generic;
    using Geo;

    public sealed class OneCoordinate<T> : Coordinates, ICoordinates<T> where T : struct
    {
        private readonly T value;

        public OneCoordinate(T t) { this.value = t; }

        public T Single() => value;
        public T First() => value;

        public override int Count => 1;

        public bool TryGetSpan(out ReadOnlySpan<T> span)
        {
            span = default;
            // There is no backing array to expose, so callers must fall back to enumeration.
            return false;
        }

        SPoint SinglePoint()
        {
            if (typeof(T) == typeof(SPoint))
            {
                return ((OneCoordinate<SPoint>)(object)this).value;
            }
            else if (typeof(T) == typeof(SoundingPoint))
            {
                return ((OneCoordinate<SoundingPoint>)(object)this).value._point;
            }
            else
            {
                // Any other T has no point to take a bounding box from, so BoundingBox throws for
                // it.
                throw new InvalidOperationException();
            }
        }

        public override CylRect BoundingBox => new CylRect(SinglePoint());

        public override string ToString() => value.ToString();

        public IEnumerable<T> EnumerateCoordinates(Orientation orient) { yield return value; }
        public void EnumerateCoordinates<TReader>(ref TReader reader, Orientation orientation) where TReader : struct, ICoordinateReceiver<T>
        {
            reader.Add(value);
        }
    }
}
