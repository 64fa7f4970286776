using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using log4net;
using Microsoft.Win32;
namespace App
{
    // Message log (DocumentStore) and the XML it writes.
    internal sealed class ReadOnlyDocuments
    {
        internal static IEnumerable<DocumentItem> Of(List<DocumentItem> items) { return items.AsReadOnly(); }
    }
    internal sealed class DocumentListClear
    {
        internal static void Clear(List<DocumentItem> items) { items.Clear(); }
    }
    internal sealed class FileRemoval
    {
        internal static void Delete(string path) { File.Delete(path); }
    }
    internal sealed class ListAppend
    {
        internal static void Add<T>(List<T> list, T item) { list.Add(item); }
    }
    internal sealed class ListExtend
    {
        internal static void AddRange<T>(List<T> list, List<T> items) { list.AddRange(items); }
    }
    internal sealed class XmlNames
    {
        internal static XName Get(string name) { return XName.Get(name); }
    }
    internal sealed class ElementFactory
    {
        internal static XElement Create(XName name, object content) { return new XElement(name, content); }
    }
    internal sealed class ElementArrayFactory
    {
        internal static XElement Create(XName name, object[] content) { return new XElement(name, content); }
    }
    internal sealed class DocumentTimestamp
    {
        internal static DateTime Get(DocumentItem item) { return item.Timestamp; }
    }
    internal sealed class DocumentMessage
    {
        internal static string Get(DocumentItem item) { return item.Message; }
    }
    internal sealed class DocumentLogFile
    {
        internal static string Get(DocumentItem item) { return item.LogFile; }
    }
    internal sealed class FileAppend
    {
        internal static void AppendAllText(string path, string text) { File.AppendAllText(path, text); }
    }
    internal sealed class ElementXmlText
    {
        internal static string Get(XElement element, SaveOptions options) { return element.ToString(options); }
        internal static string Read(XElement element, SaveOptions options) { return element.ToString(options); }
    }
    internal sealed class FileCheck
    {
        internal static bool Exists(string path) { return File.Exists(path); }
    }
    internal sealed class ReaderSettingsFactory
    {
        internal static XmlReaderSettings Create() { return new XmlReaderSettings(); }
    }
    internal sealed class XmlReaderFactory
    {
        internal static XmlReader Create(string path, XmlReaderSettings settings) { return XmlReader.Create(path, settings); }
    }
    internal sealed class ReaderStep
    {
        internal static bool Read(XmlReader reader) { return reader.Read(); }
    }
    internal sealed class ReaderNodeType
    {
        internal static XmlNodeType Get(XmlReader reader) { return reader.NodeType; }
    }
    internal sealed class ReaderNodeName
    {
        internal static string Get(XmlReader reader) { return reader.Name; }
    }
    internal sealed class TextEquality
    {
        internal static bool Equal(string a, string b) { return string.Equals(a, b); }
    }
    internal sealed class XElementCaster
    {
        internal static XElement AsXElement(XNode node) { return node as XElement; }
    }
    internal sealed class ChildElement
    {
        internal static XElement Get(XElement element, XName name) { return element.Element(name); }
        internal static XElement Read(XElement element, XName name) { return element.Element(name); }
    }
    internal sealed class ElementValue
    {
        internal static string Get(XElement element) { return element.Value; }
        internal static string Read(XElement element) { return element.Value; }
    }
    internal sealed class TimestampSetter
    {
        internal static void SetFromXml(DocumentItem item, string value) { item.Timestamp = XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.RoundtripKind); }
        internal static void Set(DocumentItem item, DateTime value) { item.Timestamp = value; }
    }
    internal sealed class MessageSetter
    {
        internal static void Set(DocumentItem item, string value) { item.Message = value; }
        internal static void Assign(DocumentItem item, string value) { item.Message = value; }
    }
    internal sealed class LogFileSetter
    {
        internal static void Set(DocumentItem item, string value) { item.LogFile = value; }
        internal static void Assign(DocumentItem item, string value) { item.LogFile = value; }
    }
    internal sealed class TextAndRegistry
    {
        internal static string Concat(object first, object second) { return string.Concat(first, second); }
        /// <summary>The per-user settings key named by the entry, for the program's assembly.</summary>
        internal static RegistryKey Open(string keyFormat, Assembly assembly) { return Registry.CurrentUser.CreateSubKey(string.Format(CultureInfo.InvariantCulture, keyFormat, assembly.GetName().Name)); }
    }
    // Settings store.
    internal sealed class RegistryValueWriter
    {
        internal static void Write(RegistryKey key, string name, string value) { key.SetValue(name, value); }
    }
    internal sealed class RegistryValueReader
    {
        internal static object Read(RegistryKey key, string name, object defaultValue) { return key.GetValue(name, defaultValue); }
    }
    internal sealed class StringCaster
    {
        internal static string CastToString(object value) { return (string)value; }
    }
    // Loggers and error text.
    internal sealed class AppTypeHandle
    {
        internal static RuntimeTypeHandle Get() { return typeof(App2).TypeHandle; }
    }
    internal sealed class TypeFromHandle
    {
        internal static Type Get(RuntimeTypeHandle handle) { return Type.GetTypeFromHandle(handle); }
    }
    internal sealed class ErrorLog
    {
        internal static void Write(ILog log, string message) { log.Error(message); }
    }
    internal sealed class LogMessageFormat
    {
        internal static string Format(Exception ex, string activity, string technical) { return Lanbezo.Core.Exceptions.ExceptionFormatter.FormatLogMessage(ex, activity, technical); }
    }
    // Views.
    internal sealed class ElementResources
    {
        internal static void Attach(FrameworkElement element, ResourceDictionary resources) { element.Resources = resources; }
    }
    internal sealed class ElementDataContext
    {
        internal static void Assign(FrameworkElement element, object dataContext) { element.DataContext = dataContext; }
    }
    internal sealed class MainViewModelSetup
    {
        internal static void Initialize(MainViewModel viewModel) { viewModel.Initialize(); }
    }
    internal sealed class ComponentInitializer
    {
        internal static void Initialize(BusyIndicator indicator) { indicator.InitializeComponent(); }
    }
    internal sealed class ComponentLoader
    {
        internal static void LoadComponent(object component, Uri resourceLocator) { Application.LoadComponent(component, resourceLocator); }
    }
    internal sealed class DesignModeCheck
    {
        internal static bool IsActive(DependencyObject element) { return System.ComponentModel.DesignerProperties.GetIsInDesignMode(element); }
    }
    internal sealed class SingletonHolder0492
    {
        internal static void Invoke(MainViewModel viewModel, string message) { viewModel.Message = message; }
        internal static void SetLocation(MainViewModel viewModel, string location) { viewModel.Redirect = location; }
    }
    internal sealed class GridVisibilitySetter
    {
        internal static void Set(MainViewModel viewModel, Visibility visibility) { viewModel.GridVisibility = visibility; }
    }
    internal sealed class TextCheck
    {
        internal static bool IsNullOrEmpty(string value) { return string.IsNullOrEmpty(value); }
    }
    // Row styles.
    internal sealed class StaticHolder067
    {
        internal static bool c346ceda8bbdb86cf1d909e3fcced6f6d(AppItem item) { return item.IsLicensed; }
        internal static bool Invoke(AppItem item) { return item.IsLicensed; }
    }
    internal sealed class SelectionStateReader
    {
        internal static ModeKind Get(AppItem item) { return item.SelectionState; }
    }
    internal sealed class TaskScheduler
    {
        internal static bool c346ceda8bbdb86cf1d909e3fcced6f6d(AppItem item) { return item.UpdateAvailable; }
        internal static bool Invoke(AppItem item) { return item.UpdateAvailable; }
    }
    internal sealed class GrayTextColor
    {
        internal static Color Get() { return SystemColors.GrayTextColor; }
    }
    internal sealed class CurrentApplication
    {
        internal static Application Get() { return Application.Current; }
    }
    internal sealed class ApplicationResources
    {
        internal static ResourceDictionary Get(Application application) { return application.Resources; }
    }
    internal sealed class ResourceByKey
    {
        internal static object Get(ResourceDictionary resources, string key) { return resources[key]; }
        internal static object Read(ResourceDictionary resources, string key) { return resources[key]; }
    }
    internal sealed class BaseRowBrush
    {
        internal static Brush Fill { get { return ThemeBrushes.BaseBrush; } }
    }
    // Cell items.
    internal sealed class TextSlice
    {
        internal static string Substring(string text, int start, int length) { return text.Substring(start, length); }
    }
    internal sealed class SelectionStateSetter
    {
        internal static void Set(AppItem item, ModeKind state) { item.SelectionState = state; }
    }
    internal sealed class ItemChangeNotice
    {
        internal static void Raise(AppItem item, string propertyName) { item.RaisePropertyChanged(propertyName); }
    }
    internal sealed class CultureFormat
    {
        internal static string Format(string format, object first, object second) { return string.Format(CultureInfo.CurrentCulture, format, first, second); }
    }
    internal sealed class ItemDownloadSize
    {
        internal static long Get(AppItem item) { return item.TotalDownloadSize; }
    }
    internal sealed class KilobyteUnitText
    {
        internal static string GetText() { return LocalizedStrings.ChartViewModel_UnitKB; }
    }
    internal sealed class ValueComparer
    {
        internal static bool Invoke(string a, string b) { return a != b; }
    }
    internal sealed class SharedHolder082
    {
        internal static string Invoke(AppItem item) { return item.VersionHeld; }
    }
    internal sealed class AvailableVersion
    {
        internal static string Get(AppItem item) { return item.VersionAvailable; }
    }
    internal sealed class StaticInstanceHolder06
    {
        internal static int Call(Record record) { return record.Edition; }
    }
    internal sealed class NotLicensedStatus
    {
        internal static string Invoke() { return LocalizedStrings.DownloadListViewModel_StatusNotLicensed; }
    }
    internal sealed class InstanceHolder082
    {
        internal static string Invoke() { return LocalizedStrings.DownloadListViewModel_StatusUpdateAvailable; }
    }
    internal sealed class SingletonHolder060
    {
        internal static string Invoke() { return LocalizedStrings.DownloadListViewModel_StatusUpToDate; }
    }
    internal sealed class SeparatedConcat
    {
        internal static string Concat(string first, string separator, string second) { return string.Concat(first, separator, second); }
    }
    internal sealed class AppItemName
    {
        internal static string Get(AppItem item) { return item.Name; }
    }
    internal sealed class AppItemTitle
    {
        internal static string Get(AppItem item) { return item.Title; }
    }
    // Size classes.
    internal sealed class Below50KbText
    {
        internal static string GetText() { return LocalizedStrings.DownloadRange_Below50kb; }
    }
    internal sealed class From50To500KbText
    {
        internal static string GetText() { return LocalizedStrings.DownloadRange_50kbto500kb; }
    }
    internal sealed class From500KbTo1MbText
    {
        internal static string GetText() { return LocalizedStrings.DownloadRange_500kbto1mb; }
    }
    internal sealed class From1To3MbText
    {
        internal static string GetText() { return LocalizedStrings.DownloadRange_1mbto3mb; }
    }
    internal sealed class Above3MbText
    {
        internal static string GetText() { return LocalizedStrings.DownloadRange_Above3mb; }
    }
    // Update check texts.
    internal sealed class NoCatalogueText
    {
        internal static string GetText() { return LocalizedStrings.UpdateState_NoCat; }
    }
    internal sealed class CatalogueOutdatedText
    {
        internal static string GetText() { return LocalizedStrings.UpdateState_CatOutdated; }
    }
    internal sealed class NoReconciliationText
    {
        internal static string GetText() { return LocalizedStrings.UpdateState_NoReconciliation; }
    }
    internal sealed class ChartUpdatesText
    {
        internal static string GetText() { return LocalizedStrings.UpdateState_ChartUpdates; }
    }
    internal sealed class UpdateErrorText
    {
        internal static string GetText() { return LocalizedStrings.UpdateState_UpdateError; }
    }
    internal sealed class SpanHours
    {
        internal static double Total(ref TimeSpan span) { return span.TotalHours; }
    }
    // Spinner texts.
    internal sealed class RefreshReconciliationText
    {
        internal static string GetText() { return LocalizedStrings.ShellViewModel_RefreshReconciliation; }
    }
    internal sealed class RegeneratingHoldingsText
    {
        internal static string GetText() { return LocalizedStrings.ShellViewModel_RegeneratingCacheHoldings; }
    }
    internal sealed class RefreshCatalogueText
    {
        internal static string GetText() { return LocalizedStrings.ShellViewModel_RefreshCatalogue; }
    }
    internal sealed class RefreshVesselPositionText
    {
        internal static string GetText() { return LocalizedStrings.ShellViewModel_RefreshVesselPosition; }
    }
    internal sealed class InternetLoadingText
    {
        internal static string GetText() { return LocalizedStrings.ActivationViewModel_InternetLoading; }
    }
    internal sealed class RefreshPermitsText
    {
        internal static string GetText() { return LocalizedStrings.ShellViewModel_RefreshPermits; }
    }
    internal sealed class ObtainRouteText
    {
        internal static string GetText() { return LocalizedStrings.ShellViewModel_ObtainRoute; }
    }
    // Shape and label-set XML.
    internal sealed class EmptyElementFactory
    {
        internal static XElement Create(XName name) { return new XElement(name); }
    }
    internal sealed class EmptyShapeCaster
    {
        internal static EmptyShape AsEmptyShape(FeatureShape shape) { return shape as EmptyShape; }
    }
    internal sealed class RectangleShapeCaster
    {
        internal static RectangleShape AsRectangleShape(FeatureShape shape) { return shape as RectangleShape; }
    }
    internal sealed class FeatureCaster
    {
        internal static global::Feature AsFeature(FeatureShape shape) { return shape as global::Feature; }
    }
    internal sealed class ChildAdder
    {
        internal static void Add(XElement parent, XElement child) { parent.Add(child); }
    }
    internal sealed class ContentAdder
    {
        internal static void Add(XElement parent, object[] content) { parent.Add(content); }
    }
    internal sealed class ObjectArrayFactory
    {
        internal static object[] CreateObjectArray(int length) { return new object[length]; }
    }
    internal sealed class ShapeRect
    {
        internal static Zalvedor.Core.Geo.CylRect Get(RectangleShape rectangle) { return rectangle.Rect; }
    }
    internal sealed class RectMin
    {
        internal static Zalvedor.Core.Geo.SPoint Get(ref Zalvedor.Core.Geo.CylRect rect) { return rect.Min; }
    }
    internal sealed class RectMax
    {
        internal static Zalvedor.Core.Geo.SPoint Get(ref Zalvedor.Core.Geo.CylRect rect) { return rect.Max; }
    }
    internal sealed class TextElementFactory
    {
        internal static XElement Create(XName name, string value) { return new XElement(name, value); }
    }
    internal sealed class FeatureHitTestParts
    {
        internal static IEnumerable<PixelShapePart> Get(global::Feature feature) { return feature.HitTestParts; }
    }
    internal sealed class FeatureVisibleParts
    {
        internal static IEnumerable<PixelShapePart> Get(global::Feature feature) { return feature.VisibleParts; }
    }
    internal sealed class FeatureSegments
    {
        internal static IEnumerable<ISegment> Get(global::Feature feature) { return feature.Segments; }
    }
    internal sealed class FeatureExtent
    {
        internal static string Get(global::Feature feature) { return feature.Extent; }
    }
    internal sealed class ElementParser
    {
        internal static XElement Parse(string text) { return XElement.Parse(text); }
    }
    internal sealed class TextComparison
    {
        internal static bool Equal(string a, string b) { return string.Equals(a, b); }
    }
    internal sealed class XmlElementName
    {
        internal static XName Get(XElement element) { return element.Name; }
    }
    internal sealed class LocalNameReader
    {
        internal static string Get(XName name) { return name.LocalName; }
    }
    internal sealed class ElementAsInt
    {
        internal static int Read(XElement element) { return (int)element; }
    }
    internal sealed class CylRectFactory
    {
        internal static Zalvedor.Core.Geo.CylRect Create(int minLat, int maxLat, int minLon, int maxLon) { return new Zalvedor.Core.Geo.CylRect(maxLat, minLat, maxLon, minLon); }
    }
    internal sealed class CornerLatitude
    {
        internal static int Get(ref Zalvedor.Core.Geo.SPoint point) { return point.Latitude; }
    }
    internal sealed class CornerLongitude
    {
        internal static int Get(ref Zalvedor.Core.Geo.SPoint point) { return point.Longitude; }
    }
    internal sealed class PointLatitude
    {
        internal static int Get(ref Zalvedor.Core.Geo.SPoint point) { return point.Latitude; }
    }
    internal sealed class PointLongitude
    {
        internal static int Get(ref Zalvedor.Core.Geo.SPoint point) { return point.Longitude; }
    }
    internal sealed class ElementAsDouble
    {
        internal static double Read(XElement element) { return (double)element; }
    }
    internal sealed class GeoPointConversion
    {
        internal static Zalvedor.Core.Geo.GeoPoint ToGeoPoint(ref Zalvedor.Core.Geo.SPoint point) { return point.ToGeoPoint(); }
    }
    internal sealed class SPointReset
    {
        internal static void ResetSPoint(ref Zalvedor.Core.Geo.SPoint point) { point = default(Zalvedor.Core.Geo.SPoint); }
    }
    internal sealed class NamedChild
    {
        internal static XElement Get(XElement element, XName name) { return element.Element(name); }
    }
    internal sealed class ElementContent
    {
        internal static string Get(XElement element) { return element.Value; }
    }
    internal sealed class StartPortSetter
    {
        internal static void Set(global::Feature feature, string name) { feature.StartPortName = name; }
    }
    internal sealed class EndPortSetter
    {
        internal static void Set(global::Feature feature, string name) { feature.EndPortName = name; }
    }
    internal sealed class ChildElements
    {
        internal static IEnumerable<XElement> Get(XElement element, XName name) { return element.Elements(name); }
    }
    internal sealed class SegmentListFactory
    {
        internal static List<ISegment> Create() { return new List<ISegment>(); }
    }
    internal sealed class LabelNames
    {
        internal static IEnumerable<string> Get(EmptyResult labels) { return labels.Names; }
    }
    internal sealed class LabelSettings
    {
        internal static IEnumerable<string> Get(EmptyResult labels) { return labels.Settings; }
    }
    internal sealed class EmptyStrings
    {
        internal static IEnumerable<string> Get() { return Enumerable.Empty<string>(); }
    }
    internal sealed class LoggerFacadeLog
    {
        internal static void Log(Microsoft.Practices.Prism.Logging.ILoggerFacade logger, string message, Microsoft.Practices.Prism.Logging.Category category, Microsoft.Practices.Prism.Logging.Priority priority) { logger.Log(message, category, priority); }
    }
    // Clearing cached data (TempFileCleaner).
    internal sealed class MessageBoxDisplay
    {
        internal static MessageBoxResult Show(string text, string caption, MessageBoxButton buttons, MessageBoxImage image) { return MessageBox.Show(text, caption, buttons, image); }
    }
    internal sealed class ClearCachedDataText
    {
        internal static string GetText() { return LocalizedStrings.Shell_ClearCachedDataText; }
    }
    internal sealed class ClearCachedDataTitle
    {
        internal static string GetText() { return LocalizedStrings.Shell_ClearCachedDataTitle; }
    }
    internal sealed class ScopeDisposal
    {
        internal static void Dispose(WaitCursorScope scope) { scope.Dispose(); }
    }
    internal sealed class DirectoryInfoFactory
    {
        internal static DirectoryInfo Create(string path) { return new DirectoryInfo(path); }
    }
    internal sealed class PluginHost
    {
        internal static string Invoke(string first, string second) { return Path.Combine(first, second); }
    }
    internal sealed class WrappedExceptionFactory
    {
        internal static Exception Create(string message, Exception inner) { return new Exception(message, inner); }
    }
    internal sealed class FileSystemFullName
    {
        internal static string Get(FileSystemInfo info) { return info.FullName; }
    }
    internal sealed class DirectoryFiles
    {
        internal static FileInfo[] Get(DirectoryInfo directory, string pattern) { return directory.GetFiles(pattern); }
    }
    internal sealed class ArrayLengthReader
    {
        internal static int GetLength(Array array) { return array.Length; }
    }
    internal sealed class FileInfoDeletion
    {
        internal static void Delete(FileInfo file) { file.Delete(); }
    }
    internal sealed class ThreadPause
    {
        internal static void Sleep(int milliseconds) { System.Threading.Thread.Sleep(milliseconds); }
    }
    internal sealed class DirectoryPresence
    {
        internal static bool Exists(DirectoryInfo directory) { return directory.Exists; }
    }
    internal sealed class DirectoryRemoval
    {
        internal static void Delete(DirectoryInfo directory, bool recursive) { directory.Delete(recursive); }
    }
    internal sealed class DirectoryCheck
    {
        internal static bool Exists(string path) { return Directory.Exists(path); }
    }
    // Route import view.
    internal sealed class ImportViewInitializer
    {
        internal static void Initialize(ImportView view) { view.InitializeComponent(); }
    }
    internal sealed class PropertyChangeValue
    {
        internal static object GetNewValue(ref DependencyPropertyChangedEventArgs e) { return e.NewValue; }
    }
    internal sealed class BoolUnboxer
    {
        internal static bool UnboxBool(object value) { return (bool)value; }
    }
    internal sealed class ElementDispatcher
    {
        internal static System.Windows.Threading.Dispatcher GetDispatcher(DispatcherObject element) { return element.Dispatcher; }
    }
    internal sealed class DispatcherPost
    {
        internal static System.Windows.Threading.DispatcherOperation BeginInvoke(System.Windows.Threading.Dispatcher dispatcher, System.Windows.Threading.DispatcherPriority priority, Delegate method) { return dispatcher.BeginInvoke(priority, method); }
    }
    // Catalogue and permit synchronisation (CatalogueSyncService).
    internal sealed class StringJoiner
    {
        internal static string Invoke(string first, string second) { return string.Concat(first, second); }
    }
    internal sealed class MetricHolder
    {
        internal static string Invoke(string[] parts) { return string.Concat(parts); }
    }
    internal sealed class StringArrayFactory
    {
        internal static string[] CreateStringArray(int length) { return new string[length]; }
    }
    internal sealed class StateHolder030
    {
        internal static DateTime Invoke() { return DateTime.Now; }
    }
    internal sealed class ClockSource
    {
        internal static DateTimeOffset Now() { return DateTimeOffset.Now; }
    }
    internal sealed class SharedHolder049
    {
        internal static CultureInfo Invoke() { return CultureInfo.CurrentCulture; }
    }
    internal sealed class TimeBefore
    {
        internal static DateTimeOffset Subtract(DateTimeOffset time, TimeSpan span) { return time - span; }
    }
    internal sealed class TimeOrder
    {
        internal static bool IsEarlier(DateTimeOffset first, DateTimeOffset second) { return first < second; }
    }
    internal sealed class ExecutingAssembly
    {
        internal static Assembly Get() { return Assembly.GetExecutingAssembly(); }
    }
    internal sealed class VersionOrder
    {
        internal static bool IsNewer(Version first, Version second) { return first > second; }
    }
    internal sealed class StaticHolder003
    {
        internal static System.Threading.Tasks.Task Invoke(Func<System.Threading.Tasks.Task> work) { return System.Threading.Tasks.Task.Run(work); }
    }
    internal sealed class SharedHolder078
    {
        internal static List<CatalogueItem> Invoke() { return new List<CatalogueItem>(); }
    }
    internal sealed class StaticInstanceHolder20
    {
        internal static Exception Invoke(string message) { return new Exception(message); }
    }
    internal sealed class SingletonHolder0202
    {
        internal static bool Invoke(Guid first, Guid second) { return first.Equals(second); }
    }
    internal sealed class StaticHolder113
    {
        internal static bool Invoke(string product) { return !string.IsNullOrEmpty(product); }
    }
    internal sealed class RefreshErrorText
    {
        internal static string GetText() { return LocalizedStrings.UcsService_RefreshError; }
    }
    internal sealed class MessagePrefix
    {
        internal static string Invoke() { return LocalizedStrings.UcsService_UpdateDate; }
    }
    internal sealed class CheckDateText
    {
        internal static string GetText() { return LocalizedStrings.UcsService_CheckDate; }
    }
    internal sealed class FlintHolder
    {
        internal static string Invoke() { return LocalizedStrings.UcsService_CatDownloadError; }
    }
    internal sealed class TemplateEngine
    {
        internal static string Invoke() { return LocalizedStrings.UcsService_CatDownloadErrorHelp; }
    }
    internal sealed class SingletonHolder1192
    {
        internal static string Invoke() { return LocalizedStrings.UcsService_CarUpdateError; }
    }
    internal sealed class StaticInstanceHolder31
    {
        internal static string Invoke() { return LocalizedStrings.UcsService_CatUpdateErrorHelp; }
    }
    internal sealed class SingletonHolder009
    {
        internal static string Invoke() { return LocalizedStrings.UcsService_CatUpdateException; }
    }
    internal sealed class JuniperHolder
    {
        internal static string Invoke() { return LocalizedStrings.UcsService_SupDownloadError; }
    }
    internal sealed class PermitMessage
    {
        internal static string Invoke() { return LocalizedStrings.UcsService_SupUpdateException; }
    }
    // Chart view, port catalogue and selection rectangle (chart).
    internal sealed class ChartScale
    {
        internal static double FromValue(double value) { return value; }
    }
    internal sealed class ChartDocument
    {
        internal static Tiles.Document Current { get; set; }
    }
    internal sealed class Actions
    {
        internal static string JoinStringWithNewlines(string heading, IEnumerable<string> lines) { return string.Join(Environment.NewLine, new[] { heading }.Concat(lines)); }
    }
    internal sealed class CatRes
    {
        internal static string ThisConfigurationRequiresTheFollowingEncFilesAddCommaKeyword3215 { get { return Catenc.Properties.Resources.ThisConfigurationRequiresTheFollowingEncFiles; } }
    }
    internal sealed class PortsXml
    {
        internal static string PortsData { get { return App.Properties.Resources.Ports; } }
        internal static XElement Load(string xml) { return XElement.Parse(xml); }
    }
    internal sealed class DegMinDX
    {
        internal static Zalvedor.Core.Geo.GeoPoint ToRadians(double north, double east, Zalvedor.Core.Geo.AngleUnits units) { return new Zalvedor.Core.Geo.GeoPoint(north * Math.PI / 180, east * Math.PI / 180, units); }
    }
    internal sealed class LoadPortErrorText
    {
        internal static string Value { get { return LocalizedStrings.ChartViewModel_LoadPortError; } }
    }
    // Exchange-set refresh and export (AsyncRefreshViewModel).
    internal sealed class BusySetter
    {
        internal static void Set(AsyncRefreshViewModel vm, bool value) { vm.IsBusy = value; }
    }
    internal sealed class ViewModelCatalogue
    {
        internal static ICatalogueSyncService Get(AsyncRefreshViewModel vm) { return vm.Catalogue; }
    }
    internal sealed class ExchangeSetCheckFailed
    {
        internal static object Get() { return App.Properties.Resources.ExchangeSetCheckFailed; }
    }
    internal sealed class CancellationState
    {
        internal static bool IsRequested(System.Threading.CancellationTokenSource source) { return source.IsCancellationRequested; }
        internal static bool WasRequested(System.Threading.CancellationTokenSource source) { return source.IsCancellationRequested; }
    }
    internal sealed class ViewModelCancelCommand
    {
        internal static Microsoft.Practices.Prism.Commands.DelegateCommand Get(AsyncRefreshViewModel vm) { return vm.CancelCommand; }
    }
    internal sealed class CanExecuteNotice
    {
        internal static void Raise(Microsoft.Practices.Prism.Commands.DelegateCommand command) { command.RaiseCanExecuteChanged(); }
        internal static void Notify(Microsoft.Practices.Prism.Commands.DelegateCommand command) { command.RaiseCanExecuteChanged(); }
    }
    internal sealed class UpdateRequirement
    {
        internal static bool IsRequired(UpdateChecker checker) { return checker.UpdateRequired; }
    }
    internal sealed class CurrentException
    {
        /// <summary>No exception is at hand where an update is required: the entry carries the reason alone.</summary>
        internal static object Get() { return null; }
    }
    internal sealed class ViewModelJustification
    {
        internal static string Get(AsyncRefreshViewModel vm) { return vm.UpdateJustification; }
    }
    internal sealed class ProgressSetter
    {
        internal static void Set(AsyncRefreshViewModel vm, double value) { vm.CurrentProgressPercentage = value; }
    }
    internal sealed class DownloadTextSetter
    {
        internal static void Set(AsyncRefreshViewModel vm, string value) { vm.DownloadText = value; }
    }
    internal sealed class DownloadingText
    {
        internal static string GetText() { return LocalizedStrings.TheProcess_Downloading; }
    }
    internal sealed class CatalogueOfflineText
    {
        internal static string GetText() { return Strings.CatalogueOffline; }
    }
    internal sealed class CancellationSourceFactory
    {
        internal static System.Threading.CancellationTokenSource Create() { return new System.Threading.CancellationTokenSource(); }
    }
    internal sealed class RetryingInternetReader
    {
        internal static bool Get(AsyncRefreshViewModel vm) { return vm.RetryingInternet; }
    }
    internal sealed class EventPublisher
    {
        internal static void Publish<T>(Microsoft.Practices.Prism.PubSubEvents.PubSubEvent<T> e, T payload) { e.Publish(payload); }
    }
    internal sealed class DownloadButtonsSetter
    {
        internal static void Set(AsyncRefreshViewModel vm, bool value) { vm.EnableDownloadButtons = value; }
    }
    internal sealed class LocalClock
    {
        internal static DateTime Now() { return DateTime.Now; }
    }
    internal sealed class TokenFolder
    {
        internal static string Get(CancelToken token) { return token.Folder; }
    }
    internal sealed class ExchangeSetCheckFailedText
    {
        internal static string GetText() { return App.Properties.Resources.ExchangeSetCheckFailed; }
    }
    internal sealed class RetryingInternetSetter
    {
        internal static void Set(AsyncRefreshViewModel vm, bool value) { vm.RetryingInternet = value; }
    }
    internal sealed class ReconciliationRecords
    {
        internal static IEnumerable<Record> Get(ReconciliationSet set) { return set.Records; }
    }
    internal sealed class ServiceReconciliationAll
    {
        internal static ReconciliationSet Get(ICatalogueSyncService service) { return service.ReconciliationAll; }
    }
    internal sealed class ServiceReconciliation
    {
        internal static ReconciliationSet Get(ICatalogueSyncService service) { return service.Reconciliation; }
    }
    internal sealed class BuildStoppedText
    {
        internal static string GetText() { return App.Properties.Resources.BuildStateStopped; }
    }
    internal sealed class DelayTask
    {
        internal static System.Threading.Tasks.Task Delay(int milliseconds, System.Threading.CancellationToken token) { return System.Threading.Tasks.Task.Delay(milliseconds, token); }
    }
    internal sealed class SourceToken
    {
        internal static System.Threading.CancellationToken Get(System.Threading.CancellationTokenSource source) { return source.Token; }
    }
    internal sealed class CancelledExceptionFactory
    {
        internal static Exception Create() { return new OperationCanceledException(); }
    }
    internal sealed class SelectorsFactory
    {
        internal static AsyncRefreshViewModel.Selectors Create() { return new AsyncRefreshViewModel.Selectors(); }
    }
    internal sealed class SingletonHolder025
    {
        internal static string Get(EntryItem item) { return item.Item; }
    }
    internal sealed class SeriesPath
    {
        internal static string Get(ISeries series) { return series.Path; }
    }
    internal sealed class ProcessDescriptionSetter
    {
        internal static void Set(AsyncRefreshViewModel vm, string value) { vm.ProcessDescription = value; }
    }
    internal sealed class IndeterminateSetter
    {
        internal static void Set(AsyncRefreshViewModel vm, bool value) { vm.IsProgressIndeterminate = value; }
    }
    internal sealed class EtaDescriptionSetter
    {
        internal static void Set(AsyncRefreshViewModel vm, string value) { vm.ExportETADescription = value; }
    }
    internal sealed class PagesCompleted
    {
        internal static int Get(PageProgress progress) { return progress.Completed; }
    }
    internal sealed class PagesTotal
    {
        internal static int Get(PageProgress progress) { return progress.Total; }
    }
    internal sealed class OptionalSpanCheck
    {
        internal static bool HasValue(ref TimeSpan? value) { return value.HasValue; }
    }
    internal sealed class OptionalSpanValue
    {
        internal static TimeSpan Get(ref TimeSpan? value) { return value.Value; }
    }
    internal sealed class StringListCount
    {
        internal static int Get(List<string> list) { return list.Count; }
    }
    internal sealed class ReconciledRecords
    {
        internal static List<Record> Items { get { return AppInfo.CatalogueSyncService.Reconciliation.Records.ToList(); } }
    }
    // Catalogue check (CatalogueSyncService) and content download (ContentDownloader).
    internal sealed class HoursSpan
    {
        internal static TimeSpan From(double hours) { return TimeSpan.FromHours(hours); }
    }
    internal sealed class MinutesSpan
    {
        internal static TimeSpan From(double minutes) { return TimeSpan.FromMinutes(minutes); }
    }
    internal sealed class CurrentUpdate
    {
        internal static AvailableUpdate Get() { return AvailableUpdate.Current; }
    }
    internal sealed class CatalogueFallback
    {
        /// <summary>A catalogue with no entries.</summary>
        internal static CellFactory EmptySource { get { return CellFactory.LoadFromString("<Catalog/>"); } }
    }
    internal sealed class SingletonHolder1312
    {
        internal static DownloadResult.ResultKind GetKind(DownloadResult result) { return result.Kind; }
    }
    internal sealed class ErrorCodeMap
    {
        internal static MainViewModel Current() { return ContentDownloader.ViewModel; }
    }
    internal sealed class ErrorMessageSetter
    {
        internal static void SetMessage(MainViewModel viewModel, string message) { viewModel.Message = message; }
    }
    internal sealed class StaticHolder022
    {
        internal static string GetMessage(DownloadResult result) { return result.Message; }
    }
    internal sealed class ClientAssembly
    {
        internal static Version UcsxVersion { get { return typeof(UcsServiceClient).Assembly.GetName().Version; } }
    }
}
