using System;
using System.IO;

namespace GeoExport
{
    /// <summary>
    /// The obfuscator's resource decoder is not in the tree: the resource is read as it stands,
    /// and a missing resource fails here.
    /// </summary>
    internal sealed class ResourceDecoder
    {
        internal static byte[] Decode(long key, Stream stream)
        {
            if (stream == null)
                throw new InvalidOperationException("Embedded resource not found");
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}

namespace GeoExport
{
    /// <summary>
    /// Strings of the Properties.Resources manifest that RouteResources reads; that resource is
    /// not in the tree, so the first read throws.
    /// </summary>
    internal sealed class Resources
    {
        internal static string KML => RouteResources.ResourceManager.GetString("KML", RouteResources.Culture);

        internal static string InvalidFileFormat_Transparent => RouteResources.ResourceManager.GetString("InvalidFileFormat_Transparent", RouteResources.Culture);
    }

    /// <summary>
    /// Strongly typed strings of the Resource manifest, which is not in the tree: the first read
    /// throws.
    /// </summary>
    internal sealed class Resource
    {
        private static readonly System.Resources.ResourceManager Manager = new System.Resources.ResourceManager("GeoExport.Resource", typeof(Resource).Assembly);

        internal static string CNSD47 => Manager.GetString("CNSD47");
        internal static string SGpx => Manager.GetString("SGpx");
        internal static string SRte => Manager.GetString("SRte");
        internal static string SRtePt => Manager.GetString("SRtePt");
        internal static string SLat => Manager.GetString("SLat");
        internal static string SLon => Manager.GetString("SLon");
        internal static string SCmt => Manager.GetString("SCmt");
        internal static string SName => Manager.GetString("SName");
        internal static string SOrtoDromica => Manager.GetString("SOrtoDromica");
        internal static string SLoxodromica => Manager.GetString("SLoxodromica");
        internal static string SMethodNotImplemented => Manager.GetString("SMethodNotImplemented");
        internal static string SOZIExplorerRouteFileVersion2 => Manager.GetString("SOZIExplorerRouteFileVersion2");
    }

    /// <summary>
    /// Localized captions of the Languages manifest, which is not in the tree: the first read
    /// throws.
    /// </summary>
    internal sealed class Languages
    {
        private static readonly System.Resources.ResourceManager Manager = new System.Resources.ResourceManager("GeoExport.Languages", typeof(Languages).Assembly);

        internal static string RouteListExcelTitle => Manager.GetString("RouteListExcelTitle");
        internal static string RouteListExcelRouteName => Manager.GetString("RouteListExcelRouteName");
        internal static string RouteListExcelPreparedBy => Manager.GetString("RouteListExcelPreparedBy");
        internal static string RouteListExcelCaptainOrDriver => Manager.GetString("RouteListExcelCaptainOrDriver");
        internal static string RouteListExcelVouch => Manager.GetString("RouteListExcelVouch");
        internal static string RouteListExcelCheckedBy => Manager.GetString("RouteListExcelCheckedBy");
        internal static string RouteListExcelDate => Manager.GetString("RouteListExcelDate");
        internal static string RouteListExcelETD => Manager.GetString("RouteListExcelETD");
    }

    /// <summary>
    /// Keys of the RouteFormat resource strings.
    /// </summary>
    internal enum RouteFormatResourceIdentifier
    {
        UnionPointTripFormat
    }
}

namespace Zalvedor.Geo
{
    /// <summary>
    /// Messages of the InvalidRouteStrings manifest, which is not in the tree: the first read throws.
    /// </summary>
    internal sealed class InvalidRouteStrings
    {
        private static readonly System.Resources.ResourceManager Manager = new System.Resources.ResourceManager("Zalvedor.Geo.InvalidRouteStrings", typeof(InvalidRouteStrings).Assembly);

        internal static string OneOrMoreRoutesRequired => Manager.GetString("OneOrMoreRoutesRequired");
    }
}

namespace Zalvedor.Geo.Routes.RouteFormats
{
    /// <summary>
    /// Route format strings by identifier, read from the RouteFormat manifest, which is not in the
    /// tree: the first read throws.
    /// </summary>
    internal static class RouteFormat
    {
        private static readonly System.Resources.ResourceManager Manager = new System.Resources.ResourceManager("Zalvedor.Geo.Routes.RouteFormats.RouteFormat", typeof(RouteFormat).Assembly);

        internal static string GetResourceString(GeoExport.RouteFormatResourceIdentifier identifier)
        {
            return Manager.GetString(identifier.ToString());
        }
    }
}

namespace Zalvedor.Nautical.Geo
{
    /// <summary>
    /// Export settings of the ExportData manifest, which is not in the tree: the first read throws.
    /// </summary>
    internal static class ExportData
    {
        private static readonly System.Resources.ResourceManager Manager = new System.Resources.ResourceManager("Zalvedor.Nautical.Geo.ExportData", typeof(ExportData).Assembly);

        internal static string CSExportFileExtensionString => Manager.GetString("CSExportFileExtensionString");
    }

    internal static class Time
    {
        /// <summary>
        /// An elapsed time in seconds; empty text is no time, 0.
        /// </summary>
        internal static double TimeParse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            return double.Parse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace Zalvedor.Nautical.FrameworkExt
{
    /// <summary>
    /// A route file whose content does not match its format.
    /// </summary>
    public class RouteParsingException : System.Exception
    {
        public RouteParsingException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A route file that cannot be loaded.
    /// </summary>
    public class RouteLoadException : System.Exception
    {
        public RouteLoadException(string message) : base(message)
        {
        }
    }
}

namespace Zalvedor.Geo.Routes.Enums
{
    /// <summary>
    /// A waypoint's status on the route.
    /// </summary>
    public enum WaypointStatusEnum
    {
        NORMALCOURSE,
        COURSESEGMENT
    }
}
