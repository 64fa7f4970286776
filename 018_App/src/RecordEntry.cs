using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace App {

	/// <summary>
	/// Permit record for one cell, built only through FromXml so every property is set once from a
	/// single XML element.
	/// </summary>
	internal sealed class RecordEntry : IPolicyVersion {

		private List<FileEntry> entries;

		#region Constructors

		/// <summary>Construct a new UCSX Permit object using information from the given XML source data.</summary>
		internal static RecordEntry FromXml(IMetric cp, XElement root) {
			var permit = new RecordEntry();
			permit.Cell = cp;

			// Read base cell permit info
			permit.VersionNumber = new Revision(
				root.GetElementValue<int>("editionNumber", int.Parse),
				root.GetElementValue<int>("updateNumber", int.Parse)
				);
			permit.IsBase = root.GetElementBoolean("isBase");
			permit.IsWithdrawal = root.GetElementBoolean("isWithdrawal");

			// Each "permits" child becomes one FileEntry; "bin" is parsed with long.Parse, so a
			// missing or non-numeric value throws rather than yielding zero.
			permit.entries = root.Elements("permits").Select(e =>
				new FileEntry(e.GetElementValue("val"),
						e.GetElementValue<long>("bin", long.Parse)
						)
					)
				.ToList();

			// Read UCSX information
			permit.IssueDate = root.GetNullableElementValue<DateTime>("issueDate",
				(str, ic) => DateTime.Parse(str, ic, DateTimeStyles.AssumeUniversal)
				);
			// Dates with no zone marker are read as UTC, so "2020-01-05T10:00:00" is UTC, not
			// local time.
			permit.ApplicationDate = root.GetNullableElementValue<DateTime>("applicationDate",
				(str, ic) => DateTime.Parse(str, ic, DateTimeStyles.AssumeUniversal)
				);
			return permit;
		}

		#endregion

		/// <summary>Get cell permit version details</summary>
		public Revision VersionNumber { get; private set; }
		/// <summary>Get whether this permit is a "Base" release</summary>
		public bool IsBase { get; private set; }
		/// <summary>Get whether this permit is a "Withdrawal" release</summary>
		public bool IsWithdrawal { get; private set; }
		/// <summary>Gets the bins associated with the cell this permit is for.</summary>
		public IReadOnlyList<FileEntry> Entries {
			// Each call returns a new read-only wrapper over the same list, so callers cannot add
			// or remove entries.
			get { return entries.AsReadOnly(); }
		}
		/// <summary>Gets the cell this permit is for</summary>
		public IMetric Cell { get; internal set; }

		public override string ToString() {
			var sb = new System.Text.StringBuilder();
			sb.Append(VersionNumber);
			sb.Append(" - Bin: ");
			// This appends the list's type name, not the individual entries.
			sb.Append(Entries);
			if (IsBase)
				sb.Append(" - Base");
			if (IsWithdrawal)
				sb.Append(" - Withdrawal");
			return sb.ToString();

		}

		#region UCSX Information 

		/// <summary>Get permit issue date</summary>
		public DateTime? IssueDate { get; private set; }
		/// <summary>Get permit application date</summary>
		public DateTime? ApplicationDate { get; private set; }

		#endregion
	}
}
