/*
 * Stores version entries per cell name, lowercasing each name and keeping a sorted set of revision
 * and base-flag pairs for it. All Add overloads feed the one that takes a Revision, which creates
 * a name's set on first use. Find rebuilds a HoldingGroup from that set: the highest base revision
 * plus the non-base revisions sorted after it. Enumeration yields one CellEntry2 per stored name
 * by calling Find, so results reflect every entry added so far.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace App
{
    public sealed class VersionIndex : IItemCollection, IEnumerable<CellEntry2>
    {
        /// <summary>
        /// Keys are lowercased by both Add and Find, so lookups ignore case and enumerated names
        /// come back lowercase.
        /// </summary>
        private readonly Dictionary<string, SortedSet<VersionEntry>> IdpToVersion = new Dictionary<string, SortedSet<VersionEntry>>();

        public void Add(IPolicyVersion package)

        {
            Add( package.Cell.Name.ToLower(), package.VersionNumber, package.IsBase );
        }
        public void Add(string ReportCellName, Revision edition, bool isBaseUpdate)
        {
            // A null name throws here, before the dictionary is touched.
            ReportCellName = ReportCellName.ToLower();
            SortedSet<VersionEntry> core;
            if (!IdpToVersion.TryGetValue(ReportCellName, out core))
            {
                core = new SortedSet<VersionEntry>();
                IdpToVersion[ReportCellName] = core;
            }
            // The set decides equality through CompareTo, so adding the same revision with the
            // same flag again leaves the set unchanged.
            bool newCore = core.Add(new VersionEntry(edition, isBaseUpdate));
        }
        public void Add(string ReportCellName, int edition, int update, bool isBaseUpdate)
        {
            Add( ReportCellName, new Revision(edition, update), isBaseUpdate );
        }
        public void Add(CellEntry2 info)
        {
            // Primary is stored as a base entry only when defined, and every member is stored as
            // non-base.
            if (info.HoldingInfo.Primary.IsDefined)
            {
                Add(info.CellName, info.HoldingInfo.Primary, true);
            }
            foreach (Revision update in info.HoldingInfo.Members)
            {
                Add(info.CellName, update, false);
            }
        }
        public HoldingGroup Find(string ReportCellName)
        {
            ReportCellName = ReportCellName.ToLower();
            SortedSet<VersionEntry> editions;
            bool hasEdition = IdpToVersion.TryGetValue(ReportCellName, out editions);
            if (!hasEdition)
                return HoldingGroup.Empty;
            Revision baseVersion = new Revision();
            List<Revision> currentVersions = new List<Revision>();
            // Walks the entries in ascending order; each base entry restarts the collection. Only entries
            // above the last base are collected. If there is no base entry, every entry is collected
            // and baseVersion stays at the default Revision.
            foreach (VersionEntry edition in editions)
            {
                if (edition.IsBase)
                {
                    baseVersion = edition.VersionNumber;
                    currentVersions.Clear();
                    continue;
                }
                currentVersions.Add(edition.VersionNumber);
            }

            // Example: entries 1.0 base, 1.1, 2.0 base, 2.1 and 2.2 give base 2.0 with members
            // [2.1, 2.2].
            return new HoldingGroup(baseVersion, (IEnumerable<Revision>)currentVersions);
        }
        public IEnumerator<CellEntry2> GetEnumerator()
        {
            foreach (String cellname in IdpToVersion.Keys)
            {
                // Find runs once for each key, and calling Add during enumeration changes the
                // dictionary, which makes the key walk throw.
                yield return new CellEntry2 { CellName = cellname, HoldingInfo = Find(cellname) };
            }
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal sealed class VersionEntry : IComparable<VersionEntry>
        {
            Revision versionNumber;
            bool isBase;
            internal VersionEntry(Revision version, bool isBase)
            {
                this.VersionNumber = version;
                this.IsBase = isBase;
            }
            public Revision VersionNumber { get { return versionNumber; } private set { versionNumber = value; } }
            public bool IsBase { get { return isBase; } private set { isBase = value; } }


            /// <summary>
            /// Orders by revision, then by flag, with false before true. At an equal revision the
            /// non-base entry sorts just before the base one, so Find clears it when the base is
            /// reached.
            /// </summary>
            public int CompareTo(VersionEntry other)
            {
                int result;
                var thisVersion = this.VersionNumber;
                result = thisVersion.CompareTo(other.VersionNumber);
                if (result == 0)
                {
                    bool isBase = this.IsBase;
                    result = isBase.CompareTo(other.IsBase);
                }
                return result;
            }
        }
    }
}
