// A route read from a route file is 019's route result (its Route is the track of waypoints).
global using RouteFileEntry = GeoExport.RouteResult;
using System.Collections.Generic;
using GeoExport;
using Zalvedor.Core.Geo;

namespace App
{
    /// <summary>Route files, read by 019's reader registry (every route format it knows).</summary>
    internal static class RouteFileReader
    {
        public static List<RouteFileEntry> ReadFile(string fileName)
        {
            return ParserRegistry.ParseFile(fileName);
        }
    }

    /// <summary>Which dropped files the chart view hands to the route file reader.</summary>
    internal static class EncFileFilter
    {
        public static bool IsEncFile(string fileName)
        {
            return ParserRegistry.IsSupported(fileName);
        }
    }

    /// <summary>The file types of the route planner's open-file dialog.</summary>
    internal static class CatalogueFileTypes
    {
        /// <summary>The dialog filter of every route format the reader registry knows.</summary>
        public static string Filter
        {
            get { return ParserRegistry.BuildSummary(); }
        }

        /// <summary>The extension of the filter's first pattern ("text|*.ext;...|..."), added to a typed name.</summary>
        public static string GetDefaultExtension()
        {
            return System.IO.Path.GetExtension(Filter.Split('|')[1].Split(';')[0]);
        }
    }

    /// <summary>The legs of a route as drawable parts.</summary>
    internal static class RouteLegBuilder
    {
        /// <summary>
        /// The straight segment as a line of points no further apart than the distance: it is
        /// halved at its midpoint until each piece is short enough.
        /// </summary>
        public static PixelShapePart Build(AnchorSegment segment, Distance desiredDistance, TravelMode mode)
        {
            var points = new List<SPoint> { new SPoint(segment.Start) };
            AddPoints(points, segment, desiredDistance);
            return new PixelShapePart(points);
        }

        private static void AddPoints(List<SPoint> points, AnchorSegment segment, Distance desiredDistance)
        {
            if (desiredDistance.Meters <= 0 || segment.GetLength() <= desiredDistance)
            {
                points.Add(new SPoint(segment.End));
                return;
            }
            GeoPoint midpoint = segment.GetMidpoint();
            AddPoints(points, new AnchorSegment(segment.Start, midpoint), desiredDistance);
            AddPoints(points, new AnchorSegment(midpoint, segment.End), desiredDistance);
        }
    }
}
