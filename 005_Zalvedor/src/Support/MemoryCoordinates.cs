using Zalvedor.Core.Enc;
using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Support
{
    /// <summary>
    /// A typesafe wrapper for ordered spatial coordinates to make it easier to process different coordinate types via a 
    /// common API, without losing efficiency.
    /// </summary>
    sealed class MemoryCoordinates<T> : Coordinates, ICoordinates<T> where T : struct {

        readonly ReadOnlyMemory<T> coordinates;
        readonly CylRect boundingBox;

        public MemoryCoordinates(ReadOnlyMemory<T> memory, CylRect boundingBox) {
            this.coordinates = memory;
            this.boundingBox = boundingBox;
        }
        
        /// <inherit />
        public override CylRect BoundingBox => this.boundingBox;

        /// <inherit />
        public ReadOnlyMemory<T> Memory => this.coordinates;

        /// <inherit />
        public T Single()
            => throw new InvalidOperationException();

        /// <inherit />
        public T First() => this.coordinates.Span[0];

        /// <inherit />
        public override int Count => this.coordinates.Length;

        /// <inherit />
        public void EnumerateCoordinates<TReader>(ref TReader reader, Orientation orientation = Orientation.Forward)
            where TReader : struct, ICoordinateReceiver<T> {
            var span = this.coordinates.Span;
            if (orientation == Orientation.Reverse) {
                for (var i = span.Length - 1; i >= 0; --i)
                    reader.Add(span[i]);
                return;
            }
            reader.Add(span);
        }

        /// <inherit />
        public IEnumerable<T> EnumerateCoordinates(Orientation orient) {
            // Reverse order walks the span from its last element back; every other orientation
            // keeps the stored order.
            if (orient == Orientation.Reverse) {
                return ReverseEnumeration();
            }
            // ToEnumerable reads lazily from the wrapped memory without making a copy first.
            return MemoryMarshal.ToEnumerable<T>(this.coordinates);
        }

        /// <summary>
        /// A helper method to reverse-enumerate the coordinates.
        /// </summary>
        /// <returns></returns>
        IEnumerable<T> ReverseEnumeration() {
            // An empty span yields nothing, since the start index is minus one.
            for (var i = this.coordinates.Length - 1; i >= 0; --i) {
                yield return this.coordinates.Span[i];
            }
        }
        
        /// <inherit />
        public override string ToString() {
            // For example, three coordinates of a type T give "Coordinates<T>(3)" with the full
            // type name.
            return $"Coordinates<{typeof(T)}>({this.Count})";
        }
        
        /// <summary>
        /// Tries to obtain a more efficient reference to the coordinate data.
        /// </summary>
        /// <param name="span">The output span.</param>
        /// <returns>Always true.</returns>
        public bool TryGetSpan(out ReadOnlySpan<T> span) {
            // Memory always has a span, so this never falls back and never returns false.
            span = this.Memory.Span;
            return true;
        }

    }
    
}
