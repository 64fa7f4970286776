using System.Collections.Generic;
using Zalvedor.Core.Geo;
using JetBrains.Annotations;

namespace Zalvedor.Core.Enc {
 /// <summary>
 /// An area together with the availability of data within it
 /// </summary>
 [PublicAPI]
 public readonly struct CoverageArea {
 /// <summary>
 /// For a default struct the ring is its default value, so Boundary may fail on it.
 /// </summary>
 private readonly AreaRing _ring;
 private readonly bool _hasCoverage;

 /// <summary>
 /// Only code in this assembly can build an area, pairing a ring with its coverage flag.
 /// </summary>
 internal CoverageArea(AreaRing ring, bool covAvailable) {
 _ring = ring;
 _hasCoverage = covAvailable;
 }

 /// <summary>
 /// The outer ring of this area
 /// </summary>
 public AreaRing Area => _ring;

 /// <summary>
 /// True if data is available for the entire region; false if some points in the ring have no data
 /// </summary>
 public bool CoverageAvailable => _hasCoverage;

 /// <summary>
 /// A boundary for the area geometry 
 /// </summary>
 public IEnumerable<SPoint> Boundary => EdgeIterator.ToPoints(Area.ExteriorEdges);
 }
}
