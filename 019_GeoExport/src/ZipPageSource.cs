/*
 * Reads route data from a zip archive registered under the "kmz" extension. The archive must hold
 * exactly one entry with a fixed file name; that entry is parsed as XML track data, and only the
 * first parsed item becomes the result. The explicit PageSourceBase members forward to the public
 * members below.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Zalvedor.Geo.Routes;
using Zalvedor.Nautical.FrameworkExt;

namespace GeoExport
{
  internal sealed class ZipPageSource :
    PageSourceBase
  {
    bool PageSourceBase.IsKnown(string fileName) => SupportsExtension(fileName);
    System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => ReadEntries(stream);
    System.Collections.Generic.IEnumerable<string> PageSourceBase.Names => SupportedExtensions;
    string PageSourceBase.Label => FormatName;
    #region Init

    /// <summary>
    /// Filled once by the static constructor with the single entry "kmz".
    /// </summary>
    private static readonly List<string> _fileExtensions;
    static ZipPageSource()
    {
      var extensions = new List<string>();
      extensions.Add("kmz");
      _fileExtensions = extensions;
    }

    #endregion

    #region PageSourceBase

    public IEnumerable<string> SupportedExtensions
    {
      get { return _fileExtensions; }
    }

    public string FormatName
    {
      get { return Resources.KML; }
    }

    public bool SupportsExtension(string fileExtension)
    {
      // The argument passes through the extension helper before the lookup in the fixed list.
      return _fileExtensions.Contains(fileExtension.AsFileExtensionWithoutPeriodLower());
    }

    public List<RouteResult> ReadEntries(Stream stream)
    {
      using (var kmzFile = new ZipArchive(stream, ZipArchiveMode.Read))
      {
        // Entry Name excludes the folder path, so matching files in different folders count
        // together; two matches also fail.
        var kmlFiles = kmzFile.Entries.Where(e => e.Name == Defaults.KmlName + "." + Defaults.KmlExtension).ToArray();
        if (kmlFiles.Length != 1)
          throw new RouteParsingException(Resources.InvalidFileFormat_Transparent);
        using (var kmlStream = kmlFiles[0].Open())
        {
          var first = new XmlTrackParser().ParseStream(kmlStream).First(); // First might fail
          var result = new List<RouteResult>();
          // Only the first item's route is kept, paired with the default no-waypoints value.
          result.Add(new RouteResult(first.Route, Defaults.NoWayPointsInfo));
          return result;
        }
      }
    }

    #endregion
  }
}
