/*
 * Writes a route's distance report as a UTF-8 CSV file. It lays the rows out in a spreadsheet
 * workbook: four header rows, one row for the starting waypoint, then one row for the end point of
 * each leg, with the leg distance and the running total in nautical miles. The current thread's
 * culture is switched to en-US while the workbook is built and saved, and is restored afterwards.
 * DegreesToString turns each latitude and longitude into hemisphere-suffixed degrees and decimal
 * minutes.
 */
using Zalvedor.Core.Geo;
using Zalvedor.Geo.Routes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace GeoExport
{
    /// <summary>
    /// Exports to the CSV file format.
    /// </summary>
    /// \ingroup NavigationEditor
    internal sealed class GeoCsvExporter : ExporterBase
    {
        /// <summary>
        /// The waypoint list is passed through as the forks argument but is not read by the export.
        /// </summary>
        void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => ExportDistanceReport(track, path, wayPoints);
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public GeoCsvExporter()
        {
        }


        /// <summary>
        /// Exports the specified route to the the specified file.
        /// </summary>
        /// <param name="route">Route to export.</param>
        /// <param name="fileName">File to export the route to.</param>
        /// <param name="possibleForks">List of forks a route can be taken to (only needed for multi-routes).</param>
        public void ExportDistanceReport(Track route, string fileName, List<WayPointInfo> possibleForks)
        {
            // This sets the culture of the calling thread until the method returns. Numeric
            // cells written below depend on it.
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
            // Switched before any cell is written, so every numeric value set below and the CSV
            // export run under en-US.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {

            // Create a workbook
            Workbook wb = new Workbook();
            Worksheet sheet = wb.Worksheets.Add();

            // Write the title and the field names
            sheet.Cells[0, 0].SetValue("Route name");
            sheet.Cells[0, 1].SetValue(Path.GetFileNameWithoutExtension(fileName));
            sheet.Cells[1, 0].SetValue("Distances");
            sheet.Cells[1, 1].SetValue("Nautical miles");
            sheet.Cells[2, 0].SetValue("Waypoint Id");
            sheet.Cells[2, 1].SetValue("Latitude");
            sheet.Cells[2, 2].SetValue("Longitude");
            sheet.Cells[2, 3].SetValue("Turn Type");
            sheet.Cells[2, 4].SetValue("Course");
            sheet.Cells[2, 5].SetValue("Distance");
            sheet.Cells[2, 6].SetValue("Total Distance");
            sheet.Cells[3, 0].SetValue("Name");
            sheet.Cells[3, 1].SetValue("DDD MM.MMM");
            sheet.Cells[3, 2].SetValue("DDD MM.MMM");
            sheet.Cells[3, 3].SetValue("Type");
            sheet.Cells[3, 4].SetValue("deg");
            sheet.Cells[3, 5].SetValue("NM");
            sheet.Cells[3, 6].SetValue("NM");

            // Write out the starting waypoint
            int row = 4;
            // The route must have at least one waypoint and one leg, since First throws on an
            // empty sequence. The start row shows the course of the first leg and a leg distance
            // of 0; its total-distance cell stays empty.
            var prevSeg = route.Waypoints.First();
            var prevLeg = route.Legs.First();
            sheet.Cells[row, 0].SetValue(prevSeg.Name);
            sheet.Cells[row, 1].SetValue(DegreesToString(prevSeg.Position.Latitude, true));
            sheet.Cells[row, 2].SetValue(DegreesToString(prevSeg.Position.Longitude, false));
            sheet.Cells[row, 3].SetValue(prevSeg.TurnType == TurnType.Bezier ? "Bezier" : "Circular");
            sheet.Cells[row, 4].SetValue(prevLeg.TrackTo.Degrees);
            sheet.Cells[row, 5].SetValue(0.0);
            row = row + 1;

            // Write out the end waypoint of every leg
            Distance dist = Distance.Zero;
            // Each row's course column holds the heading of the following leg. The final row has
            // no following leg, so its course cell is left empty.
            for (int i = 0; i < route.Legs.Count; i++)
            {
                var leg = route.Legs[i];
                // The running total is summed before it is written. For legs of 10 NM and 5 NM,
                // the rows show 10/10 and then 5/15 in the distance and total columns.
                dist = dist + leg.DistanceToNext;
                CoordinateFormats nextLeg = null;
                if (i < route.Legs.Count - 1)
                {
                    nextLeg = route.Legs[i + 1];
                }
                var seg = leg.EndPoint;

                sheet.Cells[row, 0].SetValue(seg.Name);
                sheet.Cells[row, 1].SetValue(DegreesToString(seg.Position.Latitude, true));
                sheet.Cells[row, 2].SetValue(DegreesToString(seg.Position.Longitude, false));
                sheet.Cells[row, 3].SetValue(seg.TurnType == TurnType.Bezier ? "Bezier" : "Circular");
                if (nextLeg != null)
                {
                    sheet.Cells[row, 4].SetValue(nextLeg.TrackTo.Degrees);
                }
                sheet.Cells[row, 5].SetValue(leg.DistanceToNext.In(Distance.Units.NauticalMiles));
                sheet.Cells[row, 6].SetValue(dist.In(Distance.Units.NauticalMiles));

                row = row + 1;
            }

            // Save file
            var rprov = new CsvFormatProvider();
            rprov.Settings.Encoding = Encoding.UTF8;
            // FileMode.Create overwrites any existing file. The stream is closed by the using
            // block even if Export throws.
            var outFileStream = File.Open(fileName, FileMode.Create);
            using (var stream = outFileStream)
            {
                rprov.Export(wb, stream);
            }
            }
            finally
            {
                // Runs even when building or saving fails, so the caller's culture is always
                // restored.
                Thread.CurrentThread.CurrentCulture = previousCulture;
            }
        }

        /// \private
        private string DegreesToString(Angle angle, bool setPlus)
        {
            double value = angle.Degrees;
            // The cast truncates toward zero. For example, -12.5 gives degrees -12 and minutes
            // -30, which the negative branch turns into "12° 30.000' S".
            int degrees = (int)value;
            double minutes = (value - degrees) * 60.0;
            // The sign is tested on the full value, not on the whole degrees. So -0.5 gives whole
            // degrees of 0 but still ends in S or W: "0° 30.000' S".
            if (value < 0)
            {
                degrees = -degrees;
                minutes = Math.Abs(minutes);
                // The minutes are preformatted with the invariant culture, so they always have
                // three decimals and a dot separator, whatever the thread culture.
                return string.Format("{0}° {1:0.000}\' {2}", degrees, minutes.ToString("0.000", CultureInfo.InvariantCulture), (setPlus ? "S" : "W"));
            }

            return string.Format("{0}° {1:0.000}\' {2}", degrees, minutes.ToString("0.000", CultureInfo.InvariantCulture), (setPlus ? "N" : "E"));
        }

    }
}
