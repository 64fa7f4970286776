/*
 * Adapts Prism's ILoggerFacade to log4net by mapping each Prism category to a log4net level.
 * Priority is accepted but not used.
 */
using System;
using log4net;
using LogManager = log4net.LogManager;
using Priority = Microsoft.Practices.Prism.Logging.Priority;

namespace App
{
    sealed class Log4NetLoggerFacade : Microsoft.Practices.Prism.Logging.ILoggerFacade
    {
        /// <summary>
        /// The logger is named after the declaring type, which is this facade.
        /// </summary>
        private readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public void Log(string message, Microsoft.Practices.Prism.Logging.Category category, Priority priority)
        {
            switch (category)
            {
                case Microsoft.Practices.Prism.Logging.Category.Debug:
                    Logger.Debug(message);
                    break;
                case Microsoft.Practices.Prism.Logging.Category.Info:
                    Logger.Info(message);
                    break;
                case Microsoft.Practices.Prism.Logging.Category.Warn:
                    Logger.Warn(message);
                    break;
                // Prism's Exception category maps to log4net's Error level.
                case Microsoft.Practices.Prism.Logging.Category.Exception:
                    Logger.Error(message);
                    break;
                // Any category not listed above is logged at Info.
                default:
                    Logger.Info(message);
                    break;
            }
        }
    }
}
