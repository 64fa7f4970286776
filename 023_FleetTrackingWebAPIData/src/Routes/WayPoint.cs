namespace FleetTracking.Web.APIData.Routes
{
    /// <summary>
    /// Route point; IsGreatCircle marks the leg kind.
    /// </summary>
    public class WayPoint
    {
        public string Name { get; set; }
        public double Lat { get; set; }
        public double Lon { get; set; }

        public bool IsGreatCircle { get; set; }

        /// <summary>
        /// A plain waypoint, as opposed to a port the route locks onto.
        /// </summary>
        public bool IsWayPoint { get; set; }
    }
}
