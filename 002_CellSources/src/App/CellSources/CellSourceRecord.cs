using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Practices.Prism.Logging;
using System.IO;
using System.Xml;
using Lanbezo.Core;
using Lanbezo.Core.Services;
using App.Checksums;
using AutoUpdater;

namespace App.CellSources
{
  /// <summary>
  /// CellSourceRecord is the cache entity value in the Chart Cache. 
  /// </summary>
  public sealed class CellSourceRecord : ICellAcquisitionInfo
  {
    #region Class constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="CellSourceRecord"/> class. 
    /// </summary>
    /// <param name="dateAcquired">The date acquired of the value.</param>
    /// <param name="source">The cell source of the value.</param>
    /// <param name="provider">The provider of the value.</param>
    /// <param name="additionalInfo">The additional info of this cache value.</param>
    public CellSourceRecord(DateTime dateAcquired, CellSource source, string provider, string additionalInfo)
    {
      DateAcquired = dateAcquired;
      Source = source;
      Provider = provider;
      AdditionalInfo = additionalInfo;
    }
    #endregion

    private static readonly string fileName = @"";

    #region Static methods

    /// <summary>
    /// Loads the cache value from a file.
    /// </summary>
    /// <param name="fullName">The full name of the file.</param>
    /// <returns>CellSourceRecord instance, or a default instance if the file doesn't exist.</returns>
    public static ICellAcquisitionInfo Load(string fullName)
    {
      string name = Path.Combine(fullName, fileName);
      // A missing file is not an error: the caller gets a record with DateTime.MinValue and
      // CellSource.Unknown.
      if (File.Exists(name))
      {
        return FromXml(XElement.Load(name));
      }
      return new CellSourceRecord(DateTime.MinValue, CellSource.Unknown, @"", string.Empty);
    }

    /// <summary>
    /// Save cache value to file in the specific path. 
    /// If the path doesn't exists is created.
    /// </summary>
    /// <param name="value">The cache value with the information.</param>
    /// <param name="fullName">The full path name.</param>
    public static void Save(ICellAcquisitionInfo value, string fullName)
    {
      // CreateDirectory also creates any missing parent folders.
      if (!Directory.Exists(fullName))
      {
        Directory.CreateDirectory(fullName);
      }
      // The writer is closed in finally so the file handle is released even when serialization
      // throws. The null check covers a constructor that threw before assignment.
      XmlTextWriter writer = null;
      try
      {
        // The file is written as UTF-16 because Encoding.Unicode is used.
        writer = new XmlTextWriter(Path.Combine(fullName, fileName), System.Text.Encoding.Unicode);
        ToXml(value).Save(writer);
      }
      finally
      {
        if (writer != null)
        {
          writer.Close();
        }
      }
    }

    /// <summary>
    /// Creates a XElement with the information of the given value.
    /// </summary>
    /// <returns>
    /// A System.Xml.Linq.XElement with the information of the given value.
    /// </returns>
    public static XElement ToXml(ICellAcquisitionInfo acv)
    {
      XName rootName = @"";
      object[] content = content = new object[4];
      content[0] = 
        new XElement(@"", acv.Source);
      content[1] = 
        new XElement(@"", acv.Provider);
      // The date is converted to UTC before formatting, so the stored text does not depend on the
      // machine's time zone.
      content[2] = 
        new XElement(@"", acv.DateAcquired.ToUniversalTime().ToString(@"", System.Globalization.CultureInfo.CurrentCulture));
      content[3] = 
        new XElement(@"", acv.AdditionalInfo);
      return new XElement(rootName, content);
    }

    /// <summary>
    /// Create a new cache value from a Xml element with the data.
    /// </summary>
    /// <param name="xelement">The System.Xml.Linq.XElement with the data.</param>
    /// <returns>Instance with de cache value information.</returns>
    public static ICellAcquisitionInfo FromXml(XElement xelement)
    {
      CellSource source = CellSource.Unknown;
      string provider = @"";
      DateTime dtAcquired = DateTime.MinValue;
      string additionalInfo = string.Empty;
      // A null element yields a record made only of defaults.
      if (xelement != null)
      {
        XElement xElementSource = xelement.Element(@"");

        XElement xElementProvider = xelement.Element(@"");

        XElement xElementDateAcquired = xelement.Element(@"");

        XElement xElementAdditionalInfo = xelement.Element(@"");

        // Each child element is optional, and a missing one keeps the default set above.
        if (xElementSource != null)
        {
          // Unknown is passed as the fallback for source text that does not match the enum.
          source = EnumParser<CellSource>.Parse(xElementSource.Value, 
            CellSource.Unknown);
        }
        if (xElementProvider != null)
        {
          provider = xElementProvider.Value;
        }
        if (xElementDateAcquired != null)
        {
          // On failure, TryParse leaves dtAcquired at DateTime.MinValue. A warning is logged and a
          // record is still built rather than throwing.
          if (DateTime.TryParse(xElementDateAcquired.Value, System.Globalization.CultureInfo.CurrentCulture,
            System.Globalization.DateTimeStyles.None, out dtAcquired) == false)
          {
            CoreServices.Logger.Log(string.Concat(@"", 
              xElementDateAcquired.Value, @""), 
              Category.Warn, Priority.High);
          }
        }

        if (xElementAdditionalInfo != null)
        {
          additionalInfo = xElementAdditionalInfo.Value;
        }
      }

      // Every field has a default, so partial or malformed XML still produces a record.
      return new CellSourceRecord(dtAcquired, source, provider, additionalInfo);
    }
    #endregion

    /// <summary>
    /// Gets the cell source of the value.
    /// </summary>
    public CellSource Source { get; private set; }

    /// <summary>
    /// Gets the date the value was acquired. 
    /// </summary>
    public DateTime DateAcquired { get; private set; }

    /// <summary>
    /// Gets or sets the provider of this cache value.
    /// </summary>
    public string Provider { get; set; }

    /// <summary>
    /// Gets the additional information for this cache value.
    /// </summary>
    public string AdditionalInfo { get; private set; }
  }
}
