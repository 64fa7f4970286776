using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.AccessControl;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Zalvedor.Core.Geo;

namespace App
{
    // Obfuscator proxies: each stands for one plain operation of its call sites.

    internal sealed class AssemblyMarker
    {
    }

    internal sealed class TextEquality
    {
        internal static bool AreEqual(string a, string b) => string.Equals(a, b);
        internal static bool Same(string a, string b) => string.Equals(a, b);
        internal static bool Matches(string a, string b) => string.Equals(a, b);
    }

    internal sealed class MetricName
    {
        internal static string Read(IMetric metric) => metric.Name;
        internal static string Get(IMetric metric) => metric.Name;
    }

    internal sealed class MetricUnit
    {
        internal static string Get(IMetric metric) => metric.Unit;
        internal static string Read(IMetric metric) => metric.Unit;
    }

    internal sealed class PredicateCheck
    {
        internal static bool Test(Predicate<IMetric> predicate, IMetric item) => predicate(item);
    }

    internal sealed class GuidComparer
    {
        internal static bool AreEqual(Guid a, Guid b) => a.Equals(b);
    }

    internal sealed class StaticHolder68
    {
        internal static Guid Invoke(IMetricProvider provider) => provider.Id;
        internal static Guid Get(IMetricProvider provider) => provider.Id;
    }

    internal sealed class MetricProvider
    {
        internal static IMetricProvider Get(IMetric metric) => metric.Provider;
    }

    internal sealed class MetricSuppressed
    {
        internal static bool Get(IMetric metric) => metric.Suppressed;
    }

    internal sealed class ProductAvailability
    {
        internal static bool Get(Product product) => product.IsAvailable;
        internal static bool Read(Product product) => product.IsAvailable;
    }

    internal sealed class ChartCellName
    {
        internal static string Get(ChartCell cell) => cell.CellName;
        internal static string Read(ChartCell cell) => cell.CellName;
    }

    internal sealed class ChartCellIssueDate
    {
        internal static DateTime Get(ChartCell cell) => cell.IssueDate;
    }

    internal sealed class ChartCellUpdateDate
    {
        internal static DateTime? Get(ChartCell cell) => cell.UADT;
    }

    internal sealed class NodeCellName
    {
        internal static string Get(PackageNode node) => node.CellName;
    }

    internal sealed class RevisionEquality
    {
        internal static bool AreEqual(Revision a, Revision b) => a.Equals(b);
    }

    internal sealed class EditionEquality
    {
        internal static bool AreEqual(Revision a, Revision b) => a.Equals(b);
    }

    internal sealed class RevisionRefEquality
    {
        internal static bool AreEqual(ref Revision a, Revision b) => a.Equals(b);
    }

    internal sealed class NodeLatestBase
    {
        internal static Revision Get(PackageNode node) => node.VersionOfLatestBase;
    }

    internal sealed class NodeLatestBaseSetter
    {
        internal static void Set(PackageNode node, Revision edition) => node.VersionOfLatestBase = edition;
    }

    internal sealed class ChartCellUpdateNumber
    {
        internal static int Get(ChartCell cell) => cell.UpdateNumber;
    }

    internal sealed class CandidateListAppender
    {
        internal static void Add(List<ChartCell> list, ChartCell cell) => list.Add(cell);
    }

    internal sealed class ChartCellWithdrawal
    {
        internal static bool? Get(ChartCell cell) => cell.IsWithdrawal;
    }

    internal sealed class NullableBoolValue
    {
        internal static bool GetOrDefault(ref bool? value, bool defaultValue) => value.GetValueOrDefault(defaultValue);
    }

    internal sealed class PackageVersionSetter
    {
        internal static void Set(InstalledPackage package, IPolicyVersion version) => package.Version = version;
    }

    internal sealed class PackageRootPathSetter
    {
        internal static void Set(InstalledPackage package, string rootPath) => package.RootPath = rootPath;
    }

    internal sealed class PackageDisposalSetter
    {
        internal static void Set(InstalledPackage package, bool value) => package.DisposeAfterInstallation = value;
    }

    internal sealed class PackageRootPath
    {
        internal static string Get(InstalledPackage package) => package.RootPath;
    }

    internal sealed class DirectoryPresence
    {
        internal static bool Exists(string path) => Directory.Exists(path);
    }

    internal sealed class DirectoryRemoval
    {
        internal static void Delete(string path, bool recursive) => Directory.Delete(path, recursive);
    }

    internal sealed class LazyReader
    {
        internal static ChartCell Get(Lazy<ChartCell> lazy) => lazy.Value;
    }

    internal sealed class NodeCellNameSetter
    {
        internal static void Set(PackageNode node, string cellName) => node.CellName = cellName;
    }

    internal sealed class NodeCatCellSetter
    {
        internal static void Set(PackageNode node, IMetric cell) => node.CatCell = cell;
    }

    internal sealed class PolicyVersionNumber
    {
        internal static Revision Get(IPolicyVersion version) => version.VersionNumber;
        internal static Revision Read(IPolicyVersion version) => version.VersionNumber;
    }

    internal sealed class UnsetCacheKey
    {
        internal static CacheKey Value;
    }

    internal sealed class PairValue
    {
        internal static string Get(ref KeyValuePair<string, string> pair) => pair.Value;
    }

    internal sealed class PairKey
    {
        internal static string Get(ref KeyValuePair<string, string> pair) => pair.Key;
    }

    internal sealed class CursorLayout
    {
        internal static FileLayout Get(NodeCursor cursor) => cursor.DataDescriptiveRecord;
    }

    internal sealed class ListAdder
    {
        internal static void Add(List<Node> nodes, Node node) => nodes.Add(node);
    }

    internal sealed class ManifestListFactory
    {
        internal static List<PackageManifest> Create() => new List<PackageManifest>();
    }

    internal sealed class ManifestListAdder
    {
        internal static void Add(List<PackageManifest> list, PackageManifest manifest) => list.Add(manifest);
    }

    internal sealed class Holder48
    {
        internal static PermitCell Invoke(ref ReportItem item) => item.Cell;
    }

    internal sealed class ObjectArrayFactory
    {
        internal static object[] Create(int length) => new object[length];
    }

    internal sealed class CharArrayFactory
    {
        internal static char[] Create(int length) => new char[length];
    }

    internal sealed class RequestIfModifiedSinceSetter
    {
        internal static void Set(ApiRequest request, DateTime? timestamp) => request.IfModifiedSince = timestamp;
    }

    internal sealed class StringDictionaryFactory
    {
        internal static Dictionary<string, string> Create() => new Dictionary<string, string>();
    }

    internal sealed class StringDictionaryAdder
    {
        internal static void Add(Dictionary<string, string> values, string key, string value) => values.Add(key, value);
    }

    internal sealed class GuidFactory
    {
        internal static Guid NewGuid() => Guid.NewGuid();
    }

    internal sealed class RequestQueryParametersSetter
    {
        internal static void Set(ApiRequest request, Dictionary<string, string> options) => request.QueryStringParameters = options;
    }

    internal sealed class TextPart
    {
        internal static string Substring(string text, int start, int length) => text.Substring(start, length);
    }

    internal sealed class ObjectText
    {
        internal static string From(object value) => value.ToString();
    }

    internal sealed class NullableLongCheck
    {
        internal static bool HasValue(ref long? value) => value.HasValue;
    }

    internal sealed class NullableLongValue
    {
        internal static long Get(ref long? value) => value.Value;
    }

    internal sealed class NullableLongResetter
    {
        internal static void Reset(ref long? value) => value = null;
    }

    internal sealed class PackageEntryVersion
    {
        internal static IPolicyVersion Get(PackageEntry entry) => entry.Version;
        internal static IPolicyVersion Read(PackageEntry entry) => entry.Version;
    }

    internal sealed class PolicyVersionIsBase
    {
        internal static bool Get(IPolicyVersion version) => version.IsBase;
    }

    internal sealed class PackageEntryFormat
    {
        internal static string Get(PackageEntry entry) => entry.Format;
        internal static string Read(PackageEntry entry) => entry.Format;
    }

    internal sealed class StringBuilderFactory
    {
        internal static System.Text.StringBuilder Create() => new System.Text.StringBuilder();
    }

    internal sealed class PackageEntryEnumerator
    {
        internal static List<PackageEntry>.Enumerator Get(List<PackageEntry> list) => list.GetEnumerator();
    }

    internal sealed class PackageEntryEnumeratorMove
    {
        internal static bool Next(ref List<PackageEntry>.Enumerator enumerator) => enumerator.MoveNext();
    }

    internal sealed class PackageEntryEnumeratorCurrent
    {
        internal static PackageEntry Get(ref List<PackageEntry>.Enumerator enumerator) => enumerator.Current;
    }

    internal sealed class ArgsFormat
    {
        internal static string Format(string format, object[] args) => string.Format(format, args);
    }

    internal sealed class BuilderAppender
    {
        internal static System.Text.StringBuilder Append(System.Text.StringBuilder builder, string text) => builder.Append(text);
    }

    internal sealed class TextTrim
    {
        internal static string Trim(string text, char[] characters) => text.Trim(characters);
    }

    internal sealed class RequestActionPathSetter
    {
        internal static void Set(ApiRequest request, string path) => request.ActionPath = path;
    }

    internal sealed class RequestParametersSetter
    {
        internal static void Set(ApiRequest request, string[] parameters) => request.Parameters = parameters;
    }

    internal sealed class RequestMethodSetter
    {
        internal static void Set(ApiRequest request, string method) => request.Method = method;
    }

    internal sealed class RequestApiVersionSetter
    {
        internal static void Set(ApiRequest request, decimal version) => request.ApiVersion = version;
    }

    internal sealed class RequestUseTokenSetter
    {
        internal static void Set(ApiRequest request, Mode mode) => request.UseToken = mode;
    }

    internal sealed class RequestPostDataSetter
    {
        internal static void Set(ApiRequest request, object body) => request.PostData = body;
    }

    internal sealed class RequestHeaders
    {
        internal static Dictionary<string, string> Get(ApiRequest request) => request.Headers;
    }

    internal sealed class BlobCdnDisabled
    {
        internal static bool Get() => EventBuilder.DisableBlobCDN;
    }

    internal sealed class LongFormat
    {
        internal static string Format(string format, long value) => string.Format(format, value);
    }

    internal sealed class TextJoin
    {
        internal static string Concat(string first, string second) => string.Concat(first, second);
        internal static string Append(string first, string second) => string.Concat(first, second);
    }

    internal sealed class XDocumentFromStream
    {
        internal static XDocument Load(Stream stream) => XDocument.Load(stream);
    }

    internal sealed class XDocumentFromPath
    {
        internal static XDocument Load(string uri) => XDocument.Load(uri);
    }

    internal sealed class XDocumentFromUri
    {
        internal static XDocument Load(string uri) => XDocument.Load(uri);
    }

    internal sealed class UriText
    {
        internal static string From(Uri uri) => uri.ToString();
    }

    internal sealed class DocumentRoot
    {
        internal static XElement Get(XDocument document) => document.Root;
    }

    internal sealed class XNameFactory
    {
        internal static XName Get(string name) => XName.Get(name);
        internal static XName Create(string name) => XName.Get(name);
    }

    internal sealed class ChildElement
    {
        internal static XElement Get(XElement element, XName name) => element.Element(name);
    }

    internal sealed class ChildElements
    {
        internal static IEnumerable<XElement> Get(XElement element, XName name) => element.Elements(name);
    }

    internal sealed class ElementAttribute
    {
        internal static XAttribute Get(XElement element, XName name) => element.Attribute(name);
        internal static XAttribute Read(XElement element, XName name) => element.Attribute(name);
    }

    internal sealed class AttributeValue
    {
        internal static string Get(XAttribute attribute) => attribute.Value;
    }

    internal sealed class ExactDate
    {
        internal static DateTime Parse(string text, string format, IFormatProvider provider) => DateTime.ParseExact(text, format, provider);
    }

    internal sealed class CultureProvider
    {
        internal static System.Globalization.CultureInfo Invariant() => System.Globalization.CultureInfo.InvariantCulture;
    }

    internal sealed class ElementLong
    {
        internal static long From(XElement element) => (long)element;
    }

    internal sealed class ElementString
    {
        internal static string From(XElement element) => (string)element;
    }

    internal sealed class AttributeDouble
    {
        internal static double From(XAttribute attribute) => (double)attribute;
    }

    internal sealed class SPointFactory
    {
        internal static SPoint FromDegs(double latitude, double longitude) => SPoint.FromDegs(latitude, longitude);
    }

    internal sealed class ChartEntryCatalogNumberSetter
    {
        internal static void Set(ChartEntry entry, string value) => entry.CatalogNumber = value;
    }

    internal sealed class ChartEntryTitleSetter
    {
        internal static void Set(ChartEntry entry, string value) => entry.Title = value;
    }

    internal sealed class ChartEntryFileNameSetter
    {
        internal static void Set(ChartEntry entry, string value) => entry.FileName = value;
    }

    internal sealed class ChartEntryFileHashSetter
    {
        internal static void Set(ChartEntry entry, string value) => entry.FileHash = value;
    }

    internal sealed class ChartEntryFileSizeSetter
    {
        internal static void Set(ChartEntry entry, long value) => entry.FileSizeKB = value;
    }

    internal sealed class ChartEntryStatusSetter
    {
        internal static void Set(ChartEntry entry, ChartStatusCode value) => entry.ChartStatus = value;
    }

    internal sealed class ChartEntryStatusDateSetter
    {
        internal static void Set(ChartEntry entry, DateTime value) => entry.ChartStatusDate = value;
    }

    internal sealed class ChartEntryUsageSetter
    {
        internal static void Set(ChartEntry entry, string value) => entry.Usage = value;
    }

    internal sealed class ChartEntryLimitSetter
    {
        internal static void Set(ChartEntry entry, LimitArea value) => entry.GeographicLimit = value;
    }

    internal sealed class ChartEntryCatalogNumber
    {
        internal static string Get(ChartEntry entry) => entry.CatalogNumber;
    }

    internal sealed class ChartCatalogPricingSetter
    {
        internal static void Set(ChartCatalog catalog, ProductCatalog pricing) => catalog.Pricing = pricing;
    }

    internal sealed class EntryMapKey
    {
        internal static bool Contains(Dictionary<string, ChartEntry> entries, string key) => entries.ContainsKey(key);
    }

    internal sealed class EntryMapItem
    {
        internal static ChartEntry Get(Dictionary<string, ChartEntry> entries, string key) => entries[key];
    }

    internal sealed class CacheRootPathSetter
    {
        internal static void Set(DiskCache cache, string path) => cache.RootPath = path;
    }

    internal sealed class CacheRootPath
    {
        internal static string Get(DiskCache cache) => cache.RootPath;
    }

    internal sealed class DirectoryCreation
    {
        internal static DirectoryInfo CreateDirectory(string path) => Directory.CreateDirectory(path);
    }

    internal sealed class PathJoin
    {
        internal static string Combine(string first, string second, string third) => Path.Combine(first, second, third);
    }

    internal sealed class PathParent
    {
        internal static string GetDirectoryName(string path) => Path.GetDirectoryName(path);
    }

    internal sealed class FilePresence
    {
        internal static bool Exists(string path) => File.Exists(path);
    }

    internal sealed class TextFileReader
    {
        internal static string ReadAllText(string path) => File.ReadAllText(path);
    }

    internal sealed class XElementFromPath
    {
        internal static XElement Load(string path) => XElement.Load(path);
    }

    internal sealed class AttributeNullableDate
    {
        internal static DateTime? From(XAttribute attribute) => (DateTime?)attribute;
    }

    internal sealed class TextFileWriter
    {
        internal static void WriteAllText(string path, string content) => File.WriteAllText(path, content);
    }

    internal sealed class XElementFactory
    {
        internal static XElement Create(XName name) => new XElement(name);
    }

    internal sealed class XAttributeFactory
    {
        internal static XAttribute Create(XName name, object value) => new XAttribute(name, value);
    }

    internal sealed class XElementAdder
    {
        internal static void Add(XElement parent, object content) => parent.Add(content);
    }

    internal sealed class XElementSaver
    {
        internal static void Save(XElement root, string path) => root.Save(path);
    }

    internal sealed class FileInfoFactory
    {
        internal static FileInfo Create(string path) => new FileInfo(path);
        internal static FileInfo Make(string path) => new FileInfo(path);
    }

    internal sealed class InfoPresence
    {
        internal static bool FileExists(FileInfo file) => file.Exists;
        internal static bool DirectoryExists(DirectoryInfo directory) => directory.Exists;
    }

    internal sealed class FileFullName
    {
        internal static string Get(FileInfo file) => file.FullName;
    }

    internal sealed class FileInfoRemoval
    {
        internal static void Delete(FileInfo file) => file.Delete();
    }

    internal sealed class AsyncPause
    {
        internal static Task Delay(int milliseconds) => Task.Delay(milliseconds);
    }

    internal sealed class FileRemoval
    {
        internal static void Delete(string path) => File.Delete(path);
    }

    internal sealed class ThreadPause
    {
        internal static void Sleep(int milliseconds) => Thread.Sleep(milliseconds);
    }

    internal sealed class FileCopy
    {
        internal static void Copy(string source, string destination) => File.Copy(source, destination);
    }

    internal sealed class FileAccessControl
    {
        internal static FileSecurity Get(string path) => new FileInfo(path).GetAccessControl();
    }

    internal sealed class AccessRuleProtection
    {
        internal static void Set(FileSecurity security, bool isProtected, bool preserveInheritance) => security.SetAccessRuleProtection(isProtected, preserveInheritance);
    }

    internal sealed class FileAccessControlSetter
    {
        internal static void Set(string path, FileSecurity security) => new FileInfo(path).SetAccessControl(security);
    }

    internal sealed class Holder69
    {
        internal static string Get(string name) => name.Trim();
    }

    internal sealed class RevisionResetter
    {
        internal static void Reset(ref Revision value) => value = default(Revision);
    }

    internal sealed class InstallerDownload
    {
        internal static PackageEntry Get(IPackageInstaller installer) => installer.Download;
    }

    internal sealed class InstallerPackageData
    {
        internal static Stream Get(IPackageInstaller installer) => installer.PackageData;
    }

    internal sealed class TextComparison
    {
        internal static bool AreEqual(string a, string b) => string.Equals(a, b);
        internal static bool Differ(string a, string b) => a != b;
    }

    internal sealed class ExceptionFactory
    {
        internal static Exception InvalidOperation(string message) => new InvalidOperationException(message);
        internal static Exception ArgumentOutOfRange(string paramName, string message) => new ArgumentOutOfRangeException(paramName, message);
    }

    internal sealed class StreamRewinder
    {
        /// <summary>
        /// Hands the package data back, rewound to its start when asked.
        /// </summary>
        internal static Stream Open(Stream stream, bool rewind)
        {
            if (rewind)
            {
                stream.Seek(0L, SeekOrigin.Begin);
            }
            return stream;
        }
    }

    internal sealed class ZipArchiveFactory
    {
        internal static ZipArchive Create(Stream stream, ZipArchiveMode mode) => new ZipArchive(stream, mode);
    }

    internal sealed class ZipExtraction
    {
        internal static void ExtractToDirectory(ZipArchive archive, string directory) => archive.ExtractToDirectory(directory);
    }

    internal sealed class ZipArchiveDisposal
    {
        internal static void Dispose(ZipArchive archive) => archive.Dispose();
    }

    internal sealed class ItemListFactory
    {
        internal static List<CatalogueItem> Create() => new List<CatalogueItem>();
    }

    internal sealed class FeedItems
    {
        internal static List<CatalogueItem> Get(CatalogueFeed feed) => feed.Items;
    }

    internal sealed class FeedItemsSetter
    {
        internal static void Set(CatalogueFeed feed, List<CatalogueItem> items) => feed.Items = items;
    }

    internal sealed class FeedProvider
    {
        internal static string Get(CatalogueFeed feed) => feed.Provider;
    }

    internal sealed class FeedCurrency
    {
        internal static string Get(CatalogueFeed feed) => feed.Currency;
    }

    internal sealed class FeedWeekSetter
    {
        internal static void Set(CatalogueFeed feed, YearWeek week) => feed.CatalogueWeek = week;
    }

    internal sealed class FeedCatalogueDateSetter
    {
        internal static void Set(CatalogueFeed feed, DateTime date) => feed.CatalogueDate = date;
    }

    internal sealed class FeedDateSetter
    {
        internal static void Set(CatalogueFeed feed, DateTime date) => feed.CatalogueDate = date;
    }

    internal sealed class CellFactoryWeek
    {
        internal static YearWeek Get(CellFactory catalog) => catalog.WeekNumber;
    }

    internal sealed class CellFactoryUpdateDate
    {
        internal static DateTime Get(CellFactory catalog) => catalog.UpdateDate;
    }

    internal sealed class ChartCatalogWeek
    {
        internal static YearWeek Get(ChartCatalog catalog) => catalog.WeekNumber;
    }

    internal sealed class ChartCatalogUpdateDate
    {
        internal static DateTime Get(ChartCatalog catalog) => catalog.UpdateDate;
    }

    internal sealed class CellFactoryPricing
    {
        internal static ProductCatalog Get(CellFactory catalog) => catalog.Pricing;
    }

    internal sealed class ChartCatalogPricing
    {
        internal static ProductCatalog Get(ChartCatalog catalog) => catalog.Pricing;
    }

    internal sealed class ItemStatus
    {
        internal static ProcessingState Get(CatalogueItem item) => item.Status;
    }

    internal sealed class ItemStatusSetter
    {
        internal static void Set(CatalogueItem item, ProcessingState state) => item.Status = state;
    }

    internal sealed class ItemPriceSetter
    {
        internal static void Set(CatalogueItem item, decimal? price) => item.RRP = price;
    }

    internal sealed class ItemCurrencySetter
    {
        internal static void Set(CatalogueItem item, string currency) => item.Currency = currency;
    }

    internal sealed class ItemName
    {
        internal static string Get(CatalogueItem item) => item.Name;
    }

    internal sealed class ItemNameSetter
    {
        internal static void Set(CatalogueItem item, string name) => item.Name = name;
    }

    internal sealed class ItemDescriptionSetter
    {
        internal static void Set(CatalogueItem item, string description) => item.Description = description;
    }

    internal sealed class ItemScaleSetter
    {
        internal static void Set(CatalogueItem item, long? scale) => item.Scale = scale;
    }

    internal sealed class ItemUsageSetter
    {
        internal static void Set(CatalogueItem item, LevelCode? level) => item.IntendedUsage = level;
    }

    internal sealed class ItemUsageLevel
    {
        internal static int? Get(CatalogueItem item) => (int?)item.IntendedUsage;
    }

    internal sealed class ItemUsageLevelSetter
    {
        internal static void Set(CatalogueItem item, int? level) => item.IntendedUsage = (LevelCode?)level;
    }

    internal sealed class IntMax
    {
        internal static int Of(int first, int second) => Math.Max(first, second);
    }

    internal sealed class ItemSubItems
    {
        internal static List<CatalogueItem> Get(CatalogueItem item) => item.SubItems;
    }

    internal sealed class ItemListAdder
    {
        internal static void Add(List<CatalogueItem> items, CatalogueItem item) => items.Add(item);
    }

    internal sealed class MetricTitle
    {
        internal static string Get(IMetric metric) => metric.Title;
    }

    internal sealed class MetricScale
    {
        internal static long? Get(IMetric metric) => metric.Scale;
    }

    internal sealed class TextLength
    {
        internal static int Get(string text) => text.Length;
    }

    internal sealed class CellNamePart
    {
        internal static string Substring(string text, int start, int length) => text.Substring(start, length);
    }

    internal sealed class IntParse
    {
        internal static bool TryParse(string text, ref int value) => int.TryParse(text, out value);
    }

    internal sealed class CatalogueItemEnumerator
    {
        internal static List<CatalogueItem>.Enumerator Get(List<CatalogueItem> items) => items.GetEnumerator();
    }

    internal sealed class CatalogueItemEnumeratorMove
    {
        internal static bool Next(ref List<CatalogueItem>.Enumerator enumerator) => enumerator.MoveNext();
    }

    internal sealed class CatalogueItemEnumeratorCurrent
    {
        internal static CatalogueItem Get(ref List<CatalogueItem>.Enumerator enumerator) => enumerator.Current;
    }

    internal sealed class NullableDecimalResetter
    {
        internal static void Reset(ref decimal? value) => value = null;
    }

    internal sealed class ChartEntryTitle
    {
        internal static string Get(ChartEntry entry) => entry.Title;
    }

    internal sealed class ChartEntryStatus
    {
        internal static ChartStatusCode Get(ChartEntry entry) => entry.ChartStatus;
    }

    internal sealed class FileDirectory
    {
        internal static DirectoryInfo Get(FileInfo file) => file.Directory;
    }

    internal sealed class ArgumentError
    {
        internal static Exception Create(string message) => new ArgumentException(message);
    }

    internal sealed class DirectoryInfoCreation
    {
        internal static void Create(DirectoryInfo directory) => directory.Create();
    }

    internal sealed class StreamWriterFactory
    {
        internal static StreamWriter Create(string path, bool append) => new StreamWriter(path, append);
    }

    internal sealed class TextFileCreation
    {
        internal static StreamWriter CreateText(string path) => File.CreateText(path);
    }

    internal sealed class WriterText
    {
        internal static void Write(StreamWriter writer, string text) => writer.Write(text);
    }

    internal sealed class WriterLine
    {
        internal static void WriteLine(StreamWriter writer, string line) => writer.WriteLine(line);
    }

    internal sealed class WriterFlush
    {
        internal static void Flush(StreamWriter writer) => writer.Flush();
    }

    internal sealed class DateFormatter
    {
        internal static string Format(ref DateTime value, string format, IFormatProvider provider) => value.ToString(format, provider);
    }

    internal sealed class PolicyVersionIssueDate
    {
        internal static DateTime? Get(IPolicyVersion version) => version.IssueDate;
    }

    internal sealed class NullableDateCheck
    {
        internal static bool HasValue(ref DateTime? value) => value.HasValue;
    }

    internal sealed class NullableDateValue
    {
        internal static DateTime Get(ref DateTime? value) => value.Value;
    }

    internal sealed class PolicyVersionWithdrawal
    {
        internal static bool Get(IPolicyVersion version) => version.IsWithdrawal;
    }

    internal sealed class IntCultureText
    {
        internal static string From(ref int value, IFormatProvider provider) => value.ToString(provider);
    }

    internal sealed class IntText
    {
        internal static string From(ref int value) => value.ToString();
    }

    internal sealed class DoubleText
    {
        internal static string From(ref double value, string format, IFormatProvider provider) => value.ToString(format, provider);
    }

    internal sealed class ExtentAccessor
    {
        internal static MetricExtent Get(IMetric metric) => metric.Extent;
    }

    internal sealed class BoundsMin
    {
        internal static SPoint Get(ref CylRect bounds) => bounds.Min;
    }

    internal sealed class BoundsMax
    {
        internal static SPoint Get(ref CylRect bounds) => bounds.Max;
    }

    internal sealed class GeoPointConversion
    {
        internal static GeoPoint From(ref SPoint point) => point.ToGeoPoint();
    }

    internal sealed class GeoLatitude
    {
        internal static Angle Get(ref GeoPoint point) => point.LatGeodetic;
    }

    internal sealed class GeoLongitude
    {
        internal static Angle Get(ref GeoPoint point) => point.Lon;
    }

    internal sealed class AngleDegrees
    {
        internal static double Get(ref Angle angle) => angle.Degrees;
    }

    internal sealed class ProviderPresence
    {
        internal static bool IsSet(IMetricProvider provider) => provider != null;
    }

    internal sealed class StringArrayFactory
    {
        internal static string[] Create(int length) => new string[length];
    }

    internal sealed class TextFormatter
    {
        internal static string Format(string format, string[] fields) => string.Format(format, fields);
    }

    internal sealed class TextPad
    {
        internal static string PadLeft(string text, int width, char fill) => text.PadLeft(width, fill);
    }

    internal sealed class CellFactoryProvider
    {
        internal static IMetricProvider Get(CellFactory cells) => cells.Provider;
    }

    internal sealed class ProviderKindName
    {
        internal static string Get(IMetricProvider provider) => KnownFormats.GetKindName(provider.Id);
    }

    internal sealed class NotSupportedError
    {
        internal static Exception Create(string message) => new NotSupportedException(message);
    }

    internal sealed class TextEncodingUtf8
    {
        internal static System.Text.Encoding Get() => System.Text.Encoding.UTF8;
        internal static System.Text.Encoding Read() => System.Text.Encoding.UTF8;
    }

    internal sealed class BytesText
    {
        internal static string From(System.Text.Encoding encoding, byte[] data) => encoding.GetString(data);
    }

    internal sealed class FieldJoin
    {
        internal static string Concat(string[] fields) => string.Concat(fields);
    }

    internal sealed class SuffixJoin
    {
        internal static string Concat(string text, string suffix) => string.Concat(text, suffix);
    }

    internal sealed class BinaryWriterFactory
    {
        internal static BinaryWriter Create(Stream stream, System.Text.Encoding encoding, bool leaveOpen) => new BinaryWriter(stream, encoding, leaveOpen);
    }
}
