/*
 * Reads waypoint records from a binary stream and returns them as a route. ReadFeatures checks a
 * fixed-size header, then lazily yields one waypoint per fixed-layout record until the stream ends
 * or the record count runs out. ReadAll wraps that lazy sequence in a Track and returns a one-item
 * list of RouteResult. Calls made through PageSourceBase forward to Contains, ReadAll and
 * DefaultName. The list of accepted names is built once by the static constructor and shared by
 * every instance.
 */
namespace GeoExport
{
    internal sealed class GeoRecordReader : PageSourceBase
    {
        bool PageSourceBase.IsKnown(string fileName) => Contains(fileName);
        System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => ReadAll(stream);
        string PageSourceBase.Label => DefaultName;
        /// <summary>
        /// Filled once by the static constructor and read by Names and Contains.
        /// </summary>
        private static System.Collections.Generic.List<string> names;

        public GeoRecordReader()
        {
        }

        static GeoRecordReader()
        {
            System.Collections.Generic.List<string> list = ListFactory.Create();
            ListOps.Add(list, StringTable.ReadString(388));
            ListOps.Add(list, StringTable.ReadString(397));
            names = list;
        }

        public System.Collections.Generic.IEnumerable<string> Names
        {
            get
            {
                return names;
            }
        }

        public string DefaultName
        {
            get
            {
                return StringTable.ReadString(1447);
            }
        }

        public bool Contains(string name)
        {
            // The input is passed through NameNormalizer before the lookup, so the names in the
            // list must already be in normalized form to match.
            return ListChecker.Contains(names, NameNormalizer.Normalize(name));
        }

        /// <summary>
        /// This is an iterator, so the stream is not read and the reader is not created until the
        /// result is enumerated.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Waypoint> ReadFeatures(System.IO.Stream stream)
        {
            using (System.IO.BinaryReader reader = BinaryReaderFactory.Create(stream))
            {
                // The first header field is read only to move past it; the second is the record
                // count that bounds the loop.
                UIntReader.ReadUInt32(reader);
                uint count = UIntReader.ReadUInt32(reader);
                BytesReader.ReadBytes(reader, EmbeddedBlob.ReadInt32(3264));
                // After skipping the rest of the header, the stream must sit at an exact offset,
                // or CheckFormat throws and nothing is yielded.
                CheckFormat(StreamPosition.Get(StreamAccess.GetStream(reader)) == EmbeddedBlob.ReadInt32(3268));
                // The loop ends at end of stream or once the count no longer exceeds the limit,
                // whichever comes first.
                while (StreamPosition.Get(StreamAccess.GetStream(reader)) != StreamLength.GetLength(StreamAccess.GetStream(reader)) && count > (uint)EmbeddedBlob.ReadInt32(3344))
                {
                    uint time = UIntReader.ReadUInt32(reader);
                    UIntReader.ReadUInt32(reader);
                    System.Text.Encoding encoding = DefaultEncoding.Get();
                    byte[] nameBytes = BytesReader.ReadBytes(reader, EmbeddedBlob.ReadInt32(3272));
                    // The fixed-width name field is decoded with the default encoding, and padding
                    // characters are trimmed.
                    string decoded = StringDecoder.Decode(encoding, nameBytes);
                    char[] trimChars = CharArrayFactory.Create(EmbeddedBlob.ReadInt32(3276));
                    string name = TextTrimmer.Trim(decoded, trimChars);
                    double latitude = DoubleReader.ReadDouble(reader);
                    double longitude = DoubleReader.ReadDouble(reader);
                    BytesReader.ReadBytes(reader, EmbeddedBlob.ReadInt32(3280));
                    BytesReader.ReadBytes(reader, EmbeddedBlob.ReadInt32(3284));
                    BytesReader.ReadBytes(reader, EmbeddedBlob.ReadInt32(3288));
                    BytesReader.ReadBytes(reader, EmbeddedBlob.ReadInt32(3292));
                    byte[] flags = BytesReader.ReadBytes(reader, EmbeddedBlob.ReadInt32(3296));
                    // Only one byte of this block is kept; it chooses the coordinate format below.
                    byte flag = flags[EmbeddedBlob.ReadInt32(3300)];
                    BytesReader.ReadBytes(reader, EmbeddedBlob.ReadInt32(3304));
                    BytesReader.ReadBytes(reader, EmbeddedBlob.ReadInt32(3308));
                    BytesReader.ReadBytes(reader, EmbeddedBlob.ReadInt32(3312));
                    // The record's first field becomes the waypoint id.
                    string id = UIntFormatter.Format(ref time);
                    System.Nullable<Zalvedor.Core.Geo.Angle> latitudeAngle = AngleFactory.Create(latitude, Zalvedor.Core.Geo.Angle.Degree);
                    System.Nullable<Zalvedor.Core.Geo.Angle> longitudeAngle = AngleFactory.Create(longitude, Zalvedor.Core.Geo.Angle.Degree);
                    System.Nullable<Zalvedor.Core.Geo.GeoPoint> position = default(System.Nullable<Zalvedor.Core.Geo.GeoPoint>);
                    NullableGeoPoint.Reset(ref position);
                    int formatValue;
                    if (flag != EmbeddedBlob.ReadInt32(3316))
                    {
                        formatValue = EmbeddedBlob.ReadInt32(3320);
                    }
                    else
                    {
                        formatValue = EmbeddedBlob.ReadInt32(3324);
                    }
                    System.Nullable<CoordinateFormats.CoordinateFormat> format = (CoordinateFormats.CoordinateFormat)formatValue;
                    System.Nullable<Zalvedor.Core.Geo.Distance> distance = default(System.Nullable<Zalvedor.Core.Geo.Distance>);
                    NullableDistance.Reset(ref distance);
                    // Nullable is a value type, so each assignment copies the reset value, giving
                    // three separate empty distances.
                    System.Nullable<Zalvedor.Core.Geo.Distance> firstDistance = distance;
                    NullableDistance.Reset(ref distance);
                    System.Nullable<Zalvedor.Core.Geo.Distance> secondDistance = distance;
                    NullableDistance.Reset(ref distance);
                    yield return WayPointBuilder.Create(id, name, position, latitudeAngle, longitudeAngle, format, firstDistance, secondDistance, distance);
                    // The count drops by a fixed step per record, so a corrupt count can end the
                    // loop before the stream ends.
                    count -= (uint)EmbeddedBlob.ReadInt32(3340);
                }
            }
        }

        public System.Collections.Generic.List<RouteResult> ReadAll(System.IO.Stream stream)
        {
            // The Track receives the lazy sequence, so format errors may surface only when the
            // track is enumerated.
            Track track = new Track(ReadFeatures(stream), (ReadMode)EmbeddedBlob.ReadInt32(320));
            System.Collections.Generic.List<RouteResult> results = RouteResultListFactory.Create();
            RouteResultListOps.Add(results, new RouteResult(track, Defaults.Value));
            return results;
        }

        /// <summary>
        /// Throws the exception built by InvalidDataExceptionFactory whenever the condition is
        /// false, ending enumeration.
        /// </summary>
        private static void CheckFormat(bool condition)
        {
            if (!condition)
            {
                throw InvalidDataExceptionFactory.Create(StringTable.ReadString(1381));
            }
        }
    }
}
