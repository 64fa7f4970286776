using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.PubSubEvents;

namespace App
{
    /// <summary>
    /// The static locator the view models use: the services composed by the Bootstrapper, the
    /// shared selection state and the error-report entry points.
    /// </summary>
    internal static class AppInfo
    {
        public static IEventAggregator EventAggregator { get; private set; }

        public static ILoggerFacade Logger { get; private set; }

        public static ILoggerFacade DefaultCategory
        {
            get { return Logger; }
        }

        public static ISettingsProvider SettingsStore { get; private set; }

        public static ICatalogueSyncService CatalogueSyncService { get; private set; }

        public static ICatalogueSyncService CatalogueSync
        {
            get { return CatalogueSyncService; }
        }

        public static ICatalogueSyncService CatalogueService
        {
            get { return CatalogueSyncService; }
        }

        public static IDocumentStore StatusReports { get; private set; }

        /// <summary>The message log, under the name the cache cleaner uses.</summary>
        public static IDocumentStore Data
        {
            get { return StatusReports; }
        }

        public static IFeedSource Feeds { get; private set; }

        /// <summary>The own ship over the location service; OwnShip is the chart view's name for it.</summary>
        public static OwnShip Ownship { get; private set; }

        public static OwnShip OwnShip
        {
            get { return Ownship; }
        }

        /// <summary>The exchange-set view model, whose IsBusy tells whether a session runs.</summary>
        public static AsyncRefreshViewModel CurrentSession
        {
            get { return AsyncRefreshViewModel.Current; }
        }

        /// <summary>The chart view model; Views, Shell and ChartDisplay all refresh the chart.</summary>
        public static NavigationViewModel Views
        {
            get { return NavigationViewModel.Current; }
        }

        public static NavigationViewModel Shell
        {
            get { return NavigationViewModel.Current; }
        }

        public static NavigationViewModel ChartDisplay
        {
            get { return NavigationViewModel.Current; }
        }

        /// <summary>The selection state (ShellState); every name below reads the same object.</summary>
        public static Feature ActiveFeature { get; private set; }

        public static Feature Session
        {
            get { return ActiveFeature; }
        }

        public static Feature Preferences
        {
            get { return ActiveFeature; }
        }

        public static Feature Settings
        {
            get { return ActiveFeature; }
        }

        public static Feature CurrentSelection
        {
            get { return ActiveFeature; }
        }

        public static Feature ChartOverlay
        {
            get { return ActiveFeature; }
        }

        /// <summary>The activation state and its permit filter (a stand-in that refuses).</summary>
        public static Activation Current { get; private set; }

        public static Activation Configuration
        {
            get { return Current; }
        }

        public static Licence Licence { get; private set; }

        public static Leasing Leasing { get; private set; }

        /// <summary>The catalogue service under the names its callers use.</summary>
        public static ICatalogueSyncService Catalog
        {
            get { return CatalogueSyncService; }
        }

        public static ICatalogueSyncService Store
        {
            get { return CatalogueSyncService; }
        }

        public static ICatalogueSyncService Updater
        {
            get { return CatalogueSyncService; }
        }

        public static CatalogueStore ChartStore
        {
            get { return CatalogueSyncService.CatalogueStore; }
        }

        /// <summary>The held editions of the cells (CatalogueSyncService's IEditionLookup).</summary>
        public static object EditionSource
        {
            get { return CatalogueSyncService; }
        }

        public static ServiceConnection Connection { get; private set; }

        public static ServiceEndpoints Endpoints { get; private set; }

        public static RouteImporter RouteImporter { get; private set; }

        public static UsageReporter UsageReporter { get; private set; }

        public static ChartUpdates Charts { get; private set; }

        /// <summary>How the catalogue reconciliation chooses held cells (ReconciliationMode): its default.</summary>
        public static int ReconciliationLevel
        {
            get { return (int)ReconciliationMode.Default; }
        }

        internal static void Initialize(CompositionContainer container, ILoggerFacade logger, IEventAggregator eventAggregator)
        {
            EventAggregator = eventAggregator;
            Logger = logger;
            // The catalogue service reads the activation's product while it is made.
            Current = new Activation();
            SettingsStore = container.GetExportedValue<ISettingsProvider>();
            Lanbezo.Core.CoreServices.Logger = logger;
            Lanbezo.Core.CoreServices.Settings = SettingsStore as AutoUpdater.IKeyValueStore;
            StatusReports = container.GetExportedValue<IDocumentStore>();
            Feeds = container.GetExportedValue<IFeedSource>();
            ActiveFeature = container.GetExportedValue<Feature>();
            Ownship = new OwnShip(container.GetExportedValue<AutoUpdater.ILocationService>());
            CatalogueSyncService = container.GetExportedValue<ICatalogueSyncService>();
            Licence = new Licence();
            Leasing = new Leasing();
            Connection = new ServiceConnection(container.GetExport<App.Services.SyncServiceBase>());
            Endpoints = new ServiceEndpoints();
            RouteImporter = new RouteImporter(container.GetExportedValue<App.Services.IRouteProvider>());
            UsageReporter = new UsageReporter();
            Charts = new ChartUpdates();
        }

        public static void LogException(Exception ex, object context, string title, string details)
        {
            AppLogger.LogException(ex, context, title, details);
        }

        public static void LogError(Exception ex, object context, string title)
        {
            AppLogger.LogException(ex, context, title, "");
        }

        public static void LogError(Exception ex, object context, string title, string details)
        {
            AppLogger.LogException(ex, context, title, details);
        }

        public static void ReportError(Exception ex, string message, string title, string details)
        {
            AppLogger.LogException(ex, message, title, details);
        }

        public static void Log(Exception ex, string message, string title)
        {
            AppLogger.LogException(ex, message, title, "");
        }

        public static void Log(Exception ex, string message, string title, string details)
        {
            AppLogger.LogException(ex, message, title, details);
        }

        public static void SendSupport(Exception ex, string title, string description, string details)
        {
            AppLogger.LogException(ex, description, title, details);
        }

        public static void HandleException(Exception ex, string title, string description, string details)
        {
            AppLogger.LogException(ex, description, title, details);
        }

        public static void WriteExceptionMessage(Exception ex, string context, string title, string details)
        {
            AppLogger.LogException(ex, context, title, details);
        }

        public static void CatastrophicFailure(Exception ex, string context)
        {
            AppLogger.LogException(ex, context, "", "");
        }

        public static void CatastrophicFailure(Exception ex, string context, string details)
        {
            AppLogger.LogException(ex, context, "", details);
        }

        /// <summary>True when the error, or one it wraps, comes from the network.</summary>
        public static bool IsConnectionError(Exception ex)
        {
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (e is WebException || e is HttpRequestException || e is SocketException)
                    return true;
            }
            return false;
        }
    }
}
