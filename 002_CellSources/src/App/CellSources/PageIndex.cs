/*
 * Keeps an in-memory catalog of cell directories keyed by cell code, each holding edition records,
 * and moves it to and from an XML catalog file. An index is filled by reading a catalog file
 * (Open, LoadFile, LoadFileAsync), by scanning a country folder for source documents
 * (LoadDirectory), or one record at a time through AddRecord, and Refresh writes it back.
 * Dictionary access is guarded by the syncRoot monitor, while file reads and writes are serialized
 * by a semaphore. The reader expects the element order that BuildContentInternal writes: root,
 * last-updated, last-regenerated, then the chart list.
 */
using Lanbezo.Core.Domain;
using AutoUpdater;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace App.CellSources
{
	internal sealed class PageIndex
	{
		public string Root { get; private set; }

		public DateTime LastUpdated { get; private set; }

		public DateTime LastRegenerated { get; private set; }

		/// <summary>
		/// Cell code to directory; a code appears at most once, and later data for the same code is
		/// added to the existing directory.
		/// </summary>
		private readonly Dictionary<string, CacheDirectory> entries;

		private readonly object syncRoot = new object();

		/// <summary>
		/// A semaphore rather than a monitor so LoadFileAsync can wait asynchronously; it admits
		/// one load or save at a time.
		/// </summary>
		private SemaphoreSlim serializationLock = new SemaphoreSlim(1);

		/// <summary>
		/// Both timestamps start at the current UTC time, so a new index, or one whose file holds
		/// unparsable dates, keeps its construction time.
		/// </summary>
		private PageIndex(string root)
		{
			this.Root = root;
			entries = new Dictionary<string, CacheDirectory>();

			var now = DateTime.UtcNow;

			this.LastUpdated = now;
			this.LastRegenerated = now;
		}

		public IEnumerable<CacheDirectory> GetEntries()
		{
			// Returns the dictionary's live value collection, not a copy, and takes no lock.
			return entries.Values;
		}

		public static PageIndex Open(string path)
		{
			// Root becomes the folder that contains the catalog file, resolved to a full path.
			var collection = new PageIndex(Path.GetDirectoryName(Path.GetFullPath(path)));

			if (!string.IsNullOrWhiteSpace(path))
			{
				// A missing file yields an empty index rather than an error.
				if (File.Exists(path))
				{
					collection.LoadFile(path);
				}
			}

			return collection;
		}

		public static PageIndex Create(string root)
		{
			return new PageIndex(root);
		}

		public static PageIndex LoadDirectory(string root, string country)
		{
			var collection = new PageIndex(root);
			// Files are read from root/country, but each directory and the index keep root itself.
			var path = Path.Combine(root, country);

			if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(Path.GetFullPath(path)))
			{
				return collection;
			}

			// Only files matching u_ch*.xml in any subfolder are read. A file that fails to open
			// is skipped after a debug message.
			var countryFiles = Directory.GetFiles(path, "u_ch*.xml", SearchOption.AllDirectories);

			for (int n = 0; n < countryFiles.Length; n += 1)
			{
				var file = countryFiles[n];

				SourceDocument document;
				try
				{
					document = SourceDocument.Open(file);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Debug.WriteLine(ex.Message, file);
					continue;
				}

				var entry = new CacheEntry();
				entry.VersionNumber = new EditionNumber(document.Edition, document.Update);
				entry.Provenance = CellSourceRecord.Load(Path.GetFullPath(file));
				entry.Status = document.Status;
				entry.IssueDate = new DateTime?(document.IssueDate);

				// The first file for a cell creates its directory and later files add to it;
				// KeepLatestEdition runs after every single add, not once at the end.
				if (collection.GetEntry(document.CellCode) == null)
				{
					var e = new CacheDirectory(root);
					e.CellCode = document.CellCode;
					e.CountryCode = document.CountryCode;

					collection.AddDirectory(e);
				}

				collection.GetEntry(document.CellCode)
					.AddItem(entry);
				collection.GetEntry(document.CellCode)
					.KeepLatestEdition();
			}

			return collection;
		}

		internal void MergeFrom(PageIndex other)
		{
			// Directories whose code already exists here are dropped whole; their items are not
			// merged into the existing directory.
			foreach (var data in other.GetEntries())
			{
				AddDirectory(data);
			}
		}

		internal void LoadFile(string path)
		{
			// Entries read from the file are added to what the index already holds; nothing is
			// cleared first.
			serializationLock.Wait();

			try
			{
				using (var coll = XmlReader.Create(path))
				{
					DeserializeCatalog(coll);
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine(e.Message);
				// Rethrown after logging, so Open passes parse and I/O errors on to its caller.
				throw;
			}
			finally
			{
				serializationLock.Release();
			}
		}

		internal void Refresh(string path)
		{
			// Set before waiting for the semaphore, so the saved value is the time of the call.
			this.LastUpdated = DateTime.UtcNow;
			serializationLock.Wait();

			try
			{
				SerializeNoLock(path);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Debug.WriteLine(ex.Message);
				throw;
			}
			finally
			{
				serializationLock.Release();
			}
		}

		internal async Task LoadFileAsync(string path)
		{
			await serializationLock.WaitAsync();

			try
			{
				using (var coll = XmlReader.Create(path))
				{
					DeserializeCatalog(coll);
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Debug.WriteLine(ex.Message);
				throw;
			}
			finally
			{
				serializationLock.Release();
			}
		}

		private void SerializeNoLock(string file)
		{
			// The XML tree is built once, outside the retry loop, and only the save is repeated.
			var improvedRoot = this.BuildContentInternal();
			XDocument doc = new XDocument(improvedRoot);

			const int NUMBER_OF_TRIES = 8;
			// Only IOException is retried, up to 8 attempts with a 57 ms pause between them; if
			// the file stays locked, attempts 0 to 6 each sleep and attempt 7 rethrows, after at
			// most 7 × 57 = 399 ms of waiting.
			for (int i = 0; i < NUMBER_OF_TRIES; i += 1)
			{
				try
				{
					doc.Save(file);
				}
				catch (IOException)
				{
					if (i == NUMBER_OF_TRIES - 1)
					{
						throw;
					}

					Thread.Sleep(57);
					continue;
				}

				// success
				break;
			}
		}

		public bool HasEntry(string code)
		{
			lock (syncRoot)
			{
				return entries.ContainsKey(code);
			}
		}

		public bool HasMatch(Criteria criteria, EditionNumber match)
		{
			lock (syncRoot)
			{
				if (entries.ContainsKey(criteria.CellCode))
				{
					// Compared with EditionNumber.Equals; an unknown cell gives false.
					return entries[criteria.CellCode].Items.Any(item => item.VersionNumber.Equals(match));
				}

				return false;
			}
		}

		/// <summary>
		/// Adds the edition to the cell's directory, creating the directory on first use. It does
		/// not call KeepLatestEdition, unlike LoadDirectory.
		/// </summary>
		public CacheEntry AddRecord(ChartData data, ICellAcquisitionInfo source)
		{
			lock (syncRoot)
			{
				CacheDirectory entry;
				if (entries.ContainsKey(data.Cell.CellCode))
				{
					entry = entries[data.Cell.CellCode];
				}
				else
				{
					entry = new CacheDirectory(this.Root);
					entry.CountryCode = data.Cell.Country.Code;
					entry.CellCode = data.Cell.CellCode;

					entries.Add(entry.CellCode, entry);
				}

				var item = new CacheEntry();
				item.VersionNumber = data.Version;
				item.Provenance = source;
				item.IssueDate = data.Date;
				item.Status = data.Status;

				entry.AddItem(item);

				return item;
			}
		}

		public CacheDirectory GetEntry(string code)
		{
			lock (syncRoot)
			{
				// HasEntry takes syncRoot again on the same thread; monitor locks are reentrant,
				// so this does not deadlock.
				if (this.HasEntry(code))
				{
					return entries[code];
				}

				return null;
			}
		}

		public int RemoveVersion(CacheItem item)
		{
			lock (syncRoot)
			{
				// The directory is found through the item's Parent; -1 means the cell is unknown,
				// otherwise the directory's own result is returned.
				if (!entries.ContainsKey(item.Parent.CellCode))
				{
					return -1;
				}

				return entries[item.Parent.CellCode]
					.RemoveVersion(item);
			}
		}

		private void AddDirectory(CacheDirectory item)
		{
			lock (syncRoot)
			{
				if (!entries.ContainsKey(item.CellCode))
				{
					entries.Add(item.CellCode, item);
				}
			}
		}

		private XElement BuildContentInternal()
		{
			XElement document = new XElement(Configuration.Current.CatalogRootName);

			// Written in UTC with the configured format and invariant culture, which
			// DeserializeCatalog reads back with AssumeUniversal.
			document.Add(new XElement(Configuration.Current.LastUpdatedTag, this.LastUpdated.ToUniversalTime().ToString(Configuration.Current.ExchangeSetFormatString, CultureInfo.InvariantCulture)));
			document.Add(new XElement(Configuration.Current.LastRegeneratedTag, this.LastRegenerated.ToUniversalTime().ToString(Configuration.Current.ExchangeSetFormatString, CultureInfo.InvariantCulture)));

			// Sorted by cell code so the file's order does not depend on insertion order.
			document.Add(new XElement(Configuration.Current.ChartListTag, this.entries.Values.OrderBy(c => c.CellCode).Select(EntryToXml)));
			return document;
		}

		private static XElement EntryToXml(CacheDirectory directory)
		{
			return new XElement(Configuration.Current.ChartEntryTag,
				new XElement(Configuration.Current.CodeTag, directory.CellCode),
				new XElement(Configuration.Current.CountryCodeTag, directory.CountryCode),
				new XElement(Configuration.Current.EditionListTag, directory.Items.Select(SectionToXml)));
		}

		private static XElement SectionToXml(CacheItem item)
		{
			string date;
			if (!item.IssueDate.HasValue)
			{
				// A missing issue date is written as an empty element; on reading, TryParse fails
				// on it, so IssueDate stays unset.
				date = string.Empty;
			}
			else
			{
				date = item.IssueDate.Value.ToUniversalTime().ToString(Configuration.Current.ExchangeSetFormatString, CultureInfo.InvariantCulture);
			}

			// MinorVersion goes under the update tag and MajorVersion under the edition tag; the
			// reader maps them back the same way.
			return new XElement(Configuration.Current.EditionTag,
				new XElement(Configuration.Current.UpdateNumberTag, item.VersionNumber.MinorVersion),
				new XElement(Configuration.Current.EditionCodeTag, item.VersionNumber.MajorVersion),
				new XElement(Configuration.Current.StatusTag, item.Status),
				CellSourceRecord.ToXml(item.Provenance),
				new XElement(Configuration.Current.DateTag, date));
		}

		private void DeserializeCatalog(XmlReader data)
		{
			// The reader is walked by hand, so the three header elements must come in exactly this
			// order, each holding only text.
			data.MoveToContent();
			if (data.Name != Configuration.Current.CatalogRootName)
			{
				throw new ArgumentException($"{Configuration.Current.CatalogRootName} expected.");
			}

			data.Read();
			data.MoveToContent();

			if (data.Name != Configuration.Current.LastUpdatedTag)
			{
				throw new ArgumentException($"{Configuration.Current.LastUpdatedTag} expected.");
			}

			// Steps onto the text node; a value that does not parse leaves the earlier timestamp
			// in place.
			data.Read();
			if (DateTime.TryParse(data.Value, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var date))
			{
				this.LastUpdated = date;
			}

			// The two reads step over the text node and the closing tag before moving to the next
			// element.
			data.Read();
			data.Read();
			data.MoveToContent();
			if (data.Name != Configuration.Current.LastRegeneratedTag)
			{
				throw new ArgumentException($"{Configuration.Current.LastRegeneratedTag} is not next?!");
			}

			data.Read();
			if (DateTime.TryParse(data.Value, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var regenerated))
			{
				this.LastRegenerated = regenerated;
			}

			data.Read();
			data.Read();
			data.MoveToContent();
			if (data.Name != Configuration.Current.ChartListTag)
			{
				throw new ArgumentException($"{Configuration.Current.ChartListTag} expected.");
			}

			lock (syncRoot)
			{
				// Each child of the chart list is loaded whole through ReadSubtree; end tags of
				// the list and root are passed over by the node-type check until the reader
				// reaches the end.
				while (data.Read())
				{
					data.MoveToContent();
					var nodeType = data.NodeType;

					if (nodeType != XmlNodeType.EndElement && nodeType != XmlNodeType.None)
					{
						var cell = XElement.Load(data.ReadSubtree());
						// Any element other than a chart entry inside the list aborts loading with
						// an exception.
						if (cell.Name != Configuration.Current.ChartEntryTag)
						{
							throw new ArgumentException($"{Configuration.Current.ChartEntryTag} expected.");
						}

						var codeNode = cell.Element(Configuration.Current.CodeTag);
						var countryNode = cell.Element(Configuration.Current.CountryCodeTag);

						// Entries lacking a code or country are skipped without error.
						if (codeNode == null || countryNode == null)
						{
							continue;
						}

						var code = codeNode.Value;

						CacheDirectory editions;
						// A code already present, from this file or earlier data, gets the new
						// editions appended and keeps its existing country code.
						if (entries.ContainsKey(code))
						{
							editions = entries[code];
						}
						else
						{
							editions = new CacheDirectory(this.Root);
							editions.CountryCode = countryNode.Value;
							editions.CellCode = code;

							entries.Add(editions.CellCode, editions);
						}

						// Descendants, so edition elements are found at any depth inside the
						// entry.
						var versionNodes = cell.Descendants(Configuration.Current.EditionTag);

						foreach (var n in versionNodes)
						{
							var updateNode = n.Element(Configuration.Current.UpdateNumberTag);
							var statusNode = n.Element(Configuration.Current.StatusTag);
							var editionNode = n.Element(Configuration.Current.EditionCodeTag);

							int edition;
							int update;

							// Editions lacking edition, update or status, or with non-integer
							// numbers, are skipped; source and date are optional.
							if (editionNode == null || updateNode == null || statusNode == null
								|| !Int32.TryParse(editionNode.Value, out edition)
								|| !Int32.TryParse(updateNode.Value, out update))
							{
								continue;
							}

							var dto = new CacheEntry();
							dto.VersionNumber = new EditionNumber(edition, update);

							var sourceNode = n.Element(Configuration.Current.SourceTag);
							if (sourceNode != null)
							{
								dto.Provenance = CellSourceRecord.FromXml(sourceNode);
							}

							var dateNode = n.Element(Configuration.Current.DateTag);
							if (dateNode != null && DateTime.TryParse(dateNode.Value, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var time))
							{
								dto.IssueDate = new DateTime?(time);
							}

							dto.Status = statusNode.Value.to_cell_status_code();

							editions.AddItem(dto);
						}
					}
				}
			}
		}
	}
}
