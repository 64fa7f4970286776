/*
 * Holds the records of an exchange set catalogue in their original order and indexes them by
 * normalised file path. Each constructor funnels into the private list constructor, which builds a
 * path-to-index dictionary alongside the list. TryGetCatalogEntry normalises the requested path
 * the same way and uses the dictionary to find the record. The Read overloads open an ISO 8211
 * source, parse every record into a CatalogRecord and build the catalogue from them.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Enc.Iso8211;

namespace Zalvedor.Core.Enc.Exchange
{
    public class Catalog031 : IEnumerable<CatalogEntry>
    {
        /// <summary>
        /// File name of the catalogue in an exchange set's ENC_ROOT.
        /// </summary>
        public const string FILE = "CATALOG.031";

        /// <summary>
        /// Keeps the original record order; GetEnumerator walks this list.
        /// </summary>
        private IReadOnlyList<CatalogRecord> catalogEntries;
        /// <summary>
        /// Maps a cleaned path to its position in catalogEntries. Keys are compared
        /// case-sensitively, so "enc_root/a.000" does not match "ENC_ROOT/A.000".
        /// </summary>
        private IReadOnlyDictionary<string, int> filePaths;

        /// <summary>
        /// The sequence is copied into a list so it can be indexed by position and enumerated more
        /// than once.
        /// </summary>
        public Catalog031(IEnumerable<CatalogRecord> recs) 
            : this(recs.ToList())
        {
        }

        /// <summary>
        /// The entries are wrapped in numbered records and then copied into a list by the
        /// constructor above.
        /// </summary>
        public Catalog031(IEnumerable<CatalogEntry> recs) 
            : this(Convert(recs))
        {

        }

        private Catalog031(List<CatalogRecord> recs)
        {
            this.catalogEntries = recs;
            var filePathsDict = new Dictionary<string, int>(recs.Count);
            // If two records clean to the same path, the later index overwrites the earlier one,
            // so lookups return the last of them.
            foreach (var r in recs.Select((c, i) => (CleanPath(c.Entry.File), i)))
                filePathsDict[r.Item1] = r.Item2;
            this.filePaths = filePathsDict;
        }

        /// <summary>
        /// Removes leading and trailing slashes, and replaces all `\` with `/`
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string CleanPath(string str) =>
            str.Trim('\\', '/').Replace('\\', '/');

        public bool TryGetCatalogEntry(string filePath, out CatalogEntry rec)
        {
            // The query is cleaned the same way as the stored keys. For example,
            // "\ENC_ROOT\A.000/" becomes "ENC_ROOT/A.000".
            filePath = CleanPath(filePath);
            if (filePaths.TryGetValue(filePath, out int idx))
            {
                rec = catalogEntries[idx].Entry;
                return true;
            }
            else
            {
                rec = default;
                return false;
            }
        }

        private static IEnumerable<CatalogRecord> Convert(IEnumerable<CatalogEntry> entries)
        {
            // Numbering starts at 1 and rises by one per entry in input order. The sequence is
            // lazy and only runs when the list constructor copies it.
            uint counter = 1;
            foreach (var c in entries)
                yield return new CatalogRecord("0031", counter++, c);
        }

        public static Catalog031 Read(string path)
        {
            using (var r = Iso8211File.OpenRead(path))
                return Read(r);
        }
        public static Catalog031 Read(System.IO.Stream s)
        {
            using (var r = Iso8211File.OpenRead(s))
                return Read(r);
        }

        public static Catalog031 Read(IRecordReader rr)
        {
            var recs = new List<CatalogRecord>();
            // The callback returns true for every record.
            rr.ReadAll(x =>
            {
                recs.Add(new CatalogRecord(x.ToParsed()));
                return true;
            });
            return new Catalog031(recs);
        }

        public IEnumerator<CatalogEntry> GetEnumerator()
        {
            foreach (var r in catalogEntries)
                yield return r.Entry;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() =>
            GetEnumerator();
    }
}
