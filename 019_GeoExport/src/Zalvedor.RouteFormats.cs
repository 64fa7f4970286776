/*
 * Declares two internal contracts: one that parses route records from a stream and recognizes file
 * names, and one that processes tracks.
 */
namespace GeoExport
{
    internal interface PageSourceBase
    {
        bool IsKnown(string fileName);
        System.Collections.Generic.List<RouteResult> ParseRecords(System.IO.Stream stream);
        System.Collections.Generic.IEnumerable<string> Names { get; }
        string Label { get; }
    }
    internal interface ExporterBase
    {
        /// <summary>
        /// Takes a track together with a name and a list of way points.
        /// </summary>
        void Process(Track track, string name, System.Collections.Generic.List<WayPointInfo> wayPoints);
    }
}
