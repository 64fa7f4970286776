/*
 * Extensions that round a DateTime down to an interval or move it to month end.
 */
using System;

namespace App.Checksums
{
	public static class DateTimeExtensions
	{
		public static DateTime RoundDownToInterval (this DateTime dateTime)
		{
			return dateTime.AddTicks (-(dateTime.Ticks % EmbeddedResourceReader.ReadInt32 (176)));
		}

		public static DateTime ToEndOfMonth (this DateTime dteDateTime)
		{
			// The result is at midnight, dropping the time of day.
			return new DateTime (dteDateTime.Year, dteDateTime.Month, DateTime.DaysInMonth (dteDateTime.Year, dteDateTime.Month));
		}
	}
}
