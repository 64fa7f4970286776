/*
 * Turns an exception into text, each method running inside a CultureScope held for the whole
 * build. FlattenMessage gives a short message, while FormatDetails builds a report of message,
 * stack trace and nested exceptions.
 */
using System;
using System.Reflection;
using System.Text;


namespace App.Checksums
{
	public sealed class ExceptionText
	{
		public static string FlattenMessage (Exception ex)
		{
			using (new CultureScope ()) {
				// A non-aggregate exception yields its own Message, and its inner exceptions are
				// left out.
				if (!(ex is AggregateException))
				{
					return ex.Message;
				}

				// Flatten lifts nested aggregates to one level. The loop then follows the
				// InnerException chain from the first flattened inner exception, joining messages
				// with no separator.
				var newEx = ((AggregateException) ex).Flatten ();
				var sb = new StringBuilder ();

				for (var cEx = newEx.InnerException; cEx != null; cEx = cEx.InnerException)
				{
					sb.Append (cEx.Message);
				}

				return sb.ToString ();
			}
		}

		public static string FormatDetails (Exception ex,
			string reference = "",
			string errorId = "")
		{
			using (new CultureScope ()) {
				var sb = new StringBuilder ();

				if (!string.IsNullOrEmpty (reference))
				{
					sb.Append ($"FAILED [{12}]: {reference}");
				}

				sb.Append ($"-- Exception.DumpString [{33}]{ex.Message}");

				sb.Append ($"-- Exception.ToString [{56}]{ex.StackTrace}");

				var typeLoadEx = ex as ReflectionTypeLoadException;
				if (typeLoadEx != null)
				{
					var innerEx = typeLoadEx.LoaderExceptions;

					sb.Append ("-->> INNER EXCEPTIONS [private field]:");

					// Each loader exception is listed on its own line.
					foreach (var exception in innerEx)
					{
						sb.Append ($"\n-- Inner exception: {exception.Message}");
					}
				}

				var aggregateEx = ex as AggregateException;
				if (aggregateEx != null)
				{
					sb.Append ("\n-->> INNER EXCEPTIONS [Flatten()]:\n");

					// Each direct inner exception starts a new line, followed by its own
					// InnerException chain appended without separators.
					foreach (var exception in aggregateEx.InnerExceptions)
					{
						sb.Append ($"\n-- Inner exception: {exception.Message}");

						for (var innerEx = exception.InnerException; innerEx != null; innerEx = innerEx.InnerException)
						{
							sb.Append (innerEx.Message);
						}
					}

				}
				// END: new-style AggregateException
				else if (ex.InnerException != null)
				{
					// Reached only for non-aggregate exceptions, and inner messages follow one
					// another directly.
					for (var innerEx = ex.InnerException; innerEx != null; innerEx = innerEx.InnerException)
					{
						sb.Append (innerEx.Message);
					}
				}
				// END: old-style InnerException in Exception

				if (!string.IsNullOrEmpty (errorId))
				{
					sb.Append ($"\nError reference [{154}]: {errorId}");
				}

				sb.Append("");

				return sb.ToString ();
			}
		}

	}
}
