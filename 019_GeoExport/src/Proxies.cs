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
    internal sealed class AngleDegrees
    {
        internal static double Get(ref Angle angle)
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
    internal sealed class PairFirst
    {
        internal static string Get(Tuple<string, string> pair)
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
        internal static XName Read(XAttribute attribute)
        {
            return attribute.Name;
        }
    }
    internal sealed class RouteResultListFactory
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
    internal sealed class BoolConversion
    {
        internal static bool ToBoolean(bool value)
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
    internal sealed class DistanceConverter
    {
        internal static double Convert(ref Distance distance, Distance.Units units)
        {
            return distance.Convert(units);
        }
    }
    internal sealed class Clock
    {
        internal static DateTime Now()
        {
            return DateTime.Now;
        }
    }
    internal sealed class ElementAttributes
    {
        internal static IEnumerable<XAttribute> Get(XElement element)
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
        internal static string Format(ref DateTime time, string format, IFormatProvider provider)
        {
            return time.ToString(format, provider);
        }
    }
    internal sealed class DateDefaultFormatter
    {
        internal static string Format(ref DateTime time, IFormatProvider provider)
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
    internal sealed class NullableDistance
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
        internal static double Parse(string text, IFormatProvider provider)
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

        internal static void Assign(XmlReaderSettings settings, DtdProcessing processing)
        {
            settings.DtdProcessing = processing;
        }
    }
    internal sealed class ElementText
    {
        internal static string Get(XElement element)
        {
            return element.Value;
        }
    }
    internal sealed class EnumeratorCurrent
    {
        internal static Waypoint Get(ref List<Waypoint>.Enumerator enumerator)
        {
            return enumerator.Current;
        }

        internal static XAttribute Get(IEnumerator<XAttribute> enumerator)
        {
            return enumerator.Current;
        }
    }
    internal sealed class WaypointEnumeratorStep
    {
        internal static bool MoveNext(ref List<Waypoint>.Enumerator enumerator)
        {
            return enumerator.MoveNext();
        }
    }
    internal sealed class AttributeEnumeratorStep
    {
        internal static bool MoveNext(IEnumerator<XAttribute> enumerator)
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

        internal static Exception New(string message)
        {
            return new ArgumentException(message);
        }
    }
    internal sealed class InvalidDataExceptionFactory
    {
        internal static Exception Create(string message)
        {
            return new InvalidDataException(message);
        }

        internal static Exception New(string message)
        {
            return new InvalidDataException(message);
        }
    }
    internal sealed class NotSupportedExceptionFactory
    {
        internal static Exception Create(string message)
        {
            return new NotSupportedException(message);
        }
    }
    internal sealed class MessageFormatter
    {
        internal static string Format(string format, object arg)
        {
            return string.Format(format, arg);
        }

        internal static string Compose(string format, object arg)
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
        internal static string[] Split(string text, char[] separators, int count)
        {
            return text.Split(separators, count);
        }
    }
    internal sealed class SubstitutionTableLookup
    {
        internal static CharacterSubstitutionTable Get(CharacterSubstitutionTable.CharacterTableType type)
        {
            return CharacterSubstitutionTable.Get(type);
        }
    }
    internal sealed class AngleValidity
    {
        internal static bool IsValid(ref Angle angle)
        {
            return angle.IsValid;
        }
    }
    internal sealed class WaypointPosition
    {
        internal static GeoPoint Get(Waypoint waypoint)
        {
            return waypoint.Position;
        }

        internal static GeoPoint Read(Waypoint waypoint)
        {
            return waypoint.Position;
        }
    }
    internal sealed class NullableGeoPoint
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
    internal sealed class WaypointDepth
    {
        internal static Distance Get(Waypoint waypoint)
        {
            return waypoint.Depth;
        }
    }
    internal sealed class LineReader
    {
        internal static string ReadLine(StreamReader reader)
        {
            return reader.ReadLine();
        }
    }
    internal sealed class PairListOps
    {
        internal static void Add(List<Tuple<string, string>> list, Tuple<string, string> item)
        {
            list.Add(item);
        }
    }
    internal sealed class WaypointName
    {
        internal static string Get(Waypoint waypoint)
        {
            return waypoint.Name;
        }

        internal static string Read(Waypoint waypoint)
        {
            return waypoint.Name;
        }
    }
    internal sealed class PairListFactory
    {
        internal static List<Tuple<string, string>> Create()
        {
            return new List<Tuple<string, string>>();
        }
    }
    internal sealed class WaypointMaxDistance
    {
        internal static Distance Get(Waypoint waypoint)
        {
            return waypoint.MaxDistance;
        }
    }
    internal sealed class ItemCounter
    {
        internal static int Count(List<Waypoint> list)
        {
            return list.Count;
        }
    }
    internal sealed class PointLatitude
    {
        internal static Angle Get(ref GeoPoint point)
        {
            return point.Latitude;
        }
    }
    internal sealed class XDocumentFactory
    {
        internal static XDocument Create()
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

        internal static bool Has(List<string> list, string item)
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

        internal static void Append(List<string> list, string item)
        {
            list.Add(item);
        }
    }
    internal sealed class StreamPosition
    {
        internal static long Get(Stream stream)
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
    internal sealed class WaypointMinDistanceSetter
    {
        internal static void Set(Waypoint waypoint, Distance distance)
        {
            waypoint.MinDistance = distance;
        }

        internal static void Assign(Waypoint waypoint, Distance distance)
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

        internal static XmlNodeType Read(XmlReader reader)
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

        internal static string Get(XmlReader reader)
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
    internal sealed class FileCheck
    {
        internal static bool Exists(string path)
        {
            return File.Exists(path);
        }
    }
    internal sealed class FileNameWithoutExtension
    {
        internal static string Get(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        internal static string Read(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }
    }
    internal sealed class RouteXmlNames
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

        internal static bool Advance(XmlReader reader)
        {
            return reader.Read();
        }
    }
    internal sealed class SchemaInstanceNamespace
    {
        internal static string Get()
        {
            return System.Xml.Schema.XmlSchema.InstanceNamespace;
        }
    }
    internal sealed class SegmentPoints
    {
        internal static List<Waypoint> Get(Track track)
        {
            return track.SegmentPoints;
        }

        internal static List<Waypoint> Read(Track track)
        {
            return track.SegmentPoints;
        }
    }
    internal sealed class IntFormatter
    {
        internal static string Format(ref int value)
        {
            return value.ToString();
        }
    }
    internal sealed class GeoPointFactory
    {
        internal static GeoPoint Create(Angle latitude, Angle longitude)
        {
            return new GeoPoint(latitude, longitude);
        }

        internal static GeoPoint New(Angle latitude, Angle longitude)
        {
            return new GeoPoint(latitude, longitude);
        }
    }
    internal sealed class WaypointMinDistance
    {
        internal static Distance Get(Waypoint waypoint)
        {
            return waypoint.MinDistance;
        }
    }
    internal sealed class PointLongitude
    {
        internal static Angle Get(ref GeoPoint point)
        {
            return point.Longitude;
        }
    }
    internal sealed class AttributeValue
    {
        internal static string Get(XAttribute attribute)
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
    internal sealed class EmptyText
    {
        internal static readonly string Value = string.Empty;
    }
    internal sealed class PrefixCheck
    {
        internal static bool StartsWith(string text, string value)
        {
            return text.StartsWith(value);
        }
    }
    internal sealed class ContentMover
    {
        internal static XmlNodeType MoveToContent(XmlReader reader)
        {
            return reader.MoveToContent();
        }

        internal static XmlNodeType Move(XmlReader reader)
        {
            return reader.MoveToContent();
        }
    }
    internal sealed class XsiNamespaceAttribute
    {
        internal static XAttribute Create(string schemaNamespace)
        {
            return new XAttribute(XNamespace.Xmlns + "xsi", schemaNamespace);
        }
    }
    internal sealed class AngleFactory
    {
        internal static Angle Create(double value, Angle unit)
        {
            return new Angle(value, unit);
        }
    }
    internal sealed class DoubleTryParser
    {
        internal static bool TryParse(string text, NumberStyles styles, IFormatProvider provider, ref double value)
        {
            return double.TryParse(text, styles, provider, out value);
        }
    }
    internal sealed class WayPointInfoListEnumerator
    {
        internal static List<WayPointInfo>.Enumerator Get(List<WayPointInfo> list)
        {
            return list.GetEnumerator();
        }
    }
    internal sealed class DictionaryLookup
    {
        internal static string Get(Dictionary<string, string> dictionary, string key)
        {
            return dictionary[key];
        }
    }
    internal sealed class TextEquality
    {
        internal static bool Equal(string left, string right)
        {
            return left == right;
        }

        internal static bool Matches(string left, string right)
        {
            return left == right;
        }
    }
    internal sealed class TextTrimmer
    {
        internal static string Trim(string text, char[] trimChars)
        {
            return text.Trim(trimChars);
        }
    }
    internal sealed class InvariantCultureSource
    {
        internal static CultureInfo Get()
        {
            return CultureInfo.InvariantCulture;
        }
    }
    internal sealed class NoElement
    {
        internal static readonly XElement Value = null;
    }
    internal sealed class UIntReader
    {
        internal static uint ReadUInt32(BinaryReader reader)
        {
            return reader.ReadUInt32();
        }
    }
    internal sealed class DictionaryKeyCheck
    {
        internal static bool ContainsKey(Dictionary<string, string> dictionary, string key)
        {
            return dictionary.ContainsKey(key);
        }
    }
    internal sealed class RouteResultListOps
    {
        internal static void Add(List<RouteResult> list, RouteResult item)
        {
            list.Add(item);
        }

        internal static void Append(List<RouteResult> list, RouteResult item)
        {
            list.Add(item);
        }
    }
    internal sealed class XNameFactory
    {
        internal static XName Get(string name)
        {
            return XName.Get(name);
        }

        internal static XName ToXName(string name)
        {
            return XName.Get(name);
        }
    }
    internal sealed class PairSecond
    {
        internal static string Get(Tuple<string, string> pair)
        {
            return pair.Item2;
        }
    }
    internal sealed class NodeFromReader
    {
        internal static XNode ReadNode(XmlReader reader)
        {
            return XNode.ReadFrom(reader);
        }

        internal static XNode Read(XmlReader reader)
        {
            return XNode.ReadFrom(reader);
        }
    }
    internal sealed class AggregateExceptionFactory
    {
        internal static Exception Create(string message, IEnumerable<Exception> exceptions)
        {
            return new AggregateException(message, exceptions);
        }
    }
    internal sealed class TypeNameReader
    {
        internal static string GetName(Type type)
        {
            return type.Name;
        }
    }
    internal sealed class AttributeListEnumerator
    {
        internal static IEnumerator<XAttribute> Get(IEnumerable<XAttribute> attributes)
        {
            return attributes.GetEnumerator();
        }
    }
    internal sealed class EmptyString
    {
        internal static readonly string Value = string.Empty;
    }
    internal sealed class TrackDistance
    {
        internal static Distance Get(Track track)
        {
            return track.Distance;
        }
    }
    internal sealed class XmlReaderFactory
    {
        internal static XmlReader Create(Stream stream, XmlReaderSettings settings)
        {
            return XmlReader.Create(stream, settings);
        }
    }
    internal sealed class XAttributeFactory
    {
        internal static XAttribute Create(XName name, object value)
        {
            return new XAttribute(name, value);
        }
    }
    internal sealed class GeoPointTryParser
    {
        internal static bool TryParse(string text, ref GeoPoint point, CharacterSubstitutionTable table)
        {
            return GeoPoint.TryParse(text, out point, table);
        }
    }
    internal sealed class DegreesOfAngle
    {
        internal static double Get(ref Angle angle)
        {
            return angle.Degrees;
        }
    }
    internal sealed class ElementContent
    {
        internal static void Add(XElement element, object content)
        {
            element.Add(content);
        }
    }
    internal sealed class DoubleFormatter
    {
        internal static string Format(ref double value, IFormatProvider provider)
        {
            return value.ToString(provider);
        }
    }
    internal sealed class WaypointShipName
    {
        internal static string Get(Waypoint waypoint)
        {
            return waypoint.ShipName;
        }
    }
    internal sealed class ReaderEndCheck
    {
        internal static bool IsEndOfStream(StreamReader reader)
        {
            return reader.EndOfStream;
        }
    }
    internal sealed class InvalidGeoPoint
    {
        internal static GeoPoint Get()
        {
            return GeoPoint.Invalid;
        }

        internal static GeoPoint Read()
        {
            return GeoPoint.Invalid;
        }
    }
    internal sealed class SuffixCheck
    {
        internal static bool EndsWith(string text, string value)
        {
            return text.EndsWith(value);
        }
    }
    internal sealed class DistanceFactory
    {
        internal static Distance Create(double value, Distance unit)
        {
            return new Distance(value, unit);
        }
    }
    internal sealed class PairListView
    {
        internal static IReadOnlyList<Tuple<string, string>> AsReadOnly(List<Tuple<string, string>> list)
        {
            return list.AsReadOnly();
        }
    }
    internal sealed class WaypointMaxDistanceSetter
    {
        internal static void Set(Waypoint waypoint, Distance distance)
        {
            waypoint.MaxDistance = distance;
        }

        internal static void Assign(Waypoint waypoint, Distance distance)
        {
            waypoint.MaxDistance = distance;
        }
    }
    internal sealed class WaypointFormat
    {
        internal static CoordinateFormats.CoordinateFormat Get(Waypoint waypoint)
        {
            return waypoint.Format;
        }

        internal static CoordinateFormats.CoordinateFormat Read(Waypoint waypoint)
        {
            return waypoint.Format;
        }
    }
    internal sealed class WaypointListEnumerator
    {
        internal static List<Waypoint>.Enumerator Get(List<Waypoint> list)
        {
            return list.GetEnumerator();
        }

        internal static List<Waypoint>.Enumerator Read(List<Waypoint> list)
        {
            return list.GetEnumerator();
        }
    }
    internal sealed class PlainArgumentExceptionFactory
    {
        internal static Exception Create()
        {
            return new ArgumentException();
        }
    }
    internal sealed class WrappedInvalidDataExceptionFactory
    {
        internal static Exception Create(string message, Exception innerException)
        {
            return new InvalidDataException(message, innerException);
        }
    }
    internal sealed class LocalNameReader
    {
        internal static string Read(XName name)
        {
            return name.LocalName;
        }
    }
    internal sealed class ObjectTypeReader
    {
        internal static Type GetTypeOf(object value)
        {
            return value.GetType();
        }
    }
    internal sealed class DistanceValidity
    {
        internal static bool IsValid(ref Distance distance)
        {
            return distance.IsValid;
        }
    }
    internal sealed class StreamReaderFactory
    {
        internal static StreamReader Create(Stream stream)
        {
            return new StreamReader(stream);
        }
    }
    internal sealed class NullableDateValue
    {
        internal static DateTime GetValueOrDefault(ref DateTime? value)
        {
            return value.GetValueOrDefault();
        }
    }
    internal sealed class NullableDateCheck
    {
        internal static bool HasValue(ref DateTime? value)
        {
            return value.HasValue;
        }
    }
    internal sealed class SpeedConverter
    {
        internal static double Convert(ref Speed speed, Speed.Units units)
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
    internal sealed class Disposer
    {
        internal static void Dispose(IDisposable disposable)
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

        internal static bool Matches(string left, string right)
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

        internal static string Compose(string format, object arg)
        {
            return string.Format(format, arg);
        }
    }
    internal sealed class StringTrimmer
    {
        internal static string Trim(string text, char[] trimChars)
        {
            return text.Trim(trimChars);
        }
    }
    internal sealed class TextCharAt
    {
        internal static char Get(string text, int index)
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
    internal sealed class UIntFormatter
    {
        internal static string Format(ref uint value)
        {
            return value.ToString();
        }
    }
    internal sealed class XmlReaderSettingsFactory
    {
        internal static XmlReaderSettings Create()
        {
            return new XmlReaderSettings();
        }
    }
    internal sealed class WayPointInfoEnumeratorCurrent
    {
        internal static WayPointInfo Get(ref List<WayPointInfo>.Enumerator enumerator)
        {
            return enumerator.Current;
        }
    }
    internal sealed class WayPointInfoEnumeratorStep
    {
        internal static bool MoveNext(ref List<WayPointInfo>.Enumerator enumerator)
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
    internal sealed class EmptyTextCheck
    {
        internal static bool IsNullOrEmpty(string text)
        {
            return string.IsNullOrEmpty(text);
        }
    }
    internal sealed class XElementCast
    {
        internal static XElement FromNode(XNode node)
        {
            return (XElement)node;
        }

        internal static XElement Cast(XNode node)
        {
            return (XElement)node;
        }
    }
    internal sealed class XmlDocumentSaver
    {
        internal static void Save(XDocument document, string path)
        {
            document.Save(path);
        }

        internal static void Write(XDocument document, string path)
        {
            document.Save(path);
        }
    }
    internal sealed class XmlElementBuilder
    {
        internal static XElement Create(XName name, object[] content)
        {
            return new XElement(name, content);
        }
    }
    internal sealed class XmlElementFactory
    {
        internal static XElement Create(XName name, object content)
        {
            return new XElement(name, content);
        }
    }
    internal sealed class XmlNodeAppender
    {
        internal static void Append(XContainer container, object content)
        {
            container.Add(content);
        }

        internal static void Add(XContainer container, object content)
        {
            container.Add(content);
        }
    }
    internal sealed class EmptyElementFactory
    {
        internal static XElement Create(XName name)
        {
            return new XElement(name);
        }
    }
}
