/*
 * Pairs a policy version with a format name and derives identity, sizes and text from them.
 * Identifier, Name and Kind are read through Version on every access, and nothing is cached. Size
 * picks the version entry whose Name equals Format, and Overhead and ToString build on that value.
 */
using Zalvedor.Core.Geo;
using System;
using System.Linq;

namespace App
{
    public sealed class PackageEntry
    {
        private IPolicyVersion _version;

        private string _resultRowItem;

        internal PackageEntry(IPolicyVersion Version, string ResultRowItem)
        {
            this.Version = Version;
            this.Format = ResultRowItem;
        }

        public IPolicyVersion Version { get { return this._version; } private set { this._version = value; } }

        public string Format { get { return this._resultRowItem; } private set { this._resultRowItem = value; } }

        public Guid Identifier
        {
            get
            {
                return this.Version.Cell.Provider.Id;
            }
        }

        public string Name
        {
            get
            {
                return this.Version.Cell.Name;
            }
        }

        public Revision Kind
        {
            get
            {
                return this.Version.VersionNumber;
            }
        }

        public Int64 Size
        {
            get
            {
                // Single throws when no entry, or more than one entry, has the Format name. That
                // makes Size, Overhead and ToString fail for such an entry.
                return this.Version.Entries.Single(x => x.Name == this.Format).Size;
            }
        }

        public Int64 Overhead
        {
            get
            {
                if (this.Format == StringTable.Get(1)) return Constants.Get(2576);
                // This is the total of all entries minus this entry, with a Constants floor. For
                // example, entries of 10, 30 and 60 with Format naming the 30 give 100 - 30 = 70,
                // and the result is the larger of 70 and the constant.
                return Math.Max(Constants.Get(2580), this.Version.Entries.Select(x => x.Size).Sum() - this.Size);
            }
        }

        public string Description
        {
            get
            {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, StringTable.Get(8503), Name, Version.VersionNumber, Format);
            }
        }

        public string BuildLogEntry()
        {
            DateTime now = DateTime.Now;
            // now.ToString() runs with the current culture before formatting, so InvariantCulture
            // does not affect the timestamp text.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, StringTable.Get(8534), Identifier, Name, Kind, now.ToString());
        }

        public override string ToString()
        {
            // Integer division truncates to whole MiB. For example, 5,500,000 bytes / 1,048,576
            // gives 5, and anything under 1 MiB shows 0.
            return string.Format(StringTable.Get(8565), Version, Format, (Size / (1024 * 1024)));
        }
    }
}
