/*
 * Describes one week's outline: a local flag and update date that are read-only, plus pricing and
 * a week number that can be set.
 */
using System;

namespace App
{
    public interface IWeekOutline
    {
        bool IsLocalOutline
        {
            get;
        }

        ProductCatalog Pricing
        {
            get;
            set;
        }

        DateTime UpdateDate
        {
            get;
        }

        YearWeek WeekNumber
        {
            get;
            set;
        }
    }
}
