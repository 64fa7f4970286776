// The readers and writers name one route model under two vocabularies: Route is Track,
// TrackPoint is Waypoint, ImportMode is ReadMode, IFileParser is PageSourceBase and
// ExportFormat is ServiceKind.
global using Route = GeoExport.Track;
global using TrackPoint = GeoExport.Waypoint;
global using ImportMode = GeoExport.ReadMode;
global using IFileParser = GeoExport.PageSourceBase;
global using ExportFormat = GeoExport.ServiceKind;
global using Position = Zalvedor.Core.Geo.GeoPoint;

using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace GeoExport
{
    /// <summary>
    /// How a route was read: the source kind its reader passes with the points.
    /// </summary>
    public enum ReadMode
    {
        Default,
        Sequential,
        Immediate,
        Circle,
        Gpx,
        Tag,
        Track
    }

    /// <summary>
    /// The export formats; ServiceRouter maps each to its file extension and writer.
    /// </summary>
    public enum ServiceKind
    {
        DistanceCsv,
        Csv,
        Binary,
        Gpx,
        Kml,
        RouteXml,
        XmlTrack,
        Route,
        NamedRoute,
        Track,
        Excel97,
        Excel2007,
        Dat,
        TrackLog,
        Placemarks,
        Kmz,
        Txt,
        TrackXml,
        TextRoute,
        GpxTrack,
        OpenXML
    }

    /// <summary>
    /// A route: its waypoints in order, and the legs between consecutive waypoints.
    /// </summary>
    public sealed class Track
    {
        private readonly List<Waypoint> waypoints;
        private readonly List<CoordinateFormats> legs;

        /// <summary>
        /// The points are read here, once, so a reader's stream is consumed before it returns.
        /// </summary>
        public Track(IEnumerable<Waypoint> points, ReadMode mode)
        {
            waypoints = points.ToList();
            Mode = mode;
            legs = new List<CoordinateFormats>();
            for (int i = 1; i < waypoints.Count; i++)
            {
                legs.Add(new CoordinateFormats(waypoints[i - 1], waypoints[i]));
            }
        }

        public ReadMode Mode { get; }

        public IList<Waypoint> Waypoints => waypoints;

        public IList<CoordinateFormats> Legs => legs;
    }

    /// <summary>
    /// A route point: name, description, position and the format of the leg that leaves it.
    /// </summary>
    public sealed class Waypoint
    {
        public Waypoint(string name, string description, GeoPoint position, CoordinateFormats.CoordinateFormat format)
        {
            Name = name;
            Description = description;
            Position = position;
            Format = format;
        }

        public string Name { get; }

        public string Description { get; }

        public GeoPoint Position { get; }

        public CoordinateFormats.CoordinateFormat Format { get; }
    }

    /// <summary>
    /// A leg between two consecutive waypoints; its kind is the format of the point it starts at.
    /// </summary>
    public sealed class CoordinateFormats
    {
        /// <summary>
        /// The leg kind. It has two values; each pair of names below is the same two values under
        /// the vocabulary of one reader or writer.
        /// </summary>
        public enum CoordinateFormat
        {
            RhumbLine = 0,
            GreatCircle = 1,
        }

        public CoordinateFormats(Waypoint from, Waypoint to)
        {
            From = from;
            To = to;
        }

        public Waypoint From { get; }

        public Waypoint To { get; }
    }
}
