using System;
using System.Reflection;
using log4net;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.PubSubEvents;

namespace App
{
    /// <summary>
    /// The logging locator: the Prism logger, the message log shown in the log pane and the
    /// error-report entry points. Filled by the Bootstrapper.
    /// </summary>
    internal static class AppLogger
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AppLogger));

        public static ILoggerFacade DefaultCategory { get; private set; }

        public static IEventAggregator Events { get; private set; }

        /// <summary>The message log behind the log pane.</summary>
        public static IDocumentStore Messenger
        {
            get { return AppInfo.StatusReports; }
        }

        public static IDocumentStore Reports
        {
            get { return AppInfo.StatusReports; }
        }

        public static Feature Settings
        {
            get { return AppInfo.ActiveFeature; }
        }

        public static StatusSink StatusSink { get; } = new StatusSink();

        public static PageCursorFactory CursorFactory { get; } = new PageCursorFactory();

        public static BuildOptions Options { get; } = new BuildOptions();

        /// <summary>The service addresses (the export dialog reads the status address here).</summary>
        public static ServiceEndpoints Service
        {
            get { return AppInfo.Endpoints; }
        }

        internal static void Initialize(ILoggerFacade logger, IEventAggregator eventAggregator)
        {
            DefaultCategory = logger;
            Events = eventAggregator;
        }

        /// <summary>
        /// Logs the error with where it happened and what was being done, and adds it to the
        /// message log when one is set.
        /// </summary>
        public static void LogException(Exception ex, object context, string title, string details)
        {
            string where = context is MethodBase method ? method.DeclaringType + "." + method.Name : Convert.ToString(context);
            string text = ex == null ? string.Concat(where, " ", details) : Lanbezo.Core.Exceptions.ExceptionFormatter.FormatLogMessage(ex, where, details);
            Log.Error(string.IsNullOrEmpty(title) ? text : title + ": " + text, ex);
            IDocumentStore store = AppInfo.StatusReports;
            if (store != null)
            {
                var item = new DocumentItem();
                item.Timestamp = DateTime.Now;
                item.Message = string.IsNullOrEmpty(title) ? (ex != null ? ex.Message : where) : title;
                store.Add(item, true);
            }
        }

        public static void LogException(Exception ex, string title, string details)
        {
            LogException(ex, null, title, details);
        }

        public static void CreateErrorLog(Exception ex, string message, string title, string details)
        {
            LogException(ex, message, title, details);
        }
    }
}
