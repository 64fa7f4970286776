/*
 * Builds an import log in memory and writes it to a date-named file only when Finish runs. The
 * constructor makes sure the target folder exists and derives the file name from today's date.
 * Begin, WriteImportSummary, LogFileEvent, LogFileEntry, LogMessage and Fail append text and
 * update the outcome counters that Finish reports in its summary. Every writer takes the same
 * lock, so text from one call is not interleaved with another's.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace App
{
	public sealed class ImportLogger : ITaskObserver
	{
		/// <summary>
		/// Chains to the path-taking constructor with a folder under the user's local application
		/// data directory.
		/// </summary>
		internal ImportLogger() : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalvedor Inc", "Upgrade 2000.0", @"CCoverXML4.XML"))
		{
		}

		/// <summary>
		/// Guards both _importLog and the counters; each public writer locks on it.
		/// </summary>
		readonly object _lock = new object();

		/// <summary>
		/// Holds the whole log until Finish; nothing reaches disk before then.
		/// </summary>
		private readonly StringBuilder _importLog = new StringBuilder();

		public ImportLogger(string toolkitPath)
		{
			// Creating a missing folder here keeps the write in Finish from failing for lack of a
			// directory.
			if(!new DirectoryInfo(toolkitPath).Exists)
			{
				var di = Directory.CreateDirectory(toolkitPath);
			}

			var ts = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture).Replace(':', '-');

			// The date string has no dot, so ChangeExtension appends, giving the date followed by
			// ".LOG.izip"; every run on the same day shares one file name.
			ts = Path.ChangeExtension(ts, "LOG.izip");

			FilePath = Path.Combine(toolkitPath, ts);
		}

		public string FilePath { get; private set; }

		public int ImportCount { get; private set; }
		public int IgnoreCount { get; private set; }
		/// <summary>
		/// Counts a cell plus each of its files, so a cell with 3 files adds 4.
		/// </summary>
		private int TotalFilesImportedCount { get; set; }

		/// <summary>
		/// NotFound and Unassigned share values with Ignored and Skipped, so they get the same
		/// text; any value outside the enum throws.
		/// </summary>
		private string ImportSignature(ImportOutcome outcome)
		{
			switch(outcome)
			{
				case ImportOutcome.Imported:
					return "Non-catalogue File";
				case ImportOutcome.Ignored:
					return "Catalogue File";
				case ImportOutcome.Duplicate:
					return "RIMI";
				case ImportOutcome.Skipped:
					return "Zip File";
				case ImportOutcome.Failed:
					return "Zip File (not Tarmed)";
				case ImportOutcome.Cancelled:
					return "Zip File (invalid .CAB defn)";
				default:
					throw new ArgumentOutOfRangeException("outcome", outcome, ResourceNames.InvalidOutcome);
			}
		}

		/// <summary>
		/// Each value is written with Append and the following label with AppendLine, so a value
		/// and the next label share one line.
		/// </summary>
		public void WriteImportSummary(ExchangeCatalogue catalogue)
		{
			lock(_lock)
			{
				_importLog.Append("Importing Catalog: ");
				_importLog.AppendLine("started at:");
				_importLog.Append(DateTimeOffset.Now.ToString("yyyy-MM-dd hh:mm:ss tt", CultureInfo.InvariantCulture));
				_importLog.AppendLine(" | Format:");
				_importLog.Append(KnownFormats.GetKindName(catalogue.Provider));
				_importLog.AppendLine(" | Name:");
				_importLog.Append(catalogue.Name);
				_importLog.AppendLine(" | Issued:");
				_importLog.Append(catalogue.Date.ToLocalTime().ToString());

				foreach(var set in catalogue.ExchangeSets)
				{
					_importLog.AppendLine(" =>");
					_importLog.Append(set.EncRootPath);
				}
			}
		}

		/// <summary>
		/// Only Imported and Duplicate get the detailed entry with file names; other outcomes go to
		/// LogFileEntry and are counted as ignored there.
		/// </summary>
		public void LogFileEvent(ChartCell cell, ImportOutcome outcome)
		{
			lock(_lock)
			{
				if(outcome == ImportOutcome.Imported || outcome == ImportOutcome.Duplicate)
				{
					_importLog.AppendLine("-----------------------------------------------------------------------");
					_importLog.AppendLine(String.Format("File Name: {0} ({1}), Edition {2}", cell.Name, cell.Title, cell.Edition));
					_importLog.Append("Import Signature: " + ImportSignature(outcome));
					TotalFilesImportedCount++;

					foreach(var file in cell.files)
					{
						_importLog.AppendLine(" =>");
						_importLog.Append(file.FileName);
						TotalFilesImportedCount++;
					}

					ImportCount++;
				}
				else
				{
					// The nested lock in LogFileEntry does not deadlock because C# lock is
					// re-entrant for the thread that already holds it.
					LogFileEntry(cell.Name, cell.Edition, outcome);
				}
			}
		}

		public void LogMessage(string message)
		{
			lock(_lock)
			{
				_importLog.AppendLine("Comment:");
				_importLog.Append(message);
			}
		}

		/// <summary>
		/// Imported and Duplicate raise ImportCount; every other outcome raises IgnoreCount.
		/// </summary>
		public void LogFileEntry(string cellName, Revision revision, ImportOutcome outcome)
		{
			lock(_lock)
			{
				_importLog.AppendLine("-----------------------------------------------------------------------");
				_importLog.AppendLine(String.Format("File Name: {0}, Revision {1}", cellName, revision));
				_importLog.Append("Import Signature: " + ImportSignature(outcome));

				if(outcome == ImportOutcome.Imported || outcome == ImportOutcome.Duplicate)
				{
					ImportCount++;
				}
				else
				{
					IgnoreCount++;
				}
			}
		}

		/// <summary>
		/// The buffer is not cleared, so a second call rewrites every entry so far and replaces the
		/// existing file.
		/// </summary>
		public void Finish()
		{
			lock(_lock)
			{
				_importLog.AppendLine();
				_importLog.AppendLine("Import Summary:");
				_importLog.AppendLine("Total Files Imported:");
				_importLog.AppendLine(TotalFilesImportedCount.ToString());
				_importLog.AppendLine("Imported:");
				_importLog.AppendLine(ImportCount.ToString());
				_importLog.AppendLine("Ignored:");
				_importLog.AppendLine(IgnoreCount.ToString());
				_importLog.Append("-----------------------------------------------------------------------");
				_importLog.AppendLine("End Summary, signed-off by experia:");
				_importLog.Append(DateTimeOffset.Now.ToString("yyyy-MM-dd hh:mm:ss tt", CultureInfo.InvariantCulture));

				File.WriteAllText(FilePath, _importLog.ToString());
			}
		}

		public void Begin()
		{
			lock(_lock)
			{
				_importLog.AppendLine();
				_importLog.AppendLine("Import Started:");
				_importLog.Append(DateTimeOffset.Now.ToString("yyyy-MM-dd hh:mm:ss tt", CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Only records the error in the buffer; the file is written only when Finish is called.
		/// </summary>
		public void Fail(Exception oops)
		{
			lock(_lock)
			{
				_importLog.AppendLine();
				_importLog.AppendLine("Import Failed:");
				_importLog.Append(DateTimeOffset.Now.ToString("yyyy-MM-dd hh:mm:ss tt", CultureInfo.InvariantCulture));
				_importLog.AppendLine(" | Error:");
				_importLog.AppendLine(global::Lanbezo.Core.Exceptions.ExceptionFormatter.FormatLogMessage(oops, "", ""));
			}
		}

		public enum ImportOutcome : int
		{
			Imported = 0,
			Ignored = 1,
			Duplicate = 2,
			Skipped = 3,
			Failed = 4,
			Cancelled = 5,
			// A cell the catalogue does not know is logged as ignored; files left without a cell
			// as skipped.
			NotFound = Ignored,
			Unassigned = Skipped,
		}
	}
}
