using System;
using System.Collections.Generic;
using App;
using Xunit;
using Zalvedor.Core.Geo;

namespace Tests
{
    public class RouteLegTests
    {
        private sealed class Metric : IMetric
        {
            public IMetricProvider Provider => null;
            public string Name { get; set; }
            public string Title => Name;
            public long? Scale => null;
            public string Unit => null;
            public bool Suppressed => false;
            public string Tags => null;
            public IReadOnlyList<IPolicyVersion> Samples => new IPolicyVersion[0];
            public MetricExtent Extent { get; set; }
        }

        private static IMetric Square(double south, double west, double size) => new Metric
        {
            Name = "GB100001",
            Extent = new MetricExtent(new[]
            {
                new LimitArea(new[]
                {
                    SPoint.FromDegs(south, west), SPoint.FromDegs(south + size, west),
                    SPoint.FromDegs(south + size, west + size), SPoint.FromDegs(south, west + size),
                }),
            }),
        };

        private static RouteLeg Leg(double halfWidthMetres) => new RouteLeg("A", "B",
            SPoint.FromDegs(50.0, -3.0), SPoint.FromDegs(50.0, -1.0), LegKind.Straight, Distance.FromMetres(halfWidthMetres));

        [Fact]
        public void Matches_AreaCrossedByTheLeg()
        {
            Assert.True(Leg(0).Matches(Square(49.9, -2.1, 0.2)));
            Assert.False(Leg(0).Matches(Square(52.0, -2.1, 0.2)));
        }

        [Fact]
        public void Matches_AreaBesideTheLegOnlyWithinTheCorridor()
        {
            // The square starts about 1.1 nautical miles north of the leg.
            IMetric beside = Square(50.018, -2.1, 0.2);

            Assert.False(Leg(0).Matches(beside));
            Assert.True(Leg(6000).Matches(beside));
        }

        [Fact]
        public void Matches_LegAcrossTheAntimeridianTakesTheShortWay()
        {
            var leg = new RouteLeg("A", "B", SPoint.FromDegs(10.0, 179.5), SPoint.FromDegs(10.0, -179.5), LegKind.Straight, Distance.Zero);

            Assert.True(leg.Matches(Square(9.9, -179.9, 0.1)));
            Assert.False(leg.Matches(Square(9.9, 0.1, 0.2)));
        }
    }
}
