using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Zalvedor.Core.Geo.Json
{
    /// <summary>
    /// JSON converters for the core geo value types: SPoint as [lat, lon] and CylRect as
    /// [north, south, east, west], in the types' integer units.
    /// </summary>
    public static class CoreTypeConverters
    {
        public static IList<JsonConverter> AddCoreTypes(this IList<JsonConverter> converters)
        {
            converters.Add(new SPointConverter());
            converters.Add(new CylRectConverter());
            return converters;
        }

        private static int[] ReadInts(ref Utf8JsonReader reader, int count)
        {
            if (reader.TokenType != JsonTokenType.StartArray)
                throw new JsonException("Expected an array");
            var values = new int[count];
            for (int i = 0; i < count; ++i)
            {
                reader.Read();
                values[i] = reader.GetInt32();
            }
            reader.Read();
            if (reader.TokenType != JsonTokenType.EndArray)
                throw new JsonException("Array is too long");
            return values;
        }

        private sealed class SPointConverter : JsonConverter<SPoint>
        {
            public override SPoint Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                var v = ReadInts(ref reader, 2);
                return new SPoint(v[0], v[1]);
            }

            public override void Write(Utf8JsonWriter writer, SPoint value, JsonSerializerOptions options)
            {
                writer.WriteStartArray();
                writer.WriteNumberValue(value.Latitude);
                writer.WriteNumberValue(value.Longitude);
                writer.WriteEndArray();
            }
        }

        private sealed class CylRectConverter : JsonConverter<CylRect>
        {
            public override CylRect Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                var v = ReadInts(ref reader, 4);
                return new CylRect(v[0], v[1], v[2], v[3]);
            }

            public override void Write(Utf8JsonWriter writer, CylRect value, JsonSerializerOptions options)
            {
                writer.WriteStartArray();
                writer.WriteNumberValue(value.North);
                writer.WriteNumberValue(value.South);
                writer.WriteNumberValue(value.East);
                writer.WriteNumberValue(value.West);
                writer.WriteEndArray();
            }
        }
    }
}
