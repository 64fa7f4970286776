/*
 * Writes a track's route points as a plain text file with one value per line. A fixed header of
 * version text, file name, numbers and number pairs comes first. Each route point then gets a
 * fixed block of lines holding its WGS84 latitude and longitude among constant values. Numbers
 * come from EmbeddedBlob and format strings from StringTable at fixed offsets. The lines carry no
 * labels, so the meaning of each rests on its position.
 */
using System.Collections.Generic;
using System.IO;
using Zalvedor.Core.Geo;

namespace GeoExport
{
    sealed class TextExporter : ExporterBase
    {
        /// <summary>
        /// Explicit interface implementation that forwards to Export.
        /// </summary>
        void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => Export(track, path, wayPoints);
        public void Export(Track route, string filePath, List<WayPointInfo> wptInfos)
        {
            // The writer creates or overwrites the file. The using block flushes and closes it
            // even if a write throws, which leaves a partial file in that case.
            using (StreamWriter fp = new StreamWriter(filePath))
            {
                fp.WriteLine(Resource.SOZIExplorerRouteFileVersion2);
                fp.WriteLine(this.FormatPair(EmbeddedBlob.ReadInt32(1860), EmbeddedBlob.ReadInt32(1864)));
                // The header holds the file name without folder or extension, so
                // C:\routes\trip.txt gives trip.
                fp.WriteLine(Path.GetFileNameWithoutExtension(filePath));
                fp.WriteLine(EmbeddedBlob.ReadInt32(1868));
                fp.WriteLine("");
                fp.WriteLine(EmbeddedBlob.ReadInt32(1872));
                fp.WriteLine(EmbeddedBlob.ReadInt32(1876));
                fp.WriteLine(this.FormatPair(EmbeddedBlob.ReadInt32(1880), EmbeddedBlob.ReadInt32(1884)));
                fp.WriteLine("");
                fp.WriteLine(this.FormatPair(EmbeddedBlob.ReadInt32(1888), EmbeddedBlob.ReadInt32(1892)));
                fp.WriteLine(EmbeddedBlob.ReadInt32(1896));
                fp.WriteLine(EmbeddedBlob.ReadInt32(1900));
                fp.WriteLine(EmbeddedBlob.ReadInt32(1904));

                // The foreach casts each route point to Waypoint, so an element of another type
                // throws InvalidCastException partway through the file.
                foreach (Waypoint rp in route.RoutePoints)
                {
                    fp.WriteLine(this.FormatPair(EmbeddedBlob.ReadInt32(1908), EmbeddedBlob.ReadInt32(1912)));
                    // Each block writes the same sequence of lines, so adding or removing one
                    // WriteLine shifts every later field in every block.
                    fp.WriteLine(rp.Latitude.GetValueInWGS84().GetDDfs());
                    fp.WriteLine(rp.Longitude.GetValueInWGS84().GetDDfs());
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1916));
                    fp.WriteLine("");
                    fp.WriteLine("");
                    fp.WriteLine("");
                    fp.WriteLine("");
                    fp.WriteLine("");
                    fp.WriteLine("");
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1920));
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1924));
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1928));
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1932));
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1936));
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1940));
                    fp.WriteLine(StringTable.ReadString(7432));
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1944));
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1948));
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1952));
                    fp.WriteLine("");
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1956));
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1960));
                    fp.WriteLine("");
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1964));
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1968));
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1972));
                    fp.WriteLine("");
                    fp.WriteLine(EmbeddedBlob.ReadInt32(1976));
                }
            }
        }

        /// <summary>
        /// Formats two integers with a format string read from StringTable on each call, passing
        /// first as argument 0 and second as argument 1.
        /// </summary>
        private string FormatPair(int first, int second)
        {
            return string.Format(StringTable.ReadString(7439), first, second);
        }
    }

}
