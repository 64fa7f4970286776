/*
 * Holds a week number with its year, created directly, from a date, or by parsing text, and turned
 * back into text or into the Monday of that week. Parse reads two text layouts and widens
 * two-digit years; TryParse turns any exception into false. ToFirstDay depends on a helper that
 * finds the Monday of week 1.
 */
using System;
using System.Globalization;

namespace App
{
    public sealed class YearWeek
    {
        public YearWeek(int week, int year)
        {
            Week = week;
            Year = year;
        }

        public YearWeek(DateTime date)
        {
            // Weeks start on Monday, and week 1 is the first week with at least four days in the
            // year; Year comes from the date itself.
            Week = CultureInfo.InvariantCulture.Calendar
                                               .GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
            Year = date.Year;
        }

        public int Week { get; private set; }
        public int Year { get; private set; }

        public static YearWeek Parse(string value, char separator = '/')
        {
            // Text starting with a space is split on spaces and newlines: the first token, minus
            // its first character, is the week, and the second token is the year.
            if (value.StartsWith(" ", true, CultureInfo.InvariantCulture))
            {
                var parts = value.Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                var week = int.Parse(parts[0].Substring(1), CultureInfo.InvariantCulture);
                var year = int.Parse(parts[1], CultureInfo.InvariantCulture);
                // A year below 100 becomes a 21st-century year, so "14" becomes 2014.
                if (year < 100)
                {
                    year += 2000;
                }
                return new YearWeek(week, year);
            }
            else
            {
                // Separated year and week value e.g. "2014/22" (<YEAR><SEPARATOR><WEEK>)
                var parts = value.Split(separator);
                // Missing parts throw IndexOutOfRangeException and non-numeric parts throw
                // FormatException.
                var year = int.Parse(parts[0], CultureInfo.InvariantCulture);
                var week = int.Parse(parts[1], CultureInfo.InvariantCulture);
                if (year < 100)
                {
                    year += 2000;
                }
                return new YearWeek(week, year);
            }
        }

        public bool IsBefore(YearWeek other)
        {
            // The year decides first and the week only breaks ties, so two equal values give
            // false.
            if (this.Year < other.Year)
            {
                // This week lies in an earlier year
                return true;
            }
            if (this.Year != other.Year)
                return false;
            return this.Week < other.Week;
        }

        public static bool TryParse(string value, out YearWeek result)
        {
            try
            {
                // Uses the default '/' separator; null input fails in StartsWith and is caught
                // below like any other error.
                result = Parse(value);

                return true;
            }
            catch(Exception)
            {
            }
            result = null;
            return false;
        }

        public override string ToString()
        {
            // Writes the layout that Parse reads by default, e.g. "2014/22".
            return string.Format("{0}/{1}", this.Year, this.Week);
        }

        public string FormatWith(char withSeparator)
        {
            return string.Format("{0}{1}{2}", this.Year, withSeparator, this.Week);
        }

        /// <summary>
        /// Returns the week together with the short form of the year.
        /// </summary>
        /// <returns></returns>
        public string ToLabel()
        {
            // Week 5 of 2014 gives "05/14".
            return string.Format(CultureInfo.InvariantCulture, "{0:D2}/{1:D2}", this.Week, this.Year % 100);
        }

        public DateTime ToFirstDay()
        {
            // Get the day of January of the first Monday
            int firstMondayOfTheCalendarWeek = Monday_1_Of_YearCalendarWeek1(this.Year);

            // Calculate the Monday of the calendar week
            int daysOffset = (this.Week - 1) * 7 + (firstMondayOfTheCalendarWeek - 1);

            // The offset can be negative: 1 January 2015 is a Thursday, so the helper returns -2,
            // week 1 gives -3 days, and the result is 29 December 2014.
            var date = new DateTime(this.Year, 1, 1);
            return date.AddDays(daysOffset);
        }

        /// <summary>
        /// Returns the January day of week 1's Monday; zero or below means a day in the previous
        /// December.
        /// </summary>
        private static int Monday_1_Of_YearCalendarWeek1(int year)
        {
            var jan_1_this_year = new DateTime(year, 1, 1);

            switch (jan_1_this_year.DayOfWeek)
            {
                case DayOfWeek.Sunday: return 2;
                case DayOfWeek.Monday: return 1; // 1. Jan
                case DayOfWeek.Tuesday: return 0;
                case DayOfWeek.Wednesday: return -1;
                case DayOfWeek.Thursday: return -2;
                case DayOfWeek.Friday: return 4;
                case DayOfWeek.Saturday: return 3;
                default:
                    throw new NotSupportedException("Day of Week NOT recognized");
            }
        }
    }
}
