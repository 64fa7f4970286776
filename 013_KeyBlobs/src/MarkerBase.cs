namespace Zalvedor.Draw {
    /// <summary>
    /// Holds marker state only. Feature and GraphicsObject stay null until assigned; Color is
    /// required at construction and can be changed later.
    /// </summary>
    public abstract class MarkerBase {
        private object feature;
        private MarkerCategory color;
        private object graphicsObject;

       public MarkerBase(MarkerCategory color) {
            this.Color = color;
        }

        /// <summary>
        /// The feature used to create this primitive
        /// </summary>
        public object Feature {
            get{return feature;} set{feature=value;}
        }

        /// <summary>
        /// The color of the primitive
        /// </summary>
        public MarkerCategory Color {
            get{return color;} set{color=value;}
        }

        /// <summary>
        /// Can be any platform specific graphical object implementation.
        /// </summary>
        public object GraphicsObject {
            get{return graphicsObject;} set{graphicsObject=value;}
        }

    }
}
