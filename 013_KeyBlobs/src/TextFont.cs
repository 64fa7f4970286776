/*
 * Holds a font size and a horizontal and a vertical alignment, exposed as FontFace and FontStyle
 * and set only in the constructor; MapLabel builds these with alignments read from embedded data.
 */
namespace Zalvedor.Draw
{
    public sealed class TextFont
    {
        // Private variables
        private double fontSize;
        private HorizontalAlign fontFace;
        private VerticalAlign fontStyle;

        // Construction
        public TextFont(double fontSize = 10, HorizontalAlign fontFace = HorizontalAlign.Default, VerticalAlign fontStyle = VerticalAlign.Default)
        {
            // Values pass through the private setters unchecked, so a zero or negative size is
            // kept; with no arguments the size is 10 and both alignments are Default.
            FontSize = fontSize;
            FontFace = fontFace;
            FontStyle = fontStyle;
        }

        // Public properties
        public double FontSize
        {
            get
            {
                return fontSize;
            }
            private set
            {
                fontSize = value;
            }
        }

        public HorizontalAlign FontFace
        {
            get
            {
                return fontFace;
            }
            private set
            {
                fontFace = value;
            }
        }

        public VerticalAlign FontStyle
        {
            get
            {
                return fontStyle;
            }
            private set
            {
                fontStyle = value;
            }
        }
    }
}
