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

    internal sealed class RefundHolder
    {
        internal static bool AreEqual(string a, string b) => string.Equals(a, b);
        internal static bool Invoke(string a, string b) => string.Equals(a, b);
        internal static bool Call(string a, string b) => string.Equals(a, b);
    }

    internal sealed class InstanceHolder105
    {
        internal static string Invoke(IMetric metric) => metric.Name;
        internal static string Get(IMetric metric) => metric.Name;
    }

    internal sealed class InstanceHolder097
    {
        internal static string Get(IMetric metric) => metric.Unit;
        internal static string Invoke(IMetric metric) => metric.Unit;
    }

    internal sealed class InstanceHolder005
    {
        internal static bool Invoke(Predicate<IMetric> predicate, IMetric item) => predicate(item);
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

    internal sealed class Holder013
    {
        internal static IMetricProvider Invoke(IMetric metric) => metric.Provider;
    }

    internal sealed class ClockHolder
    {
        internal static bool Invoke(IMetric metric) => metric.Suppressed;
    }

    internal sealed class ItemLookupCheck
    {
        internal static bool Get(Product product) => product.IsAvailable;
        internal static bool Invoke(Product product) => product.IsAvailable;
    }

    internal sealed class SetHolder
    {
        internal static string c346ceda8bbdb86cf1d909e3fcced6f6d(ChartCell cell) => cell.CellName;
        internal static string Apply(ChartCell cell) => cell.CellName;
    }

    internal sealed class MouseCaptureHolder
    {
        internal static DateTime c346ceda8bbdb86cf1d909e3fcced6f6d(ChartCell cell) => cell.IssueDate;
    }

    internal sealed class InstanceHolder114
    {
        internal static DateTime? c346ceda8bbdb86cf1d909e3fcced6f6d(ChartCell cell) => cell.UADT;
    }

    internal sealed class RecordCache
    {
        internal static string Invoke(PackageNode node) => node.CellName;
    }

    internal sealed class PairEqualityChecker
    {
        internal static bool AreEqual(Revision a, Revision b) => a.Equals(b);
    }

    internal sealed class OrderedEqualityChecker
    {
        internal static bool AreEqual(Revision a, Revision b) => a.Equals(b);
    }

    internal sealed class StaticHolder137
    {
        internal static bool Invoke(ref Revision a, Revision b) => a.Equals(b);
    }

    internal sealed class LatestBaseReader
    {
        internal static Revision Invoke(PackageNode node) => node.VersionOfLatestBase;
    }

    internal sealed class GoodsReceiptHolder
    {
        internal static void Invoke(PackageNode node, Revision edition) => node.VersionOfLatestBase = edition;
    }

    internal sealed class StaticHolder104
    {
        internal static int Apply(ChartCell cell) => cell.UpdateNumber;
    }

    internal sealed class CandidateListAppender
    {
        internal static void Apply(List<ChartCell> list, ChartCell cell) => list.Add(cell);
    }

    internal sealed class EdgeDetector
    {
        internal static bool? Apply(ChartCell cell) => cell.IsWithdrawal;
    }

    internal sealed class InstanceHolder047
    {
        internal static bool Invoke(ref bool? value, bool defaultValue) => value.GetValueOrDefault(defaultValue);
    }

    internal sealed class Holder002
    {
        internal static void Invoke(InstalledPackage package, IPolicyVersion version) => package.Version = version;
    }

    internal sealed class InstanceHolder081
    {
        internal static void Invoke(InstalledPackage package, string rootPath) => package.RootPath = rootPath;
    }

    internal sealed class DisposalFlagHolder
    {
        internal static void Invoke(InstalledPackage package, bool value) => package.DisposeAfterInstallation = value;
    }

    internal sealed class FeatureFlagHolder
    {
        internal static string Invoke(InstalledPackage package) => package.RootPath;
    }

    internal sealed class ExistenceChecker
    {
        internal static bool Invoke(string path) => Directory.Exists(path);
    }

    internal sealed class InstanceHolder026
    {
        internal static void Invoke(string path, bool recursive) => Directory.Delete(path, recursive);
    }

    internal sealed class LazyReader
    {
        internal static ChartCell Apply(Lazy<ChartCell> lazy) => lazy.Value;
    }

    internal sealed class Holder84
    {
        internal static void Invoke(PackageNode node, string cellName) => node.CellName = cellName;
    }

    internal sealed class StaticHolder117
    {
        internal static void Invoke(PackageNode node, IMetric cell) => node.CatCell = cell;
    }

    internal sealed class Holder138
    {
        internal static Revision Get(IPolicyVersion version) => version.VersionNumber;
        internal static Revision Invoke(IPolicyVersion version) => version.VersionNumber;
    }

    internal sealed class StaticHolder10
    {
        internal static CacheKey Reader;
    }

    internal sealed class ContextKind
    {
        internal static string Invoke(ref KeyValuePair<string, string> pair) => pair.Value;
    }

    internal sealed class PairValueOf
    {
        internal static string Invoke(ref KeyValuePair<string, string> pair) => pair.Key;
    }

    internal sealed class FeeHolder
    {
        internal static FileLayout ReadLayout(NodeCursor cursor) => cursor.DataDescriptiveRecord;
    }

    internal sealed class ListAdder
    {
        internal static void Add(List<Node> nodes, Node node) => nodes.Add(node);
    }

    internal sealed class HotkeyBindingHolder
    {
        internal static List<PackageManifest> Create() => new List<PackageManifest>();
    }

    internal sealed class StaticHolder71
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

    internal sealed class TokenBucket
    {
        internal static void Invoke(ApiRequest request, DateTime? timestamp) => request.IfModifiedSince = timestamp;
    }

    internal sealed class Holder34
    {
        internal static Dictionary<string, string> Call() => new Dictionary<string, string>();
    }

    internal sealed class InstanceHolder035
    {
        internal static void Invoke(Dictionary<string, string> values, string key, string value) => values.Add(key, value);
    }

    internal sealed class Holder14
    {
        internal static Guid Call() => Guid.NewGuid();
    }

    internal sealed class PropertyMerger
    {
        internal static void Invoke(ApiRequest request, Dictionary<string, string> options) => request.QueryStringParameters = options;
    }

    internal sealed class BadgeKind
    {
        internal static string Invoke(string text, int start, int length) => text.Substring(start, length);
    }

    internal sealed class StaticHolder45
    {
        internal static string Invoke(object value) => value.ToString();
    }

    internal sealed class StaticHolder85
    {
        internal static bool Call(ref long? value) => value.HasValue;
    }

    internal sealed class ChannelRouteHolder
    {
        internal static long Call(ref long? value) => value.Value;
    }

    internal sealed class NullableLongResetter
    {
        internal static void Reset(ref long? value) => value = null;
    }

    internal sealed class PaymentHolder
    {
        internal static IPolicyVersion Invoke(PackageEntry entry) => entry.Version;
        internal static IPolicyVersion Apply(PackageEntry entry) => entry.Version;
    }

    internal sealed class ZipArchiver
    {
        internal static bool Invoke(IPolicyVersion version) => version.IsBase;
    }

    internal sealed class JsonSerializerCache
    {
        internal static string Invoke(PackageEntry entry) => entry.Format;
        internal static string Apply(PackageEntry entry) => entry.Format;
    }

    internal sealed class InstanceHolder073
    {
        internal static System.Text.StringBuilder Call() => new System.Text.StringBuilder();
    }

    internal sealed class GridLayout
    {
        internal static List<PackageEntry>.Enumerator Invoke(List<PackageEntry> list) => list.GetEnumerator();
    }

    internal sealed class Holder094
    {
        internal static bool Call(ref List<PackageEntry>.Enumerator enumerator) => enumerator.MoveNext();
    }

    internal sealed class EnumeratorCurrent2
    {
        internal static PackageEntry Call(ref List<PackageEntry>.Enumerator enumerator) => enumerator.Current;
    }

    internal sealed class InputHolder
    {
        internal static string Call(string format, object[] args) => string.Format(format, args);
    }

    internal sealed class BuilderAppender
    {
        internal static System.Text.StringBuilder Invoke(System.Text.StringBuilder builder, string text) => builder.Append(text);
    }

    internal sealed class StaticHolder24
    {
        internal static string Invoke(string text, char[] characters) => text.Trim(characters);
    }

    internal sealed class Holder085
    {
        internal static void Invoke(ApiRequest request, string path) => request.ActionPath = path;
    }

    internal sealed class IconSetHolder
    {
        internal static void Invoke(ApiRequest request, string[] parameters) => request.Parameters = parameters;
    }

    internal sealed class DescriptionWriter
    {
        internal static void Invoke(ApiRequest request, string method) => request.Method = method;
    }

    internal sealed class InstanceHolder007
    {
        internal static void Invoke(ApiRequest request, decimal version) => request.ApiVersion = version;
    }

    internal sealed class Holder078
    {
        internal static void Invoke(ApiRequest request, Mode mode) => request.UseToken = mode;
    }

    internal sealed class Holder093
    {
        internal static void Invoke(ApiRequest request, object body) => request.PostData = body;
    }

    internal sealed class HeaderKind
    {
        internal static Dictionary<string, string> Invoke(ApiRequest request) => request.Headers;
    }

    internal sealed class NoticeKind
    {
        internal static bool Call() => EventBuilder.DisableBlobCDN;
    }

    internal sealed class Holder1242
    {
        internal static string Call(string format, long value) => string.Format(format, value);
    }

    internal sealed class FunnelKind
    {
        internal static string Call(string first, string second) => string.Concat(first, second);
        internal static string Invoke(string first, string second) => string.Concat(first, second);
    }

    internal sealed class InternalSingletonHolderOne
    {
        internal static XDocument Call(Stream stream) => XDocument.Load(stream);
    }

    internal sealed class SearchIndex
    {
        internal static XDocument Call(string uri) => XDocument.Load(uri);
    }

    internal sealed class NetworkProfile
    {
        internal static XDocument Call(string uri) => XDocument.Load(uri);
    }

    internal sealed class ApprovalChainHolder
    {
        internal static string Invoke(Uri uri) => uri.ToString();
    }

    internal sealed class DiffKind
    {
        internal static XElement Invoke(XDocument document) => document.Root;
    }

    internal sealed class BundleKind
    {
        internal static XName Call(string name) => XName.Get(name);
        internal static XName Invoke(string name) => XName.Get(name);
    }

    internal sealed class ElementSelector
    {
        internal static XElement Invoke(XElement element, XName name) => element.Element(name);
    }

    internal sealed class SensorKind
    {
        internal static IEnumerable<XElement> Invoke(XElement element, XName name) => element.Elements(name);
    }

    internal sealed class SyncKind
    {
        internal static XAttribute Invoke(XElement element, XName name) => element.Attribute(name);
        internal static XAttribute Call(XElement element, XName name) => element.Attribute(name);
    }

    internal sealed class MeterKind
    {
        internal static string Invoke(XAttribute attribute) => attribute.Value;
    }

    internal sealed class DownloadKind
    {
        internal static DateTime Call(string text, string format, IFormatProvider provider) => DateTime.ParseExact(text, format, provider);
    }

    internal sealed class CultureProvider
    {
        internal static System.Globalization.CultureInfo Call() => System.Globalization.CultureInfo.InvariantCulture;
    }

    internal sealed class Holder016
    {
        internal static long Call(XElement element) => (long)element;
    }

    internal sealed class Holder25
    {
        internal static string Invoke(XElement element) => (string)element;
    }

    internal sealed class TicketQueueHolder
    {
        internal static double Call(XAttribute attribute) => (double)attribute;
    }

    internal sealed class InstanceHolder061
    {
        internal static SPoint Call(double latitude, double longitude) => SPoint.FromDegs(latitude, longitude);
    }

    internal sealed class AccessRule
    {
        internal static void Invoke(ChartEntry entry, string value) => entry.CatalogNumber = value;
    }

    internal sealed class IconHolder
    {
        internal static void Invoke(ChartEntry entry, string value) => entry.Title = value;
    }

    internal sealed class InstanceHolder098
    {
        internal static void Invoke(ChartEntry entry, string value) => entry.FileName = value;
    }

    internal sealed class FieldHolder4
    {
        internal static void Invoke(ChartEntry entry, string value) => entry.FileHash = value;
    }

    internal sealed class FieldHolder5
    {
        internal static void Invoke(ChartEntry entry, long value) => entry.FileSizeKB = value;
    }

    internal sealed class TariffScheduleHolder
    {
        internal static void Invoke(ChartEntry entry, ChartStatusCode value) => entry.ChartStatus = value;
    }

    internal sealed class Holder1232
    {
        internal static void Invoke(ChartEntry entry, DateTime value) => entry.ChartStatusDate = value;
    }

    internal sealed class FieldHolder8
    {
        internal static void Invoke(ChartEntry entry, string value) => entry.Usage = value;
    }

    internal sealed class Holder1372
    {
        internal static void Invoke(ChartEntry entry, LimitArea value) => entry.GeographicLimit = value;
    }

    internal sealed class StaticHolder79
    {
        internal static string Invoke(ChartEntry entry) => entry.CatalogNumber;
    }

    internal sealed class PricingHolder
    {
        internal static void Invoke(ChartCatalog catalog, ProductCatalog pricing) => catalog.Pricing = pricing;
    }

    internal sealed class TimerHolder
    {
        internal static bool Invoke(Dictionary<string, ChartEntry> entries, string key) => entries.ContainsKey(key);
    }

    internal sealed class StaticHolder93
    {
        internal static ChartEntry Invoke(Dictionary<string, ChartEntry> entries, string key) => entries[key];
    }

    internal sealed class RootPathSetter
    {
        internal static void Invoke(DiskCache cache, string path) => cache.RootPath = path;
    }

    internal sealed class Holder43
    {
        internal static string Invoke(DiskCache cache) => cache.RootPath;
    }

    internal sealed class CouponHolder
    {
        internal static DirectoryInfo Invoke(string path) => Directory.CreateDirectory(path);
    }

    internal sealed class TunnelKind
    {
        internal static string Invoke(string first, string second, string third) => Path.Combine(first, second, third);
    }

    internal sealed class Holder1272
    {
        internal static string Invoke(string path) => Path.GetDirectoryName(path);
    }

    internal sealed class ClientKind
    {
        internal static bool Invoke(string path) => File.Exists(path);
    }

    internal sealed class TextFileReader
    {
        internal static string Invoke(string path) => File.ReadAllText(path);
    }

    internal sealed class Holder012
    {
        internal static XElement Invoke(string path) => XElement.Load(path);
    }

    internal sealed class WidgetPool
    {
        internal static DateTime? Invoke(XAttribute attribute) => (DateTime?)attribute;
    }

    internal sealed class MeterReadingHolder
    {
        internal static void Invoke(string path, string content) => File.WriteAllText(path, content);
    }

    internal sealed class InstanceHolder135
    {
        internal static XElement Invoke(XName name) => new XElement(name);
    }

    internal sealed class Holder16
    {
        internal static XAttribute Invoke(XName name, object value) => new XAttribute(name, value);
    }

    internal sealed class Holder091
    {
        internal static void Call(XElement parent, object content) => parent.Add(content);
    }

    internal sealed class QueueKind
    {
        internal static void Call(XElement root, string path) => root.Save(path);
    }

    internal sealed class ColorPalette
    {
        internal static FileInfo Invoke(string path) => new FileInfo(path);
        internal static FileInfo Call(string path) => new FileInfo(path);
    }

    internal sealed class SignalKind
    {
        internal static bool Call(FileInfo file) => file.Exists;
        internal static bool Invoke(DirectoryInfo directory) => directory.Exists;
    }

    internal sealed class RegistryKind
    {
        internal static string Call(FileInfo file) => file.FullName;
    }

    internal sealed class GestureTracker
    {
        internal static void Call(FileInfo file) => file.Delete();
    }

    internal sealed class InstanceHolder001
    {
        internal static Task Invoke(int milliseconds) => Task.Delay(milliseconds);
    }

    internal sealed class Holder139
    {
        internal static void Invoke(string path) => File.Delete(path);
    }

    internal sealed class Holder61
    {
        internal static void Invoke(int milliseconds) => Thread.Sleep(milliseconds);
    }

    internal sealed class Holder78
    {
        internal static void Invoke(string source, string destination) => File.Copy(source, destination);
    }

    internal sealed class InputQueueHolder
    {
        internal static FileSecurity Invoke(string path) => new FileInfo(path).GetAccessControl();
    }

    internal sealed class FenceKind
    {
        internal static void Call(FileSecurity security, bool isProtected, bool preserveInheritance) => security.SetAccessRuleProtection(isProtected, preserveInheritance);
    }

    internal sealed class InstanceHolder088
    {
        internal static void Invoke(string path, FileSecurity security) => new FileInfo(path).SetAccessControl(security);
    }

    internal sealed class Holder69
    {
        internal static string Get(string name) => name.Trim();
    }

    internal sealed class EntityResetter
    {
        internal static void Reset(ref Revision value) => value = default(Revision);
    }

    internal sealed class Holder1332
    {
        internal static PackageEntry Apply(IPackageInstaller installer) => installer.Download;
    }

    internal sealed class InstanceHolder140
    {
        internal static Stream Apply(IPackageInstaller installer) => installer.PackageData;
    }

    internal sealed class InstanceHolder043
    {
        internal static bool Invoke(string a, string b) => string.Equals(a, b);
        internal static bool Call(string a, string b) => a != b;
    }

    internal sealed class ExceptionFactory
    {
        internal static Exception Invoke(string message) => new InvalidOperationException(message);
        internal static Exception Call(string paramName, string message) => new ArgumentOutOfRangeException(paramName, message);
    }

    internal sealed class StreamFactory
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

    internal sealed class QueryPlanner
    {
        internal static ZipArchive Invoke(Stream stream, ZipArchiveMode mode) => new ZipArchive(stream, mode);
    }

    internal sealed class LabelStyle
    {
        internal static void Invoke(ZipArchive archive, string directory) => archive.ExtractToDirectory(directory);
    }

    internal sealed class StaticHolder57
    {
        internal static void Apply(ZipArchive archive) => archive.Dispose();
    }

    internal sealed class EncoderHolder
    {
        internal static List<CatalogueItem> Call() => new List<CatalogueItem>();
    }

    internal sealed class StaticHolder66
    {
        internal static List<CatalogueItem> Invoke(CatalogueFeed feed) => feed.Items;
    }

    internal sealed class ReaderKind
    {
        internal static void Invoke(CatalogueFeed feed, List<CatalogueItem> items) => feed.Items = items;
    }

    internal sealed class StaticHolder39
    {
        internal static string Invoke(CatalogueFeed feed) => feed.Provider;
    }

    internal sealed class RegionHolder
    {
        internal static string Invoke(CatalogueFeed feed) => feed.Currency;
    }

    internal sealed class FormValidator
    {
        internal static void Invoke(CatalogueFeed feed, YearWeek week) => feed.CatalogueWeek = week;
    }

    internal sealed class FeedInfoSetter
    {
        internal static void Invoke(CatalogueFeed feed, DateTime date) => feed.CatalogueDate = date;
    }

    internal sealed class FeedPropertyHolder
    {
        internal static void Invoke(CatalogueFeed feed, DateTime date) => feed.CatalogueDate = date;
    }

    internal sealed class StaticHolder64
    {
        internal static YearWeek Invoke(CellFactory catalog) => catalog.WeekNumber;
    }

    internal sealed class Holder1292
    {
        internal static DateTime Invoke(CellFactory catalog) => catalog.UpdateDate;
    }

    internal sealed class InspectionChecklistHolder
    {
        internal static YearWeek Invoke(ChartCatalog catalog) => catalog.WeekNumber;
    }

    internal sealed class StaticHolder98
    {
        internal static DateTime Invoke(ChartCatalog catalog) => catalog.UpdateDate;
    }

    internal sealed class ExportFormatter
    {
        internal static ProductCatalog Invoke(CellFactory catalog) => catalog.Pricing;
    }

    internal sealed class InstanceHolder115
    {
        internal static ProductCatalog Invoke(ChartCatalog catalog) => catalog.Pricing;
    }

    internal sealed class StackHolder
    {
        internal static ProcessingState Invoke(CatalogueItem item) => item.Status;
    }

    internal sealed class ScaleSetter
    {
        internal static void Invoke(CatalogueItem item, ProcessingState state) => item.Status = state;
    }

    internal sealed class ViewHolder
    {
        internal static void Invoke(CatalogueItem item, decimal? price) => item.RRP = price;
    }

    internal sealed class TokenKind
    {
        internal static void Invoke(CatalogueItem item, string currency) => item.Currency = currency;
    }

    internal sealed class NameOf
    {
        internal static string Invoke(CatalogueItem item) => item.Name;
    }

    internal sealed class StaticHolder46
    {
        internal static void Invoke(CatalogueItem item, string name) => item.Name = name;
    }

    internal sealed class BuilderKind
    {
        internal static void Invoke(CatalogueItem item, string description) => item.Description = description;
    }

    internal sealed class FilterHolder
    {
        internal static void Invoke(CatalogueItem item, long? scale) => item.Scale = scale;
    }

    internal sealed class InstanceHolder096
    {
        internal static void Invoke(CatalogueItem item, LevelCode? level) => item.IntendedUsage = level;
    }

    internal sealed class HotkeyRegistry
    {
        internal static int? Invoke(CatalogueItem item) => (int?)item.IntendedUsage;
    }

    internal sealed class PeriodSetter
    {
        internal static void Invoke(CatalogueItem item, int? level) => item.IntendedUsage = (LevelCode?)level;
    }

    internal sealed class MapHolder
    {
        internal static int Call(int first, int second) => Math.Max(first, second);
    }

    internal sealed class ManifestKind
    {
        internal static List<CatalogueItem> Invoke(CatalogueItem item) => item.SubItems;
    }

    internal sealed class ZoneClock
    {
        internal static void Invoke(List<CatalogueItem> items, CatalogueItem item) => items.Add(item);
    }

    internal sealed class WarehouseBinHolder
    {
        internal static string Invoke(IMetric metric) => metric.Title;
    }

    internal sealed class PlaceSortReader
    {
        internal static long? Invoke(IMetric metric) => metric.Scale;
    }

    internal sealed class XmlExporter
    {
        internal static int Invoke(string text) => text.Length;
    }

    internal sealed class Holder42
    {
        internal static string Invoke(string text, int start, int length) => text.Substring(start, length);
    }

    internal sealed class StatementHolder
    {
        internal static bool Call(string text, ref int value) => int.TryParse(text, out value);
    }

    internal sealed class Holder062
    {
        internal static List<CatalogueItem>.Enumerator Invoke(List<CatalogueItem> items) => items.GetEnumerator();
    }

    internal sealed class StaticHolder114
    {
        internal static bool Call(ref List<CatalogueItem>.Enumerator enumerator) => enumerator.MoveNext();
    }

    internal sealed class Holder025
    {
        internal static CatalogueItem Call(ref List<CatalogueItem>.Enumerator enumerator) => enumerator.Current;
    }

    internal sealed class NullableDecimalResetter
    {
        internal static void Reset(ref decimal? value) => value = null;
    }

    internal sealed class Holder038
    {
        internal static string Invoke(ChartEntry entry) => entry.Title;
    }

    internal sealed class StaticHolder133
    {
        internal static ChartStatusCode Invoke(ChartEntry entry) => entry.ChartStatus;
    }

    internal sealed class CouponBookHolder
    {
        internal static DirectoryInfo Invoke(FileInfo file) => file.Directory;
    }

    internal sealed class ServerKind
    {
        internal static Exception Call(string message) => new ArgumentException(message);
    }

    internal sealed class Holder004
    {
        internal static void Invoke(DirectoryInfo directory) => directory.Create();
    }

    internal sealed class TaxCalculator
    {
        internal static StreamWriter Call(string path, bool append) => new StreamWriter(path, append);
    }

    internal sealed class PromptKind
    {
        internal static StreamWriter Call(string path) => File.CreateText(path);
    }

    internal sealed class InstanceHolder040
    {
        internal static void Invoke(StreamWriter writer, string text) => writer.Write(text);
    }

    internal sealed class StaticHolder113
    {
        internal static void Invoke(StreamWriter writer, string line) => writer.WriteLine(line);
    }

    internal sealed class MessageHolder
    {
        internal static void Invoke(StreamWriter writer) => writer.Flush();
    }

    internal sealed class DateFormatter
    {
        internal static string Call(ref DateTime value, string format, IFormatProvider provider) => value.ToString(format, provider);
    }

    internal sealed class AddonCatalogHolder
    {
        internal static DateTime? Invoke(IPolicyVersion version) => version.IssueDate;
    }

    internal sealed class NullableHolder
    {
        internal static bool Call(ref DateTime? value) => value.HasValue;
    }

    internal sealed class TabController
    {
        internal static DateTime Call(ref DateTime? value) => value.Value;
    }

    internal sealed class InstanceHolder094
    {
        internal static bool Invoke(IPolicyVersion version) => version.IsWithdrawal;
    }

    internal sealed class InstanceHolder012
    {
        internal static string Call(ref int value, IFormatProvider provider) => value.ToString(provider);
    }

    internal sealed class PaymentGatewayHolder
    {
        internal static string Call(ref int value) => value.ToString();
    }

    internal sealed class StaticHolder126
    {
        internal static string Call(ref double value, string format, IFormatProvider provider) => value.ToString(format, provider);
    }

    internal sealed class ExtentAccessor
    {
        internal static MetricExtent Invoke(IMetric metric) => metric.Extent;
    }

    internal sealed class CornerAccessor
    {
        internal static SPoint Call(ref CylRect bounds) => bounds.Min;
    }

    internal sealed class PolicyCache
    {
        internal static SPoint Call(ref CylRect bounds) => bounds.Max;
    }

    internal sealed class InstanceHolder004
    {
        internal static GeoPoint Call(ref SPoint point) => point.ToGeoPoint();
    }

    internal sealed class StaticHolder96
    {
        internal static Angle Call(ref GeoPoint point) => point.LatGeodetic;
    }

    internal sealed class AnvilKind
    {
        internal static Angle Call(ref GeoPoint point) => point.Lon;
    }

    internal sealed class DegreesHolder
    {
        internal static double Call(ref Angle angle) => angle.Degrees;
    }

    internal sealed class InstanceHolder051
    {
        internal static bool Invoke(IMetricProvider provider) => provider != null;
    }

    internal sealed class StringArrayFactory
    {
        internal static string[] Create(int length) => new string[length];
    }

    internal sealed class TextFormatter
    {
        internal static string Call(string format, string[] fields) => string.Format(format, fields);
    }

    internal sealed class StaticHolder76
    {
        internal static string Invoke(string text, int width, char fill) => text.PadLeft(width, fill);
    }

    internal sealed class Holder67
    {
        internal static IMetricProvider Invoke(CellFactory cells) => cells.Provider;
    }

    internal sealed class ExtensionHolder
    {
        internal static string Invoke(IMetricProvider provider) => KnownFormats.GetKindName(provider.Id);
    }

    internal sealed class YearlyReport
    {
        internal static Exception Call(string message) => new NotSupportedException(message);
    }

    internal sealed class StaticHolder69
    {
        internal static System.Text.Encoding Call() => System.Text.Encoding.UTF8;
        internal static System.Text.Encoding Invoke() => System.Text.Encoding.UTF8;
    }

    internal sealed class StaticHolder122
    {
        internal static string Invoke(System.Text.Encoding encoding, byte[] data) => encoding.GetString(data);
    }

    internal sealed class StaticHolder38
    {
        internal static string Call(string[] fields) => string.Concat(fields);
    }

    internal sealed class PanOffsetHolder
    {
        internal static string Call(string text, string suffix) => string.Concat(text, suffix);
    }

    internal sealed class InstanceHolder082
    {
        internal static BinaryWriter Invoke(Stream stream, System.Text.Encoding encoding, bool leaveOpen) => new BinaryWriter(stream, encoding, leaveOpen);
    }
}
