/*
 * Holds a label's placement, as a FontStyle value whose cases MapLabel.ComputePosition switches
 * on, plus right and down pixel shifts applied after that placement; all three are set only in the
 * constructor.
 */
namespace Zalvedor.Draw
{
    public sealed class LabelOffset
    {
        // Private variables
        private FontStyle textPosition;
        private double offsetRight;
        private double offsetDown;

        // Construction
        public LabelOffset(FontStyle textPosition, double offsetRight = 0, double offsetDown = 0)
        {
            // Assigns through the private setters; both shifts default to zero, so a label given
            // only a style sits exactly at the point its style computes.
            TextPosition = textPosition;
            OffsetRight = offsetRight;
            OffsetDown = offsetDown;
        }

        // Public properties
        public FontStyle TextPosition
        {
            get
            {
                return textPosition;
            }
            private set
            {
                textPosition = value;
            }
        }

        public double OffsetRight
        {
            get
            {
                return offsetRight;
            }
            private set
            {
                offsetRight = value;
            }
        }

        public double OffsetDown
        {
            get
            {
                return offsetDown;
            }
            private set
            {
                offsetDown = value;
            }
        }
    }
}
