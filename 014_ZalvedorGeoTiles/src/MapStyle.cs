/*
 * Holds the colours and stroke thicknesses for drawing land, lake outlines, borders, rivers and
 * depth shading. The constructor fills them through binder helpers, using defaults from StyleKeys
 * and values read from EmbeddedDataReader. Reading those values the first time runs
 * EmbeddedDataReader's static constructor, which loads and decodes its resource then. The public
 * properties are plain stored fields, so a caller can replace any default after construction.
 */
namespace Zalvedor.Draw.Cvc
{
    public sealed class MapStyle
    {
        // Fields
        private Colour landOutlineColour;
        private double landOutlineStrokeThickness;
        private Colour landColour;
        private Colour lakeColour;
        private Colour lakeOutlineColour;
        private double lakeOutlineStrokeThickness;
        private Colour borderColour;
        private double borderStrokeThickness;
        private Colour riverColour;
        private double riverStrokeThickness;
        private Colour depthShadingColour;

        // Methods
        public MapStyle()
        {
            // The land outline and the lake colour both get the same StyleKeys value, so they
            // match until one of them is changed.
            LandOutlineColourBinder.Set(this, StyleKeys.LandOutlineAndLakeColour);
            LandOutlineThicknessBinder.Set(this, StyleKeys.LandOutlineThickness);
            LandColourBinder.Set(this, StyleKeys.LandColour);
            LakeColourBinder.Set(this, StyleKeys.LandOutlineAndLakeColour);
            LakeOutlineColourBinder.Set(this, StyleKeys.LakeOutlineColour);
            LakeOutlineThicknessBinder.Set(this, StyleKeys.LakeOutlineThickness);
            // Red, green and blue come from StyleKeys.DepthShadingColour. The fourth component is
            // the int at offset 0, cast to byte, which keeps only its low eight bits: 300 becomes
            // 44.
            DepthShadingColourBinder.Set(this, new Colour(StyleKeys.DepthShadingColour.Red, StyleKeys.DepthShadingColour.Green, StyleKeys.DepthShadingColour.Blue, (byte)EmbeddedDataReader.ReadInt32(0)));
            // The int at 0 fills bytes 0-3, and the doubles at 4, 12, 20 and 28 fill eight bytes
            // each. The values read here therefore lie back to back through byte 35.
            BorderThicknessBinder.Set(this, EmbeddedDataReader.ReadDouble(4));
            RiverThicknessBinder.Set(this, EmbeddedDataReader.ReadDouble(12));
            // These two set the border and river thicknesses again, so the doubles at offsets 20
            // and 28 replace those at 4 and 12.
            BorderStrokeThicknessBinder.Set(this, EmbeddedDataReader.ReadDouble(20));
            RiverStrokeThicknessBinder.Set(this, EmbeddedDataReader.ReadDouble(28));
        }

        // Properties
        public Colour LandOutlineColour
        {
            get
            {
                return this.landOutlineColour;
            }
            set
            {
                this.landOutlineColour = value;
            }
        }

        public double LandOutlineStrokeThickness
        {
            get
            {
                return this.landOutlineStrokeThickness;
            }
            set
            {
                this.landOutlineStrokeThickness = value;
            }
        }

        public Colour LandColour
        {
            get
            {
                return this.landColour;
            }
            set
            {
                this.landColour = value;
            }
        }

        public Colour LakeColour
        {
            get
            {
                return this.lakeColour;
            }
            set
            {
                this.lakeColour = value;
            }
        }

        public Colour LakeOutlineColour
        {
            get
            {
                return this.lakeOutlineColour;
            }
            set
            {
                this.lakeOutlineColour = value;
            }
        }

        public double LakeOutlineStrokeThickness
        {
            get
            {
                return this.lakeOutlineStrokeThickness;
            }
            set
            {
                this.lakeOutlineStrokeThickness = value;
            }
        }

        public Colour BorderColour
        {
            get
            {
                return this.borderColour;
            }
            set
            {
                this.borderColour = value;
            }
        }

        public double BorderStrokeThickness
        {
            get
            {
                return this.borderStrokeThickness;
            }
            set
            {
                // Stored without a range check, so a negative or NaN thickness is kept as given.
                this.borderStrokeThickness = value;
            }
        }

        public Colour RiverColour
        {
            get
            {
                return this.riverColour;
            }
            set
            {
                this.riverColour = value;
            }
        }

        public double RiverStrokeThickness
        {
            get
            {
                return this.riverStrokeThickness;
            }
            set
            {
                // Stored without a range check, as the other thicknesses are.
                this.riverStrokeThickness = value;
            }
        }

        public Colour DepthShadingColour
        {
            get
            {
                return this.depthShadingColour;
            }
            set
            {
                // Replaces the whole colour, including the fourth component that the constructor
                // took from the embedded data.
                this.depthShadingColour = value;
            }
        }
    }
}
