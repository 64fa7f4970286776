using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoUpdater;

namespace App.CellSources
{
    /// <summary>
    /// Represents a cached cell directory holding the cached versions of a cell.
    /// </summary>
    /// <remarks>Essentially a wrapper that orders the cached items by version.</remarks>
    public sealed partial class CacheDirectory : ChartCell
    {
        /// <summary>
        /// Entries are ordered by version number alone, so two items with the same version count as
        /// duplicates and only the first one added is kept.
        /// </summary>
        private readonly SortedSet<CacheItem> _Entries;

        private string _RootPath;
        private string _Provider;
        private string _Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheDirectory"/> class.
        /// </summary>
        /// <param name="rootPath">The root path.</param>
        public CacheDirectory(string rootPath)
        {
            // The comparer compares only VersionNumber, which makes version the sole identity of
            // an entry for Add, Remove and RemoveWhere.
            _Entries = new SortedSet<CacheItem>(Comparer<CacheItem>.Create((c1, c2) => c1.VersionNumber.CompareTo(c2.VersionNumber)));
            _RootPath = rootPath;
        }

        /// <summary>
        /// Gets the root path.
        /// </summary>
        internal string RootPath
        {
            get { return _RootPath; }
            private set { _RootPath = value; }
        }
        /// <summary>
        /// Gets the provider.
        /// </summary>
        /// <value>
        /// The provider.
        /// </value>
        public string Provider
        {
            get { return _Provider; }
            internal set { _Provider = value; }
        }
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return _Name; }
            internal set { _Name = value; }
        }

        /// <summary>
        /// Removes the items that have the same version as the specified item.
        /// </summary>
        /// <param name="target">The item whose version is matched.</param>
        /// <returns>The number of items removed.</returns>
        internal int RemoveVersion(CacheItem target)
        {
            // Returns the count removed, which is 0 or 1 because the set already holds at most one
            // entry per version.
            return _Entries.RemoveWhere(r => Equals(r.VersionNumber, target.VersionNumber));
        }

        /// <summary>
        /// Gets the collection of items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public IEnumerable<CacheItem> Items
        {
            get
            {
                return _Entries;
            }
        }

        /// <summary>
        /// Adds the specified item to the directory.
        /// </summary>
        /// <param name="item">The cache item.</param>
        internal void AddItem(CacheItem item)
        {
            // The parent is set before the add, so an item rejected as a duplicate version still
            // points at this directory.
            item.Parent = this;

            // Add returns false when an entry with the same version is already present; that item
            // is then not stored.
            bool result = _Entries.Add(item);
        }

        /// <summary>
        /// Gets the full path of the directory.
        /// </summary>
        /// <value>
        /// The full path.
        /// </value>
        public string FullPath
        {
            get
            {
                // The first two characters of the root path become an extra leading folder, so a
                // root path shorter than two characters throws. With RootPath "AB1234" the result
                // is "AB\AB1234".
                return Path.Combine(RootPath.Substring(0, 2), RootPath);
            }
        }

        /// <summary>
        /// Gets the storage path of the directory.
        /// </summary>
        /// <value>
        /// The storage path.
        /// </value>
        public string StoragePath
        {
            get
            {
                // Provider must be set before this is read; the result is Provider, then the
                // two-character folder, then the root path.
                return Path.Combine(Provider, FullPath);
            }
        }

        /// <summary>
        /// Keeps only the items of the highest major version.
        /// </summary>
        internal void KeepLatestEdition()
        {
            // Max throws InvalidOperationException when the directory has no entries.
            int MaxVersionNumber = _Entries.Max(e => e.VersionNumber.MajorVersion);

            // Every entry whose edition (major version) is below the highest is dropped. Entries
            // with versions 1.0, 2.0, 2.3 leave 2.0 and 2.3.
            int Result = _Entries.RemoveWhere(r => (r.VersionNumber.MajorVersion == MaxVersionNumber ? 0 : 1) == 1);
        }
    }
}
