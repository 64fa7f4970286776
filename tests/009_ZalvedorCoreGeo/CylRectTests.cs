using Xunit;
using Zalvedor.Core.Geo;

namespace Tests
{
    public class CylRectTests
    {
        private static CylRect Degrees(double north, double south, double east, double west) =>
            new CylRect(north, south, east, west, AngleUnits.Degs);

        [Fact]
        public void Union_TakesTheShorterWayAcross180()
        {
            var a = Degrees(20, 10, 175, 170);
            var b = Degrees(5, -5, -170, -175);

            var union = CylRect.Union(ref a, ref b);

            Assert.Equal(Degrees(20, -5, -170, 170), union);
            Assert.Equal(20L * WgsPrimitives.UnitsPerDegree, union.HorizontalLength);
        }

        [Fact]
        public void Union_WithEmptyGivesTheOther()
        {
            var empty = CylRect.NewEmpty();
            var a = Degrees(1, 0, 1, 0);

            Assert.True(empty.IsEmpty);
            Assert.Equal(a, CylRect.Union(ref empty, ref a));
        }

        [Fact]
        public void Intersects_SeesOverlapOnBothSidesOf180()
        {
            var wrapping = Degrees(10, -10, -170, 170);
            var east = Degrees(5, 0, 179, 178);
            var west = Degrees(5, 0, -171, -172);
            var outside = Degrees(5, 0, 160, 150);
            var north = Degrees(30, 20, 179, 178);

            Assert.True(CylRect.Intersects(ref wrapping, ref east));
            Assert.True(wrapping.Intersects(west));
            Assert.False(wrapping.Intersects(outside));
            Assert.False(wrapping.Intersects(north));
        }

        [Fact]
        public void Contains_PointOnTheAntimeridian()
        {
            var wrapping = Degrees(10, -10, -170, 170);

            Assert.True(wrapping.Contains(SPoint.FromDegs(0, 180)));
            Assert.True(wrapping.Contains(SPoint.FromDegs(0, -175)));
            Assert.False(wrapping.Contains(SPoint.FromDegs(0, 0)));
        }
    }
}
