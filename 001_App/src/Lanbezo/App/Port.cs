/*
 * Holds a named, coded port with a geographic position and derives its screen rendering from
 * render options. RecaculatePixelPoint, called directly or through the write-only RenderOptions
 * setter, converts Position to Point and sets label visibility and DisplaySize from the scale.
 * Label stays empty until that call, because _showLabel starts false. Equality requires the same
 * name and a position in range at zero distance.
 */
using System;
using App;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;


namespace Lanbezo.App
{
    public class Port : Named,IEquatable<Port>
    {
        private bool _showLabel;
        
        public Port()            
        {      
            
        }


        public GeoPoint Position { get; set; }
        public PixelPointF Point { get; private set; }        
        public CylRect BoundingBox => new CylRect(Position);
        public string Name { get; set; }
        public string Code { get; set; }

        public string Label
        {
            get
            {
                if (_showLabel==false)
                    return String.Empty;

                return Name;
            }
        }

        public Double LabelX
        {
            get
            {
                return Point._x;
            }
        }

        public Double LabelY
        {
            get
            {
                // The label sits 20 units from the point's y coordinate, so it does not overlap
                // the port marker.
                return Point._y + 20;
            }
        }

        public int DisplaySize { get; set; }

        public void RecaculatePixelPoint(RenderOptions geoPix)
        {
            Point = geoPix.Convert(Position);
            
            // Both branches show the label. Only DisplaySize varies with scale: at or below 100000
            // it is 10, above 1000000 it is 6, and in between it is 3. For example, scale 500000
            // gives 3.
            if (geoPix.Scale <= 100000)
            {
                _showLabel = true;
                this.DisplaySize = 10;
                     
            }
            else
            {
                _showLabel = true;
                this.DisplaySize = (geoPix.Scale > 1000000 ? 6 : 3);
            }

            
        }

        public bool Equals(Port other)
        {
            if (String.Equals(Name, other.Name))
            {
                // Position is a property, which cannot be passed by ref, so it is copied into a
                // local first.
                GeoPoint position = Position;
                // With Distance.Zero, ports with equal names match only when their positions count
                // as in range at zero distance.
                return GeoPoint.IsInRange(ref position, other.Position, Distance.Zero);
            }

            return false;
        }
    
        // Other names the port catalogue and route planner use for the members above.
        public string Locode
        {
            get { return Code; }
            set { Code = value; }
        }

        public GeoPoint GeoPoint => Position;

        public PixelPointF PixelPoint => Point;

        public CylRect Bounds => BoundingBox;

        /// <summary>Setting the render options recomputes the pixel point.</summary>
        public RenderOptions RenderOptions
        {
            set { RecaculatePixelPoint(value); }
        }

        public void SetPosition(GeoPoint position)
        {
            Position = position;
        }
    }
}
