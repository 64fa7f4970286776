namespace Zalvedor.Draw.Cvc
{
    /// <summary>
    /// Holds the colours and stroke thicknesses for drawing land, lakes, borders and rivers, plus a
    /// depth-shading colour. Every value starts as a default set by the constructor and can be
    /// replaced through its property.
    /// </summary>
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
            // Land outline colour and lake colour (line 28) start from the same key, so they share
            // a default until one is set.
            LandOutlineColourBinder.c52b49f988451c74482945978fe9f4100(this, StyleKeys.c5d911bcfb5ac43d5364eb96aa812d2d0);
            LandOutlineThicknessBinder.c52b49f988451c74482945978fe9f4100(this, StyleKeys.c2447508fdb91b067be61aaaae15dee5a);
            LandColourBinder.c52b49f988451c74482945978fe9f4100(this, StyleKeys.cb1428261d6afdb35a06d9a3c8df70e33);
            LakeColourBinder.c52b49f988451c74482945978fe9f4100(this, StyleKeys.c5d911bcfb5ac43d5364eb96aa812d2d0);
            LakeOutlineColourBinder.c52b49f988451c74482945978fe9f4100(this, StyleKeys.c8e7d67685bc0a1b592c347577834d823);
            LakeOutlineThicknessBinder.c52b49f988451c74482945978fe9f4100(this, StyleKeys.ce6e2476999c13df28709dc16339308ea);
            // The alpha is read as an Int32 at offset 0 and cast to byte, so only the low 8 bits
            // are kept. For example, 0x1FF becomes 0xFF.
            DepthShadingColourBinder.c52b49f988451c74482945978fe9f4100(this, new Colour(StyleKeys.ce08cfad5a0431f686c6ecd63a72b9269.Red, StyleKeys.ce08cfad5a0431f686c6ecd63a72b9269.Green, StyleKeys.ce08cfad5a0431f686c6ecd63a72b9269.Blue, (byte)EmbeddedDataReader.ReadInt32(0)));
            // The doubles sit at offsets 4, 12, 20 and 28, each 8 bytes after the Int32 at offset
            // 0, so this block needs at least 36 bytes. Moving one offset shifts which default
            // each binder receives.
            BorderThicknessBinder.c52b49f988451c74482945978fe9f4100(this, EmbeddedDataReader.ReadDouble(4));
            c4bcc65e0882d0fdeb76435695a595597.c52b49f988451c74482945978fe9f4100(this, EmbeddedDataReader.ReadDouble(12));
            // This binder gets a double, the same as the thickness binders around it. The value
            // assigned is whatever this binder does with it, whatever its name says.
            BorderColourBinder.c52b49f988451c74482945978fe9f4100(this, EmbeddedDataReader.ReadDouble(20));
            RiverColourBinder.c52b49f988451c74482945978fe9f4100(this, EmbeddedDataReader.ReadDouble(28));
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
                this.depthShadingColour = value;
            }
        }
    }
}
