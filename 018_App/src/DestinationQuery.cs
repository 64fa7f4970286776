using System;
using Zalvedor.Core.Geo;

namespace App
{
    /// <summary>
    /// A great-circle course: where it starts, where it ends and the bearing it leaves on.
    /// </summary>
    internal interface IDestinationResult
    {
        GeoPoint Origin { get; }

        GeoPoint Destination { get; }

        Bearing InitialBearing { get; }
    }

    /// <summary>
    /// Solves a great-circle course on the mean-radius sphere, either between two points or from
    /// a point along a bearing for a distance.
    /// </summary>
    internal sealed class DestinationQuery : IDestinationResult
    {
        /// <summary>Mean earth radius in metres.</summary>
        private const double EarthRadius = 6371008.8;

        public DestinationQuery(GeoPoint origin, GeoPoint destination)
        {
            Origin = origin;
            Destination = destination;
            double lat1 = ToRadians(origin.LatGeodetic.Degrees), lat2 = ToRadians(destination.LatGeodetic.Degrees);
            double dLon = ToRadians(destination.Lon.Degrees - origin.Lon.Degrees);
            double y = Math.Sin(dLon) * Math.Cos(lat2);
            double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon);
            InitialBearing = new Bearing((ToDegrees(Math.Atan2(y, x)) + 360.0) % 360.0, AngleUnits.Degs);
        }

        public DestinationQuery(GeoPoint origin, Bearing direction, Distance distance)
        {
            Origin = origin;
            InitialBearing = direction;
            double lat1 = ToRadians(origin.LatGeodetic.Degrees), lon1 = ToRadians(origin.Lon.Degrees);
            double course = ToRadians(direction.Degrees);
            double arc = distance.Meters / EarthRadius;
            double lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(arc) + Math.Cos(lat1) * Math.Sin(arc) * Math.Cos(course));
            double lon2 = lon1 + Math.Atan2(Math.Sin(course) * Math.Sin(arc) * Math.Cos(lat1), Math.Cos(arc) - Math.Sin(lat1) * Math.Sin(lat2));
            double lonDegrees = (ToDegrees(lon2) + 540.0) % 360.0 - 180.0;
            Destination = GeoPoint.FromGeodetic(ToDegrees(lat2), lonDegrees);
        }

        public GeoPoint Origin { get; private set; }

        public GeoPoint Destination { get; private set; }

        public Bearing InitialBearing { get; private set; }

        private static double ToRadians(double degrees) => degrees * Math.PI / 180.0;

        private static double ToDegrees(double radians) => radians * 180.0 / Math.PI;
    }
}
