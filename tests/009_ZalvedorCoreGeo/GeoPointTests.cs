using System.Globalization;
using Xunit;
using Zalvedor.Core.Geo;

namespace Tests
{
    public class GeoPointTests
    {
        [Fact]
        public void Parse_ReadsDegreesMinutesSecondsWithHemispheres()
        {
            var point = GeoPoint.Parse("12°30'15\"N, 4°07'30\"W", null);

            Assert.Equal(12.5041667, point.Latitude.Degrees, 6);
            Assert.Equal(-4.125, point.Longitude.Degrees, 9);
        }

        [Fact]
        public void TryParse_RefusesHemisphereOfTheOtherAxis()
        {
            Assert.False(GeoPoint.TryParse("12°30'N, 4°07'N", out var point, null));
            Assert.False(point.IsValid);
        }

        [Fact]
        public void Format_SecondsPresetWritesTextThatParsesBack()
        {
            var point = new GeoPoint(-33.8568, 151.2153, AngleUnits.Degs);

            string text = PositionFormat.Seconds.Format(point, CultureInfo.InvariantCulture);

            Assert.Equal("33°51′24.48″S, 151°12′55.08″E", text);
            Assert.Equal(PositionFormat.CentiSeconds.Format(point, CultureInfo.CurrentCulture), point.ToString());
            var back = GeoPoint.Parse(text, null);
            Assert.Equal(point.Latitude.Degrees, back.Latitude.Degrees, 6);
            Assert.Equal(point.Longitude.Degrees, back.Longitude.Degrees, 6);
        }

        [Fact]
        public void Format_RoundsInTheSmallestUnitWithoutShowingSixtyMinutes()
        {
            var point = new GeoPoint(10.99999, 0, AngleUnits.Degs);

            Assert.Equal("11°00.00′N, 0°00.00′E", PositionFormat.Minutes.Format(point, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void Geocentric_RoundTripsThroughGeodetic()
        {
            var point = new GeoPoint(45, 10, AngleUnits.Degs);

            Assert.Equal(44.8075766, point.LatGeocentric.Degrees, 6);
            var back = GeoPoint.FromGeocentric(point.LatGeocentric, point.Lon);
            Assert.Equal(45, back.Latitude.Degrees, 9);
        }

        [Fact]
        public void CartesianParametric_RoundTripsThroughGeodetic()
        {
            var c = new GeoPoint(45, 30, AngleUnits.Degs).CartesianParametric();

            var back = GeoPoint.FromCartesianParametric(c.X, c.Y, c.Z);

            Assert.Equal(1, c.Length, 12);
            Assert.Equal(45, back.Latitude.Degrees, 9);
            Assert.Equal(30, back.Longitude.Degrees, 9);
        }

        [Fact]
        public void MeridionalArcLength_AndItsInverse()
        {
            var arc = new GeoPoint(45, 0, AngleUnits.Degs).MeridionalArcLength();

            Assert.Equal(4984944.378, arc.Meters, 2);
            Assert.Equal(45, GeoPoint.InverseMeridionalArcLength(AngleUnits.Degs, arc), 6);
        }

        [Fact]
        public void InverseMeridionalArcLength_KeepsTheSouthernSignAndConvertsUnits()
        {
            var arc = new GeoPoint(-30, 0, AngleUnits.Degs).MeridionalArcLength();

            Assert.True(arc.Meters < 0);
            Assert.Equal(-30 * 60, GeoPoint.InverseMeridionalArcLength(AngleUnits.Mins, arc), 4);
        }

        [Fact]
        public void Distinct_ComparesAcrossTheAntimeridianWithinTolerance()
        {
            var east = new GeoPoint(0, 179.9995, AngleUnits.Degs);
            var west = new GeoPoint(0, -179.9995, AngleUnits.Degs);

            Assert.False(east.Distinct(west, new Distance(200)));
            Assert.True(east.Distinct(west, new Distance(50)));
        }
    }
}
