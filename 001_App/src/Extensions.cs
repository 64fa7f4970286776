using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lanbezo
{
    /// <summary>Log text of an exception.</summary>
    internal static class Extensions
    {
        public static string ToLogString(this Exception ex, string activity, string technical)
        {
            return Lanbezo.Core.Exceptions.ExceptionFormatter.FormatLogMessage(ex, activity, technical);
        }
    }
}

namespace Lanbezo.Core
{
    internal static class UriExtensions
    {
        /// <summary>The image at a pack or file URI.</summary>
        public static ImageSource ToImage(this Uri uri)
        {
            return new BitmapImage(uri);
        }
    }
}

namespace App
{
    internal static class ExceptionExtensions
    {
        /// <summary>Writes the exception to the program's log with what was being done.</summary>
        public static void Log(this Exception ex, string activity, string technical)
        {
            log4net.LogManager.GetLogger(typeof(ExceptionExtensions)).Error(Lanbezo.Extensions.ToLogString(ex, activity, technical));
        }
    }
}
