/*
 * Turns exceptions into text, either a short display message or a longer log entry. Both walk
 * InnerException chains and join the messages with no separator. The log form also adds the
 * activity, stack trace, loader errors, each aggregate inner exception and technical data.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Lanbezo.Core.Exceptions
{
    public class ExceptionFormatter
    {
        public static string FormatDisplayMessage(Exception x)
        {
            // A non-aggregate exception yields only its own Message, and its inner exceptions are
            // ignored.
            if (!(x is AggregateException))
                return x.Message;
            var aggregateException = x as AggregateException;
            var allExceptions = aggregateException.Flatten();
            var sb = new StringBuilder();
            // An aggregate's InnerException is its first inner exception, so only that one and its
            // nested chain are joined, and any siblings are left out.
            var e = aggregateException.InnerException;
            while (e != null)
            {
                sb.Append(e.Message);
                e = e.InnerException;
            }

            return sb.ToString();
        }  

        public static string FormatLogMessage(Exception x, string activity = "", string technical = "")
        {
            var sb = new StringBuilder();

            if (!string.IsNullOrEmpty(activity))
            {
                sb.Append($"Activity: {activity}");
            }

            sb.Append($"Exception: {x.Message}");
            sb.Append($"Called: {x.StackTrace}");
            // Type-load failures keep their causes in LoaderExceptions, so each one is appended
            // after a DETAIL marker.
            if (x is ReflectionTypeLoadException typeLoadException)
            {
                var excepts = typeLoadException.LoaderExceptions;
                sb.Append($"DETAIL: ");
                foreach (var ex in excepts)
                    sb.Append($"Exception: {ex.Message}"); 
            }

            if (x is AggregateException aggregateException)
            {
                var allExceptions = aggregateException.Flatten();
                sb.Append("INNER Exceptions");
                // Each inner exception of the aggregate is written, followed by its own nested
                // chain.
                foreach (var iex in aggregateException.InnerExceptions)
                {
                    sb.Append($"Exception: {iex.Message}");

                    var e = iex.InnerException;
                    while (e != null)
                    {
                        sb.Append(e.Message);
                        e = e.InnerException;
                    }
                }

            }
            else if (x.InnerException != null)
            {
                for (var e = x.InnerException; e != null; e = e.InnerException)
                {
                    sb.Append(e.Message);
                }
            }

            if (!string.IsNullOrEmpty(technical))
                sb.Append($"DATA: {technical}");

            // The sections have no separators, so this trailing newline is the only break that
            // ends the entry.
            sb.Append("\n");
            return sb.ToString();
        }
    }
}
