/*
 * Pairs a spherical point with a single-precision value; FromDegs builds it from degrees and
 * narrows the double value to float.
 */
using Support;

namespace Zalvedor.Core.Enc {
	using Geo;

	[InteropMarker]
	public struct SoundingPoint {
		public readonly SPoint _point;
		public readonly float _ve3d;

		public SoundingPoint(SPoint sPoint, float ve3d) {
			_point = sPoint;
			_ve3d = ve3d;
		}

		public static SoundingPoint FromDegs(double latitude, double longitude, double ve3d) {
			return new SoundingPoint(SPoint.FromDegs(latitude, longitude), (float)ve3d);
		}
	}
}
