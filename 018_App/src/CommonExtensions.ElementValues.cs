/*
 * Reads XML child element text and parses it with the invariant culture. A missing child, blank
 * text or a FormatException gives null or default(T) rather than an error.
 */
using System;
using System.Globalization;
using System.Xml.Linq;




namespace App
{
    public static partial class CommonExtensions
    {
        public static string GetElementValue(this XElement element, string name)
        {
            var child = element.Element(name);

            if (child == null)
                return null;

            return child.Value;
        }

        /// <summary>
        /// Only FormatException is caught, so other exceptions from the parser, such as
        /// OverflowException, still propagate.
        /// </summary>
        public static T? GetNullableElementValue<T>(this XElement element, string name, System.Func<string, CultureInfo, T> parser)
        where T : struct
        {
            var text = element.GetElementValue(name);

            if (string.IsNullOrWhiteSpace(text))
                return null;

            try
            {
                return parser(text, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// A missing or blank element and text such as "yes" all give false; bool.Parse accepts
        /// "true" or "false" in any letter case.
        /// </summary>
        public static bool GetElementBoolean(this XElement element, string name)
        {
            return element.GetElementValue(name, (text, culture) => bool.Parse(text));
        }

        /// <summary>
        /// Unlike the nullable form, a missing value here is indistinguishable from a parsed
        /// default, for example 0 for int.
        /// </summary>
        public static T GetElementValue<T>(this XElement element, string name, System.Func<string, CultureInfo, T> parser)
        {
            try
            {
                var text = element.GetElementValue(name);

                if (string.IsNullOrWhiteSpace(text))
                    return default(T);

                return parser(text, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return default(T);
            }
        }
    }
}
