/*
 * Declares a read-only view of one policy version: its cell, revision number, base and withdrawal
 * flags, file entries and two optional dates.
 */
using System;
using System.Collections.Generic;

namespace App
{
	public interface IPolicyVersion
	{
		IMetric Cell { get; }
		Revision VersionNumber { get; }
		bool IsBase { get; }
		bool IsWithdrawal { get; }
		IReadOnlyList<FileEntry> Entries { get; }
		DateTime? IssueDate { get; }
		DateTime? ApplicationDate { get; }
	}
}
