/*
 * Parses a binary route stream into track points and wraps them in one Route inside a single-item
 * result list. The accepted extensions and the title come from StringTable. Record field sizes,
 * thresholds and enum values come from EmbeddedBlob, so both resources must decode before first
 * use. ReadSegments is a lazy iterator, so the stream is read only as the Route's sequence is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

using Zalvedor.Core.Geo;

namespace GeoExport
{
    internal sealed class RouteLoader : IFileParser
    {
        /// <summary>
        /// These PageSourceBase members forward to the public members below.
        /// </summary>
        bool PageSourceBase.IsKnown(string fileName) => ContainsName(fileName);
        System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => LoadRecords(stream);
        string PageSourceBase.Label => Title;
        private static List<string> extensions;

        static RouteLoader()
        {
            extensions = new List<string>();
            extensions.Add(StringTable.ReadString(1438));
        }

        #region IFileParser Implementation

        public IEnumerable<string> Names => extensions;

        public string Title => StringTable.ReadString(1368);

        /// <summary>
        /// Path.GetExtension keeps the leading dot, and List.Contains uses default string equality,
        /// so the case must match exactly.
        /// </summary>
        public bool ContainsName(string filePath) => extensions.Contains(Path.GetExtension(filePath));

        private IEnumerable<TrackPoint> ReadSegments(Stream data)
        {
            using (BinaryReader reader = new BinaryReader(data))
            {
                // Each pass reads one fixed-layout record until the position reaches the stream
                // length. A truncated final record makes ReadDouble or ReadInt32 throw
                // EndOfStreamException. Disposing the reader also closes the stream.
                while (data.Position != data.Length)
                {
                    byte[] bytesForName = reader.ReadBytes(EmbeddedBlob.ReadInt32(2996));

                    string name = string.Empty;

                    // The name is decoded with the system default encoding only when some byte
                    // exceeds a value from the blob; otherwise it stays empty.
                    if (bytesForName.Any(x => x > EmbeddedBlob.ReadInt32(2964)))
                    {
                        Encoding encoding = Encoding.Default;

                        string decoded = encoding.GetString(bytesForName);

                        name = string.Intern(decoded);
                    }

                    double lon = reader.ReadDouble();
                    double lat = reader.ReadDouble();

                    long seek = data.Seek(EmbeddedBlob.ReadInt32(3000), (SeekOrigin)EmbeddedBlob.ReadInt32(3004));

                    int transportModeKind = reader.ReadInt32();

                    Angle? longitude = new Angle(lon);
                    // Latitude is stored negated, so a stored 10.5 becomes an Angle of -10.5.
                    Angle? latitude = new Angle(-lat);
                    GeoPoint? location = null;

                    // The mode read from the record picks one of two hemisphere values, depending
                    // on whether it equals a value from the blob.
                    CellValue.Hemisphere? hemisphere = transportModeKind != EmbeddedBlob.ReadInt32(3008)
                        ? (CellValue.Hemisphere)EmbeddedBlob.ReadInt32(3012)
                        : (CellValue.Hemisphere)EmbeddedBlob.ReadInt32(3016);

                    TrackPoint segment = WayPointBuilder.Create(null, name, location, longitude, latitude, hemisphere, null, null, null);

                    yield return segment;

                    // The trailing bytes are skipped only when the consumer asks for the next
                    // item, because this runs after the yield.
                    reader.ReadBytes(EmbeddedBlob.ReadInt32(3032));
                }
            }
        }

        public List<RouteResult> LoadRecords(Stream data)
        {
            Route route = new Route(ReadSegments(data), (ImportMode)EmbeddedBlob.ReadInt32(268));
            var sections = new List<RouteResult>();

            sections.Add(new RouteResult(route, null));

            return sections;
        }


        #endregion Implementation
    }
}
