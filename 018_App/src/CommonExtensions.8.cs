using System.Globalization;
using System.Text;
using System.Xml;

namespace App
{
    public static partial class CommonExtensions
    {
        /// <summary>
        /// The first child element with the given name, or null when there is none.
        /// </summary>
        public static XmlElement GetChild(this XmlNode node, string name)
        {
            return node[name];
        }

        public static string FormatCurrentCulture(this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        public static StringBuilder AppendLineFormat(this StringBuilder builder, string format, params object[] args)
        {
            return builder.AppendLine(string.Format(CultureInfo.CurrentCulture, format, args));
        }
    }
}
