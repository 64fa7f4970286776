using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Zalvedor.Core.Geo;

namespace GeoExport
{
    internal sealed class AngleFormatter
    {
        internal static double Invoke(ref Angle angle)
        {
            return angle.Degrees;
        }
    }
    internal sealed class ArrayLength
    {
        internal static long Count(FieldInfo[] array)
        {
            return array.LongLength;
        }
    }
    internal sealed class Atlas
    {
        internal static string Invoke(Tuple<string, string> pair)
        {
            return pair.Item1;
        }
    }
    internal sealed class AttributeLookup
    {
        internal static XAttribute Get(XElement element, XName name)
        {
            return element.Attribute(name);
        }
    }
    internal sealed class AttributeNameReader
    {
        internal static XName Invoke(XAttribute attribute)
        {
            return attribute.Name;
        }
    }
    internal sealed class BatchFactory
    {
        internal static List<RouteResult> Create()
        {
            return new List<RouteResult>();
        }
    }
    internal sealed class BinaryReaderFactory
    {
        internal static BinaryReader Create(Stream stream)
        {
            return new BinaryReader(stream);
        }
    }
    internal sealed class BoolNegation
    {
        internal static bool Apply(bool value)
        {
            return Convert.ToBoolean(value);
        }
    }
    internal sealed class BytesReader
    {
        internal static byte[] ReadBytes(BinaryReader reader, int count)
        {
            return reader.ReadBytes(count);
        }
    }
    internal sealed class CharArrayFactory
    {
        internal static char[] Create(int length)
        {
            return new char[length];
        }
    }
    internal sealed class Chronicle
    {
        internal static double Invoke(ref Distance distance, Distance.Units units)
        {
            return distance.Convert(units);
        }
    }
    internal sealed class Clock
    {
        internal static DateTime Invoke()
        {
            return DateTime.Now;
        }
    }
    internal sealed class Compendium
    {
        internal static IEnumerable<XAttribute> Invoke(XElement element)
        {
            return element.Attributes();
        }
    }
    internal sealed class ConstructorInfoCast
    {
        internal static ConstructorInfo ToConstructorInfo(object method)
        {
            return (ConstructorInfo)method;
        }
    }
    internal sealed class DateDefaults
    {
        internal static void Reset(ref DateTime? value)
        {
            value = default(DateTime?);
        }
    }
    internal sealed class DateFormatter
    {
        internal static string Invoke(ref DateTime time, string format, IFormatProvider provider)
        {
            return time.ToString(format, provider);
        }
    }
    internal sealed class DateFormatter2
    {
        internal static string Invoke(ref DateTime time, IFormatProvider provider)
        {
            return time.ToString(provider);
        }
    }
    internal sealed class DefaultEncoding
    {
        internal static Encoding Get()
        {
            return Encoding.Default;
        }
    }
    internal sealed class DistanceParser
    {
        internal static void Initialize(ref Distance? distance)
        {
            distance = default(Distance?);
        }

        internal static void Reset(ref Distance? distance)
        {
            distance = default(Distance?);
        }
    }
    internal sealed class DoubleParser
    {
        internal static double Invoke(string text, IFormatProvider provider)
        {
            return double.Parse(text, provider);
        }
    }
    internal sealed class DoubleReader
    {
        internal static double ReadDouble(BinaryReader reader)
        {
            return reader.ReadDouble();
        }
    }
    internal sealed class DtdSettings
    {
        internal static void Set(XmlReaderSettings settings, DtdProcessing processing)
        {
            settings.DtdProcessing = processing;
        }

        internal static void Invoke(XmlReaderSettings settings, DtdProcessing processing)
        {
            settings.DtdProcessing = processing;
        }
    }
    internal sealed class ElementText
    {
        internal static string Invoke(XElement element)
        {
            return element.Value;
        }
    }
    internal sealed class EnumeratorCurrent
    {
        internal static Waypoint Invoke(ref List<Waypoint>.Enumerator enumerator)
        {
            return enumerator.Current;
        }

        internal static XAttribute Invoke(IEnumerator<XAttribute> enumerator)
        {
            return enumerator.Current;
        }
    }
    internal sealed class EnumeratorMoveNext2
    {
        internal static bool Invoke(ref List<Waypoint>.Enumerator enumerator)
        {
            return enumerator.MoveNext();
        }
    }
    internal sealed class EnumeratorMover
    {
        internal static bool Invoke(IEnumerator<XAttribute> enumerator)
        {
            return enumerator.MoveNext();
        }
    }
    internal sealed class ExceptionFactory
    {
        internal static Exception Create(string message)
        {
            return new ArgumentException(message);
        }

        internal static Exception Invoke(string message)
        {
            return new ArgumentException(message);
        }
    }
    internal sealed class ExceptionFactory2
    {
        internal static Exception Create(string message)
        {
            return new InvalidDataException(message);
        }

        internal static Exception Invoke(string message)
        {
            return new InvalidDataException(message);
        }
    }
    internal sealed class ExceptionFactory3
    {
        internal static Exception Invoke(string message)
        {
            return new NotSupportedException(message);
        }
    }
    internal sealed class ExceptionMessageFactory
    {
        internal static string Format(string format, object arg)
        {
            return string.Format(format, arg);
        }

        internal static string Invoke(string format, object arg)
        {
            return string.Format(format, arg);
        }
    }
    internal sealed class ExceptionMessageReader
    {
        internal static string Read(Exception exception)
        {
            return exception.Message;
        }
    }
    internal sealed class FieldSplitter
    {
        internal static string[] Invoke(string text, char[] separators, int count)
        {
            return text.Split(separators, count);
        }
    }
    internal sealed class Folio
    {
        internal static CharacterSubstitutionTable Invoke(CharacterSubstitutionTable.CharacterTableType type)
        {
            return CharacterSubstitutionTable.Get(type);
        }
    }
    internal sealed class Gazetteer
    {
        internal static bool Invoke(ref Angle angle)
        {
            return angle.IsValid;
        }
    }
    internal sealed class GeoPointConverter
    {
        internal static GeoPoint Run(Waypoint waypoint)
        {
            return waypoint.Position;
        }

        internal static GeoPoint Apply(Waypoint waypoint)
        {
            return waypoint.Position;
        }
    }
    internal sealed class GeoPointParser
    {
        internal static void Initialize(ref GeoPoint? point)
        {
            point = default(GeoPoint?);
        }

        internal static void Reset(ref GeoPoint? point)
        {
            point = default(GeoPoint?);
        }
    }
    internal sealed class GuardSentinel
    {
        internal static Distance Apply(Waypoint waypoint)
        {
            return waypoint.Depth;
        }
    }
    internal sealed class Holder22
    {
        internal static string Invoke(StreamReader reader)
        {
            return reader.ReadLine();
        }
    }
    internal sealed class Holder55
    {
        internal static void Invoke(List<Tuple<string, string>> list, Tuple<string, string> item)
        {
            list.Add(item);
        }
    }
    internal sealed class IndexFormatter
    {
        internal static string Run(Waypoint waypoint)
        {
            return waypoint.Name;
        }

        internal static string Apply(Waypoint waypoint)
        {
            return waypoint.Name;
        }
    }
    internal sealed class InstanceSentinel
    {
        internal static List<Tuple<string, string>> Create()
        {
            return new List<Tuple<string, string>>();
        }
    }
    internal sealed class Inventory
    {
        internal static Distance Apply(Waypoint waypoint)
        {
            return waypoint.MaxDistance;
        }
    }
    internal sealed class ItemCounter
    {
        internal static int Apply(List<Waypoint> list)
        {
            return list.Count;
        }
    }
    internal sealed class LatitudeAngleConverter
    {
        internal static Angle Invoke(ref GeoPoint point)
        {
            return point.Latitude;
        }
    }
    internal sealed class Lexicon
    {
        internal static XDocument Invoke()
        {
            return new XDocument();
        }
    }
    internal sealed class LineJoiner
    {
        internal static string Join(string[] parts)
        {
            return string.Concat(parts);
        }
    }
    internal sealed class ListChecker
    {
        internal static bool Contains(List<string> list, string item)
        {
            return list.Contains(item);
        }

        internal static bool Invoke(List<string> list, string item)
        {
            return list.Contains(item);
        }
    }
    internal sealed class ListFactory
    {
        internal static List<string> Create()
        {
            return new List<string>();
        }
    }
    internal sealed class ListOps
    {
        internal static void Add(List<string> list, string item)
        {
            list.Add(item);
        }

        internal static void Invoke(List<string> list, string item)
        {
            list.Add(item);
        }
    }
    internal sealed class LongConverter
    {
        internal static long GetPosition(Stream stream)
        {
            return stream.Position;
        }
    }
    internal sealed class MulticastDelegateTypeHandles
    {
        internal static RuntimeTypeHandle GetMulticastDelegateTypeHandle()
        {
            return typeof(MulticastDelegate).TypeHandle;
        }
    }
    internal sealed class NameAdder
    {
        internal static void Apply(Waypoint waypoint, Distance distance)
        {
            waypoint.MinDistance = distance;
        }

        internal static void Invoke(Waypoint waypoint, Distance distance)
        {
            waypoint.MinDistance = distance;
        }
    }
    internal sealed class NameNormalizer
    {
        internal static string Normalize(string name)
        {
            return name.ToLowerInvariant();
        }

        internal static string GetRealExtension(string extension)
        {
            return extension.TrimStart('.');
        }
    }
    internal sealed class NodeKinds
    {
        internal static XmlNodeType Get(XmlReader reader)
        {
            return reader.NodeType;
        }

        internal static XmlNodeType Invoke(XmlReader reader)
        {
            return reader.NodeType;
        }
    }
    internal sealed class NodeNameReader
    {
        internal static string Read(XmlReader reader)
        {
            return reader.Name;
        }

        internal static string Invoke(XmlReader reader)
        {
            return reader.Name;
        }
    }
    internal sealed class ObjectArrayFactory
    {
        internal static object[] Create(int length)
        {
            return new object[length];
        }
    }
    internal sealed class ParameterCount
    {
        internal static long Count(ParameterInfo[] array)
        {
            return array.LongLength;
        }
    }
    internal sealed class PathExtensions
    {
        internal static bool FileExists(string path)
        {
            return File.Exists(path);
        }
    }
    internal sealed class PathHelper
    {
        internal static string Invoke(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        internal static string Apply(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }
    }
    internal sealed class ReadXpath
    {
        /// <summary>
        /// The root element of a route document; its child elements are "defaults" and "waypoint".
        /// </summary>
        internal static readonly string Root = "route";
    }
    internal sealed class ReaderAdvancer
    {
        internal static bool Read(XmlReader reader)
        {
            return reader.Read();
        }

        internal static bool Invoke(XmlReader reader)
        {
            return reader.Read();
        }
    }
    internal sealed class SchemaDefaults
    {
        internal static string Invoke()
        {
            return System.Xml.Schema.XmlSchema.InstanceNamespace;
        }
    }
    internal sealed class SegmentPoints
    {
        internal static List<Waypoint> Run(Track track)
        {
            return track.SegmentPoints;
        }

        internal static List<Waypoint> Apply(Track track)
        {
            return track.SegmentPoints;
        }
    }
    internal sealed class SequenceNumbers
    {
        internal static string Invoke(ref int value)
        {
            return value.ToString();
        }
    }
    internal sealed class SharedHolder005
    {
        internal static GeoPoint Create(Angle latitude, Angle longitude)
        {
            return new GeoPoint(latitude, longitude);
        }

        internal static GeoPoint Invoke(Angle latitude, Angle longitude)
        {
            return new GeoPoint(latitude, longitude);
        }
    }
    internal sealed class SharedHolder006
    {
        internal static Distance Apply(Waypoint waypoint)
        {
            return waypoint.MinDistance;
        }
    }
    internal sealed class SharedHolder011
    {
        internal static Angle Invoke(ref GeoPoint point)
        {
            return point.Longitude;
        }
    }
    internal sealed class SharedHolder014
    {
        internal static string Invoke(XAttribute attribute)
        {
            return attribute.Value;
        }

        internal static string Value(XAttribute attribute)
        {
            return attribute.Value;
        }

        internal static string ValueOrNull(XAttribute attribute)
        {
            return (string)attribute;
        }
    }
    internal sealed class SharedHolder018
    {
        internal static readonly string Value = string.Empty;
    }
    internal sealed class SharedHolder028
    {
        internal static bool Invoke(string text, string value)
        {
            return text.StartsWith(value);
        }
    }
    internal sealed class SharedHolder032
    {
        internal static XmlNodeType MoveToContent(XmlReader reader)
        {
            return reader.MoveToContent();
        }

        internal static XmlNodeType Invoke(XmlReader reader)
        {
            return reader.MoveToContent();
        }
    }
    internal sealed class SharedHolder033
    {
        internal static XAttribute Invoke(string schemaNamespace)
        {
            return new XAttribute(XNamespace.Xmlns + "xsi", schemaNamespace);
        }
    }
    internal sealed class SharedHolder037
    {
        internal static Angle Create(double value, Angle unit)
        {
            return new Angle(value, unit);
        }
    }
    internal sealed class SharedHolder038
    {
        internal static bool Invoke(string text, NumberStyles styles, IFormatProvider provider, ref double value)
        {
            return double.TryParse(text, styles, provider, out value);
        }
    }
    internal sealed class SharedHolder041
    {
        internal static List<WayPointInfo>.Enumerator Apply(List<WayPointInfo> list)
        {
            return list.GetEnumerator();
        }
    }
    internal sealed class SharedHolder042
    {
        internal static string Invoke(Dictionary<string, string> dictionary, string key)
        {
            return dictionary[key];
        }
    }
    internal sealed class SharedHolder043
    {
        internal static bool Equal(string left, string right)
        {
            return left == right;
        }

        internal static bool Create(string left, string right)
        {
            return left == right;
        }
    }
    internal sealed class SharedHolder044
    {
        internal static string Trim(string text, char[] trimChars)
        {
            return text.Trim(trimChars);
        }
    }
    internal sealed class SharedHolder047
    {
        internal static CultureInfo Invoke()
        {
            return CultureInfo.InvariantCulture;
        }
    }
    internal sealed class SharedHolder052
    {
        internal static readonly XElement Value = null;
    }
    internal sealed class SharedHolder053
    {
        internal static uint ReadUInt32(BinaryReader reader)
        {
            return reader.ReadUInt32();
        }
    }
    internal sealed class SharedHolder056
    {
        internal static bool Invoke(Dictionary<string, string> dictionary, string key)
        {
            return dictionary.ContainsKey(key);
        }
    }
    internal sealed class SharedHolder059
    {
        internal static void Add(List<RouteResult> list, RouteResult item)
        {
            list.Add(item);
        }

        internal static void Invoke(List<RouteResult> list, RouteResult item)
        {
            list.Add(item);
        }
    }
    internal sealed class SharedHolder060
    {
        internal static XName Invoke(string name)
        {
            return XName.Get(name);
        }

        internal static XName ToXName(string name)
        {
            return XName.Get(name);
        }
    }
    internal sealed class SharedHolder061
    {
        internal static string Invoke(Tuple<string, string> pair)
        {
            return pair.Item2;
        }
    }
    internal sealed class SharedHolder065
    {
        internal static XNode ReadNode(XmlReader reader)
        {
            return XNode.ReadFrom(reader);
        }

        internal static XNode Create(XmlReader reader)
        {
            return XNode.ReadFrom(reader);
        }
    }
    internal sealed class SharedHolder066
    {
        internal static Exception Create(string message, IEnumerable<Exception> exceptions)
        {
            return new AggregateException(message, exceptions);
        }
    }
    internal sealed class SharedHolder071
    {
        internal static string GetName(Type type)
        {
            return type.Name;
        }
    }
    internal sealed class SharedHolder073
    {
        internal static IEnumerator<XAttribute> Invoke(IEnumerable<XAttribute> attributes)
        {
            return attributes.GetEnumerator();
        }
    }
    internal sealed class SharedHolder076
    {
        internal static readonly string Value = string.Empty;
    }
    internal sealed class SharedHolder078
    {
        internal static Distance Run(Track track)
        {
            return track.Distance;
        }
    }
    internal sealed class SharedHolder091
    {
        internal static XmlReader Create(Stream stream, XmlReaderSettings settings)
        {
            return XmlReader.Create(stream, settings);
        }
    }
    internal sealed class SharedHolder093
    {
        internal static XAttribute Invoke(XName name, object value)
        {
            return new XAttribute(name, value);
        }
    }
    internal sealed class SharedHolder095
    {
        internal static bool Invoke(string text, ref GeoPoint point, CharacterSubstitutionTable table)
        {
            return GeoPoint.TryParse(text, out point, table);
        }
    }
    internal sealed class SharedHolder098
    {
        internal static double Invoke(ref Angle angle)
        {
            return angle.Degrees;
        }
    }
    internal sealed class SharedHolder101
    {
        internal static void Run(XElement element, object content)
        {
            element.Add(content);
        }
    }
    internal sealed class SharedHolder102
    {
        internal static string Invoke(ref double value, IFormatProvider provider)
        {
            return value.ToString(provider);
        }
    }
    internal sealed class SharedHolder107
    {
        internal static string Apply(Waypoint waypoint)
        {
            return waypoint.ShipName;
        }
    }
    internal sealed class SharedHolder109
    {
        internal static bool Invoke(StreamReader reader)
        {
            return reader.EndOfStream;
        }
    }
    internal sealed class SharedHolder111
    {
        internal static GeoPoint Invoke()
        {
            return GeoPoint.Invalid;
        }

        internal static GeoPoint Create()
        {
            return GeoPoint.Invalid;
        }
    }
    internal sealed class SharedHolder112
    {
        internal static bool Invoke(string text, string value)
        {
            return text.EndsWith(value);
        }
    }
    internal sealed class SharedHolder113
    {
        internal static Distance Create(double value, Distance unit)
        {
            return new Distance(value, unit);
        }
    }
    internal sealed class SharedHolder114
    {
        internal static IReadOnlyList<Tuple<string, string>> Invoke(List<Tuple<string, string>> list)
        {
            return list.AsReadOnly();
        }
    }
    internal sealed class SharedHolder117
    {
        internal static void Apply(Waypoint waypoint, Distance distance)
        {
            waypoint.MaxDistance = distance;
        }

        internal static void Invoke(Waypoint waypoint, Distance distance)
        {
            waypoint.MaxDistance = distance;
        }
    }
    internal sealed class SharedHolder118
    {
        internal static CoordinateFormats.CoordinateFormat Apply(Waypoint waypoint)
        {
            return waypoint.Format;
        }

        internal static CoordinateFormats.CoordinateFormat Run(Waypoint waypoint)
        {
            return waypoint.Format;
        }
    }
    internal sealed class SharedHolder121
    {
        internal static List<Waypoint>.Enumerator Run(List<Waypoint> list)
        {
            return list.GetEnumerator();
        }

        internal static List<Waypoint>.Enumerator Apply(List<Waypoint> list)
        {
            return list.GetEnumerator();
        }
    }
    internal sealed class SharedHolder129
    {
        internal static Exception Invoke()
        {
            return new ArgumentException();
        }
    }
    internal sealed class SharedHolder130
    {
        internal static Exception Create(string message, Exception innerException)
        {
            return new InvalidDataException(message, innerException);
        }
    }
    internal sealed class SharedHolder131
    {
        internal static string Invoke(XName name)
        {
            return name.LocalName;
        }
    }
    internal sealed class SharedHolder132
    {
        internal static Type GetTypeOf(object value)
        {
            return value.GetType();
        }
    }
    internal sealed class SharedHolder133
    {
        internal static bool Invoke(ref Distance distance)
        {
            return distance.IsValid;
        }
    }
    internal sealed class SharedHolder139
    {
        internal static StreamReader Create(Stream stream)
        {
            return new StreamReader(stream);
        }
    }
    internal sealed class SharedHolder146
    {
        internal static DateTime Invoke(ref DateTime? value)
        {
            return value.GetValueOrDefault();
        }
    }
    internal sealed class SharedHolder148
    {
        internal static bool Invoke(ref DateTime? value)
        {
            return value.HasValue;
        }
    }
    internal sealed class SpeedConverter
    {
        internal static double Invoke(ref Speed speed, Speed.Units units)
        {
            return speed.Convert(units);
        }
    }
    internal sealed class StreamAccess
    {
        internal static Stream GetStream(BinaryReader reader)
        {
            return reader.BaseStream;
        }
    }
    internal sealed class StreamCloser
    {
        internal static void Invoke(IDisposable disposable)
        {
            disposable.Dispose();
        }

        internal static void Close(IDisposable disposable)
        {
            disposable.Dispose();
        }
    }
    internal sealed class StreamLength
    {
        internal static long GetLength(Stream stream)
        {
            return stream.Length;
        }
    }
    internal sealed class StringArrayHelpers
    {
        internal static long GetStringArrayLength(string[] array)
        {
            return array.LongLength;
        }
    }
    internal sealed class StringDecoder
    {
        internal static string Decode(Encoding encoding, byte[] bytes)
        {
            return encoding.GetString(bytes);
        }
    }
    internal sealed class StringEquality
    {
        internal static bool Equal(string left, string right)
        {
            return left == right;
        }

        internal static bool Create(string left, string right)
        {
            return left == right;
        }
    }
    internal sealed class StringFormatter
    {
        internal static string Format(string format, object arg)
        {
            return string.Format(format, arg);
        }

        internal static string Invoke(string format, object arg)
        {
            return string.Format(format, arg);
        }
    }
    internal sealed class StringJoiner
    {
        internal static string Invoke(string text, char[] trimChars)
        {
            return text.Trim(trimChars);
        }
    }
    internal sealed class Syllabus
    {
        internal static char Apply(string text, int index)
        {
            return text[index];
        }
    }
    internal sealed class TemplateFormatter
    {
        internal static string Format(string format, object arg0, object arg1, object arg2)
        {
            return string.Format(format, arg0, arg1, arg2);
        }
    }
    internal sealed class TimestampReader
    {
        internal static string Format(ref uint value)
        {
            return value.ToString();
        }
    }
    internal sealed class TokenSentinel
    {
        internal static XmlReaderSettings Create()
        {
            return new XmlReaderSettings();
        }
    }
    internal sealed class TrackPointCurrent
    {
        internal static WayPointInfo Invoke(ref List<WayPointInfo>.Enumerator enumerator)
        {
            return enumerator.Current;
        }
    }
    internal sealed class TrackPointMoveNext
    {
        internal static bool Invoke(ref List<WayPointInfo>.Enumerator enumerator)
        {
            return enumerator.MoveNext();
        }
    }
    internal sealed class TypeArrayFactory
    {
        internal static Type[] Create(int length)
        {
            return new Type[length];
        }
    }
    internal sealed class Validity
    {
        internal static bool Invoke(string text)
        {
            return string.IsNullOrEmpty(text);
        }
    }
    internal sealed class XElementReader
    {
        internal static XElement FromNode(XNode node)
        {
            return (XElement)node;
        }

        internal static XElement Load(XNode node)
        {
            return (XElement)node;
        }
    }
    internal sealed class XmlDocumentSaver
    {
        internal static void Run(XDocument document, string path)
        {
            document.Save(path);
        }

        internal static void Apply(XDocument document, string path)
        {
            document.Save(path);
        }
    }
    internal sealed class XmlElementBuilder
    {
        internal static XElement Invoke(XName name, object[] content)
        {
            return new XElement(name, content);
        }
    }
    internal sealed class XmlElementFactory
    {
        internal static XElement Invoke(XName name, object content)
        {
            return new XElement(name, content);
        }
    }
    internal sealed class XmlNodeAppender
    {
        internal static void Run(XContainer container, object content)
        {
            container.Add(content);
        }

        internal static void Apply(XContainer container, object content)
        {
            container.Add(content);
        }
    }
    internal sealed class XmlRootFactory
    {
        internal static XElement Invoke(XName name)
        {
            return new XElement(name);
        }
    }
}
