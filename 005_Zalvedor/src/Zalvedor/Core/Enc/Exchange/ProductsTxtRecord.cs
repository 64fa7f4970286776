/*
 * Turns one comma-separated line of an exchange-set product catalogue into an immutable record,
 * and exposes it to the rest of the program through IAvailableProduct. Parse reads the fields in a
 * fixed order with SpanParser, builds the cell limit rectangle and the coverage polygon, and
 * passes everything to the constructor. The constructor also derives a compact cell name from the
 * first eight characters of the product name. The record is then read through properties, version
 * helpers and the interface methods for media location and cancelled replacements.
 */
using System;
using Zalvedor.Core.Geo;
using Support;

namespace Zalvedor.Core.Enc.Exchange
{
	/// <summary>
	/// Being a struct, default(ProductsTxtRecord) has a null product name and every other field
	/// zeroed; Exists is how callers tell such an empty value from a parsed one.
	/// </summary>
	public struct ProductsTxtRecord : IAvailableProduct
	{
		private readonly string productName;
		private readonly CellNameText cellName;
		private readonly DateTime? baseIssueDate;
		private readonly int baseEdition;
		private readonly DateTime? updateIssueDate;
		private readonly int latestUpdateNumber;
		private readonly int fileSize;
		private readonly CylRect cellLimit;
		private readonly SPoint[] coverageCoordinates;
		private readonly bool compression;
		private readonly bool encryption;
		private readonly int baseCellUpdateNumber;
		private readonly int latestUpdateNumberOfPreviousEdition;
        private readonly MediaLocation cellMediaLocation;
        private readonly string cancelledReplacements;

		public ProductsTxtRecord(
			string productName,         
			DateTime? baseIssueDate,
			int baseEdition,
			DateTime? updateIssueDate,
			int latestUpdateNumber,
			int fileSize,
			CylRect cellLimit,
			SPoint[] coverageCoordinates,
			bool compression,
			bool encryption,
			int baseCellUpdateNumber,
			int latestUpdateNumberOfPreviousEdition,
			MediaLocation baseLoc,
			string cancelledCellReplacements
		)
		{
			this.productName = productName;
			// The product name must be at least eight characters long: Substring(0, 8) throws
			// ArgumentOutOfRangeException on a shorter name and fails on null.
			this.cellName = CellNameText.From(productName.Substring(0, 8));
			this.baseIssueDate = baseIssueDate;
			this.baseEdition = baseEdition;
			this.updateIssueDate = updateIssueDate;
			this.latestUpdateNumber = latestUpdateNumber;
			this.fileSize = fileSize;
			this.cellLimit = cellLimit;
			this.coverageCoordinates = coverageCoordinates;
			this.compression = compression;
			this.encryption = encryption;
			this.baseCellUpdateNumber = baseCellUpdateNumber;
			this.latestUpdateNumberOfPreviousEdition = latestUpdateNumberOfPreviousEdition;
			cellMediaLocation = baseLoc;
            this.cancelledReplacements = cancelledCellReplacements;
		}

		public string ProductName
		{
			get { return productName; }
		}

		public string GetCellName()
		{
			return CellNameText.ToText(cellName);
		}

		/// <summary>
		/// Both versions use the same base edition and differ only in the update number; with
		/// edition 3, latest update 5 and base cell update 2 this gives (3, 5) here and (3, 2) from
		/// GetBaseVersion.
		/// </summary>
		public CellVersion GetLatestVersion() => new(BaseEdition, LatestUpdateNumber);

		public CellVersion GetBaseVersion() => new(BaseEdition, BaseCellUpdateNumber);

		public DateTime? BaseIssueDate
		{
			get { return baseIssueDate; }
		}

		public int BaseEdition
		{
			get { return baseEdition; }
		}

		public DateTime? UpdateIssueDate
		{
			get { return updateIssueDate; }
		}

		public int LatestUpdateNumber
		{
			get { return latestUpdateNumber; }
		}

		public int FileSize
		{
			get { return fileSize; }
		}

		public CylRect CellLimit
		{
			get { return cellLimit; }
		}

		public SPoint[] CoverageCoordinates
		{
			get { return coverageCoordinates; }
		}

		public bool Compression
		{
			get { return compression; }
		}

		public bool Encryption
		{
			get { return encryption; }
		}

		public int BaseCellUpdateNumber
		{
			get { return baseCellUpdateNumber; }
		}

		public int LatestUpdateNumberOfPreviousEdition
		{
			get { return latestUpdateNumberOfPreviousEdition; }
		}

		public override string ToString()
		{
			return $@"Product {GetCellName()}, {GetLatestVersion()}, base {GetBaseVersion()}";
		}

		/// <summary>
		/// One comma-separated line of PRODUCTS.TXT: product name, base issue date, base edition,
		/// latest update date, latest update number, file size, south, west, north and east cell
		/// limits, coverage coordinates (lat;lon;... pairs), compression and encryption flags (1 or
		/// 0), base cell update number, last update of the previous edition, base cell location and
		/// cancelled cell replacements.
		/// </summary>
		public static ProductsTxtRecord Parse(ReadOnlySpan<char> line)
		{
			// Each SplitUntil call returns the text before the next comma and moves s past it, so
			// the fields must be read in exactly the order the line lists them.
			var s = line;
			var name = SpanParser.SplitUntil(s, ',', out s).Trim().ToString();
			var baseIssueDate = ParseDateTime(SpanParser.SplitUntil(s, ',', out s));
			var baseEdition = ParseInt32(SpanParser.SplitUntil(s, ',', out s));
			var updateIssueDate = ParseDateTime(SpanParser.SplitUntil(s, ',', out s));
			var latestUpdate = ParseInt32(SpanParser.SplitUntil(s, ',', out s));
			var fileSize = ParseInt32(SpanParser.SplitUntil(s, ',', out s));
			var south = ParseDouble(SpanParser.SplitUntil(s, ',', out s));
			var west = ParseDouble(SpanParser.SplitUntil(s, ',', out s));
			var north = ParseDouble(SpanParser.SplitUntil(s, ',', out s));
			var east = ParseDouble(SpanParser.SplitUntil(s, ',', out s));
			var coverage = SpanParser.SplitUntil(s, ',', out s);
			// A flag is true only when its field parses to exactly 1; "0", "2" and an empty or
			// unreadable field (which falls back to 0) all give false.
			var compression = ParseInt32(SpanParser.SplitUntil(s, ',', out s)) == 1;
			var encryption = ParseInt32(SpanParser.SplitUntil(s, ',', out s)) == 1;
			var baseCellUpdate = ParseInt32(SpanParser.SplitUntil(s, ',', out s));
			var previousEditionUpdate = ParseInt32(SpanParser.SplitUntil(s, ',', out s));
			var location = MediaLocation.Parse(SpanParser.SplitUntil(s, ',', out s));
			var cancelled = SpanParser.SplitUntil(s, ',', out s).Trim().ToString();

			// If any of the four limits is missing or unreadable it comes back as NaN and the
			// record gets CylRect.Empty; otherwise the values are passed north, south, east, west,
			// which is not the south, west, north, east order in which they were read.
			var limit = double.IsNaN(south) || double.IsNaN(west) || double.IsNaN(north) || double.IsNaN(east)
				? CylRect.Empty
				: new CylRect(north, south, east, west, AngleUnits.Degree);
			var points = new System.Collections.Generic.List<SPoint>();
			var rest = coverage;
			// Coverage is read as alternating latitude;longitude values, so "50.1;-1.2;50.3;-1.0"
			// yields two points; a pair is dropped if either value is not a number, and an empty
			// coverage field leaves the array empty.
			while (!rest.IsEmpty)
			{
				var lat = ParseDouble(SpanParser.SplitUntil(rest, ';', out rest));
				var lon = ParseDouble(SpanParser.SplitUntil(rest, ';', out rest));
				if (!double.IsNaN(lat) && !double.IsNaN(lon))
					points.Add(SPoint.FromDegs(lat, lon));
			}
			return new ProductsTxtRecord(name, baseIssueDate, baseEdition, updateIssueDate, latestUpdate, fileSize, limit,
				points.ToArray(), compression, encryption, baseCellUpdate, previousEditionUpdate, location, cancelled);
		}

		/// <summary>
		/// Dates must be written as yyyyMMdd; the nullable result lets a blank date field stay
		/// null.
		/// </summary>
		static DateTime? ParseDateTime(in ReadOnlySpan<char> s)
		{
			return SpanParser.ParseNullableDate(s, @"yyyyMMdd");
		}

		static int ParseInt32(in ReadOnlySpan<char> s)
		{
			// 0 is passed as the value to use when the field cannot be read as an integer.
			return SpanParser.ParseInt(s, 0);
		}

		static double ParseDouble(in ReadOnlySpan<char> s)
		{
			// NaN is passed as the fallback so callers can detect a missing value, which the limit
			// and coverage code above relies on.
			return SpanParser.ParseDouble(s, double.NaN);
		}

		public MediaLocation BaseCellLocation => cellMediaLocation;

        public string CancelledCellReplacements => cancelledReplacements;

        MediaLocation IAvailableProduct.GetLocation()
		{
			return cellMediaLocation;
		}

		System.Collections.Generic.IEnumerable<string> IAvailableProduct.GetCancelledCellReplacements()
		{
			// A null or empty field gives an empty sequence; otherwise the names are separated by
			// semicolons, so "A;B" gives "A" and "B".
			return string.IsNullOrEmpty(CancelledCellReplacements)
				? Array.Empty<string>()
				: CancelledCellReplacements.Split(';');
		}

		/// <summary>
		/// Only a record built by the constructor with a non-null name reports true; a default
		/// struct reports false.
		/// </summary>
		public bool Exists => ProductName != null;
    }
}
