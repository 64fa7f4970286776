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
    internal sealed class StaticHolder138
    {
        internal static IEnumerable<DocumentItem> Invoke(List<DocumentItem> items) { return items.AsReadOnly(); }
    }
    internal sealed class HelpIndex
    {
        internal static void Invoke(List<DocumentItem> items) { items.Clear(); }
    }
    internal sealed class SingletonHolder020
    {
        internal static void Invoke(string path) { File.Delete(path); }
    }
    internal sealed class StateHolder043
    {
        internal static void Invoke<T>(List<T> list, T item) { list.Add(item); }
    }
    internal sealed class StaticHolder005
    {
        internal static void Invoke<T>(List<T> list, List<T> items) { list.AddRange(items); }
    }
    internal sealed class InstanceHolder126
    {
        internal static XName Invoke(string name) { return XName.Get(name); }
    }
    internal sealed class SharedHolder091
    {
        internal static XElement Invoke(XName name, object content) { return new XElement(name, content); }
    }
    internal sealed class LicenseValidator
    {
        internal static XElement Invoke(XName name, object[] content) { return new XElement(name, content); }
    }
    internal sealed class StaticInstanceHolder59
    {
        internal static DateTime Invoke(DocumentItem item) { return item.Timestamp; }
    }
    internal sealed class SingletonHolder0852
    {
        internal static string Invoke(DocumentItem item) { return item.Message; }
    }
    internal sealed class StateHolder129
    {
        internal static string Invoke(DocumentItem item) { return item.LogFile; }
    }
    internal sealed class InstanceHolder137
    {
        internal static void Invoke(string path, string text) { File.AppendAllText(path, text); }
    }
    internal sealed class StaticHolder143
    {
        internal static string Invoke(XElement element, SaveOptions options) { return element.ToString(options); }
        internal static string Call(XElement element, SaveOptions options) { return element.ToString(options); }
    }
    internal sealed class StaticHolder128
    {
        internal static bool Invoke(string path) { return File.Exists(path); }
    }
    internal sealed class SingletonHolder097
    {
        internal static XmlReaderSettings Invoke() { return new XmlReaderSettings(); }
    }
    internal sealed class SingletonHolder106
    {
        internal static XmlReader Invoke(string path, XmlReaderSettings settings) { return XmlReader.Create(path, settings); }
    }
    internal sealed class StateHolder089
    {
        internal static bool Invoke(XmlReader reader) { return reader.Read(); }
    }
    internal sealed class SingletonHolder001
    {
        internal static XmlNodeType Invoke(XmlReader reader) { return reader.NodeType; }
    }
    internal sealed class InstanceHolder060
    {
        internal static string Invoke(XmlReader reader) { return reader.Name; }
    }
    internal sealed class SingletonHolder0552
    {
        internal static bool Invoke(string a, string b) { return string.Equals(a, b); }
    }
    internal sealed class XElementCaster
    {
        internal static XElement AsXElement(XNode node) { return node as XElement; }
    }
    internal sealed class StaticHolder107
    {
        internal static XElement Invoke(XElement element, XName name) { return element.Element(name); }
        internal static XElement Call(XElement element, XName name) { return element.Element(name); }
    }
    internal sealed class StaticHolder084
    {
        internal static string Invoke(XElement element) { return element.Value; }
        internal static string Call(XElement element) { return element.Value; }
    }
    internal sealed class ThrottleController
    {
        internal static void Invoke(DocumentItem item, string value) { item.Timestamp = XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.RoundtripKind); }
        internal static void Apply(DocumentItem item, DateTime value) { item.Timestamp = value; }
    }
    internal sealed class SingletonHolder0982
    {
        internal static void Invoke(DocumentItem item, string value) { item.Message = value; }
        internal static void Apply(DocumentItem item, string value) { item.Message = value; }
    }
    internal sealed class SingletonHolder119
    {
        internal static void Invoke(DocumentItem item, string value) { item.LogFile = value; }
        internal static void Apply(DocumentItem item, string value) { item.LogFile = value; }
    }
    internal sealed class SingletonHolder050
    {
        internal static string Invoke(object first, object second) { return string.Concat(first, second); }
        /// <summary>The per-user settings key named by the entry, for the program's assembly.</summary>
        internal static RegistryKey Open(string keyFormat, Assembly assembly) { return Registry.CurrentUser.CreateSubKey(string.Format(CultureInfo.InvariantCulture, keyFormat, assembly.GetName().Name)); }
    }
    // Settings store.
    internal sealed class ResourceWriter
    {
        internal static void Write(RegistryKey key, string name, string value) { key.SetValue(name, value); }
    }
    internal sealed class StateHolder045
    {
        internal static object Read(RegistryKey key, string name, object defaultValue) { return key.GetValue(name, defaultValue); }
    }
    internal sealed class StringCaster
    {
        internal static string CastToString(object value) { return (string)value; }
    }
    // Loggers and error text.
    internal sealed class SettingsViewTypeHandleProvider
    {
        internal static RuntimeTypeHandle GetSettingsViewHandle() { return typeof(App2).TypeHandle; }
    }
    internal sealed class SingletonHolder0652
    {
        internal static Type Invoke(RuntimeTypeHandle handle) { return Type.GetTypeFromHandle(handle); }
    }
    internal sealed class StateHolder003
    {
        internal static void Invoke(ILog log, string message) { log.Error(message); }
    }
    internal sealed class SingletonHolder0932
    {
        internal static string Invoke(Exception ex, string activity, string technical) { return Lanbezo.Core.Exceptions.ExceptionFormatter.FormatLogMessage(ex, activity, technical); }
    }
    // Views.
    internal sealed class InstanceHolder051
    {
        internal static void Attach(FrameworkElement element, ResourceDictionary resources) { element.Resources = resources; }
    }
    internal sealed class StateHolder001
    {
        internal static void Assign(FrameworkElement element, object dataContext) { element.DataContext = dataContext; }
    }
    internal sealed class StaticHolder106
    {
        internal static void Invoke(MainViewModel viewModel) { viewModel.Initialize(); }
    }
    internal sealed class ComponentInitializer
    {
        internal static void Initialize(BusyIndicator indicator) { indicator.InitializeComponent(); }
    }
    internal sealed class FeatherHolder
    {
        internal static void LoadComponent(object component, Uri resourceLocator) { Application.LoadComponent(component, resourceLocator); }
    }
    internal sealed class SingletonHolder023
    {
        internal static bool Invoke(DependencyObject element) { return System.ComponentModel.DesignerProperties.GetIsInDesignMode(element); }
    }
    internal sealed class SingletonHolder0492
    {
        internal static void Invoke(MainViewModel viewModel, string message) { viewModel.Message = message; }
        internal static void SetLocation(MainViewModel viewModel, string location) { viewModel.Redirect = location; }
    }
    internal sealed class SingletonHolder145
    {
        internal static void Invoke(MainViewModel viewModel, Visibility visibility) { viewModel.GridVisibility = visibility; }
    }
    internal sealed class SingletonHolder074
    {
        internal static bool Invoke(string value) { return string.IsNullOrEmpty(value); }
    }
    // Row styles.
    internal sealed class StaticHolder067
    {
        internal static bool c346ceda8bbdb86cf1d909e3fcced6f6d(AppItem item) { return item.IsLicensed; }
        internal static bool Invoke(AppItem item) { return item.IsLicensed; }
    }
    internal sealed class StaticHolder141
    {
        internal static ModeKind c346ceda8bbdb86cf1d909e3fcced6f6d(AppItem item) { return item.SelectionState; }
    }
    internal sealed class TaskScheduler
    {
        internal static bool c346ceda8bbdb86cf1d909e3fcced6f6d(AppItem item) { return item.UpdateAvailable; }
        internal static bool Invoke(AppItem item) { return item.UpdateAvailable; }
    }
    internal sealed class DefaultColorSource
    {
        internal static Color c52b49f988451c74482945978fe9f4100() { return SystemColors.GrayTextColor; }
    }
    internal sealed class StyleHandleProvider
    {
        internal static Application c52b49f988451c74482945978fe9f4100() { return Application.Current; }
    }
    internal sealed class StaticHolder095
    {
        internal static ResourceDictionary c346ceda8bbdb86cf1d909e3fcced6f6d(Application application) { return application.Resources; }
    }
    internal sealed class ServiceFinder
    {
        internal static object c346ceda8bbdb86cf1d909e3fcced6f6d(ResourceDictionary resources, string key) { return resources[key]; }
        internal static object Call(ResourceDictionary resources, string key) { return resources[key]; }
    }
    internal sealed class StaticHolder124
    {
        internal static Brush Fill { get { return ThemeBrushes.BaseBrush; } }
    }
    // Cell items.
    internal sealed class StateHolder051
    {
        internal static string Call(string text, int start, int length) { return text.Substring(start, length); }
    }
    internal sealed class InstanceHolder140
    {
        internal static void Invoke(AppItem item, ModeKind state) { item.SelectionState = state; }
    }
    internal sealed class InstanceHolder069
    {
        internal static void Invoke(AppItem item, string propertyName) { item.RaisePropertyChanged(propertyName); }
    }
    internal sealed class SingletonHolder1432
    {
        internal static string Invoke(string format, object first, object second) { return string.Format(CultureInfo.CurrentCulture, format, first, second); }
    }
    internal sealed class StateHolder090
    {
        internal static long Invoke(AppItem item) { return item.TotalDownloadSize; }
    }
    internal sealed class StaticHolder039
    {
        internal static string Invoke() { return LocalizedStrings.ChartViewModel_UnitKB; }
    }
    internal sealed class ValueComparer
    {
        internal static bool Invoke(string a, string b) { return a != b; }
    }
    internal sealed class SharedHolder082
    {
        internal static string Invoke(AppItem item) { return item.VersionHeld; }
    }
    internal sealed class StateHolder088
    {
        internal static string Invoke(AppItem item) { return item.VersionAvailable; }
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
    internal sealed class InvoiceHolder
    {
        internal static string Invoke(string first, string separator, string second) { return string.Concat(first, separator, second); }
    }
    internal sealed class NameReader
    {
        internal static string Invoke(AppItem item) { return item.Name; }
    }
    internal sealed class StateHolder109
    {
        internal static string Invoke(AppItem item) { return item.Title; }
    }
    // Size classes.
    internal sealed class SingletonHolder141
    {
        internal static string Invoke() { return LocalizedStrings.DownloadRange_Below50kb; }
    }
    internal sealed class SizeLabelHolder
    {
        internal static string Invoke() { return LocalizedStrings.DownloadRange_50kbto500kb; }
    }
    internal sealed class SingletonHolder1332
    {
        internal static string Invoke() { return LocalizedStrings.DownloadRange_500kbto1mb; }
    }
    internal sealed class InstanceHolder144
    {
        internal static string Invoke() { return LocalizedStrings.DownloadRange_1mbto3mb; }
    }
    internal sealed class InstanceHolder104
    {
        internal static string Invoke() { return LocalizedStrings.DownloadRange_Above3mb; }
    }
    // Update check texts.
    internal sealed class SingletonHolder0322
    {
        internal static string GetText() { return LocalizedStrings.UpdateState_NoCat; }
    }
    internal sealed class StaticInstanceHolder71
    {
        internal static string GetText() { return LocalizedStrings.UpdateState_CatOutdated; }
    }
    internal sealed class IrisHolder
    {
        internal static string GetText() { return LocalizedStrings.UpdateState_NoReconciliation; }
    }
    internal sealed class StaticInstanceHolder05
    {
        internal static string GetText() { return LocalizedStrings.UpdateState_ChartUpdates; }
    }
    internal sealed class UpdateCheckMessages
    {
        internal static string GetText() { return LocalizedStrings.UpdateState_UpdateError; }
    }
    internal sealed class SignatureCache
    {
        internal static double Read(ref TimeSpan span) { return span.TotalHours; }
    }
    // Spinner texts.
    internal sealed class StaticInstanceHolder11
    {
        internal static string GetText() { return LocalizedStrings.ShellViewModel_RefreshReconciliation; }
    }
    internal sealed class SingletonHolder0192
    {
        internal static string GetText() { return LocalizedStrings.ShellViewModel_RegeneratingCacheHoldings; }
    }
    internal sealed class StaticInstanceHolder34
    {
        internal static string GetText() { return LocalizedStrings.ShellViewModel_RefreshCatalogue; }
    }
    internal sealed class LoadingTextHolder
    {
        internal static string GetText() { return LocalizedStrings.ShellViewModel_RefreshVesselPosition; }
    }
    internal sealed class SharedHolder054
    {
        internal static string GetText() { return LocalizedStrings.ActivationViewModel_InternetLoading; }
    }
    internal sealed class InstanceHolder108
    {
        internal static string GetText() { return LocalizedStrings.ShellViewModel_RefreshPermits; }
    }
    internal sealed class PathNormalizer
    {
        internal static string GetText() { return LocalizedStrings.ShellViewModel_ObtainRoute; }
    }
    // Shape and label-set XML.
    internal sealed class InstanceHolder023
    {
        internal static XElement Invoke(XName name) { return new XElement(name); }
    }
    internal sealed class TreeNodeCaster
    {
        internal static EmptyShape AsTreeNode(FeatureShape shape) { return shape as EmptyShape; }
    }
    internal sealed class TryItemCaster
    {
        internal static RectangleShape TryCast(FeatureShape shape) { return shape as RectangleShape; }
    }
    internal sealed class ItemTemplateAsCaster
    {
        internal static global::Feature AsItemTemplate(FeatureShape shape) { return shape as global::Feature; }
    }
    internal sealed class SingletonHolder0172
    {
        internal static void Call(XElement parent, XElement child) { parent.Add(child); }
    }
    internal sealed class InstanceHolder094
    {
        internal static void Call(XElement parent, object[] content) { parent.Add(content); }
    }
    internal sealed class ObjectArrayFactory
    {
        internal static object[] CreateObjectArray(int length) { return new object[length]; }
    }
    internal sealed class SharedHolder002
    {
        internal static Zalvedor.Core.Geo.CylRect Call(RectangleShape rectangle) { return rectangle.Rect; }
    }
    internal sealed class SharedHolder008
    {
        internal static Zalvedor.Core.Geo.SPoint Invoke(ref Zalvedor.Core.Geo.CylRect rect) { return rect.Min; }
    }
    internal sealed class InstanceHolder109
    {
        internal static Zalvedor.Core.Geo.SPoint Invoke(ref Zalvedor.Core.Geo.CylRect rect) { return rect.Max; }
    }
    internal sealed class ClipHolder
    {
        internal static XElement Invoke(XName name, string value) { return new XElement(name, value); }
    }
    internal sealed class ShellContext
    {
        internal static IEnumerable<PixelShapePart> Call(global::Feature feature) { return feature.HitTestParts; }
    }
    internal sealed class SpruceHolder
    {
        internal static IEnumerable<PixelShapePart> Call(global::Feature feature) { return feature.VisibleParts; }
    }
    internal sealed class StaticHolder072
    {
        internal static IEnumerable<ISegment> Call(global::Feature feature) { return feature.Segments; }
    }
    internal sealed class SharedHolder076
    {
        internal static string Call(global::Feature feature) { return feature.Extent; }
    }
    internal sealed class SingletonHolder1022
    {
        internal static XElement Invoke(string text) { return XElement.Parse(text); }
    }
    internal sealed class TextEqualsHolder
    {
        internal static bool Call(string a, string b) { return string.Equals(a, b); }
    }
    internal sealed class SingletonHolder056
    {
        internal static XName Call(XElement element) { return element.Name; }
    }
    internal sealed class SingletonHolder0902
    {
        internal static string Call(XName name) { return name.LocalName; }
    }
    internal sealed class DriveInfoCache
    {
        internal static int Invoke(XElement element) { return (int)element; }
    }
    internal sealed class StateHolder087
    {
        internal static Zalvedor.Core.Geo.CylRect Invoke(int minLat, int maxLat, int minLon, int maxLon) { return new Zalvedor.Core.Geo.CylRect(maxLat, minLat, maxLon, minLon); }
    }
    internal sealed class PointHolder
    {
        internal static int Invoke(ref Zalvedor.Core.Geo.SPoint point) { return point.Latitude; }
    }
    internal sealed class SharedHolder096
    {
        internal static int Invoke(ref Zalvedor.Core.Geo.SPoint point) { return point.Longitude; }
    }
    internal sealed class StaticHolder006
    {
        internal static int Invoke(ref Zalvedor.Core.Geo.SPoint point) { return point.Latitude; }
    }
    internal sealed class StaticInstanceHolder93
    {
        internal static int Invoke(ref Zalvedor.Core.Geo.SPoint point) { return point.Longitude; }
    }
    internal sealed class GroveHolder
    {
        internal static double Invoke(XElement element) { return (double)element; }
    }
    internal sealed class SpaceEstimator
    {
        internal static Zalvedor.Core.Geo.GeoPoint Invoke(ref Zalvedor.Core.Geo.SPoint point) { return point.ToGeoPoint(); }
    }
    internal sealed class SPointReset
    {
        internal static void ResetSPoint(ref Zalvedor.Core.Geo.SPoint point) { point = default(Zalvedor.Core.Geo.SPoint); }
    }
    internal sealed class InstanceHolder038
    {
        internal static XElement Call(XElement element, XName name) { return element.Element(name); }
    }
    internal sealed class AmberHolder
    {
        internal static string Call(XElement element) { return element.Value; }
    }
    internal sealed class StaticInstanceHolder72
    {
        internal static void Call(global::Feature feature, string name) { feature.StartPortName = name; }
    }
    internal sealed class StaticHolder030
    {
        internal static void Call(global::Feature feature, string name) { feature.EndPortName = name; }
    }
    internal sealed class SingletonHolder116
    {
        internal static IEnumerable<XElement> Call(XElement element, XName name) { return element.Elements(name); }
    }
    internal sealed class SingletonHolder114
    {
        internal static List<ISegment> Invoke() { return new List<ISegment>(); }
    }
    internal sealed class LabelTextHolder
    {
        internal static IEnumerable<string> Call(EmptyResult labels) { return labels.Names; }
    }
    internal sealed class StaticInstanceHolder04
    {
        internal static IEnumerable<string> Call(EmptyResult labels) { return labels.Settings; }
    }
    internal sealed class InstanceHolder095
    {
        internal static IEnumerable<string> Invoke() { return Enumerable.Empty<string>(); }
    }
    internal sealed class StaticInstanceHolder54
    {
        internal static void Call(Microsoft.Practices.Prism.Logging.ILoggerFacade logger, string message, Microsoft.Practices.Prism.Logging.Category category, Microsoft.Practices.Prism.Logging.Priority priority) { logger.Log(message, category, priority); }
    }
    // Clearing cached data (TempFileCleaner).
    internal sealed class SingletonHolder040
    {
        internal static MessageBoxResult Invoke(string text, string caption, MessageBoxButton buttons, MessageBoxImage image) { return MessageBox.Show(text, caption, buttons, image); }
    }
    internal sealed class InstanceHolder096
    {
        internal static string Invoke() { return LocalizedStrings.Shell_ClearCachedDataText; }
    }
    internal sealed class SharedHolder009
    {
        internal static string Invoke() { return LocalizedStrings.Shell_ClearCachedDataTitle; }
    }
    internal sealed class FontCatalog
    {
        internal static void Call(WaitCursorScope scope) { scope.Dispose(); }
    }
    internal sealed class InstanceHolder063
    {
        internal static DirectoryInfo Invoke(string path) { return new DirectoryInfo(path); }
    }
    internal sealed class PluginHost
    {
        internal static string Invoke(string first, string second) { return Path.Combine(first, second); }
    }
    internal sealed class SharedHolder026
    {
        internal static Exception Invoke(string message, Exception inner) { return new Exception(message, inner); }
    }
    internal sealed class StaticHolder017
    {
        internal static string Call(FileSystemInfo info) { return info.FullName; }
    }
    internal sealed class SharedHolder003
    {
        internal static FileInfo[] Call(DirectoryInfo directory, string pattern) { return directory.GetFiles(pattern); }
    }
    internal sealed class ArrayLengthReader
    {
        internal static int GetLength(Array array) { return array.Length; }
    }
    internal sealed class FileProcessor
    {
        internal static void Call(FileInfo file) { file.Delete(); }
    }
    internal sealed class InstanceHolder080
    {
        internal static void Invoke(int milliseconds) { System.Threading.Thread.Sleep(milliseconds); }
    }
    internal sealed class SingletonHolder0912
    {
        internal static bool Call(DirectoryInfo directory) { return directory.Exists; }
    }
    internal sealed class SingletonHolder038
    {
        internal static void Call(DirectoryInfo directory, bool recursive) { directory.Delete(recursive); }
    }
    internal sealed class SingletonHolder0862
    {
        internal static bool Invoke(string path) { return Directory.Exists(path); }
    }
    // Route import view.
    internal sealed class SingletonHolder0112
    {
        internal static void Initialize(ImportView view) { view.InitializeComponent(); }
    }
    internal sealed class InstanceHolder071
    {
        internal static object GetNewValue(ref DependencyPropertyChangedEventArgs e) { return e.NewValue; }
    }
    internal sealed class BoolUnboxer
    {
        internal static bool UnboxBool(object value) { return (bool)value; }
    }
    internal sealed class VoucherHolder
    {
        internal static System.Windows.Threading.Dispatcher GetDispatcher(DispatcherObject element) { return element.Dispatcher; }
    }
    internal sealed class StaticInstanceHolder45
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
        internal static DateTimeOffset Invoke() { return DateTimeOffset.Now; }
    }
    internal sealed class SharedHolder049
    {
        internal static CultureInfo Invoke() { return CultureInfo.CurrentCulture; }
    }
    internal sealed class InstanceHolder034
    {
        internal static DateTimeOffset Invoke(DateTimeOffset time, TimeSpan span) { return time - span; }
    }
    internal sealed class StaticInstanceHolder17
    {
        internal static bool Invoke(DateTimeOffset first, DateTimeOffset second) { return first < second; }
    }
    internal sealed class StaticHolder142
    {
        internal static Assembly Invoke() { return Assembly.GetExecutingAssembly(); }
    }
    internal sealed class InstanceHolder086
    {
        internal static bool Invoke(Version first, Version second) { return first > second; }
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
    internal sealed class InstanceHolder058
    {
        internal static string Invoke() { return LocalizedStrings.UcsService_RefreshError; }
    }
    internal sealed class MessagePrefix
    {
        internal static string Invoke() { return LocalizedStrings.UcsService_UpdateDate; }
    }
    internal sealed class InstanceHolder143
    {
        internal static string Invoke() { return LocalizedStrings.UcsService_CheckDate; }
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
    internal sealed class StateHolder117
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
    internal sealed class PatchDataset
    {
        internal static string PortsData { get { return App.Properties.Resources.Ports; } }
        internal static XElement Load(string xml) { return XElement.Parse(xml); }
    }
    internal sealed class DegMinDX
    {
        internal static Zalvedor.Core.Geo.GeoPoint ToRadians(double north, double east, Zalvedor.Core.Geo.AngleUnits units) { return new Zalvedor.Core.Geo.GeoPoint(north * Math.PI / 180, east * Math.PI / 180, units); }
    }
    internal sealed class VecSym
    {
        internal static string ExceptionId { get { return LocalizedStrings.ChartViewModel_LoadPortError; } }
    }
    // Exchange-set refresh and export (AsyncRefreshViewModel).
    internal sealed class InstanceHolder020
    {
        internal static void Invoke(AsyncRefreshViewModel vm, bool value) { vm.IsBusy = value; }
    }
    internal sealed class CatalogHolder
    {
        internal static ICatalogueSyncService Invoke(AsyncRefreshViewModel vm) { return vm.Catalogue; }
    }
    internal sealed class StaticInstanceHolder55
    {
        internal static object Invoke() { return App.Properties.Resources.ExchangeSetCheckFailed; }
    }
    internal sealed class LaneHolder
    {
        internal static bool Call(System.Threading.CancellationTokenSource source) { return source.IsCancellationRequested; }
        internal static bool Apply(System.Threading.CancellationTokenSource source) { return source.IsCancellationRequested; }
    }
    internal sealed class InstanceHolder061
    {
        internal static Microsoft.Practices.Prism.Commands.DelegateCommand Invoke(AsyncRefreshViewModel vm) { return vm.CancelCommand; }
    }
    internal sealed class SingletonHolder0222
    {
        internal static void Call(Microsoft.Practices.Prism.Commands.DelegateCommand command) { command.RaiseCanExecuteChanged(); }
        internal static void Apply(Microsoft.Practices.Prism.Commands.DelegateCommand command) { command.RaiseCanExecuteChanged(); }
    }
    internal sealed class InstanceHolder110
    {
        internal static bool Call(UpdateChecker checker) { return checker.UpdateRequired; }
    }
    internal sealed class CurrentException
    {
        /// <summary>No exception is at hand where an update is required: the entry carries the reason alone.</summary>
        internal static object Invoke() { return null; }
    }
    internal sealed class SharedHolder072
    {
        internal static string Invoke(AsyncRefreshViewModel vm) { return vm.UpdateJustification; }
    }
    internal sealed class StaticHolder061
    {
        internal static void Invoke(AsyncRefreshViewModel vm, double value) { vm.CurrentProgressPercentage = value; }
    }
    internal sealed class StaticInstanceHolder79
    {
        internal static void Invoke(AsyncRefreshViewModel vm, string value) { vm.DownloadText = value; }
    }
    internal sealed class CanvasHolder
    {
        internal static string Invoke() { return LocalizedStrings.TheProcess_Downloading; }
    }
    internal sealed class StaticHolder042
    {
        internal static string Invoke() { return Strings.CatalogueOffline; }
    }
    internal sealed class StateHolder062
    {
        internal static System.Threading.CancellationTokenSource Invoke() { return new System.Threading.CancellationTokenSource(); }
    }
    internal sealed class StateHolder094
    {
        internal static bool Invoke(AsyncRefreshViewModel vm) { return vm.RetryingInternet; }
    }
    internal sealed class InstanceHolder003
    {
        internal static void Apply<T>(Microsoft.Practices.Prism.PubSubEvents.PubSubEvent<T> e, T payload) { e.Publish(payload); }
    }
    internal sealed class StaticHolder012
    {
        internal static void Invoke(AsyncRefreshViewModel vm, bool value) { vm.EnableDownloadButtons = value; }
    }
    internal sealed class StateHolder047
    {
        internal static DateTime Invoke() { return DateTime.Now; }
    }
    internal sealed class InstanceHolder066
    {
        internal static string Apply(CancelToken token) { return token.Folder; }
    }
    internal sealed class SingletonHolder0362
    {
        internal static string Invoke() { return App.Properties.Resources.ExchangeSetCheckFailed; }
    }
    internal sealed class SharedHolder110
    {
        internal static void Invoke(AsyncRefreshViewModel vm, bool value) { vm.RetryingInternet = value; }
    }
    internal sealed class StaticHolder037
    {
        internal static IEnumerable<Record> Call(ReconciliationSet set) { return set.Records; }
    }
    internal sealed class CabinetWriter
    {
        internal static ReconciliationSet Call(ICatalogueSyncService service) { return service.ReconciliationAll; }
    }
    internal sealed class EventBroker
    {
        internal static ReconciliationSet Call(ICatalogueSyncService service) { return service.Reconciliation; }
    }
    internal sealed class StaticHolder098
    {
        internal static string Invoke() { return App.Properties.Resources.BuildStateStopped; }
    }
    internal sealed class SharedHolder136
    {
        internal static System.Threading.Tasks.Task Invoke(int milliseconds, System.Threading.CancellationToken token) { return System.Threading.Tasks.Task.Delay(milliseconds, token); }
    }
    internal sealed class SingletonHolder0312
    {
        internal static System.Threading.CancellationToken Call(System.Threading.CancellationTokenSource source) { return source.Token; }
    }
    internal sealed class ChannelHolder
    {
        internal static Exception Invoke() { return new OperationCanceledException(); }
    }
    internal sealed class BellHolder
    {
        internal static AsyncRefreshViewModel.Selectors Invoke() { return new AsyncRefreshViewModel.Selectors(); }
    }
    internal sealed class SingletonHolder025
    {
        internal static string Get(EntryItem item) { return item.Item; }
    }
    internal sealed class InstanceHolder107
    {
        internal static string Get(ISeries series) { return series.Path; }
    }
    internal sealed class SingletonHolder1372
    {
        internal static void Invoke(AsyncRefreshViewModel vm, string value) { vm.ProcessDescription = value; }
    }
    internal sealed class StateHolder014
    {
        internal static void Invoke(AsyncRefreshViewModel vm, bool value) { vm.IsProgressIndeterminate = value; }
    }
    internal sealed class SharedHolder021
    {
        internal static void Invoke(AsyncRefreshViewModel vm, string value) { vm.ExportETADescription = value; }
    }
    internal sealed class SharedHolder068
    {
        internal static int Get(PageProgress progress) { return progress.Completed; }
    }
    internal sealed class SharedHolder081
    {
        internal static int Get(PageProgress progress) { return progress.Total; }
    }
    internal sealed class CobaltHolder
    {
        internal static bool Invoke(ref TimeSpan? value) { return value.HasValue; }
    }
    internal sealed class ImageScaler
    {
        internal static TimeSpan Invoke(ref TimeSpan? value) { return value.Value; }
    }
    internal sealed class StateHolder026
    {
        internal static int Get(List<string> list) { return list.Count; }
    }
    internal sealed class AspenHolder
    {
        internal static List<Record> Items { get { return AppInfo.CatalogueSyncService.Reconciliation.Records.ToList(); } }
    }
    // Catalogue check (CatalogueSyncService) and content download (ContentDownloader).
    internal sealed class SharedHolder007
    {
        internal static TimeSpan Invoke(double hours) { return TimeSpan.FromHours(hours); }
    }
    internal sealed class DiskSpaceChecker
    {
        internal static TimeSpan Invoke(double minutes) { return TimeSpan.FromMinutes(minutes); }
    }
    internal sealed class SingletonHolder0642
    {
        internal static AvailableUpdate Invoke() { return AvailableUpdate.Current; }
    }
    internal sealed class ValueHolder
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
    internal sealed class GeoConverter
    {
        internal static Version UcsxVersion { get { return typeof(UcsServiceClient).Assembly.GetName().Version; } }
    }
}
