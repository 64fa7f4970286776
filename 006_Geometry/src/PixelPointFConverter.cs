/*
 * Adapts PixelPointF to the PlanarSpace base by converting between its float fields and the base's
 * double coordinate pairs.
 */
namespace Geometry {
	using Zalvedor.Core.Geo.GeoPix;

	public sealed class PixelPointFConverter:
		PlanarSpace<PixelPointF>
	{
		public PixelPointFConverter()
			: base() {
		}

		protected override PixelPointF FromCoords(double x, double y) {
			// Casting each double to float narrows its precision.
			return new PixelPointF((float)x, (float)y);
		}

		protected override System.ValueTuple<double, double> ToCoords(
			in PixelPointF point
		) {
			return (point._x, point._y);
		}
	}
}
