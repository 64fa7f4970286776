using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using Lanbezo.Core;
using Lanbezo.Core.Exceptions;
using Microsoft.Practices.Prism.Logging;

namespace App.Services
{
    /// <summary>
    /// Logging and network state for the services; messages go to the program's logger
    /// (<see cref="CoreServices.Logger"/>).
    /// </summary>
    internal static class Logger
    {
        internal static NetworkState Network { get; } = new NetworkState();

        internal static ILoggerFacade Facade
        {
            get { return CoreServices.Logger; }
        }

        internal static void Log(Exception exception, Category category, Priority priority)
        {
            Facade.Log(ExceptionFormatter.FormatLogMessage(exception), category, priority);
        }

        /// <summary>
        /// Writes to the trace listeners only, not to the program's log.
        /// </summary>
        internal static void TraceException(Exception exception, string activity)
        {
            Trace.TraceError(ExceptionFormatter.FormatLogMessage(exception, activity));
        }
    }

    internal sealed class NetworkState
    {
        /// <summary>
        /// True when any network interface is up.
        /// </summary>
        internal bool IsAvailable
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }
    }
}
