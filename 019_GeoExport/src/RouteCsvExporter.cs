/*
 * Writes a route as KML markup to a file. A document header carries a start time, taken from the
 * first log entry's timestamp or else the current time. One Placemark follows for each route
 * point, holding latitude and longitude as extended data and a speed snippet looked up by name in
 * the log history. Output comes from sequential WriteLine calls on one StreamWriter, with
 * FormatAngle and FormatCoordinateFormat supplying formatted fragments.
 */
using Zalvedor.Core.Geo;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GeoExport
{
    internal sealed class RouteCsvExporter : ExporterBase
    {
        /// <summary>
        /// Calls made through ExporterBase are passed unchanged to WriteRouteFile.
        /// </summary>
        void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => WriteRouteFile(track, path, wayPoints);
        public RouteCsvExporter()
        {
        }
        /// <summary>
        /// The log history may be null; the start time then falls back to the current time and
        /// every speed text is empty. An unsupported coordinate format throws partway through,
        /// leaving a partly written file.
        /// </summary>
        public void WriteRouteFile(Track theRoute, string fileName, List<WayPointInfo> theLogHistory)
        {
            StreamWriter kmlOut = new StreamWriter(fileName);
            try
            {
                // Fallback start time, kept when the history is null or empty or when its first
                // entry has no timestamp.
                DateTime trackStartTime = DateTime.Now;
                if (null != theLogHistory)
                {
                    // Only the first log entry is consulted for the start time; later timestamps
                    // are ignored.
                    var firstTrack = theLogHistory.FirstOrDefault();
                    DateTime? sometime = firstTrack == null ? (DateTime?)null : firstTrack.Timestamp;
                    if (sometime.HasValue)
                    {
                        trackStartTime = theLogHistory.First().Timestamp.Value;
                    }
                }
                kmlOut.WriteLine("<kml xmlns=\"http://www.opengis.net/kml/2.2\">");
                kmlOut.WriteLine("  <Document>");
                kmlOut.WriteLine($"    <name>{Path.GetFileNameWithoutExtension(fileName)}</name>");
                kmlOut.WriteLine($"    <TimeStamp id=\"VesselPos\"><when>{trackStartTime.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture)}</when></TimeStamp>");
                kmlOut.WriteLine($"    <description>{trackStartTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}</description>");
                kmlOut.WriteLine("    <Style id=\"TrackStyleNormal\">");
                kmlOut.WriteLine("      <LineStyle><width>1.5</width></LineStyle>");
                kmlOut.WriteLine("    </Style>");
                kmlOut.WriteLine("    <format>decimal</format>");
                kmlOut.WriteLine("    <Style id=\"TrackStyleHighlight\">");
                kmlOut.WriteLine("      <PolyStyle><color>00000000</color></PolyStyle>");
                kmlOut.WriteLine("      <IconStyle id=\"trackingNow\"><scale>0.6</scale><Icon><href>./VesselPos.png</href></Icon></IconStyle>");
                kmlOut.WriteLine("    </Style>");
                // The folder id embeds the point count, so a route of 12 points yields PathOf12.
                kmlOut.WriteLine(string.Format("    <Folder id=\"PathOf{0}\">", theRoute.Points.Count));
                kmlOut.WriteLine();
                int idx = 0;
                foreach (var point in theRoute.Points)
                {
                    Waypoint currPoint = point;
                    // Stays empty when there is no log history, giving a bare "Speed: " snippet.
                    string speedText = "";
                    if (null != theLogHistory)
                    {
                        // Points are matched to log entries by name; the first entry with an equal
                        // name wins, and later duplicates are ignored.
                        var routeLog = theLogHistory.FirstOrDefault(aLog => aLog.Name == currPoint.Name);
                        // An unmatched point keeps speed 0, which prints as "0,00".
                        double speed = 0.0;
                        if (null != routeLog)
                        {
                            speed = routeLog.Speed.Convert(Zalvedor.Core.Geo.Speed.Units.KilometersPerHour);
                        }
                        // Two decimals with a comma separator, so 7.5 km/h becomes "7,50".
                        speedText = speed.ToString("F2", CultureInfo.InvariantCulture).Replace('.', ',');
                    }

                    // idx numbers the placemarks in route order: track0, track1 and so on.
                    kmlOut.WriteLine($"      <Placemark id=\"track{idx}\">");
                    kmlOut.WriteLine($"        <name>{point.Name}</name>");
                    kmlOut.WriteLine($"        <altitudeMode>relativeToGround</altitudeMode>");
                    kmlOut.WriteLine($"        <ExtendedData>");
                    kmlOut.WriteLine($"          <Data name=\"Latitude\"><value>{FormatAngle(point.Position.Latitude)}</value></Data>");
                    kmlOut.WriteLine($"          <Data name=\"Longitude\"><value>{FormatAngle(point.Position.Longitude)}</value></Data>");
                    kmlOut.WriteLine($"        </ExtendedData>");
                    kmlOut.WriteLine($"        <extrude>0</extrude> <!--Whether to connect the point to the ground -->");
                    kmlOut.WriteLine($"        <tessellate>1</tessellate> <!--Whether to follow terrain contours -->");
                    kmlOut.WriteLine($"        <visibility>true</visibility>");
                    kmlOut.WriteLine($"        <open>1</open>");
                    kmlOut.WriteLine($"        <styleUrl>#TrackStyleNormal</styleUrl>");
                    kmlOut.WriteLine($"        <Snippet>Speed: {speedText}</Snippet >");
                    kmlOut.WriteLine($"        <Style>");
                    kmlOut.WriteLine($"          <IconStyle><scale>0.6</scale></IconStyle>");
                    kmlOut.WriteLine("      <PolyStyle><color>00000000</color></PolyStyle>");
                    kmlOut.WriteLine($"        </Style>");
                    kmlOut.WriteLine($"        <LineString>");
                    kmlOut.WriteLine($"        </LineString>");
                    kmlOut.WriteLine($"      </Placemark>");
                    // This format element is written after the Placemark has closed, not inside
                    // it. Formats other than Decimal and DegreesMinutes throw here.
                    kmlOut.WriteLine(FormatCoordinateFormat(point.CoordinateFormat));
                    kmlOut.WriteLine();
                    idx++;
                }
                kmlOut.WriteLine("    </Folder>");
                kmlOut.WriteLine("  </Document>");
                kmlOut.WriteLine("</kml>");
            }
            finally
            {
                // Disposing in finally flushes and closes the file even when a write or a format
                // lookup throws.
                if (kmlOut != null)
                {
                    kmlOut.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes the angle's double value with eight decimals and a comma separator, so 52.5
        /// becomes "52,50000000".
        /// </summary>
        private string FormatAngle(Angle anAngle)
        {
            double value = anAngle.ToDouble();
            return value.ToString("F8", CultureInfo.InvariantCulture).Replace('.', ',');
        }

        /// <summary>
        /// Maps only two coordinate formats to markup; any other value throws
        /// NotSupportedException, which the caller does not catch.
        /// </summary>
        private string FormatCoordinateFormat(CoordinateFormat format)
        {
            switch (format)
            {
                case CoordinateFormat.Decimal:
                    return "    <format>decimal</format>";
                case CoordinateFormat.DegreesMinutes:
                    return "    <format>degreesMinutes</format>";
                default:
                    throw new NotSupportedException(string.Format("Haven't seen coordinate format {0} yet", format));
            }
        }
    }

}
