namespace GeoExport
{
   using System;
   using System.Collections.Generic;
   using System.Globalization;
   using System.IO;
   using Zalvedor.Core.Geo;

   /// <summary>
   /// parser for line based point files that returns a single route.
   /// </summary>
   internal sealed class PlaceReader : PageSourceBase
   {
      private static List<string> _fileExtensions;
      private static readonly char[] _trimChars;

      static PlaceReader()
      {
         var extensions = new List<string>();
         extensions.Add(".gpx");
         _fileExtensions = extensions;
         var trimChars = new char[2];
         trimChars[0] = ' ';
         trimChars[1] = '\t';
         _trimChars = trimChars;
      }

      /// <summary>
      /// File extensions that PlaceReader can handle
      /// </summary>
      public IEnumerable<string> Names
      {
         get { return _fileExtensions; }
      }

      public string Label
      {
         get { return "GPX"; }
      }

      /// <summary>
      /// true if this parser handles files with the given extension
      /// </summary>
      /// <param name="fileExtension">
      /// file extension
      /// </param>
      /// <returns>
      /// True if fileExtension is a known extension, otherwise false.
      /// </returns>
      public bool IsKnown(string fileExtension)
      {
         // The extension is lowercased, so ".GPX" matches too.
         return _fileExtensions.Contains(fileExtension.ToLowerInvariant());
      }

      /// <summary>
      /// Enumerate the records of the file.
      /// </summary>
      /// <param name="s">
      /// file stream
      /// </param>
      /// <returns>
      /// Enumerator over the records, each with its kind and field lines
      /// </returns>
      private static IEnumerable<PlaceRow> ReadRows(Stream s)
      {
         using (var sr = new System.IO.StreamReader(s))
         {
            var line = sr.ReadLine();
            if (line == null || !line.StartsWith("<?xml"))
               ThrowFormatError();

            while (!sr.EndOfStream)
            {
               line = sr.ReadLine();
               // Only spaces and tabs are trimmed, so blank lines between records are skipped.
               line = line == null ? string.Empty : line.Trim(_trimChars);
               if (string.IsNullOrEmpty(line))
                  continue;
               var splt = line.Split(new[] { ',' });
               // A record line must have exactly five comma-separated parts; only the kind
               // (second) and count (third) are used, e.g. "x,1,2,y,z" means kind 1 with two field
               // lines.
               if (splt.Length != 5)
                  ThrowFormatError();
               int kind = int.Parse(splt[1], CultureInfo.InvariantCulture);
               int count = int.Parse(splt[2], CultureInfo.InvariantCulture);
               if (count < 0)
                  ThrowFormatError();
               var fields = new List<string>();
               // If the file ends before count field lines are read, the record is still returned
               // with fewer fields and no error.
               for (int index = 0; index < count; ++index)
               {
                  var fieldLine = sr.ReadLine();
                  if (fieldLine == null)
                     break;
                  fields.Add(fieldLine);
               }
               // The reader is lazy, so the header check runs only when enumeration starts, and
               // disposing the StreamReader at the end also closes the caller's stream.
               yield return new PlaceRow { Kind = kind, Fields = fields.ToArray() };
            }
         }
      }

      private static void ThrowFormatError()
      {
         throw new FormatException("Not a GPX xml file, no leading <xml>");
      }

      /// <summary>
      /// formatted file stream
      /// </summary>
      /// <param name="fileStream">
      /// formatted file stream
      /// </param>
      /// <returns>
      /// list holding the single route of the file
      /// </returns>
      public List<RouteResult> ParseRecords(Stream fileStream)
      {
         var points = new List<Waypoint>();
         foreach (var row in ReadRows(fileStream))
         {
            // Rows of any other kind are skipped without a check.
            if (row.Kind == 1)
            {
               // Latitude is the first field line and longitude the second, both read as radians;
               // any further lines are ignored.
               if (row.Fields.Length < 2)
                  ThrowFormatError();
               Angle lat = new Angle(ValueParser.ParseNumber(row.Fields[0]), Angle.Radian);
               Angle lon = new Angle(ValueParser.ParseNumber(row.Fields[1]), Angle.Radian);
               var format = CoordinateFormats.CoordinateFormat.Arrow;
               points.Add(new Waypoint("", "", new Position(lat, lon), format));
            }
         }

         // All points go into one track, even when none were found.
         var track = new Track(points, ReadMode.Circle);
         return new List<RouteResult>()
         {
             new RouteResult(track, Defaults.Value)
         };
      }

      private sealed class PlaceRow
      {
         public int Kind;
         public string[] Fields;
      }
   }
}
