/*
 * Presents an array of sounding-point coordinate sequences as one geometry, yielding their points
 * part by part in array order. The bounding box and point count are stored exactly as passed in
 * and never recomputed from the parts, so the caller must keep them consistent with the array.
 */
using System;
using System.Collections.Generic;
using Zalvedor.Core.Enc;
using Zalvedor.Core.Geo;

namespace Support {
	internal sealed class CompositeSoundings : ISoundingGeometry {
		readonly ICoordinates<SoundingPoint>[] _VIs;
		readonly CylRect _extent;
		readonly int _count;

		internal CompositeSoundings(ICoordinates<SoundingPoint>[] VIs, CylRect extent, int count) {
			this._VIs = VIs;
			_count = count;
			_extent = extent;
		}

		public CylRect BoundingBox => _extent;
		public int Count => _count;
		public int VICount => _VIs.Length;

		public IEnumerable<ICoordinates<SoundingPoint>> EnumerateVIs() => _VIs;

		/// <summary>
		/// Always reports no contiguous span, because the points sit in separate parts.
		/// </summary>
		public bool TryGetSpan(out ReadOnlySpan<SoundingPoint> span) {
			span = default;
			return false;
		}

		public IEnumerable<SoundingPoint> EnumerateCoordinates(Orientation orientation = Orientation.Forward) {
			if (orientation == Orientation.Reverse) throw new InvalidOperationException(Strings.ArgErr_ReverseOrientation);
			foreach (var vi in _VIs) {
				foreach (var point in vi.EnumerateCoordinates()) {
					yield return point;
				}
			}
		}

		/// <summary>
		/// The same reader is passed by reference to every part in turn, so any state it gathers
		/// carries across parts.
		/// </summary>
		public void EnumerateCoordinates<T>(ref T reader, Orientation orientation = Orientation.Forward) where T : struct, ICoordinateReceiver<SoundingPoint> {
			if (orientation == Orientation.Reverse) throw new InvalidOperationException(Strings.ArgErr_ReverseOrientation);
			foreach (var vi in _VIs) {
				vi.EnumerateCoordinates(ref reader, orientation);
			}
		}

		public SoundingPoint Single() {
			if (VICount == 1) return _VIs[0].Single();
			throw new InvalidOperationException();
		}

		public SoundingPoint First() {
			// Throws IndexOutOfRangeException when the parts array is empty.
			return _VIs[0].First();
		}
	}
}
