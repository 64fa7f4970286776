using System.Collections.Generic;
using System.Linq;

namespace AutoUpdater
{
    /// <summary>
    /// Represents an event source that does not have a focus or a hit-testable visible reference geography.
    /// </summary>
    public sealed class EmptyTile : Feature
    {
        /// <summary>
        /// Provides access to the context of the edit event.
        /// </summary>
        public Port Anchor
        {
            get
            {
                // Like the map tile, the anchor comes from IntLiteralProvider on every read, here
                // entry 96, and the cast fails if that value is not a Port.
                return (Port)IntLiteralProvider.Get(96);
            }
        }

        /// <summary>
        /// Provides access to the visible geodesics as determined in the event source.
        /// </summary>
        public IEnumerable<Polygon> VisiblePolygons
        {
            get
            {
                // Both polygon properties share one empty source, so an empty tile is neither
                // drawn nor hit-tested.
                return NoPolygons;
            }
        }

        /// <summary>
        /// Provides access to the geodesics associated with the canvas hit-testing.
        /// </summary>
        public IEnumerable<Polygon> HitTestPolygons
        {
            get
            {
                return NoPolygons;
            }
        }

        /// <summary>
        /// Provides access to the labels of this event source; an empty tile has none.
        /// </summary>
        public IEnumerable<Label> Labels
        {
            get
            {
                // A new empty list is returned on each read; an empty tile has no labels.
                return new List<Label>();
            }
        }

        /// <summary>
        /// Provides the empty polygon collection shared by the polygon properties.
        /// </summary>
        private IEnumerable<Polygon> NoPolygons
        {
            get
            {
                return Enumerable.Empty<Polygon>();
            }
        }

        /// <summary>
        /// Provides access to all the connecting lines between columns that are present in this event source.
        /// </summary>
        public IEnumerable<Line> Lines
        {
            get
            {
                // An empty tile never has connecting lines.
                return Enumerable.Empty<Line>();
            }
        }
    }

}
