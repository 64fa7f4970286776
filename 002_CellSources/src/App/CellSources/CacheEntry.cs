using System;
using System.Globalization;
using System.IO;
using AutoUpdater;

namespace App.CellSources
{
    /// <summary>
    /// Represents a single cached version of a cell.
    /// </summary>
    internal sealed partial class CacheEntry : CacheItem
    {
        private EditionNumber _VersionNumber;
        private DateTime? _IssueDate;
        private bool _IsBase;
        private ICellAcquisitionInfo _Provenance;
        private ChartCell _Parent;

        /// <summary>
        /// Gets or sets the version number.
        /// </summary>
        /// <value>
        /// The version number.
        /// </value>
        public EditionNumber VersionNumber
        {
            get { return _VersionNumber; }
            set { _VersionNumber = value; }
        }
        /// <summary>
        /// Gets or sets the issue date.
        /// </summary>
        /// <value>
        /// The issue date.
        /// </value>
        public DateTime? IssueDate
        {
            get { return _IssueDate; }
            set { _IssueDate = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is base.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is base; otherwise, <c>false</c>.
        /// </value>
        public bool IsBase
        {
            get { return _IsBase; }
            set { _IsBase = value; }
        }
        /// <summary>
        /// Gets or sets the provenance.
        /// </summary>
        /// <value>
        /// The provenance.
        /// </value>
        public ICellAcquisitionInfo Provenance
        {
            get { return _Provenance; }
            set { _Provenance = value; }
        }
        /// <summary>
        /// Gets or sets the container holding this entry.
        /// </summary>
        /// <value>
        /// The parent container.
        /// </value>
        public ChartCell Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        /// <summary>
        /// Gets the full path of this entry.
        /// </summary>
        /// <value>
        /// The full path.
        /// </value>
        public string FullPath
        {
            get
            {
                // Parent must be set, normally by CacheDirectory.AddItem; a null parent makes this
                // throw.
                string parentPath = Parent.FullPath;
                // Invariant culture keeps the folder names as plain digits whatever the current
                // culture.
                string edition = VersionNumber.MajorVersion.ToString(CultureInfo.InvariantCulture);
                // The path is the parent path, then the edition folder, then the update folder.
                // Version 3.2 under "AB\AB1234" gives "AB\AB1234\3\2".
                return Path.Combine(parentPath, edition, VersionNumber.MinorVersion.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets the storage path of this entry.
        /// </summary>
        /// <value>
        /// The storage path.
        /// </value>
        public string StoragePath
        {
            get
            {
                // This follows the FullPath layout under the parent's storage path, so the
                // parent's Provider must be set.
                string parentPath = Parent.StoragePath;
                string edition = VersionNumber.MajorVersion.ToString(CultureInfo.InvariantCulture);
                return Path.Combine(parentPath, edition, VersionNumber.MinorVersion.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
