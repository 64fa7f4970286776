/*
 * Reads a tabular stream into a single route track: the first three rows are checked as a header,
 * then each later row becomes a waypoint with degree-minute latitude and longitude and an
 * east/west format. Column indices and expected header values come from EmbeddedBlob and
 * StringTable lookups. The PageSourceBase members are forwarded explicitly to the public
 * IsKnownName, ReadTrack and Title.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zalvedor.Core.Geo;
using Zalvedor.Geo.Routes;

namespace GeoExport
{
    internal sealed class TrackParser : PageSourceBase
    {
        bool PageSourceBase.IsKnown(string fileName) => IsKnownName(fileName);
        System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => ReadTrack(stream);
        string PageSourceBase.Label => Title;
        private static readonly List<string> _extensions;

        static TrackParser()
        {
            var exts = new List<string>();
            exts.Add("kml");
            _extensions = exts;
        }

        public IEnumerable<string> Names => _extensions;

        public string Title => "Google® KML (*.kml)";

        public bool IsKnownName(string extension)
        {
            // The lookup is an ordinal, case-sensitive match of whatever GetRealExtension returns
            // against the single entry "kml".
            return _extensions.Contains(NameNormalizer.GetRealExtension(extension));
        }

        /// <summary>
        /// As an iterator, this reads nothing and throws no header exception until the sequence is
        /// enumerated.
        /// </summary>
        private static IEnumerable<Waypoint> GetWaypoints(Stream inputStream)
        {
            var reader = new TableReader(inputStream);
            // headerRows counts down, so case 3 checks the first row, case 2 the second and case 1
            // the third; any mismatch throws before a waypoint is yielded.
            var headerRows = 3;
            foreach (var row in reader.Rows)
            {
                if (headerRows > 0)
                {
                    switch (headerRows)
                    {
                        case 1:
                            ThrowExceptionIfC(row.Cells[EmbeddedBlob.ReadInt32(4700)] == StringTable.ReadString(8533));
                            break;
                        case 2:
                            ThrowExceptionIfC(row.Cells[EmbeddedBlob.ReadInt32(4696)] == StringTable.ReadString(8424));
                            break;
                        case 3:
                            ThrowExceptionIfC(row.Cells[EmbeddedBlob.ReadInt32(4692)] == StringTable.ReadString(8401));
                            break;
                    }
                    headerRows--;
                    continue;
                }

                var name = row.Cells[EmbeddedBlob.ReadInt32(4708)];
                var latitude = AngleFromString(row.Cells[EmbeddedBlob.ReadInt32(4712)]);
                var longitude = AngleFromString(row.Cells[EmbeddedBlob.ReadInt32(4716)]);
                // A cell equal to the looked-up string selects West; any other value, including an
                // empty one, falls back to East.
                var format = row.Cells[EmbeddedBlob.ReadInt32(4720)] == StringTable.ReadString(6494)
                    ? CoordinateFormats.CoordinateFormat.West
                    : CoordinateFormats.CoordinateFormat.East;

                yield return WayPointBuilder.Create(null, name, null, latitude, longitude, format, null, null, null);
            }
        }

        private static void ThrowExceptionIfC(bool v)
        {
            if (!v)
            {
                throw new Exception("Not a Google(tm) KML route");
            }
        }

        private static Angle AngleFromString(string v)
        {
            // For "12°30'N" the parts are "12", "30" and "N", giving 12.5° times the factor
            // ParseIndicator returns for "N"; fewer than three parts throws
            // IndexOutOfRangeException.
            var parts = v.Split(new[] {'°', '\''});
            return
                (Angle.FromDegree(ValueParser.ParseNumber(parts[0])) +
                Angle.FromMinute(ValueParser.ParseNumber(parts[1]))) *
                ValueParser.ParseIndicator(parts[2]);
        }

        public List<RouteResult> ReadTrack(Stream inputStream)
        {
            // All waypoints go into one Track, so the returned list always holds exactly one
            // RouteResult.
            var track = new Track(GetWaypoints(inputStream), ReadMode.Default);
            var routes = new List<RouteResult>();
            routes.Add(new RouteResult(track, null));
            return routes;
        }
    }
}
