using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace App
{
    /// <summary>
    /// The list of entries of a <see cref="FileCache2"/> folder with the week each was issued,
    /// kept as "key TAB year/week" lines in an index file inside the folder.
    /// </summary>
    internal sealed class CacheIndex
    {
        private const string IndexFileName = "index.txt";

        private readonly string path;
        private readonly Dictionary<string, YearWeek> entries = new Dictionary<string, YearWeek>();

        public CacheIndex(string directory)
        {
            path = Path.Combine(directory, IndexFileName);
            if (File.Exists(path))
            {
                foreach (var line in File.ReadAllLines(path))
                {
                    var parts = line.Split('\t');
                    if (parts.Length == 2)
                    {
                        entries[parts[0]] = YearWeek.Parse(parts[1]);
                    }
                }
            }
        }

        /// <summary>Whether the key is listed.</summary>
        public bool c42cd4a6d0a88cbedb0cc6f47e412e49e(string key) => entries.ContainsKey(key);

        /// <summary>The listed keys.</summary>
        public IEnumerable<string> c859e1a5f19f6d2ca7f2622b994656136 => entries.Keys.ToList();

        /// <summary>The week of the key, or null when it is not listed.</summary>
        public YearWeek cf6427f6cec98d423b4fc616c21373e93(string key)
        {
            YearWeek week;
            return entries.TryGetValue(key, out week) ? week : null;
        }

        /// <summary>Removes the key from the index file.</summary>
        public void ca984a76cdcaad7d7c04e252801f40c52(string key)
        {
            if (entries.Remove(key))
            {
                Save();
            }
        }

        /// <summary>Lists the key with its week in the index file.</summary>
        public void c167fc618d4fb13da7d5c414721a69c6a(string key, YearWeek version)
        {
            entries[key] = version;
            Save();
        }

        private void Save()
        {
            File.WriteAllLines(path, entries.Select(entry => entry.Key + "\t" + entry.Value));
        }
    }
}
