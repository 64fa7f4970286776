/*
 * Builds a read-only collection of per-cell update sets, either by walking a file provider's
 * directories or by reading a catalog. The directory walk is depth-first and matches update files
 * by name. If catalogs are allowed and one exists in a visited folder, the walk stops and the
 * catalog path is used instead. Both paths end in Append, which adds one set per cell and keeps a
 * running count of update files. Before the first Append the list is null, and every count and
 * enumeration treats that as empty.
 */
using System;
using System.IO;
using System.Buffers;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Extensions.FileProviders;
using Support;

namespace Zalvedor.Core.Enc {

	public class CellsOnDisk: IReadOnlyCollection<CellUpdateSet> {
		public CellsOnDisk() {}
		public static CellsOnDisk ScanDirectory(string root) => FromDirectory(new DirectoryFileProvider(root), false);
		public static CellsOnDisk ScanDirectory(IFileProvider fileProvider) => FromDirectory(fileProvider, false);
		public static CellsOnDisk FromDirectory(string root, bool useFoundCatalog=true) => FromDirectory(new DirectoryFileProvider(root), useFoundCatalog);
		public static CellsOnDisk FromDirectory(IFileProvider root, bool useFoundCatalog=true) => LoadFromDirectory(root, "", useFoundCatalog);
		internal static CellsOnDisk LoadFromDirectory(IFileProvider root, string subPath, bool useFoundCatalog) {
			// The stack makes the traversal depth-first; each subdirectory is pushed as the loop
			// visits its parent.
			var relevantDirs = new Stack<string>();
			relevantDirs.Push(subPath);
			var rawFiles = new Dictionary<string,List<UpdateFile>>();
			while (relevantDirs.Count > 0) {
				subPath = relevantDirs.Pop();
				// The first catalog found ends the whole walk, and files already gathered from
				// earlier folders are discarded.
				if (useFoundCatalog) {
					var cat = root.GetFileInfo(subPath + FileAndFolderNames.CATALOG_RELATIVE);
					if (!(cat is NotFoundFileInfo)) {
						if (cat.Exists) {
							using (var inp = cat.CreateReadStream()) {
								var v = Exchange.Catalog031.Read(inp);
								return FromCatalog(root, subPath, v);
							}
						}
					}
				}
				foreach (var item in ReadCellUpdates(root, subPath)) {
					// Only eight-character cell names with at least one file are kept, and a cell
					// found in several folders is merged into one list.
					if (item.Key.Length != 8 || item.Value.Length == 0) continue;
					if (!rawFiles.TryGetValue(item.Key, out var l))
						l=rawFiles[item.Key] = new List<UpdateFile>(item.Value.Length);
					l.AddRange(item.Value);
				}
				foreach (var item in root.GetDirectoryContents(subPath).Where(e => e.IsDirectory)) {
					relevantDirs.Push(subPath + '/' + item.Name);
				}
			}
			var ret = new CellsOnDisk();
			foreach (var itm in rawFiles) {
				// Each cell's files are sorted by Ext ascending before they become a set.
				ret.Append(itm.Key, itm.Value.OrderBy(v => v.Ext).ToArray());
			}
			return ret;
		}

		private static Dictionary<string,UpdateFile[]> ReadCellUpdates(IFileProvider root, string subPath) {
			// Candidates are twelve-character names whose extension digits are all numeric and
			// whose third character sorts before 'I'. Negative Ext values are dropped, and the
			// rest are grouped by CellName.
			return (from hit in root.GetDirectoryContents(subPath)
					where hit.Name.Length == 12 &&
						  Path.GetExtension(hit.Name).Skip(1).All(ch => ch >= '0' && ch <= '9') &&
						  hit.Name[2] < 'I'
					select new UpdateFile(root, subPath + '/' + hit.Name, default)
				  ).Where(v => v.Ext >= 0).GroupBy(v => v.CellName).ToDictionary(v => v.Key, v => v.ToArray());
		}
		public static CellsOnDisk FromCatalog(string catalogPath) {
			var folder = new DirectoryFileProvider(Path.GetDirectoryName(catalogPath));
			var cat = Exchange.Catalog031.Read(catalogPath);
			return FromCatalog(folder, cat);
		}
		public static CellsOnDisk FromCatalog(IFileProvider root, Exchange.Catalog031 cat031)
			=> FromCatalog(root, "", cat031);
		public static CellsOnDisk FromCatalog(IFileProvider root, string subPath, Exchange.Catalog031 cat031) {
			// Backslashes become slashes first, so "A\\CELL.001" and "B/CELL.000" both group under
			// "CELL".
			var pairs = from v in cat031
						where v.Implementation == "enc-s63"
						group v by Path.GetFileNameWithoutExtension(v.File.Replace('\\', '/')) into grp
						select (grp.Key, grp.ToList());
			var ret = new CellsOnDisk();
			foreach (var itm in pairs) {
				// Files are ordered by Version first, then by Ext.
				var l = (from v in itm.Item2 select UpdateFile.FromCatalogEntry(root, subPath, v)).OrderBy(e => e.Version).ThenBy(e => e.Ext).ToArray();
				ret.Append(itm.Key, l);
			}
			return ret;
		}

		public int CellCount => cellUpdateSets?.Count??0;
		public int UpdateCount => updateCount;
		int updateCount;
		List<CellUpdateSet> cellUpdateSets;

		private void Append(string cellName, UpdateFile[] files) {
			// The set is marked Security.Open when any file's signature file exists, and 0
			// otherwise.
			var security = files.Any(v => v.SignatureFile.Exists) ? Security.Open : 0;
			(cellUpdateSets ??= new List<CellUpdateSet>()).Add(new CellUpdateSet(cellName, security, files));
			updateCount += files.Length;
		}
		public static string GetSignatureFileName(string cellFilePath) {
			var chrs = cellFilePath.ToCharArray();
			// Shifts the character ten from the end up by 24: 'A' becomes 'Y', while 'C' passes
			// 'Z' and yields null.
			chrs[chrs.Length - 10] += (char)24;
			if (chrs[chrs.Length - 10] > 'Z')
				return null;
			return new String(chrs);
		}
		public int Count => cellUpdateSets?.Count ?? 0;
		public IEnumerator<CellUpdateSet> GetEnumerator() => (cellUpdateSets?.GetEnumerator()) ?? Enumerable.Empty<CellUpdateSet>().GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
