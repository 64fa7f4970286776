using System.Collections.Generic;

namespace AutoUpdater
{
	public interface Feature
	{
		Port Bounds { get; }

		IEnumerable<Polygon> VisiblePolygons { get; }

		/// <summary>
		/// Kept apart from VisiblePolygons, so hit-testing may use different shapes.
		/// </summary>
		IEnumerable<Polygon> HitTestPolygons { get; }

		IEnumerable<Label> Markers { get; }

		IEnumerable<Line> Lines { get; }
	}
}
