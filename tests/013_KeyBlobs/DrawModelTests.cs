using Xunit;
using Zalvedor.Core.Geo.GeoPix;
using Zalvedor.Draw;

namespace Tests
{
    public class DrawModelTests
    {
        static readonly MarkerCategory Red = new MarkerCategory(255, 0, 0, 255);

        [Fact]
        public void ColourFromArgbSplitsTheChannels()
        {
            MarkerCategory colour = MarkerCategory.FromArgb(0x80FF4000);

            Assert.Equal(128, colour.Alpha);
            Assert.Equal(255, colour.Red);
            Assert.Equal(64, colour.Green);
            Assert.Equal(0, colour.Blue);
        }

        static MapLabel Label(FontStyle placement)
        {
            return new MapLabel("text", new PixelPointF(100, 50), Red, new LabelOffset(placement, 2, 3), new TextFont(12));
        }

        [Fact]
        public void LabelTopLeftIsShiftedByOffsetThenBySize()
        {
            PixelPointF p = Label(FontStyle.TopLeft).ComputePosition(40, 12);

            Assert.Equal(62f, p._x);
            Assert.Equal(41f, p._y);
        }

        [Fact]
        public void LabelBottomRightUsesOnlyTheOffset()
        {
            PixelPointF p = Label(FontStyle.BottomRight).ComputePosition(40, 12);

            Assert.Equal(102f, p._x);
            Assert.Equal(53f, p._y);
        }

        [Fact]
        public void LabelWithUnknownPlacementStaysOnItsAnchor()
        {
            PixelPointF p = Label((FontStyle)99).ComputePosition(40, 12);

            Assert.Equal(100f, p._x);
            Assert.Equal(50f, p._y);
        }
    }
}
