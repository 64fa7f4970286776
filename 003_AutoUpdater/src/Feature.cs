/*
 * Describes a map item by its anchor port, drawn and hit-test polygons, labels and lines.
 */
using System.Collections.Generic;

namespace AutoUpdater
{
	public interface Feature
	{
		Port Anchor { get; }

		IEnumerable<Polygon> VisiblePolygons { get; }

		IEnumerable<Polygon> HitTestPolygons { get; }

		IEnumerable<Label> Labels { get; }

		IEnumerable<Line> Lines { get; }
	}
}
