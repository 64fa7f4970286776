/*
 * Formats an int with singular or plural text: format "file|files" gives "1 file" for 1 and "0
 * files" or "3 files" otherwise.
 */
using System;


namespace App.Checksums
{
	public sealed class SectionFormatter : IFormatProvider, ICustomFormatter
	{
		public object GetFormat (Type formatType)
		{
			return this;
		}

		public string Format (string format, object arg, IFormatProvider formatProvider)
		{
			format ??= "";
			var suffixes = format.Split (new char[] { '|' });

			// Other part counts or non-int arguments fall back to ToString.
			if (suffixes.Length != 2 || !(arg is int))
			{
				return arg?.ToString () ?? string.Empty;
			}

			var count = (int) arg;
			var choice = count == 1 ? 0 : 1;

			return $"{count.ToString ()} {suffixes[choice]}";
		}
	}
}
