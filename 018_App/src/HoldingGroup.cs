/*
 * Holds one primary revision plus a list of member revisions. HasPrimary and AllItems check the
 * primary's IsDefined, so a group can carry members without a usable primary, as the shared Empty
 * instance does.
 */
using System.Collections.Generic;
using System.Linq;

namespace App
{
	public sealed class HoldingGroup
    {
        private Revision primary;
        private List<Revision> members;

        public HoldingGroup(Revision primary, IEnumerable<Revision> members)
        {
            this.primary = primary;
            // Copies the sequence into a new list, so later changes to the caller's source don't
            // reach the group.
            this.members = new List<Revision>(members);
        }
        public HoldingGroup(Revision primary, params Revision[] members)
            : this(primary, members.OfType<Revision>())
        {
        }
        private HoldingGroup()
        {
            members = new List<Revision>();
        }
        /// <summary>
        /// One instance shared by every Empty caller: no members, primary left at its default.
        /// </summary>
        private static HoldingGroup empty = new HoldingGroup();
        public static HoldingGroup Empty
        {
            get
            {
                return empty;
            }
        }
        public bool HasPrimary
        {
            get
            {
                return this.primary.IsDefined;
            }
        }
        public Revision Primary
        {
            get
            {
                return primary;
            }
        }
        public Revision Highest
        {
            get
            {
                if (this.members.Any())
                {
                    // Takes the member with the largest Minor, and ties go to the earliest in list
                    // order because OrderByDescending is stable. The primary is never compared, so
                    // it is returned only when there are no members.
                    return this.members.OrderByDescending((Revision o) => o.Minor).First<Revision>();
                }
                return this.primary;
            }
        }
        public IEnumerable<Revision> Members
        {
            get
            {
                return this.members;
            }
        }
        public IEnumerable<Revision> AllItems
        {
            get
            {
                if (this.primary.IsDefined)
                {
                    yield return this.primary;
                }
                foreach (var member in this.members)
                {
                    yield return member;
                }
            }
        }
        public bool Contains(Revision revision)
        {
            // A match on the primary returns true at once; otherwise the members are searched with
            // Revision's equality.
            if (this.primary != revision)
            {
                return this.members.Contains(revision);
            }
            return true;
        }
    }
}
