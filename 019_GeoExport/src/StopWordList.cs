/*
 * Turns a line-oriented text stream into waypoints and returns them as a single track result.
 * ReadLines splits each non-blank line into a name, a field array and a trailing code, and rejects
 * any line that fails a fixed-position character check. ReadWaypoints reads those records with a
 * small state machine: one record kind fills an indexed table, one sets latitude and longitude,
 * and one sets the name and point type and then tries to emit a waypoint. Both are iterators, so
 * nothing is read until the sequence handed to Track is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GeoExport
{
    internal sealed class StopWordList : PageSourceBase
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor with a single entry,
        /// so Names and IsKnown only ever see that one name.
        /// </summary>
        private static List<string> extensions;

        public StopWordList()
        {
        }

        static StopWordList()
        {
            List<string> names = new List<string>();
            names.Add(StringTable.ReadString(471));
            extensions = names;
        }

        public IEnumerable<string> Names
        {
            get
            {
                return extensions;
            }
        }

        public string Label
        {
            get
            {
                return StringTable.ReadString(1597);
            }
        }

        /// <summary>
        /// The name is normalized first, then matched exactly against the list.
        /// </summary>
        public bool IsKnown(string fileName)
        {
            return extensions.Contains(NameNormalizer.Normalize(fileName));
        }

        private static IEnumerable<ParsedLine> ReadLines(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        continue;
                    }
                    // A line shorter than the checked position throws IndexOutOfRangeException
                    // instead of InvalidDataException.
                    if (line[EmbeddedBlob.ReadInt32(4012)] != EmbeddedBlob.ReadInt32(4016))
                    {
                        throw new InvalidDataException(StringTable.ReadString(9775));
                    }
                    // The code is cut from the untouched line, so it keeps its characters even
                    // when the next step strips them from the line.
                    string code = line.Substring(line.Length - EmbeddedBlob.ReadInt32(4020));
                    if (code[EmbeddedBlob.ReadInt32(4024)] == EmbeddedBlob.ReadInt32(4028))
                    {
                        line = line.Substring(EmbeddedBlob.ReadInt32(4032), line.Length - EmbeddedBlob.ReadInt32(4036));
                    }
                    // The split and both trims each use a one-character array.
                    char[] separators = CharArrayFactory.Create(EmbeddedBlob.ReadInt32(4040));
                    separators[EmbeddedBlob.ReadInt32(4044)] = (char)EmbeddedBlob.ReadInt32(4048);
                    string[] parts = line.Split(separators);
                    char[] nameTrimChars = CharArrayFactory.Create(EmbeddedBlob.ReadInt32(4056));
                    nameTrimChars[EmbeddedBlob.ReadInt32(4060)] = (char)EmbeddedBlob.ReadInt32(4064);
                    ParsedLine parsed = new ParsedLine();
                    parsed.Name = parts[EmbeddedBlob.ReadInt32(4052)].Trim(nameTrimChars);
                    // Fields holds the parts after the leading ones, so field indexes used later
                    // are relative to this skipped array.
                    parsed.Fields = parts.Skip(EmbeddedBlob.ReadInt32(4068)).ToArray();
                    char[] codeTrimChars = CharArrayFactory.Create(EmbeddedBlob.ReadInt32(4072));
                    codeTrimChars[EmbeddedBlob.ReadInt32(4076)] = (char)EmbeddedBlob.ReadInt32(4080);
                    parsed.Code = code.Trim(codeTrimChars);
                    yield return parsed;
                }
            }
        }

        private static IEnumerable<Waypoint> ReadWaypoints(Stream stream)
        {
            Dictionary<int, List<string>> table = new Dictionary<int, List<string>>();
            // tableCount is the declared size of the table currently being filled, and 0 before
            // any table record arrives.
            int tableCount = 0;
            WayPointBuilder builder = new WayPointBuilder();
            foreach (ParsedLine entry in ReadLines(stream))
            {
                string[] fields = entry.Fields;
                string name = entry.Name;
                if (name == null)
                {
                    continue;
                }
                if (name == StringTable.ReadString(9818))
                {
                    int count = int.Parse(fields[EmbeddedBlob.ReadInt32(4136)], CultureInfo.InvariantCulture);
                    // The index from the file is shifted by a fixed offset and must then fall in
                    // [0, count), or the record is rejected.
                    int index = int.Parse(fields[EmbeddedBlob.ReadInt32(4140)], CultureInfo.InvariantCulture) - EmbeddedBlob.ReadInt32(4144);
                    if (count < 0 || index < 0 || index >= count)
                    {
                        throw new InvalidDataException(StringTable.ReadString(9775));
                    }
                    // A record declaring a different count discards every row collected so far and
                    // starts a new table.
                    if (count != tableCount)
                    {
                        table = new Dictionary<int, List<string>>();
                        tableCount = count;
                    }
                    List<string> row;
                    if (!table.TryGetValue(index, out row))
                    {
                        row = new List<string>();
                        table.Add(index, row);
                    }
                    // A repeated index replaces that row's contents instead of appending to it.
                    row.Clear();
                    row.AddRange(fields.Skip(EmbeddedBlob.ReadInt32(4156)));
                }
                else if (name == StringTable.ReadString(9829))
                {
                    // When this test fails, the builder keeps whatever name and type it already
                    // had.
                    if (fields[EmbeddedBlob.ReadInt32(4160)] != StringTable.ReadString(9849)
                        && fields[EmbeddedBlob.ReadInt32(4164)] == StringTable.ReadString(9856))
                    {
                        builder.name = fields[EmbeddedBlob.ReadInt32(4168)];
                        builder.pointType = (CoordinateFormats.CoordinateFormat)(fields.Last() == StringTable.ReadString(6494) ? EmbeddedBlob.ReadInt32(4176) : EmbeddedBlob.ReadInt32(4172));
                    }
                    // Name and coordinates carry over from earlier lines until a point is emitted,
                    // after which the builder starts fresh.
                    Waypoint waypoint = BuildWaypoint(builder);
                    if (waypoint != null)
                    {
                        builder = new WayPointBuilder();
                        yield return waypoint;
                    }
                }
                else if (name == StringTable.ReadString(9838))
                {
                    // Each coordinate record overwrites the previous pair, so only the latest pair
                    // before an emit is used.
                    builder.latitude = ParseAngle(fields, EmbeddedBlob.ReadInt32(4192));
                    builder.longitude = ParseAngle(fields, EmbeddedBlob.ReadInt32(4196));
                }
            }
            // Flushes a waypoint that was completed by the last lines but never emitted by a later
            // name record.
            Waypoint last = BuildWaypoint(builder);
            if (last != null)
            {
                yield return last;
            }
        }

        /// <summary>
        /// Returns null until a name and two valid angles are present, which lets callers probe the
        /// builder after every record.
        /// </summary>
        private static Waypoint BuildWaypoint(WayPointBuilder builder)
        {
            if (builder.name == null || builder.latitude == Zalvedor.Core.Geo.Angle.Invalid || builder.longitude == Zalvedor.Core.Geo.Angle.Invalid)
            {
                return null;
            }
            return builder.Build(EmbeddedBlob.ReadInt32(472) != 0);
        }

        /// <summary>
        /// The value field ends in a fixed-width minutes part and its leading part holds degrees.
        /// The sign comes from the next field. For example, degrees 12, minutes 30.5 and sign −1
        /// give −(12° + 30.5′).
        /// </summary>
        private static Zalvedor.Core.Geo.Angle ParseAngle(string[] fields, int index)
        {
            string value = fields[index];
            int sign = ValueParser.ParseIndicator(fields[index + EmbeddedBlob.ReadInt32(476)]);
            double minutes = ValueParser.ParseNumber(value.Substring(value.Length - EmbeddedBlob.ReadInt32(480)));
            double degrees = ValueParser.ParseNumber(value.Substring(EmbeddedBlob.ReadInt32(484), value.Length - EmbeddedBlob.ReadInt32(488)));
            return sign * (degrees * Zalvedor.Core.Geo.Angle.Degree + minutes * Zalvedor.Core.Geo.Angle.Minute);
        }

        /// <summary>
        /// Always returns a list holding exactly one RouteResult, with the track and a null second
        /// argument.
        /// </summary>
        public List<RouteResult> ParseRecords(Stream stream)
        {
            Track track = new Track(ReadWaypoints(stream), (ReadMode)EmbeddedBlob.ReadInt32(492));
            List<RouteResult> results = new List<RouteResult>();
            results.Add(new RouteResult(track, null));
            return results;
        }

        private sealed class ParsedLine
        {
            public string Name;
            public string[] Fields;
            public string Code;

            public ParsedLine()
            {
            }
        }
    }
}
