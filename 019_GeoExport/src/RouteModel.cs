// The readers and writers name one route model under two vocabularies: Route is Track,
// TrackPoint is Waypoint, ImportMode is ReadMode, IFileParser is PageSourceBase,
// ExportFormat is ServiceKind and Position is GeoPoint.
global using Route = GeoExport.Track;
global using TrackPoint = GeoExport.Waypoint;
global using ImportMode = GeoExport.ReadMode;
global using IFileParser = GeoExport.PageSourceBase;
global using ExportFormat = GeoExport.ServiceKind;
global using Position = Zalvedor.Core.Geo.GeoPoint;

using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;
using Zalvedor.Geo.Routes.Enums;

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
    /// A waypoint's turn type; GeoCsvExporter writes Bezier as such and any other as Circular.
    /// </summary>
    public enum TurnType
    {
        Circular,
        Bezier
    }

    /// <summary>
    /// The hemisphere of a waypoint's latitude; TrackWriter writes N as 1 and S as -1.
    /// </summary>
    public enum Hemisphere
    {
        N_HEMISPHERE,
        S_HEMISPHERE
    }

    /// <summary>
    /// A waypoint's symbol: FlagtText or Mark1 in the text route, 98 or 64 in the binary route.
    /// </summary>
    public enum SymbolType
    {
        Flag,
        Mark
    }

    /// <summary>
    /// How a waypoint's coordinates are given: RouteCsvExporter writes decimal or degreesMinutes.
    /// </summary>
    public enum CoordinateFormat
    {
        Decimal,
        DegreesMinutes
    }

    /// <summary>
    /// A route: its waypoints in order, and the legs between consecutive waypoints. The readers
    /// and writers use several names for the waypoint list; all are the same list.
    /// </summary>
    public sealed class Track
    {
        private readonly List<Waypoint> waypoints;
        private readonly List<CoordinateFormats> legs;

        /// <summary>
        /// The points are read here, once, so a reader's stream is consumed before it returns.
        /// Each waypoint learns its index, its legs and its distances along the route.
        /// </summary>
        public Track(IEnumerable<Waypoint> points, ReadMode mode)
        {
            waypoints = points.ToList();
            Mode = mode;
            legs = new List<CoordinateFormats>();
            Distance fromStart = Distance.Zero;
            for (int i = 0; i < waypoints.Count; i++)
            {
                Waypoint point = waypoints[i];
                point.Index = i;
                point.Legs.Clear();
                point.DistanceFromStart = fromStart;
                if (i > 0)
                {
                    point.Legs.Add(legs[i - 1]);
                }
                if (i + 1 < waypoints.Count)
                {
                    var leg = new CoordinateFormats(point, waypoints[i + 1]);
                    legs.Add(leg);
                    point.Legs.Add(leg);
                    point.DistanceToNext = leg.Distance;
                    point.RhumbLineDistanceToNextWaypoint = CoordinateFormats.RhumbLineDistance(point.Position, waypoints[i + 1].Position);
                    point.GreatCircleDistanceToNextWaypoint = CoordinateFormats.GreatCircleDistance(point.Position, waypoints[i + 1].Position);
                    fromStart = fromStart + leg.Distance;
                }
                else
                {
                    point.DistanceToNext = Distance.Zero;
                    point.RhumbLineDistanceToNextWaypoint = Distance.Zero;
                    point.GreatCircleDistanceToNextWaypoint = Distance.Zero;
                }
            }
        }

        public ReadMode Mode { get; }

        public string Name { get; set; } = string.Empty;

        public List<Waypoint> Waypoints => waypoints;

        public List<Waypoint> Points => waypoints;

        public List<Waypoint> RoutePoints => waypoints;

        public List<Waypoint> SegmentPoints => waypoints;

        public List<Waypoint> getRouteEffective() => waypoints;

        public List<CoordinateFormats> Legs => legs;

        /// <summary>
        /// The length of the route: the sum of its legs.
        /// </summary>
        public Distance Distance => waypoints.Count == 0 ? Distance.Zero : waypoints[waypoints.Count - 1].DistanceFromStart;
    }

    /// <summary>
    /// A route point: name, a second text (description, number or symbol, as each reader has it),
    /// position and the format of the leg that leaves it (its point type). Its turn type, symbol
    /// and coordinate format are its own, and its hemisphere is its latitude's. It carries a lower
    /// and an upper distance limit, which the readers and writers name in several ways, and the
    /// distances along its route, which the route sets.
    /// </summary>
    public sealed class Waypoint
    {
        public Waypoint(string name, string description, GeoPoint position, CoordinateFormats.CoordinateFormat format)
        {
            Name = name;
            ShipName = description;
            Description = description;
            Position = position;
            Format = format;
        }

        public string Name { get; }

        public string name => Name;

        /// <summary>
        /// Text from the constructor, or a distance where a reader stores one here.
        /// </summary>
        public object Description { get; set; }

        /// <summary>
        /// The constructor's second text; waypoint details (WayPointInfo.Name) refer to it.
        /// </summary>
        public string ShipName { get; }

        public string NumberInRoute { get; set; }

        public GeoPoint Position { get; }

        public GeoPoint GeoPoint => Position;

        public GeoPoint Point => Position;

        public GeoPoint Location => Position;

        public GeoPoint getGeoPoint() => Position;

        public Angle Latitude => Position.Latitude;

        public Angle Longitude => Position.Longitude;

        public CoordinateFormats.CoordinateFormat Format { get; }

        public CoordinateFormat CoordinateFormat { get; set; }

        public CoordinateFormats.CoordinateFormat PointType => Format;

        public CoordinateFormats.CoordinateFormat LegType => Format;

        public TurnType TurnType { get; set; }

        public SymbolType symbol { get; set; }

        public Hemisphere Hemisphere => Position.Latitude.Degrees < 0 ? Hemisphere.S_HEMISPHERE : Hemisphere.N_HEMISPHERE;

        public WaypointStatusEnum WaypointStatus { get; set; }

        /// <summary>
        /// The lower distance limit; unset limits are invalid.
        /// </summary>
        public Distance MinDistance { get; set; } = Distance.Invalid;

        /// <summary>
        /// The upper distance limit; unset limits are invalid.
        /// </summary>
        public Distance MaxDistance { get; set; } = Distance.Invalid;

        public Distance Altitude { get => MinDistance; set => MinDistance = value; }

        public Distance MinimumAltitude { get => MaxDistance; set => MaxDistance = value; }

        public Distance ActualArrival { get => MinDistance; set => MinDistance = value; }

        public Distance ActualDeparture { get => MaxDistance; set => MaxDistance = value; }

        public Distance PortCrossTrackLimit => MinDistance;

        public Distance StarboardCrossTrackLimit => MaxDistance;

        public Distance Distance => MinDistance;

        /// <summary>
        /// A third distance, beside the two limits; unset it is invalid.
        /// </summary>
        public Distance Depth { get; set; } = Distance.Invalid;

        public Distance Accuracy => MaxDistance;

        public Distance getDistance() => MinDistance;

        public void SetVariable(Distance distance) => MinDistance = distance;

        public void SetAttribute(Distance distance) => MaxDistance = distance;

        /// <summary>
        /// Further distances a reader attaches to the point.
        /// </summary>
        public List<Distance> Properties { get; } = new List<Distance>();

        public int Index { get; internal set; }

        /// <summary>
        /// The legs that end or start here, in route order.
        /// </summary>
        public List<CoordinateFormats> Legs { get; } = new List<CoordinateFormats>();

        public Distance DistanceToNext { get; internal set; } = Distance.Zero;

        public Distance LegDistance => DistanceToNext;

        public Distance DistanceFromStart { get; internal set; } = Distance.Zero;

        public Distance TotalDistance => DistanceFromStart;

        public Distance RhumbLineDistanceToNextWaypoint { get; internal set; } = Distance.Zero;

        public Distance GreatCircleDistanceToNextWaypoint { get; internal set; } = Distance.Zero;
    }

    /// <summary>
    /// A leg between two consecutive waypoints. Its kind is the format of the point it starts at:
    /// a great circle or a rhumb line, which sets its course and length (on a sphere of the mean
    /// earth radius).
    /// </summary>
    public sealed class CoordinateFormats
    {
        /// <summary>
        /// The leg kind. It has two values; each reader names them in its own way, so every name
        /// below is one of the two values.
        /// </summary>
        public enum CoordinateFormat
        {
            RhumbLine = 0,
            GreatCircle = 1,
            Standard = 0,
            Alternate = 1,
            None = 0,
            Current = 1,
            Absolute = 0,
            Elapsed = 1,
            Degrees = 0,
            DegreesMinutes = 1,
            N = 0,
            S = 1,
            GpxTrack = 0,
            OpenMapTrack = 1,
            East = 0,
            West = 1,
            Arrow = 1,
        }

        private const double EarthRadius = 6371008.8;

        public CoordinateFormats(Waypoint from, Waypoint to)
        {
            From = from;
            To = to;
        }

        public Waypoint From { get; }

        public Waypoint To { get; }

        public Waypoint EndPoint => To;

        public CoordinateFormat Type => From.Format;

        public CoordinateFormat Format => From.Format;

        public Distance Distance => Type == CoordinateFormat.GreatCircle
            ? GreatCircleDistance(From.Position, To.Position)
            : RhumbLineDistance(From.Position, To.Position);

        public Distance DistanceToNext => Distance;

        /// <summary>
        /// The true course at the start of the leg, 0 to 360 degrees.
        /// </summary>
        public Angle TrackTo
        {
            get
            {
                double lat1 = From.Position.Latitude.Rad, lat2 = To.Position.Latitude.Rad;
                double dLon = DeltaLongitude(From.Position, To.Position);
                double course;
                if (Type == CoordinateFormat.GreatCircle)
                {
                    course = Math.Atan2(Math.Sin(dLon) * Math.Cos(lat2), Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon));
                }
                else
                {
                    course = Math.Atan2(dLon, StretchedLatitudeDifference(lat1, lat2));
                }
                double degrees = course * 180 / Math.PI;
                return new Angle(degrees < 0 ? degrees + 360 : degrees);
            }
        }

        public Angle Course => TrackTo;

        internal static Distance GreatCircleDistance(GeoPoint from, GeoPoint to)
        {
            double lat1 = from.Latitude.Rad, lat2 = to.Latitude.Rad;
            double dLon = DeltaLongitude(from, to);
            double h = Math.Pow(Math.Sin((lat2 - lat1) / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
            return new Distance(2 * EarthRadius * Math.Asin(Math.Min(1, Math.Sqrt(h))));
        }

        internal static Distance RhumbLineDistance(GeoPoint from, GeoPoint to)
        {
            double lat1 = from.Latitude.Rad, lat2 = to.Latitude.Rad;
            double dLat = lat2 - lat1;
            double dPsi = StretchedLatitudeDifference(lat1, lat2);
            double q = Math.Abs(dPsi) > 1e-12 ? dLat / dPsi : Math.Cos(lat1);
            double dLon = DeltaLongitude(from, to);
            return new Distance(Math.Sqrt(dLat * dLat + q * q * dLon * dLon) * EarthRadius);
        }

        /// <summary>
        /// The longitude difference in radians, taken the short way round.
        /// </summary>
        private static double DeltaLongitude(GeoPoint from, GeoPoint to)
        {
            double dLon = (to.Longitude.Degrees - from.Longitude.Degrees) % 360;
            if (dLon > 180) dLon -= 360;
            if (dLon < -180) dLon += 360;
            return dLon * Math.PI / 180;
        }

        private static double StretchedLatitudeDifference(double lat1, double lat2)
        {
            return Math.Log(Math.Tan(Math.PI / 4 + lat2 / 2) / Math.Tan(Math.PI / 4 + lat1 / 2));
        }
    }

    /// <summary>
    /// The leg kind under the names of the binary route readers; it converts to the
    /// CoordinateFormat it stands for.
    /// </summary>
    public static class CellValue
    {
        public readonly struct Hemisphere
        {
            private readonly CoordinateFormats.CoordinateFormat value;

            private Hemisphere(CoordinateFormats.CoordinateFormat value)
            {
                this.value = value;
            }

            public static Hemisphere North => new Hemisphere(CoordinateFormats.CoordinateFormat.N);

            public static Hemisphere South => new Hemisphere(CoordinateFormats.CoordinateFormat.S);

            public static Hemisphere Standard => new Hemisphere(CoordinateFormats.CoordinateFormat.Standard);

            public static Hemisphere HarbourEntry => new Hemisphere(CoordinateFormats.CoordinateFormat.Alternate);

            public static explicit operator Hemisphere(int value) => new Hemisphere((CoordinateFormats.CoordinateFormat)value);

            public static implicit operator CoordinateFormats.CoordinateFormat(Hemisphere hemisphere) => hemisphere.value;
        }
    }
}
