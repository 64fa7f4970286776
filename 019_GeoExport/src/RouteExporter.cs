/*
 * Builds a one-sheet spreadsheet listing a route's waypoints and saves it as an XLSX file. Process
 * forwards to ExportToXlsx, which writes header labels in row 2, the route's first waypoint in row
 * 4, then one row for each leg's destination, spaced 9 rows apart. Leg distances are summed as the
 * loop runs to give a running total. Positions pass through GeoPointToString, which renders
 * degrees and decimal minutes with a hemisphere letter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Zalvedor.Core.Geo;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace GeoExport
{
    internal sealed class RouteExporter : ExporterBase
    {
        void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => ExportToXlsx(track, path, wayPoints);
        public void ExportToXlsx(Track mRoute, string sPath, List<WayPointInfo> mEndNotes)
        {
            // Formatting that uses no explicit culture, such as leg.Course, follows this thread
            // culture. The previous setting is restored on the calling thread when the method returns.
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
            Workbook workbook = new Workbook();
            Worksheet worksheet = workbook.Worksheets.Add();

            //Title
            worksheet.Name = Languages.RouteListExcelTitle;

            //Header
            {
                worksheet.Cells[2, 0].SetValue(Languages.RouteListExcelRouteName);
                worksheet.Cells[2, 1].SetValue(Languages.RouteListExcelPreparedBy);
                worksheet.Cells[2, 2].SetValue(Languages.RouteListExcelCaptainOrDriver);
                worksheet.Cells[2, 3].SetValue(Languages.RouteListExcelVouch);
                worksheet.Cells[2, 4].SetValue(Languages.RouteListExcelCheckedBy);
                worksheet.Cells[2, 5].SetValue(Languages.RouteListExcelDate);
                worksheet.Cells[2, 6].SetValue(Languages.RouteListExcelETD);
            }
            //Waypoint
            int index = 4, line = 5;
            // First throws InvalidOperationException when the route has no waypoints, so an empty
            // route writes no file.
            Waypoint first = mRoute.Waypoints.First();
            // Column 0 holds line, which stays one above the zero-based index, so it shows the
            // row's own one-based row number: index 4 shows 5, index 13 shows 14.
            worksheet.Cells[index, 0].SetValue(line);
            worksheet.Cells[index, 1].SetValue(first.Name);
            worksheet.Cells[index, 2].SetValue(GeoPointToString(first.Position));
            worksheet.Cells[index, 3].SetValue("-");
            worksheet.Cells[index, 4].SetValue(" ");
            worksheet.Cells[index, 5].SetValue("-");
            worksheet.Cells[index, 6].SetValue(" ");
            index += 9;
            line += 9;

            // Starts at zero so that the first leg's total equals its own distance. Legs of 2.5
            // and 3.0 NM give totals of 2.5 and 5.5 NM.
            Distance totalDistance = Distance.Zero;
            XlsxFormatProvider provider;
            foreach (var leg in mRoute.Legs)
            {
                totalDistance = totalDistance + leg.Distance;
                Waypoint wp = leg.To;
                worksheet.Cells[index, 0].SetValue(line);
                worksheet.Cells[index, 1].SetValue(wp.Name);
                worksheet.Cells[index, 2].SetValue(GeoPointToString(wp.Position));

                double legDistance = leg.Distance.ValueIn(Distance.Units.NauticalMiles);
                // Only the distance is pinned to the invariant culture. For example, 12.34 NM is
                // shown as "12.3".
                worksheet.Cells[index, 3].SetValue(String.Format("{0} / {1}", leg.Course, legDistance.ToString("0.0", CultureInfo.InvariantCulture)));

                double total = totalDistance.ValueIn(Distance.Units.NauticalMiles);
                worksheet.Cells[index, 4].SetValue(total.ToString("0.0", CultureInfo.InvariantCulture) + " NM");

                double portLimit = wp.PortCrossTrackLimit.ValueIn(Distance.Units.NauticalMiles);
                string portText = portLimit.ToString("0.0", CultureInfo.InvariantCulture);
                string separator = " / ";
                double starboardLimit = wp.StarboardCrossTrackLimit.ValueIn(Distance.Units.NauticalMiles);
                // The port and starboard limits are shown in nautical miles with one decimal. For
                // example, 0.5 and 1.2 give "0.5 / 1.2 NM".
                worksheet.Cells[index, 5].SetValue(portText + separator + starboardLimit.ToString("0.0", CultureInfo.InvariantCulture) + " NM");

                worksheet.Cells[index, 6].SetValue(" ");

                index += 9;
                line += 9;
            }

            provider = new XlsxFormatProvider();
            // FileMode.Create replaces any existing file at sPath. The using block closes the
            // stream once Export returns.
            using (var stream = File.Open(sPath, FileMode.Create))
            {
                provider.Export(workbook, stream);
            }
            }
            finally
            {
                // Runs even when the export throws, so the caller's culture is always put back.
                Thread.CurrentThread.CurrentCulture = previousCulture;
            }
        }

        private string GeoPointToString(GeoPoint gp)
        {
            Angle theLat = gp.Latitude;
            // The cast truncates toward zero, so -12.5 gives -12 degrees and -30 minutes. The sign
            // flip below turns these into 12 and 30, with S carrying the sign.
            int latDegrees = (int)theLat.Degrees;
            double latMinutes = (theLat.Degrees - latDegrees) * 60;
            // Zero latitude counts as north.
            bool latNorth = theLat.Degrees >= 0;
            if(!latNorth)
            {
                latDegrees = -latDegrees;
                latMinutes = -latMinutes;
            }
            string latMStr = String.Format("{0}° {1}{2}", latDegrees, latMinutes.ToString("0.000' ", CultureInfo.InvariantCulture), (latNorth ? "N" : "S"));


            string longMStr = "";
            
            Angle theLong = gp.Longitude;
            int longDegrees = (int)theLong.Degrees;
            double longMinutes = (theLong.Degrees - longDegrees) * 60;
            // Zero longitude counts as east.
            bool longEast = theLong.Degrees >= 0;
            if (!longEast)
            {
                longDegrees = -longDegrees;
                longMinutes = -longMinutes;
            }
            longMStr = String.Format("{0}° {1}{2}", longDegrees, longMinutes.ToString("0.000' ", CultureInfo.InvariantCulture), (longEast ? "E" : "W"));

            // Latitude comes first, separated from longitude by a comma and a space.
            return latMStr + ", " + longMStr;
        }
    }
}
