/*
 * Immutable pairing of an area ring with its compilation scale, exposing the ring's exterior edges
 * as points.
 */
using System.Collections.Generic;
using Zalvedor.Core.Geo;

namespace Zalvedor.Core.Enc {
	public readonly struct CompilationScaleArea {
		readonly AreaRing area;
		readonly long scale;
		internal CompilationScaleArea(AreaRing a, long s) {
			area = a;
			scale = s;
		}
		public AreaRing Area => area;
		public long CompilationScale => scale;
		public IEnumerable<SPoint> Boundary => EdgeIterator.ToPoints(Area.ExteriorEdges);
	}
}
