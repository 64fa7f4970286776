using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AutoUpdater
{
    /// <summary>
    /// Represents a geometric surface associated with the region under cursor and a reference to the geographic information object referencing it.
    /// In case of a map, this is the map card; in case of an atlas, this is the atlas page.
    /// </summary>
    public sealed class MapTile : Feature
    {
        /// <summary>
        /// The polygon created from the selection rectangle.
        /// </summary>
        private readonly Polygon polygon;

        /// <summary>
        /// Backing-field of the SelectionRectangle property.
        /// </summary>
        private Zalvedor.Core.Geo.CylRect selectionRectangle;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapTile"/> class.
        /// </summary>
        /// <param name="rectangle">The minimum rectangle bounding this event source.</param>
        public MapTile(Zalvedor.Core.Geo.CylRect rectangle)
        {
            SelectionRectangle = rectangle;
            // The polygon is built from the property just assigned, so the rectangle must be set
            // first; the polygon is fixed for the life of the tile.
            polygon = Polygon.CreatePolygon(SelectionRectangle);
        }

        /// <summary>
        /// Holds the rectangle enclosing the intersection of the map card and the map that were used to determine the source.
        /// </summary>
        public Zalvedor.Core.Geo.CylRect SelectionRectangle
        {
            get
            {
                return selectionRectangle;
            }

            private set
            {
                selectionRectangle = value;
            }
        }

        /// <summary>
        /// Provides access to the context associated with the geographic information object where the event took place.
        /// </summary>
        public Port Anchor
        {
            get
            {
                // The anchor is not stored; each read asks IntLiteralProvider for entry 84 and
                // casts it to Port, so a non-Port value throws InvalidCastException here.
                return (Port)IntLiteralProvider.Get(84);
            }
        }

        /// <summary>
        /// Provides access to all geodesics that form part of the selection.
        /// </summary>
        public IEnumerable<Polygon> VisiblePolygons
        {
            get
            {
                // implemented using yield return, so the polygon is only read when enumerated.
                yield return polygon;
            }
        }

        /// <summary>
        /// Provides access to all geodesics that form part of the selection.
        /// </summary>
        public IEnumerable<Polygon> HitTestPolygons
        {
            get
            {
                // implemented using yield return, so the polygon is only read when enumerated.
                yield return polygon;
            }
        }

        /// <summary>
        /// Provides access to the labels placed at points of the polygon bounds.
        /// </summary>
        public IEnumerable<Label> Labels
        {
            get
            {
                // A fresh list of exactly five labels is built on every read; callers may change
                // it without touching the tile.
                List<Label> labelList = new List<Label>();
                // Bounds is re-read before each point because every Get takes it by ref and may
                // alter the local copy; reusing it could shift later points.
                Zalvedor.Core.Geo.CylRect bounds = polygon.Bounds;
                Zalvedor.Core.Geo.SPoint point = SouthWestCorner.Get(ref bounds);
                // Each label pairs one point of the bounds with its own Coordinates entry; the
                // five entries sit five apart, 973 through 993.
                labelList.Add(new Label(PointConverter.Convert(ref point), Coordinates.Get(973)));
                bounds = polygon.Bounds;
                point = NorthWestCorner.Get(ref bounds);
                labelList.Add(new Label(PointConverter.Convert(ref point), Coordinates.Get(978)));
                bounds = polygon.Bounds;
                point = NorthEastCorner.Get(ref bounds);
                labelList.Add(new Label(PointConverter.Convert(ref point), Coordinates.Get(983)));
                bounds = polygon.Bounds;
                point = SouthEastCorner.Get(ref bounds);
                labelList.Add(new Label(PointConverter.Convert(ref point), Coordinates.Get(988)));
                bounds = polygon.Bounds;
                point = BoundsCenter.Get(ref bounds);
                labelList.Add(new Label(PointConverter.Convert(ref point), Coordinates.Get(993)));
                return labelList;
            }
        }

        /// <summary>
        /// Provides access to all the connecting lines between columns that are present in this event source.
        /// </summary>
        public IEnumerable<Line> Lines
        {
            // When the event source is a map card, there are no related lines.
            get
            {
                // A map tile never has connecting lines.
                return Enumerable.Empty<Line>();
            }
        }
    }
}
