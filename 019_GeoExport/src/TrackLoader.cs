using System;
using System.Collections.Generic;
using System.Linq;


using System.IO;
using System.IO.Compression;

using Zalvedor.Core.Geo;

using Zalvedor.Geo.Routes;
using System.Globalization;

namespace GeoExport
{
    sealed class TrackLoader : PageSourceBase
    {
        static readonly List<string> fileExtensions;

        List<WayPointInfo> wayPointInfos;

        static TrackLoader()
        {
            var extensions = new List<string>();
            extensions.Add( "bmxt" );
            fileExtensions = extensions;
        }

        public IEnumerable<string> Names { get { return fileExtensions; } }

        public string Label { get { return "BlueMax Route - *.bmxt, *.pln, *.fpl, *.dec, *.fms"; } }

        public bool IsKnown(string extension)
        {
            // Leading dots are dropped; the match is case-sensitive.
            return fileExtensions.Contains(extension.TrimStart(new char[] { '.' }));
        }

        private IEnumerable<Waypoint> GetPoints(Stream stream)
        {
            bool inWaypoint = false;
            GeoPoint lastPosition = GeoPoint.Invalid;
            Distance lastAltitude = Distance.Invalid;
            CoordinateFormats.CoordinateFormat coordinateFormat = CoordinateFormats.CoordinateFormat.Standard;

            string waypointName = "";
            int waypointNumber = 0;

            foreach (var value in TrackLoader.GetNameValuesFromStream(stream))
            {
                // A null marks a blank line, which closes a waypoint block; a waypoint is yielded
                // only at such a line.
                if (null == value)
                {
                    if (inWaypoint)
                    {
                        if (!lastPosition.IsValid)
                        {
                            throw new InvalidDataException("Waypoint without a valid position.");
                        }

                        var point = new Waypoint(waypointName, waypointNumber.ToString(), lastPosition, coordinateFormat)
                        {
                            Altitude = lastAltitude,
                            MinimumAltitude = lastAltitude
                        };
                        yield return point;
                    }
                    inWaypoint = false;
                    continue;
                }

                switch (value.Item1)
                {
                    case "ADEP":
                        inWaypoint = true;
                        waypointName = value.Item2.Trim(new char[] { '"' });
                        // Numbering starts at 1 and counts every ADEP.
                        waypointNumber++;
                        break;
                    case "LATT":
                        lastPosition = TrackLoader.ParseGeoPoint(value.Item2);
                        break;
                    case "ALT":
                        lastAltitude = Distance.Build(ValueParser.ParseNumber(value.Item2));
                        break;
                    case "DECO":
                        // Only the exact value "A" selects Alternate.
                        coordinateFormat = value.Item2 == "A" ? CoordinateFormats.CoordinateFormat.Alternate : CoordinateFormats.CoordinateFormat.Standard;
                        break;
                    case "SPD":
                        wayPointInfos.Add(new WayPointInfo
                        {
                            Name = waypointNumber.ToString(),
                            Speed = new Speed(Double.Parse(value.Item2, CultureInfo.InvariantCulture), Speed.Units.Knots)
                        });
                        break;
                }
            }
        }

        /// <summary>
        /// Expects two space-separated fields, latitude as DDMMSS and longitude as DDDMMSS, each
        /// with an optional leading minus. "-123045 0101530" gives -(12°30'45") and 10°15'30".
        /// </summary>
        private static GeoPoint ParseGeoPoint(string text)
        {
            string[] latitude_longitude = text.Split(new char[] { ' ' });

            string latitudeText = latitude_longitude[0];
            string longitudeText = latitude_longitude[1];

            int latitudeSign = latitudeText[0] == '-' ? -1 : 1;
            int longitudeSign = longitudeText[0] == '-' ? -1 : 1;

            if (latitudeSign < 0) { latitudeText = latitudeText.Substring(1); }
            if (longitudeSign < 0) { longitudeText = longitudeText.Substring(1); }

            // The sign applies to the whole magnitude, so minutes and seconds are negated with the
            // degrees.
            Angle latitude = _ParseGeoCoordinate(latitudeText, 2).Multiply(latitudeSign);
            Angle longitude = _ParseGeoCoordinate(longitudeText, 3).Multiply(longitudeSign);

            return new GeoPoint(latitude, longitude);
        }

        private static Angle _ParseGeoCoordinate(String text, int degreeDigits)
        {
            var degrees = ValueParser.ParseNumber(text.Substring(0, degreeDigits));
            var minutes = ValueParser.ParseNumber(text.Substring(degreeDigits, 2));
            // Seconds take the rest of the text, so they may carry a fraction.
            var seconds = ValueParser.ParseNumber(text.Substring(degreeDigits + 2));
            return Angle.Degree.Multiply(degrees).Add(Angle.Minute.Multiply(minutes)).Add(Angle.Second.Multiply(seconds));
        }

        private static IEnumerable<Tuple<string, string>> GetNameValuesFromStream(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("<blackbox>")) { continue; }
                    if (String.IsNullOrEmpty(line))
                    {
                        yield return null;
                        continue;
                    }

                    // Limit of 2 keeps spaces inside the value, which LATT needs for its two
                    // fields.
                    var tokens = line.Split(new char[] { ' ' }, 2);
                    if (tokens.Length == 0) { continue; }

                    string name = tokens[0].Trim(new char[] { '<', '>' });
                    // Only tokens with angle brackets on an end count as tags; other lines are
                    // ignored.
                    if (tokens[0] == name) { continue; }

                    yield return Tuple.Create(name, tokens.Length == 2 ? tokens[1] : null);
                }
            }
        }

        public List<RouteResult> ParseRecords(Stream stream)
        {
            wayPointInfos = new List<WayPointInfo>();
            // GetPoints is an iterator, so wayPointInfos only fills while the track enumerates its
            // points; the list handed to RouteResult is that same instance.
            var track = new Track(GetPoints(stream), ReadMode.Sequential);

            List<RouteResult> lines = new List<RouteResult>();
            lines.Add(new RouteResult(track, wayPointInfos));
            return lines;
        }
    }
}
