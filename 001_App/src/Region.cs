using System.Windows;

namespace App
{
    /// <summary>
    /// A named rectangular region.
    /// </summary>
    public sealed class Region
    {
        #region Private data

        private Rect _rectangle;
        private string _identifier;

        #endregion

        #region Properties

        public Rect Rectangle
        {
            get => _rectangle;
            set => _rectangle = value;
        }

        /// <summary>
        /// Gets the rectangle inflated by a fixed margin.
        /// </summary>
        public Rect AdjustedBounds
        {
            get
            {
                // Rect is a struct, so Inflate changes this copy and leaves Rectangle untouched.
                Rect bounds = Rectangle;
                // Each side moves out by the given amount. With margins 2 and 3, a 10 by 10 rect
                // at 0,0 becomes 14 by 16 at -2,-3.
                bounds.Inflate(new Size(EmbeddedDataReader.ReadDouble(3744), EmbeddedDataReader.ReadDouble(3752)));
                return bounds;
            }
        }

        public string Identifier
        {
            get => _identifier;
            set => _identifier = value;
        }

        #endregion
    
        // The names the marker code uses for the members above.
        public string Label
        {
            get => Identifier;
            set => Identifier = value;
        }

        public Rect Bounds
        {
            get => Rectangle;
            set => Rectangle = value;
        }
    }
}
