using AutoUpdater;
using Microsoft.Practices.Prism.Logging;

namespace Lanbezo.Core
{
    /// <summary>
    /// Process-wide services that the program sets at start-up: the settings store and the logger.
    /// </summary>
    public static class CoreServices
    {
        public static IKeyValueStore Settings { get; set; }

        public static ILoggerFacade Logger { get; set; }
    }
}
