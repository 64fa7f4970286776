using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using GeoExport;
using Xunit;
using Zalvedor.Core.Geo;

namespace Tests
{
    public class GeoExportTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "gx_" + Guid.NewGuid().ToString("N"));

        public GeoExportTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        private string PathOf(string name) => Path.Combine(dir, name);

        private static Waypoint Point(string name, string text, double lat, double lon,
            CoordinateFormats.CoordinateFormat format = CoordinateFormats.CoordinateFormat.RhumbLine) =>
            new Waypoint(name, text, new GeoPoint(lat, lon, AngleUnits.Degs), format);

        private static Track Route(params Waypoint[] points) => new Track(points, ReadMode.Default);

        private static Stream Text(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        [Fact]
        public void Route_LegsCarryCourseAndLengthOfTheirKind()
        {
            var track = Route(Point("A", "1", 0, 0, CoordinateFormats.CoordinateFormat.GreatCircle), Point("B", "2", 0, 90), Point("C", "3", 45, 90));

            Assert.Equal(2, track.Legs.Count);
            Assert.Equal(90, track.Legs[0].TrackTo.Degrees, 6);
            Assert.Equal(0, track.Legs[1].TrackTo.Degrees, 6);
            Assert.Equal(track.Legs[0].Distance.Meters + track.Legs[1].Distance.Meters, track.Points[2].DistanceFromStart.Meters, 3);
            // Rhumb line from 45N 0E to 45N 10E runs along the parallel; the great circle is shorter.
            var rhumb = Route(Point("P", "", 45, 0), Point("Q", "", 45, 10)).Legs[0].Distance;
            var great = Route(Point("P", "", 45, 0, CoordinateFormats.CoordinateFormat.GreatCircle), Point("Q", "", 45, 10)).Legs[0].Distance;
            Assert.Equal(10 * Math.PI / 180 * 6371008.8 * Math.Cos(Math.PI / 4), rhumb.Meters, 0);
            Assert.True(great.Meters < rhumb.Meters);
            Assert.Same(track.Legs[0], track.Points[1].Legs[0]);
        }

        [Fact]
        public void BinaryRouteExporter_WritesFixedRecords()
        {
            var a = Point("ALPHA", "", 10, 20, CoordinateFormats.CoordinateFormat.GreatCircle);
            a.MinDistance = new Distance(250.7);
            var b = Point("B", "", -10, -20);
            b.symbol = SymbolType.Mark;
            ExporterBase exporter = new BinaryRouteExporter();

            exporter.Process(Route(a, b), PathOf("r.bin"), null);

            using var reader = new BinaryReader(File.OpenRead(PathOf("r.bin")));
            reader.ReadBytes(9);
            Assert.Equal(2, reader.ReadInt32());
            reader.ReadBytes(12);
            Assert.Equal(1000, reader.ReadInt16());
            reader.ReadBytes(3);
            Assert.Equal("ALPHA", Encoding.ASCII.GetString(reader.ReadBytes(16)).TrimEnd('\0'));
            reader.ReadBytes(6);
            Assert.Equal(10 * Math.PI / 180, reader.ReadSingle(), 5);
            Assert.Equal(20 * Math.PI / 180, reader.ReadSingle(), 5);
            Assert.Equal(250, reader.ReadInt32());
            Assert.Equal(98, reader.ReadInt32());
            reader.ReadInt32();
            Assert.Equal(1100, reader.ReadInt16());
            reader.ReadBytes(3 + 16 + 6 + 8);
            Assert.Equal(0, reader.ReadInt32());
            Assert.Equal(64, reader.ReadInt32());
        }

        [Fact]
        public void RouteCsvExporter_TakesSpeedOfTheEntryNamedLikeThePoint()
        {
            var info = new List<WayPointInfo> { new WayPointInfo { Name = "B", Speed = new Speed(12.5, Speed.Units.KilometersPerHour) } };
            ExporterBase exporter = new RouteCsvExporter();

            var b = Point("B", "", 52.2, 4.6);
            b.CoordinateFormat = CoordinateFormat.DegreesMinutes;
            exporter.Process(Route(Point("A", "", 52.1, 4.5, CoordinateFormats.CoordinateFormat.GreatCircle), b), PathOf("r.kml"), info);

            string text = File.ReadAllText(PathOf("r.kml"));
            Assert.Contains("<Folder id=\"PathOf2\">", text);
            Assert.Contains("<value>52,10000000</value>", text);
            Assert.Contains("Speed: 0,00", text);
            Assert.Contains("Speed: 12,50", text);
            Assert.Contains("</Placemark>\n    <format>decimal</format>", text.Replace("\r", ""));
            Assert.Contains("<format>degreesMinutes</format>", text);
            Assert.Equal("kml", XDocument.Parse(text).Root.Name.LocalName);
        }

        [Fact]
        public void TextRouteExporter_WritesDegreesMinutesAndHemispheres()
        {
            ExporterBase exporter = new TextRouteExporter();

            var b = Point("B", "", -33.5, 151.75);
            b.symbol = SymbolType.Mark;
            exporter.Process(Route(Point("A", "", 33.5, -70.25, CoordinateFormats.CoordinateFormat.GreatCircle), b), PathOf("leg.txt"), null);

            string[] lines = File.ReadAllLines(PathOf("leg.txt"));
            Assert.Equal("1|3|2000|30|2|3000|-1|2|leg|", lines[0]);
            Assert.Equal("+003330.000|N|+007015.000|W|5000", lines[3]);
            Assert.Equal("0|5000||FlagtText|||", lines[4]);
            Assert.Equal("+003330.000|S|+015145.000|E|10000", lines[5]);
            Assert.Equal("0|10000||Mark1|||", lines[6]);
        }

        [Fact]
        public void TextRouteExporter_WritesNorthAndEastBelowOneDegree()
        {
            ExporterBase exporter = new TextRouteExporter();

            exporter.Process(Route(Point("A", "", 0.5, 0.25), Point("B", "", -0.5, -0.25)), PathOf("leg.txt"), null);

            string[] lines = File.ReadAllLines(PathOf("leg.txt"));
            Assert.Equal("+000030.000|N|+000015.000|E|5000", lines[3]);
            Assert.Equal("+000030.000|S|+000015.000|W|10000", lines[5]);
        }

        [Fact]
        public void TrackWriter_WritesDistanceFromStartAndSpeedByPointText()
        {
            var info = new List<WayPointInfo> { new WayPointInfo { Name = "7", Speed = new Speed(10, Speed.Units.Knots) } };
            ExporterBase exporter = new TrackWriter();

            exporter.Process(Route(Point("A", "6", 0, 0), Point("B", "7", 1, 0)), PathOf("t.csv"), info);

            string text = File.ReadAllText(PathOf("t.csv"));
            Assert.Contains("Default,A,N 00 00 0 E 000 00 0,Location =,Distance: 0,", text);
            Assert.Contains("Default,B,N 01 00 0 E 000 00 0,Location =,Distance: 111195.", text);
            Assert.Contains(",Speed:1000.00,", text);
            Assert.Contains(",Speed:10.00,", text);
            Assert.Contains(File.ReadAllLines(PathOf("t.csv")), line => line.StartsWith("Default,A,"));
        }

        [Fact]
        public void TrackWriter_TargetsTheLatitudesHemisphereAndWritesUnsignedSeconds()
        {
            ExporterBase exporter = new TrackWriter();

            exporter.Process(Route(Point("A", "", 52, 4, CoordinateFormats.CoordinateFormat.GreatCircle), Point("B", "", -10.001, -20.001)), PathOf("t.csv"), null);

            string text = File.ReadAllText(PathOf("t.csv"));
            Assert.Contains("Default,A,N 52 00 0 E 004 00 0,Location =,Distance: 0,Target =,1,", text);
            Assert.Contains("Default,B,S 10 00 3.599999999998005 W 020 00 3.6000000000043997,", text);
            Assert.Contains(",Target =,-1,", text);
        }

        [Fact]
        public void GeoCsvExporter_WritesLegsAndRunningTotalInNauticalMiles()
        {
            ExporterBase exporter = new GeoCsvExporter();

            exporter.Process(Route(Point("A", "", 0, 0), Point("B", "", 1, 0), Point("C", "", 2, 0)), PathOf("d.csv"), null);

            string[] lines = File.ReadAllLines(PathOf("d.csv"));
            Assert.Equal("Route name,d,,,,,", lines[0]);
            Assert.Equal("A,0° 0.000' N,0° 0.000' E,Circular,0,0,", lines[4]);
            string[] last = lines[6].Split(',');
            Assert.Equal("C", last[0]);
            Assert.Equal("2° 0.000' N", last[1]);
            Assert.Equal(60.04, double.Parse(last[5], System.Globalization.CultureInfo.InvariantCulture), 2);
            Assert.Equal(120.08, double.Parse(last[6], System.Globalization.CultureInfo.InvariantCulture), 2);
            Assert.Equal("", last[4]);
        }

        [Fact]
        public void GeoCsvExporter_LeavesTheCallersCulture()
        {
            var before = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                ExporterBase exporter = new GeoCsvExporter();
                exporter.Process(Route(Point("A", "", 0, 0), Point("B", "", 1, 0)), PathOf("d.csv"), null);

                Assert.Equal("de-DE", System.Globalization.CultureInfo.CurrentCulture.Name);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = before;
            }
        }

        [Fact]
        public void GeoCsvExporter_WritesCircularTurnsAndUnsignedMinutes()
        {
            ExporterBase exporter = new GeoCsvExporter();

            exporter.Process(Route(Point("A", "", 0, 0, CoordinateFormats.CoordinateFormat.GreatCircle), Point("B", "", -13, -10)), PathOf("d.csv"), null);

            string[] lines = File.ReadAllLines(PathOf("d.csv"));
            Assert.StartsWith("A,0° 0.000' N,0° 0.000' E,Circular,", lines[4]);
            Assert.StartsWith("B,13° 0.000' S,10° 0.000' W,Circular,", lines[5]);
        }

        [Fact]
        public void XmlTrackExporter_WritesPositionsAndStatus()
        {
            var b = Point("B", "", 2, 3);
            b.WaypointStatus = Zalvedor.Geo.Routes.Enums.WaypointStatusEnum.COURSESEGMENT;
            ExporterBase exporter = new XmlTrackExporter();

            exporter.Process(Route(Point("A", "", 1.5, -2), b), PathOf("n.xml"), null);

            XNamespace ns = "http://www.Zalvedor.com/Zalvedor.Com/Zalvedor Route (v1.0)";
            var root = XDocument.Load(PathOf("n.xml")).Root;
            Assert.Equal("n", (string)root.Attribute("Name"));
            var points = root.Element(ns + "Waypoints").Elements(ns + "Waypoint").ToList();
            Assert.Equal(1.5, (double)points[0].Element(ns + "Position").Attribute("Latitude"));
            Assert.Equal("Normal Course", (string)points[0].Element(ns + "Name"));
            Assert.Equal("Course Change", (string)points[1].Element(ns + "Name"));
        }

        [Fact]
        public void PlaceReader_ReadsKindOneRecordsInRadians()
        {
            PageSourceBase reader = new PlaceReader();
            string file = "<?xml version=\"1.0\"?>\nx,1,2,y,z\n0.5\n-1.0\n\nx,2,1,y,z\nignored\n";

            var results = reader.ParseRecords(Text(file));

            var point = Assert.Single(Assert.Single(results).Route.Points);
            Assert.Equal(0.5 * 180 / Math.PI, point.Position.Latitude.Degrees, 9);
            Assert.Equal(-180 / Math.PI, point.Position.Longitude.Degrees, 9);
            Assert.True(reader.IsKnown(".GPX"));
        }

        [Fact]
        public void PlaceReader_RefusesTextWithoutXmlDeclaration()
        {
            PageSourceBase reader = new PlaceReader();

            Assert.Throws<FormatException>(() => reader.ParseRecords(Text("x,1,2,y,z\n0.5\n1.0\n")));
        }

        [Fact]
        public void TrackLoader_ReadsBlocksAndSpeeds()
        {
            PageSourceBase reader = new TrackLoader();
            string file = "<blackbox>\n<ADEP> \"ONE\"\n<LATT> -123045 0101530\n<ALT> 120\n<DECO> A\n<SPD> 12.5\n\n<ADEP> TWO\n<LATT> 100000 0200000\n\n";

            var result = Assert.Single(reader.ParseRecords(Text(file)));

            Assert.Equal(2, result.Route.Points.Count);
            var one = result.Route.Points[0];
            Assert.Equal("ONE", one.Name);
            Assert.Equal(-(12 + 30 / 60.0 + 45 / 3600.0), one.Position.Latitude.Degrees, 9);
            Assert.Equal(10 + 15 / 60.0 + 30 / 3600.0, one.Position.Longitude.Degrees, 9);
            Assert.Equal(120, one.Altitude.Meters);
            Assert.Equal(CoordinateFormats.CoordinateFormat.Alternate, one.Format);
            // A block without DECO keeps the format of the block before it.
            Assert.Equal(CoordinateFormats.CoordinateFormat.Alternate, result.Route.Points[1].Format);
            var speed = Assert.Single(result.WayPointsInfo);
            Assert.Equal("1", speed.Name);
            Assert.Equal(12.5, speed.Speed.Convert(Speed.Units.Knots), 9);
        }

        [Fact]
        public void TrackLoader_RefusesAWaypointWithoutPosition()
        {
            PageSourceBase reader = new TrackLoader();

            Assert.Throws<InvalidDataException>(() => reader.ParseRecords(Text("<ADEP> ONE\n<ALT> 120\n\n")));
        }
    }
}
