/*
 * Adapts ProjectedPointD to the PlanarSpace base, passing its x and y through as doubles in both
 * directions with no conversion.
 */
namespace Geometry {
	using Zalvedor.Core.Geo.GeoPix;

	public sealed class ProjectedPointDConverter:
		PlanarSpace<ProjectedPointD>
	{
		public ProjectedPointDConverter()
			: base() {
		}

		/// <summary>
		/// A shared converter for callers that need no instance of their own; the public
		/// constructor still allows more.
		/// </summary>
		public static readonly ProjectedPointDConverter Instance = new ProjectedPointDConverter();

		protected override ProjectedPointD FromCoords(double x, double y) {
			return new ProjectedPointD(x, y);
		}

		protected override System.ValueTuple<double, double> ToCoords(
			in ProjectedPointD point
		) {
			return (point.x, point.y);
		}
	}
}
