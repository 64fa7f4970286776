using System.Collections.Generic;
using Zalvedor.Core.Geo;

namespace Zalvedor.Geo.Routes
{
    public enum RouteStatus
    {
        Success
    }

    /// <summary>
    /// How a route passes a point.
    /// </summary>
    public enum TurnDirection
    {
        WAYPOINT,
        CENTER_LOCK_PORT
    }

    /// <summary>
    /// A numbered point of a fetched route.
    /// </summary>
    public sealed class RoutePoint
    {
        public RoutePoint(string name, int number, GeoPoint position, TurnDirection turn)
        {
            this.Name = name;
            this.Number = number;
            this.Position = position;
            this.Turn = turn;
        }

        public string Name { get; }

        public int Number { get; }

        public GeoPoint Position { get; }

        public TurnDirection Turn { get; }
    }

    /// <summary>
    /// The points of a fetched route and whether the fetch succeeded.
    /// </summary>
    public sealed class RouteResult
    {
        public RouteResult(IReadOnlyList<RoutePoint> points, RouteStatus status)
        {
            this.Points = points;
            this.Status = status;
        }

        public IReadOnlyList<RoutePoint> Points { get; }

        public RouteStatus Status { get; }
    }
}
