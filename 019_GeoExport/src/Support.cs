using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Zalvedor.Core.Geo;

namespace GeoExport
{
    /// <summary>
    /// Values the readers pass when they have nothing of their own: no waypoint details (a route
    /// result then gets an empty list), and the name of the track document inside a KMZ archive.
    /// </summary>
    internal static class Defaults
    {
        internal static readonly List<WayPointInfo> Value = null;

        internal static readonly List<WayPointInfo> Direct = null;

        internal static readonly List<WayPointInfo> NoWayPointsInfo = null;

        internal const string KmlName = "doc";

        internal const string KmlExtension = "kml";
    }

    /// <summary>
    /// Reads comma-separated text into rows of cells, one row per line; a field in double quotes
    /// may hold commas, and a doubled quote inside it stands for one quote.
    /// </summary>
    internal sealed class TableReader
    {
        private readonly Stream stream;

        internal TableReader(Stream stream)
        {
            this.stream = stream;
        }

        internal IEnumerable<TableRow> Rows
        {
            get
            {
                var reader = new StreamReader(stream);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    yield return new TableRow(Split(line));
                }
            }
        }

        private static string[] Split(string line)
        {
            var cells = new List<string>();
            var cell = new System.Text.StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        cell.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    cells.Add(cell.ToString());
                    cell.Clear();
                }
                else
                {
                    cell.Append(c);
                }
            }
            cells.Add(cell.ToString());
            return cells.ToArray();
        }
    }

    internal sealed class TableRow
    {
        internal TableRow(string[] cells)
        {
            Cells = cells;
        }

        internal string[] Cells { get; }
    }

    /// <summary>
    /// Unit conversions in the forms the readers and writers call them.
    /// </summary>
    internal static class GeoExtensions
    {
        internal static Angle ToSingleAngleOf(this double value, Angle unit) => new Angle(value, unit);

        /// <summary>
        /// A value that is not a number gives the invalid distance.
        /// </summary>
        internal static Distance ToUnitsOrDefault(this double value, Distance unit) => double.IsNaN(value) ? Distance.Invalid : new Distance(value, unit);

        internal static double rad(this Angle angle) => angle.Rad;

        /// <summary>
        /// Positions are held in WGS84 already.
        /// </summary>
        internal static Angle GetValueInWGS84(this Angle angle) => angle;

        /// <summary>
        /// Decimal degrees, invariant culture.
        /// </summary>
        internal static string GetDDfs(this Angle angle) => angle.Degrees.ToString(CultureInfo.InvariantCulture);

        internal static double meters(this Distance distance) => distance.Meters;

        internal static bool IsNaN(this Distance distance) => double.IsNaN(distance.Meters);

        internal static double ToUnits(this Distance distance, Distance.Units units) => distance.Convert(units);

        internal static double ConvertTo(this Distance distance, Distance.Units units) => distance.Convert(units);

        internal static double GetValue(this Distance distance, Distance.Units units) => distance.Convert(units);

        /// <summary>
        /// More than a micrometre from zero; an invalid distance is not.
        /// </summary>
        internal static bool IsNotApproxZero(this Distance distance) => Math.Abs(distance.Meters) > 1e-6;

        /// <summary>
        /// A position as a (latitude, longitude) pair: Left is the latitude, Right the longitude.
        /// </summary>
        extension(GeoPoint point)
        {
            internal Angle Left => point.Latitude;

            internal Angle Right => point.Longitude;
        }

        extension(Angle angle)
        {
            internal double DecimalDegrees => angle.Degrees;
        }

        /// <summary>
        /// "KMZ", ".kmz" and "kmz" all give "kmz".
        /// </summary>
        internal static string AsFileExtensionWithoutPeriodLower(this string extension) => extension.TrimStart('.').ToLowerInvariant();
    }
}
