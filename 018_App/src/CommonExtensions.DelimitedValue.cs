/*
 * Matches a value against a metric's Tags. Blank tags match everything; otherwise the tags split
 * on a two-character separator, and one piece must equal the value exactly, case-sensitively.
 */
using System;
using System.Linq;




namespace App
{
    public static partial class CommonExtensions
    {
        public static bool HasDelimitedValue(this IMetric metric, string value)
        {
            if (string.IsNullOrWhiteSpace(metric.Tags))
                return true;

            var regionNames = metric.Tags;
            var separator = "a" + (char)127;
            return regionNames.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries).Any(value.Equals);
        }
    }
}
