/*
 * Declares FeatureTileLayer as a spatial query over both SPoint and Edge and as a data source, and
 * defines the two shape structs that it stores. PolygonShape pairs a tile source with its areas
 * and optional outlines, and LineShape pairs a source with its segments. Both are set only through
 * their constructors, though the lists they reference remain mutable.
 */
namespace Tiles;

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Zalvedor.Core.Geo;

public sealed partial class FeatureTileLayer : ISpatialQuery<SPoint>, IDataSource, ISpatialQuery<Edge>
{
    public struct PolygonShape
    {
        /// <summary>
        /// Areas are null when GetAreas matched nothing, and outlines are null when the shape was
        /// built by CreatePolygon.
        /// </summary>
        public PolygonShape(ITileLayer feature, List<AreaShape> areas, List<OutlineSegment> outlines)
        {
            _feature = feature;
            _areas = areas;
            _outlines = outlines;
        }

        public List<AreaShape> Areas => _areas;
        public List<OutlineSegment> Outlines => _outlines;
        public ITileLayer Feature => _feature;

        private readonly List<AreaShape> _areas;
        private readonly List<OutlineSegment> _outlines;
        private readonly ITileLayer _feature;
    }

    public struct LineShape
    {
        /// <summary>
        /// Lines comes from CreateLineShape as a freshly built list.
        /// </summary>
        public LineShape(ITileLayer feature, List<OutlineSegment> lines)
        {
            _feature = feature;
            _lines = lines;
        }

        public List<OutlineSegment> Lines => _lines;
        public ITileLayer Feature => _feature;

        private readonly List<OutlineSegment> _lines;
        private readonly ITileLayer _feature;
    }
}
