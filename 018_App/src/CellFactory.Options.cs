using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace App {
	public sealed partial class CellFactory {

		/// <summary>
		/// The cache file this catalogue was read from, or null when it was not read from the cache.
		/// </summary>
		public FileInfo CacheSource {
			get; internal set;
		}

		/// <summary>
		/// What an exchange set built from this catalogue includes.
		/// </summary>
		public CatalogueOptions Options {
			get; private set;
		} = new CatalogueOptions();

		/// <summary>
		/// Edition text of the catalogue, written beside a built exchange set.
		/// </summary>
		public string Edition {
			get; internal set;
		}

		/// <summary>
		/// Version text of the catalogue, written beside a built exchange set.
		/// </summary>
		public string Version {
			get; internal set;
		}

		private static void ReadUpdated(CellFactory c,XmlReader x) {
			var e=(XElement)XNode.ReadFrom(x);
			c.UpdateDate=DateTime.Parse(e.Value,CultureInfo.InvariantCulture,DateTimeStyles.AdjustToUniversal|DateTimeStyles.AssumeUniversal);
		}
	}

	/// <summary>
	/// Options of a catalogue for building exchange sets.
	/// </summary>
	public sealed class CatalogueOptions {
		/// <summary>
		/// Whether a build writes the spreading metadata file and the edition files.
		/// </summary>
		public bool IncludeSpreadMeta {
			get; set;
		}
	}

	/// <summary>
	/// Settings shared by the catalogue readers.
	/// </summary>
	internal static class XmlOptions {
		/// <summary>Encoding of a catalogue stream that starts without a byte order mark.</summary>
		internal static readonly Encoding DefaultEncoding=new UTF8Encoding(false);
	}

	/// <summary>
	/// Reads the parts of a catalogue document header.
	/// </summary>
	internal static class ProviderBuilder {
		/// <summary>
		/// Reads a week number written as "year/week", e.g. "2014/22".
		/// </summary>
		internal static YearWeek ReadWeekNumber(XElement e) {
			return YearWeek.Parse(e.Value.Trim());
		}
	}
}
