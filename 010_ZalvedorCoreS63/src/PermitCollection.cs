using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// The cell permits of a permit file (PERMIT.TXT): lines starting with ':' are section
    /// headers and blank lines are skipped; every other line starts with a 64-character cell
    /// permit, followed by comma-separated fields that are kept as read.
    /// </summary>
    public sealed class PermitCollection : IPermitProvider, IEnumerable<PermitCollection.Entry>
    {
        private readonly List<Entry> _entries = new List<Entry>();
        private readonly Dictionary<string, Entry> _byCell = new Dictionary<string, Entry>(StringComparer.Ordinal);

        public PermitCollection(IEnumerable<CellPermit> permits)
        {
            foreach (var permit in permits)
                Add(new Entry(permit, string.Empty));
        }

        private PermitCollection() { }

        public static PermitCollection Read(TextReader reader)
        {
            var collection = new PermitCollection();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var text = line.Trim();
                if (text.Length == 0 || text[0] == ':')
                    continue;
                var comma = text.IndexOf(',');
                var permit = comma < 0 ? text : text.Substring(0, comma);
                var rest = comma < 0 ? string.Empty : text.Substring(comma + 1);
                collection.Add(new Entry(new CellPermit(permit), rest));
            }
            return collection;
        }

        public static PermitCollection Load(string path)
        {
            using var reader = File.OpenText(path);
            return Read(reader);
        }

        /// <summary>
        /// A later permit for the same cell replaces an earlier one.
        /// </summary>
        private void Add(Entry entry)
        {
            _entries.Add(entry);
            _byCell[entry.Permit.CellName] = entry;
        }

        public int Count => _entries.Count;

        public CellPermit GetChartPermit(string cellName)
        {
            return cellName != null && _byCell.TryGetValue(cellName, out var entry) ? entry.Permit : null;
        }

        public IEnumerator<Entry> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public sealed class Entry
        {
            internal Entry(CellPermit permit, string fields)
            {
                Permit = permit;
                Fields = fields;
            }

            public CellPermit Permit { get; }

            /// <summary>
            /// The text after the permit (service level, edition, data server, comment).
            /// </summary>
            public string Fields { get; }
        }
    }
}
