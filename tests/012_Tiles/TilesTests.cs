using System.Collections.Generic;
using System.Linq;
using Tiles;
using Xunit;
using Zalvedor.Core.Geo;

namespace Tests
{
    public class HashBucketMapTests
    {
        [Fact]
        public void StoredValueIsFoundByItsKey()
        {
            var map = new HashBucketMap<string, int>(8);
            map.Set(3, "three");

            Assert.True(map.TryGetValue(3, out string value));
            Assert.Equal("three", value);
            Assert.False(map.TryGetValue(4, out _));
        }

        [Fact]
        public void KeysSharingABucketReplaceEachOther()
        {
            var map = new HashBucketMap<string, int>(8);
            map.Set(1, "one");
            map.Set(9, "nine");

            Assert.False(map.TryGetValue(1, out _));
            Assert.Equal("nine", map.Get(9));
        }

        [Fact]
        public void RemoveEmptiesTheBucketAndNegativeHashesWrap()
        {
            var map = new HashBucketMap<string, int>(8, key => -key);
            map.Set(3, "three");
            Assert.Equal("three", map.Get(3));

            map.Remove(3);
            Assert.Null(map.Get(3));
        }
    }

    public class FeatureTileLayerTests
    {
        sealed class Outline : OutlineSource<SPoint>
        {
            public IEnumerator<SPoint> GetEnumerator2(CylRect area)
            {
                yield return new SPoint(1, 2);
            }
        }

        sealed class Record : FeatureRecord<SPoint>
        {
            public ITileResult<SPoint> Query(CylRect first, CylRect second, CylRect third) => new Result();
        }

        sealed class Result : List<SPoint>, ITileResult<SPoint>
        {
            public Result() { Add(new SPoint(1, 2)); }
            public bool IsComplete => true;
        }

        sealed class Source : ITileSource<SPoint>
        {
            readonly int parts;

            public Source(Level level, string category, int parts)
            {
                Projection = level;
                Settings = new MobileOperator(1, category, "x");
                this.parts = parts;
            }

            public Level Projection { get; }
            public MobileOperator Settings { get; }
            public IEnumerable<OutlineSource<SPoint>> GetTiles(CylRect rect) => Enumerable.Range(0, parts).Select(i => (OutlineSource<SPoint>)new Outline());
            public IEnumerable<FeatureRecord<SPoint>> GetTilesBetween(CylRect rect, CylRect other) => Enumerable.Range(0, parts).Select(i => (FeatureRecord<SPoint>)new Record());
            public IEnumerable<OutlineSource<SPoint>> GetTilesNear(CylRect rect) => GetTiles(rect);
            public SPoint Current() => default;
        }

        static FeatureTileLayer Run(InclusionRules rules, params Source[] sources)
        {
            var layer = new FeatureTileLayer { InclusionSettings = rules };
            var selector = new FeatureSelector<SPoint>(CylRect.WholeWorld, CylRect.WholeWorld, p => p);
            layer.Query(selector, null, sources);
            return layer;
        }

        [Fact]
        public void BordersAreKeptOnlyWhenIncluded()
        {
            var border = new Source(Level.Fourth, "national", 3);

            Assert.Single(Run(new InclusionRules { IncludeNationalBorders = true }, border).NationalBorders);
            Assert.Empty(Run(new InclusionRules(), border).NationalBorders);
        }

        [Fact]
        public void LinesWithTooFewPartsAreDropped()
        {
            var border = new Source(Level.Fourth, "national", 2);

            Assert.Empty(Run(new InclusionRules { IncludeNationalBorders = true }, border).NationalBorders);
        }

        [Fact]
        public void LocalAreasCarryOutlinesOnlyWhenOutlinesAreIncluded()
        {
            var county = new Source(Level.Third, "county/district", 4);

            Assert.Empty(Run(new InclusionRules(), county).LocalAreas);
            var withOutlines = Run(new InclusionRules { IncludeLocalAreas = true, IncludeOutlines = true }, county).LocalAreas;
            Assert.Equal(4, withOutlines.Single().Outlines.Count);
            var without = Run(new InclusionRules { IncludeLocalAreas = true }, county).LocalAreas;
            Assert.Null(without.Single().Outlines);
        }

        [Fact]
        public void StateAreasAreAlwaysKeptAndUnknownKindsIgnored()
        {
            var layer = Run(new InclusionRules(), new Source(Level.Third, "state/autonomous area", 4), new Source(Level.Third, "lake", 4), new Source(Level.Second, "national", 4));

            Assert.Single(layer.Polygons);
            Assert.Empty(layer.LocalAreas);
            Assert.Empty(layer.NationalBorders);
            layer.Reset();
            Assert.Empty(layer.Polygons);
        }
    }
}
