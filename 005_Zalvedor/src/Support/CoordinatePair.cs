/*
 * Stores two coordinates and a bounding box supplied by the caller, and exposes the coordinates in
 * forward or reversed order. Callers can read them through an iterator or push them into a struct
 * receiver.
 */
using Zalvedor.Core.Enc;
using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;

namespace Support
{
    /// <summary>
    /// A geometry holding exactly two coordinates.
    /// </summary>
    /// <typeparam name="T">The coordinate type.</typeparam>
    internal sealed class CoordinatePair<T> : Coordinates, ICoordinates<T>
        where T : struct
    {
        private readonly T q0;
        private readonly T q1;
        private readonly CylRect cylRect;

        public CoordinatePair(T q0, T q1, CylRect cylRect)
        {
            this.q0 = q0;
            this.q1 = q1;
            this.cylRect = cylRect;
        }

        /// <summary>
        /// With two coordinates there is no single one, so this always throws.
        /// </summary>
        public T Single() => throw new InvalidOperationException();
        public T First() => q0;
        public IEnumerable<T> EnumerateCoordinates(Orientation orientation =
            Orientation.Forward)
        {
            // Every orientation other than Reverse gives the forward order.
            if (orientation != Orientation.Reverse)
            {
                yield return q0;
                yield return q1;
            }
            else
            {
                yield return q1;
                yield return q0;
            }
        }

        /// <summary>
        /// The receiver is passed by ref, so its Add calls change the caller's instance rather than
        /// a copy.
        /// </summary>
        public void EnumerateCoordinates<TReader>(ref TReader reader, 
            Orientation orientation = Orientation.Forward)
            where TReader : struct, ICoordinateReceiver<T>
        {
            var forward = orientation != Orientation.Reverse;

            reader.Add(forward ? q0 : q1);
            reader.Add(forward ? q1 : q0);
        }

        /// <summary>
        /// The two fields are not stored contiguously, so no span is offered and callers must
        /// enumerate instead.
        /// </summary>
        public bool TryGetSpan(out ReadOnlySpan<T> span)
        {
            span = default;
            return false;
        }
        public override int Count => 2;

        /// <summary>
        /// Returned as given, never computed from q0 and q1.
        /// </summary>
        public override CylRect BoundingBox => cylRect;
    }

}
