/*
 * Writes a track to a comma-separated text file. It writes a header block of summary lines with
 * fixed zero values, a version line built from the file name, and a column header, then one row
 * per track point. Process forwards to WriteTrack. Each row gets its speed from the waypoint entry
 * whose name matches the point's ship name, its position text from ToDegMinSec and its target
 * value from MapDirectionFrom.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Zalvedor.Core.Geo;
using static Zalvedor.Core.Geo.Speed;

namespace GeoExport
{
    internal sealed class TrackWriter : ExporterBase
    {
        /// <summary>
        /// Callers going through ExporterBase reach WriteTrack with the same arguments.
        /// </summary>
        void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => WriteTrack(track, path, wayPoints);
        public TrackWriter()
        {
        }

        public void WriteTrack(Track track, string pathName, List<WayPointInfo> wayPointInfos)
        {
            StreamWriter textWriter = null;
            try
            {
                // File.CreateText replaces any existing file at pathName, so an earlier export to
                // the same path is lost.
                textWriter = File.CreateText(pathName);

                textWriter.Write("Name,Latitude,Longitude");
                textWriter.WriteLine();

                textWriter.Write("Total Distance (km) = 0");
                textWriter.WriteLine();

                textWriter.Write("Duration (hh:mm) = 0");
                textWriter.WriteLine();

                textWriter.Write("Average Speed (kn) = 0");
                textWriter.WriteLine();

                textWriter.Write("Exceeds 12 hours = False");
                textWriter.WriteLine();

                // The version comes from the file name alone, so "out/run1.csv" gives "Version =
                // run1,".
                textWriter.Write("Version = " + Path.GetFileNameWithoutExtension(pathName) + ",");
                textWriter.WriteLine();

                textWriter.Write("Vessel Details =,Name,");
                textWriter.Write("Closing Speed (Knots),");
                textWriter.Write("Total Distance (Kilometers),Speed (Knots),");
                textWriter.Write("Duration (hh:MM),Cumulative Duration (hh:MM)");
                textWriter.WriteLine();

                foreach (var point in track.Points)
                {
                    // 1000 knots is the speed used when wayPointInfos is null or no entry matches
                    // this point's ship name.
                    var speed = 1000.0;

                    WayPointInfo wayPointInfo = null;
                    if (wayPointInfos != null)
                    {
                        // Only the first entry with a matching Name counts, and any later
                        // duplicates are ignored.
                        wayPointInfo = wayPointInfos.FirstOrDefault(info => info.Name == point.ShipName);
                        if (wayPointInfo != null)
                        {
                            speed = wayPointInfo.Speed.GetValueInUnits(Units.Knots);
                        }
                    }

                    textWriter.Write("Default," + point.Name + ",");
                    textWriter.Write(ToDegMinSec(point.Position));
                    textWriter.Write(",Location =,");
                    // Invariant culture keeps the decimal separator a period, so the number cannot
                    // add an extra comma field.
                    textWriter.Write("Distance: " + point.TotalDistance.Meters.ToString(CultureInfo.InvariantCulture));
                    // The hemisphere becomes 1 or -1; any other value throws, which stops the
                    // export partway, with earlier rows already written.
                    textWriter.Write(string.Format(",Target =,{0}", MapDirectionFrom(point.Hemisphere)));
                    // F2 gives two decimals with no group separator, for example 1000 becomes
                    // "1000.00".
                    textWriter.Write(",Speed:" + speed.ToString("F2", CultureInfo.InvariantCulture));
                    textWriter.Write(",Vessel =,");
                    textWriter.Write("Loa:");
                    textWriter.Write(" Draft:");
                    textWriter.Write(" DWT:");
                    textWriter.Write(" Beam:");
                    textWriter.Write(" ETA: ");
                    textWriter.Write(",Time: 0");
                    textWriter.WriteLine();
                }
            }
            finally
            {
                // Closing in finally flushes and releases the file even when a row throws.
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }
        }

        /// <summary>
        /// Formats latitude then longitude as hemisphere letter, whole degrees, whole minutes and
        /// fractional seconds. For example, -33.75, 18.5 gives "S 33 45 0 E 018 30 0".
        /// </summary>
        private string ToDegMinSec(GeoPoint position)
        {
            var lat = position.Latitude;

            // The hemisphere letters carry the signs, so for -33.75 the degrees are 33 and the
            // minutes 0.75 * 60 = 45.
            int newDegrees = (int)Math.Abs(lat.Degrees);
            // Minutes keep their fraction, and seconds are taken from what is left.
            var minutes = (Math.Abs(lat.Degrees) - newDegrees) * 60;
            var newMinutes = (int)minutes;
            var newSeconds = Math.Abs(minutes - newMinutes) * 60;

            var lon = position.Longitude;

            int newLonDegrees = (int)Math.Abs(lon.Degrees);
            var lonMinutes = (Math.Abs(lon.Degrees) - newLonDegrees) * 60;
            var newLonMinutes = (int)lonMinutes;
            var newLonSeconds = Math.Abs(lonMinutes - newLonMinutes) * 60;

            var components = new string[8];
            // Zero degrees counts as north, and likewise east for longitude below.
            components[0] = lat.Degrees < 0 ? "S " : "N ";
            // The "00 " format pads to two digits and adds the trailing space, so 5 becomes "05 ".
            components[1] = newDegrees.ToString("00 ");
            components[2] = newMinutes.ToString("00 ");
            // Seconds are written as a plain double with no fixed digit count, so binary fractions
            // can show long tails.
            components[3] = newSeconds.ToString(CultureInfo.InvariantCulture);
            components[4] = lon.Degrees < 0 ? " W " : " E ";
            // Longitude degrees are padded to three digits because they run up to 180, so 7
            // becomes "007 ".
            components[5] = newLonDegrees.ToString("000 ");
            components[6] = newLonMinutes.ToString("00 ");
            components[7] = newLonSeconds.ToString(CultureInfo.InvariantCulture);

            return string.Concat(components);
        }

        /// <summary>
        /// Maps the northern hemisphere to 1 and the southern one to -1. Any other value throws an
        /// ApplicationException that names it.
        /// </summary>
        private static int MapDirectionFrom(Hemisphere hemisphere)
        {
            switch (hemisphere)
            {
                case Hemisphere.N_HEMISPHERE:
                    return 1;
                case Hemisphere.S_HEMISPHERE:
                    return -1;
                default:
                    throw new ApplicationException(string.Format("Unknown DirectionFrom {0}", hemisphere));
            }
        }
    }
}
