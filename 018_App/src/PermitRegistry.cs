using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace App
{
	/// <summary>
	/// Contains a List of S-63 UCS Permits (as unencrypted strings) parsed from an XML object (from either a file with the extension .substrings.xml or from the raw output of HTTP NPS-DTP Portal 
	/// </summary>
	// ReSharper disable once UnusedMember.Global
	public sealed class PermitRegistry : IEntryFilter
	{
		/// <summary>
		/// The UCS Permits extracted from the file
		/// </summary>
		private List<PermitRecord> permits;

		/// <summary>
		/// Initializes a new instance of the <see cref="PermitRegistry"/> class.
		/// </summary>
		/// <param name="path">Full path to a the UCS Permits file</param>
		/// <param name="currentDate">The current date, for which to check whether the Permits</param>
		public PermitRegistry(string path, DateTime currentDate) : this(OpenPermitsFile(path), currentDate)
		{
		}

		internal PermitRegistry(Stream stream, DateTime currentDate)
		{
			permits = new List<PermitRecord>();

			// With no stream the registry stays empty, so every lookup returns false or empty.
			if (stream == null)
				return;

			try
			{
				// The registry owns the stream and disposes it after loading, whether parsing
				// succeeds or fails.
				using (stream)
				{
					// The document root must be named xnps; any other root is rejected as an
					// invalid file.
					var root = XDocument.Load(stream).Element("xnps");

					if (root == null)
						throw new FileLoadException("Invalid file");

					var permissions = root.Descendants("permission");

					// Permits whose end-of-day moment is not after currentDate are dropped, and
					// the rest are sorted by Number.
					Permits = permissions.Select(permission =>
						{
							var raw = permission.Element("permitString").Value;
							var region = permission.Element("udiProd").Value;
							var number = raw.Substring(0, 8);
							var issueDate =
								DateTime.ParseExact
								(
									raw.Substring(8, 8),
									"yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None
								);
							// Moves the parsed moment to the last second of the same day, so a
							// permit stays valid through its whole final day; 2018-03-01T00:00:00
							// becomes 2018-03-01T23:59:59.
							issueDate = issueDate.AddDays(1).AddSeconds(-1);
							// 2018-03-01T08:17:39.080Z
							var timestamp =
								DateTime.ParseExact
								(
									permission.Element("timestamp").Value, "yyyy-MM-ddTHH:mm:ss.fffZ", DateTimeFormatInfo.InvariantInfo,
									DateTimeStyles.AdjustToUniversal
								);

							return new PermitRecord
							{
								Number = number,
								Region = region,
								IssueDate = issueDate,
								Name = raw,
								ExpiryDate = timestamp
							};
						})
						.Where(permit => permit.IssueDate > currentDate)
						.OrderBy(permit => permit.Number)
						.ToList();
				}
			}
			catch (System.Xml.XmlException exception)
			{
				// Only XML syntax errors are wrapped; a missing element or a badly formatted date
				// escapes as its own exception type.
				throw new FileLoadException("Invalid file", exception);
			}
		}

		/// <summary>
		/// If the file exists, open it. Doesn't use using as this stream must be returned unencumbered 
		/// </summary>
		/// <param name="path">The filename where File is a Permits.xml file</param>
		/// <returns>A file stream or null</returns>
		private static Stream OpenPermitsFile(string path)
		{
			// Every occurrence of "substrings" in the path is replaced, including any in directory
			// names.
			var permitsPath = path.Replace("substrings", "xml");

			// A missing file yields null, which makes the constructor keep an empty permit list
			// instead of failing.
			return !File.Exists(permitsPath) 
				? null 
				: new FileStream(permitsPath, FileMode.Open, FileAccess.Read, FileShare.Read);
		}

		// ReSharper disable once UnusedMember.Global
		/// <summary>
		/// Determines whether the specified entry has permit.
		/// </summary>
		/// <param name="entry">The entry used to verify the existence of the Permit</param>
		/// <returns>
		///   <c>true</c> if the specified Permits has permit; otherwise, <c>false</c>.
		/// </returns>
		bool IEntryFilter.Matches(IMetric entry) => IsPermitted(entry);

		public bool IsPermitted(IMetric entry)
		{
			if (entry.Provider.Id == KnownFormats.QuinaryId)
				return HasPermitForName(entry);

			// PermitRecord is a struct, so FirstOrDefault yields a default record with a null
			// Number when nothing matches; a non-empty Number therefore means a match was found.
			return !string.IsNullOrEmpty(Permits.FirstOrDefault(permit =>
			{
				// Names of two uppercase letters followed by a digit are handled only by the
				// QuinaryId path, so they never match here even when the name is equal.
				if (IsStandardCellName(permit.Number) || permit.Number != entry.Name)
					return false;

				var kind = KnownFormats.ParseLegacyKind(permit.Region);

				return kind.Equals(entry.Provider.Id);
			}).Number);
		}

		// ReSharper disable once UnusedMember.Global
		/// <summary>
		/// The list of <see cref="Permits"/> that can be used by called for cases like showing a dialog to select a Permit
		/// </summary>
		/// <param name="asOf">The moment after which the permits must still be valid.</param>
		/// <returns>A list of <see cref="Permits"/>to maybe offer to the user in some form</returns>
		public IEnumerable<PermitRecord> PermitsAsOf(DateTimeOffset asOf) => Permits.Where(permit => (DateTimeOffset)permit.IssueDate > asOf);

		/// <summary>
		/// Determines whether the specified entry has permit.
		/// </summary>
		/// <param name="entry">The part used to verify the existence of the Permit</param>
		/// <returns>
		///   <c>true</c> if [has permit] [the specified Permits]; otherwise, <c>false</c>.
		/// </returns>
		private bool HasPermitForName(IMetric entry) => !string.IsNullOrEmpty(Permits.FirstOrDefault(permit => permit.Number == entry.Name).Number);

		/// <summary>
		/// Determines whether the specified cell name has permit.
		/// </summary>
		/// <param name="cellName">The filename used to verify the existence of the Permit</param>
		/// <param name="key">The datatype for which to check the permit</param>
		/// <returns>
		///   <c>true</c> if [has permit] [the specified Permits]; otherwise, <c>false</c>.
		/// </returns>
		public bool HasPermitWithKey(string cellName, Guid key)
		{
			var isStandardCellName = IsStandardCellName(cellName);

			// QuinaryId accepts only standard cell names, while every other key accepts only
			// non-standard names whose region parses to that key.
			if (key == KnownFormats.QuinaryId)
				return isStandardCellName && Permits.Any(permit => permit.Number == cellName);

			if (isStandardCellName)
				return false;

			return !string.IsNullOrEmpty(Permits.FirstOrDefault(permit =>
			{
				if (permit.Number != cellName)
					return false;

				var kind = KnownFormats.ParseLegacyKind(permit.Region);

				return kind.Equals(key);
			}).Number);
		}

		/// <summary>
		/// Determines whether the specified key has permit.
		/// </summary>
		/// <param name="key">The Guid need to verify a Permit</param>
		/// <returns>
		///   <c>true</c> if [has permit] [the specified Permits]; otherwise, <c>false</c>.
		/// </returns>
		public bool HasPermitKey(Guid key)
		{
			if (key.Equals(KnownFormats.QuinaryId))
				return Permits.Any(permit => IsStandardCellName(permit.Number.Substring(0, 3)));

			return Permits.Any(permit => KnownFormats.ParseLegacyKind(permit.Region).Equals(key));
		}

		/// <summary>
		/// Reads the first three characters, so the string must be at least three long or
		/// GetUnicodeCategory throws; Number is always cut to eight characters at load.
		/// </summary>
		private bool IsStandardCellName(string number) =>
			char.GetUnicodeCategory(number, 0) == UnicodeCategory.UppercaseLetter
			&& char.GetUnicodeCategory(number, 1) == UnicodeCategory.UppercaseLetter
			&& char.GetUnicodeCategory(number, 2) == UnicodeCategory.DecimalDigitNumber;

		// ReSharper disable once UnusedMember.Global
		/// <summary>
		/// Determines whether the specified cell name has permit.
		/// </summary>
		/// <param name="cellName">The filename used to verify the existence of the Permit</param>
		/// <returns>
		///   <c>true</c> if [has permit] [the specified Permits]; otherwise, <c>false</c>.
		/// </returns>
		public bool HasNumber(string cellName) => !string.IsNullOrEmpty(Permits.FirstOrDefault(permit => permit.Number == cellName).Number);

		/// <summary>
		/// Gets a UCS HTTP DiscoveryRequestUcsX result string for a named cell
		/// </summary>
		/// <param name="cellName">The cell name</param>
		/// <returns>The string</returns>
		public string GetPermitName(string cellName)
		{
			var permit = Permits.FirstOrDefault(candidate => candidate.Number == cellName);

			// The default record returned for an unknown cell has a null Number, so callers get an
			// empty string rather than null.
			if (string.IsNullOrEmpty(permit.Number))
				return string.Empty;
			return permit.Name;
		}

		/// <summary>
		/// Gets the time stamp of the most recent permit.
		/// </summary>
		/// <returns>null if there is not TimeStamp in the raw Permits XML</returns>
		public DateTime? GetLatestExpiry()
		{
			// Sorting ascending and taking the last element gives the newest timestamp; an empty
			// list gives null.
			var stamped = Permits.Where(x => null != x.ExpiryDate).OrderBy(x => x.ExpiryDate);

			return stamped.Any() ? stamped.Last().ExpiryDate : default;
		}

		/// <summary>
		/// The UCS Permits extracted from the file
		/// </summary>
		// ReSharper disable once UnusedMember.Global
		public List<PermitRecord> Permits
		{
			// The list is handed out directly, so callers can change the registry's contents.
			get => permits;
			private set => permits = value;
		}

		/// <summary>
		/// Gets a Permit
		/// </summary>
		public struct PermitRecord
		{
			/// <summary>The cell name the permit covers</summary>
			public string Number;

			/// <summary>The DiscoveryRequestUCS HTTP result raw XML permit string</summary>
			internal string Name;
			/// <summary> The DNG file the permit ( should be none) or the EC file the permit covers</summary>
			internal string Region;
			/// <summary>The date the permit expires</summary>
			public DateTime IssueDate;
			/// <summary>
			/// The time stamp today when the most recent version of PermitString was produced by
			/// NPS HTTP
			/// </summary>
			internal DateTime? ExpiryDate;
		}
	}
}
