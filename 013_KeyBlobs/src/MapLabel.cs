/*
 * Represents a text label tied to a pixel anchor and to a marker category handed to MarkerBase.
 * The two shorter constructors fill in a missing LabelOffset or TextFont from values read from
 * EmbeddedData at fixed offsets, then chain to the full constructor. ComputePosition combines the
 * anchor, the stored offset and a caller-measured text size into the point where the text box is
 * drawn.
 */
using Zalvedor.Core.Geo.GeoPix;

namespace Zalvedor.Draw
{
    public sealed class MapLabel : MarkerBase
    {
        // Private variables
        private PixelPointF position;
        private string text;
        private LabelOffset offset;
        private TextFont font;

        // Construction
		public MapLabel(string text, PixelPointF position, MarkerCategory category, double fontSize)
            : this(text, position, category, new LabelOffset((FontStyle)EmbeddedData.ReadInt32(764), EmbeddedData.ReadDouble(768), EmbeddedData.ReadDouble(776)), new TextFont(fontSize, (HorizontalAlign)EmbeddedData.ReadInt32(784), (VerticalAlign)EmbeddedData.ReadInt32(788)))
        {
        }

		/// <summary>
		/// Uses the caller's offset but still builds the TextFont from the given size and
		/// alignments read from EmbeddedData; the offset reference is stored, not copied.
		/// </summary>
		public MapLabel(string text, PixelPointF position, MarkerCategory category, double fontSize, LabelOffset offset)
            : this(text, position, category, offset, new TextFont(fontSize, (HorizontalAlign)EmbeddedData.ReadInt32(792), (VerticalAlign)EmbeddedData.ReadInt32(796)))
        {
        }

		public MapLabel(string text, PixelPointF position, MarkerCategory category, LabelOffset offset, TextFont font)
            : base(category)
        {
            // Arguments are stored without null checks; a null offset is accepted here and only
            // throws when ComputePosition reads its TextPosition.
            this.position = position;
            this.font = font;
            this.text = text;
            this.offset = offset;
        }

        // Public methods
        public PixelPointF GetAnchorPoint()
        {
            // Returns the raw anchor, before any offset or alignment is applied.
            return position;
        }

        // Public properties
        public string Text
        {
            get
            {
                return text;
            }
        }

        public TextFont Font
        {
            get
            {
                return font;
            }
        }

        public LabelOffset Offset
        {
            get
            {
                return offset;
            }
        }

        /// <summary>
        /// Shifts the anchor by OffsetRight and OffsetDown, narrowed to float, then subtracts all
        /// or part of the measured width and height by TextPosition, so Left cases put the box left
        /// of the anchor and Top cases above it. Example: anchor (100, 50), zero offsets, width 40,
        /// height 10 give (60, 40) for TopLeft and (100, 50) for BottomRight.
        /// </summary>
        public PixelPointF ComputePosition(float width, float height)
        {
            switch (offset.TextPosition)
            {
                case FontStyle.TopLeft:
                    //Offset to the left
                    return new PixelPointF(
                        position._x + (float)offset.OffsetRight - width,
                        position._y + (float)offset.OffsetDown - height
                    );

                // Center and Middle cases subtract the size divided by a divisor read from
                // EmbeddedData, read again on each call.
                case FontStyle.TopCenter:
                    return new PixelPointF(
                        position._x + (float)offset.OffsetRight - width / EmbeddedData.ReadSingle(740),
                        position._y + (float)offset.OffsetDown - height
                    );

                case FontStyle.TopRight:
                    return new PixelPointF(
                        position._x + (float)offset.OffsetRight,
                        position._y + (float)offset.OffsetDown - height
                    );

                case FontStyle.MiddleLeft:
                    return new PixelPointF(
                        position._x + (float)offset.OffsetRight - width,
                        position._y + (float)offset.OffsetDown - height / EmbeddedData.ReadSingle(744)
                    );

                case FontStyle.MiddleCenter:
                    return new PixelPointF(
                        position._x + (float)offset.OffsetRight - width / EmbeddedData.ReadSingle(748),
                        position._y + (float)offset.OffsetDown - height / EmbeddedData.ReadSingle(752)
                    );

                case FontStyle.MiddleRight:
                    return new PixelPointF(
                        position._x + (float)offset.OffsetRight,
                        position._y + (float)offset.OffsetDown - height / EmbeddedData.ReadSingle(756)
                    );

                case FontStyle.BottomLeft:
                    return new PixelPointF(
                        position._x + (float)offset.OffsetRight - width,
                        position._y + (float)offset.OffsetDown
                    );

                case FontStyle.BottomCenter:
                    return new PixelPointF(
                        position._x + (float)offset.OffsetRight - width / EmbeddedData.ReadSingle(760),
                        position._y + (float)offset.OffsetDown
                    );

                case FontStyle.BottomRight:
                    return new PixelPointF(
                        position._x + (float)offset.OffsetRight,
                        position._y + (float)offset.OffsetDown
                    );
                // Any other TextPosition returns the anchor unchanged, ignoring both offsets and
                // the text size.
                default:
                    return position;
            }
        }
    }
}
