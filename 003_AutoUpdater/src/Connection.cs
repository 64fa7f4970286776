namespace AutoUpdater
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents an event source that is anchored on a great circle arc.
    /// A simple cardinal direction path is a special case of it.
    /// </summary>
    public sealed class Connection : Feature
    {
        /// <summary>
        /// Backing-field for the Anchor property.
        /// </summary>
        private readonly Port anchor;

        /// <summary>
        /// Backing-field for the StartPortCode property.
        /// </summary>
        private string startPortCode;

        /// <summary>
        /// Backing-field for the EndPortCode property.
        /// </summary>
        private string endPortCode;

        /// <summary>
        /// Backing-field for the Description property.
        /// </summary>
        private string description;

        /// <summary>
        /// Backing-field for the VisiblePolygons property.
        /// </summary>
        private IEnumerable<Polygon> visiblePolygons;

        /// <summary>
        /// Backing-field for the HitTestPolygons property.
        /// </summary>
        private IEnumerable<Polygon> hitTestPolygons;

        /// <summary>
        /// <para>Backing-field for the Lines property.</para>
        /// </summary>
        private IEnumerable<Line> lines;

        /// <summary>
        /// Initializes a new instance of the Connection class.
        /// </summary>
        public Connection(Port anchor)
        {
            // Empty lists keep every collection property non-null for a connection created with
            // only an anchor; the port codes and description stay null until set.
            VisiblePolygons = new List<Polygon>();
            HitTestPolygons = new List<Polygon>();
            Lines = new List<Line>();
            this.anchor = anchor;
        }

        /// <summary>
        /// Initializes a new instance of the Connection class.
        /// </summary>
        public Connection(IEnumerable<Polygon> visible, IEnumerable<Polygon> hittest, IEnumerable<Line> lines,  Port anchor, string description)
        {
            // The given collections are stored as passed, without copying or null checks, so a
            // null argument surfaces as a null property and caller changes stay visible.
            VisiblePolygons = visible;
            HitTestPolygons = hittest;
            Lines = lines;
            this.anchor = anchor;
            // Only this constructor sets the description; the port codes are left for the caller
            // to assign afterwards.
            Description = description;
        }

        /// <summary>
        /// Identifies the port of origin of the path.
        /// </summary>
        public string StartPortCode
        {
            get
            {
                return startPortCode;
            }

            set
            {
                startPortCode = value;
            }
        }

        /// <summary>
        /// Identifies the port of destination of the path.
        /// </summary>
        public string EndPortCode
        {
            get
            {
                return endPortCode;
            }

            set
            {
                endPortCode = value;
            }
        }

        /// <summary>
        /// Description of the path.
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Provides access to the context associated with the geographic information object where the event took place.
        /// </summary>
        public Port Anchor
        {
            get
            {
                return anchor;
            }
        }

        /// <summary>
        /// Provides access to the polygons visible under the event.
        /// </summary>
        public IEnumerable<Polygon> VisiblePolygons
        {
            get
            {
                return visiblePolygons;
            }

            private set
            {
                visiblePolygons = value;
            }
        }

        /// <summary>
        /// Provides access to the polygons that are responsible for public UI hit-testing.
        /// </summary>
        public IEnumerable<Polygon> HitTestPolygons
        {
            get
            {
                return hitTestPolygons;
            }

            private set
            {
                hitTestPolygons = value;
            }
        }

        /// <summary>
        /// Provides access to the labels of this event source; a connection has none.
        /// </summary>
        public IEnumerable<Label> Labels
        {
            get
            {
                // A new empty list is returned on each read, so callers never share label state.
                return new List<Label>();
            }
        }

        /// <summary>
        /// Provides access to all the connecting lines between columns that are present in this event source.
        /// </summary>
        public IEnumerable<Line> Lines
        {
            get
            {
                return lines;
            }

            private set
            {
                lines = value;
            }
        }
    }
}
