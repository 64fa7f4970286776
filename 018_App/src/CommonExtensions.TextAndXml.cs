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

        /// <summary>
        /// The builder's text without trailing white space.
        /// </summary>
        public static string TrimEnd(this StringBuilder builder)
        {
            return builder.ToString().TrimEnd();
        }

        /// <summary>
        /// The path of an address, with forward slashes and no leading slash, so that it can be
        /// compared with a relative service path.
        /// </summary>
        public static string NormalizeAsRelative(this string url)
        {
            System.Uri uri;
            if (System.Uri.TryCreate(url, System.UriKind.Absolute, out uri) && !uri.IsFile)
                url = uri.AbsolutePath;
            return url.Replace('\\', '/').TrimStart('/');
        }
    }
}
