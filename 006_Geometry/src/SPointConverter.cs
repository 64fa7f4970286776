/*
 * Adapts SPoint to the PlanarSpace base, building points through SPointFactory.Create and reading
 * their coordinates back through the SPointLatitude and SPointLongitude accessors.
 */
namespace Geometry {
	using Zalvedor.Core.Geo;
	using static Geometry.SPointFactory;

	public sealed class SPointConverter:
		PlanarSpace<SPoint>
	{
		public SPointConverter()
			: base() {
		}

		public static readonly SPointConverter Instance = new SPointConverter();

		protected override SPoint FromCoords(double x, double y) {
			// The arguments reach Create in reverse order, y before x.
			return Create(y, x);
		}

		protected override System.ValueTuple<double, double> ToCoords(
			in SPoint point
		) {

			// Latitude fills the first slot of the pair and longitude the second.
			return (
				SPointLatitude.Get(in point),
				SPointLongitude.Get(in point)
			);
		}
	}
}
