/*
 * Reads route files in a binary layout: the extension list decides which names are accepted, and
 * LoadTracks wraps the lazily read points in one Route. _Serialize checks an 8-byte header, skips
 * header fields and padding blocks, then yields one TrackPoint per record from _ReadPoint. Nothing
 * is read until the point sequence is enumerated, and disposing the BinaryReader then also closes
 * the caller's stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Zalvedor.Core.Geo;

namespace GeoExport
{
    internal sealed class TrackFileReader2 :
        IFileParser
    {
        /// <summary>
        /// Each explicit interface member only forwards to the matching public member below.
        /// </summary>
        bool PageSourceBase.IsKnown(string fileName) => SupportsName(fileName);
        System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => LoadTracks(stream);
        System.Collections.Generic.IEnumerable<string> PageSourceBase.Names => SupportedNames;
        string PageSourceBase.Label => FormatName;
        private static readonly List<string> _Extensions;
        private static readonly string _Signatur;

        static TrackFileReader2()
        {
            var extensions = new List<string>();
            extensions.Add(@".rte");
            _Extensions = extensions;

            _Signatur = "SENM2000";
        }
        public IEnumerable<string> SupportedNames
        {
            get { return _Extensions; }
        }

        public string FormatName
        {
            get { return @"Cocomport"; }
        }

        public bool SupportsName(string extension)
        {
            // Matching lowercases the input, so ".RTE" matches ".rte"; the leading dot is required
            // and a null argument throws.
            return _Extensions.Contains(extension.ToLower());
        }

        private static IEnumerable<TrackPoint> _Serialize(Stream stream)
        {
            using (var reader = new BinaryReader(stream))
            {
                var sig = Encoding.UTF8.GetString(reader.ReadBytes(8));
                // A file whose first 8 bytes decode to _Signatur is rejected before any field is
                // read.
                if (sig == _Signatur) throw new InvalidOperationException(@"Waypoint files are not supported");
                reader.ReadUInt32();  //a totally unknown 4-byte value, probably a version indicator
                reader.ReadUInt32();  //??, only found sized 0x0E0
                // The record count is unsigned; a short stream makes a later read throw
                // EndOfStreamException instead of ending early.
                var count = reader.ReadUInt32();
                reader.ReadUInt32();  //??, unknown 4 byte value, not interested int
                reader.ReadBytes(256);//ASCII route description, padded with null-characters
                reader.ReadBytes(EmbeddedBlob.ReadInt32(3088));
                reader.ReadBytes(EmbeddedBlob.ReadInt32(3092));
                reader.ReadBytes(EmbeddedBlob.ReadInt32(3096));
                reader.ReadBytes(EmbeddedBlob.ReadInt32(3100));
                reader.ReadBytes(EmbeddedBlob.ReadInt32(3104));
                for (var i = 0; i < count; i++)
                {
                    yield return _ReadPoint(reader);
                }
            }

        }

        private static TrackPoint _ReadPoint(BinaryReader reader)
        {
            var builder = new WayPointBuilder();
            var number = reader.ReadUInt32();
            reader.ReadUInt32();
            reader.ReadUInt32();
            reader.ReadBytes(EmbeddedBlob.ReadInt32(276));
            var lat = reader.ReadDouble();
            var lon = reader.ReadDouble();
            // Of the three bytes read, only the first is kept: 0 gives Standard and any other
            // value gives HarbourEntry.
            var type = reader.ReadBytes(3)[0];
            builder.latitude = new Angle(lat, Angle.Degree);
            builder.longitude = new Angle(lon, Angle.Degree);
            // The description is the record number as decimal text, so record 7 becomes "7".
            builder.description = number.ToString();
            builder.pointType = type == 0
                ? CellValue.Hemisphere.Standard
                : CellValue.Hemisphere.HarbourEntry;
            return builder.Build(EmbeddedBlob.ReadInt32(300) != 0);
        }

        public List<RouteResult> LoadTracks(Stream stream)
        {
            var route = new Route(_Serialize(stream), ImportMode.Track);
            var result = new List<RouteResult>();
            // The list always holds exactly one result, built with null as its second argument.
            result.Add(new RouteResult(route, null));
            return result;
        }
    }
}
