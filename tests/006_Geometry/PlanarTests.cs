using System.Collections.Generic;
using System.Linq;
using Geometry;
using Xunit;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Tests
{
    public class PlanarTests
    {
        private static readonly ProjectedPointD[] Square =
        {
            new ProjectedPointD(0, 0), new ProjectedPointD(2, 0), new ProjectedPointD(2, 2), new ProjectedPointD(0, 2),
        };

        [Fact]
        public void Area_IsMinusTwiceTheSignedArea()
        {
            Assert.Equal(-8, ProjectedPointDConverter.Instance.Area(Square), 9);
            Assert.Equal(8, ProjectedPointDConverter.Instance.Area(Square.Reverse()), 9);
        }

        [Fact]
        public void IsInside_UsesTheWindingNumber()
        {
            var space = ProjectedPointDConverter.Instance;

            Assert.True(space.IsInside(new ProjectedPointD(1, 1), Square));
            Assert.False(space.IsInside(new ProjectedPointD(3, 1), Square));
            Assert.False(space.IsInside(new ProjectedPointD(1, 1), new List<ProjectedPointD>()));
        }

        [Fact]
        public void Simplify_KeepsEndsAndPointsBeyondEpsilon()
        {
            var line = new[]
            {
                new PixelPointF(0, 0), new PixelPointF(1, 0.1f), new PixelPointF(2, -0.1f),
                new PixelPointF(3, 5), new PixelPointF(4, 6), new PixelPointF(5, 7.1f), new PixelPointF(6, 8),
            };

            var kept = PolylineSimplifier.Simplify(line, PolylineSimplifier.Distances.PerpendicularDistance, 0.5);

            Assert.Equal(new[] { line[0], line[2], line[3], line[6] }, kept);
        }

        [Fact]
        public void SegmentDistance_IsASquaredDistance()
        {
            var line = new[] { new Vector3D(0, 0, 0), new Vector3D(1, 1.2, 1), new Vector3D(2, 2, 2) };

            Assert.Equal(new[] { line[0], line[2] }, PolylineSimplifier.Simplify(line, 0.5));
            Assert.Equal(9, PolylineSimplifier.Distances.SegmentDistance((1.0, 3.0), (0.0, 0.0), (2.0, 0.0)), 9);
        }
    }
}
