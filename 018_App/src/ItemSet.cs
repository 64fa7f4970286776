using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    /// <summary>
    /// Membership is by producer id and ordinal name, not by reference, so two separate objects
    /// with the same producer and name count as one item.
    /// </summary>
    internal sealed class ItemSet : HashSet<IMetric>
    {
        public ItemSet(IEnumerable<IMetric> source)
            : base(source, new IdentityComparer())
        {
        }

        public ItemSet()
            : base(new IdentityComparer())
        {
        }

        /// <summary>
        /// Result keeps only items of this set that the other also holds; when both hold an item,
        /// this set's instance is the one kept.
        /// </summary>
        public ItemSet Intersect(ItemSet other)
        {
            var result = new ItemSet();
            foreach (var item in this)
            {
                if (other.Contains(item))
                    result.Add(item);
            }
            return result;
        }

        public ItemSet Except(ItemSet other)
        {
            var result = new ItemSet();
            foreach (var item in this)
            {
                if (!other.Contains(item))
                    result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// With no sets the result is empty, and with one set it is a copy of that set; only items
        /// of the first set are ever candidates.
        /// </summary>
        public static ItemSet IntersectAll(params ItemSet[] sets)
        {
            var result = new ItemSet();
            if (!sets.Any())
                return result;

            var first = sets.First();
            var rest = sets.Skip(1).ToArray();
            foreach (var item in first)
            {
                if (rest.All(s => s.Contains(item)))
                    result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// When several sets hold an equal item, the first instance added stays, because Add
        /// ignores later duplicates.
        /// </summary>
        public static ItemSet UnionAll(params ItemSet[] sets)
        {
            var result = new ItemSet();
            for (int i = 0; i < sets.Length; i++)
            {
                foreach (var item in sets[i])
                    result.Add(item);
            }
            return result;
        }

        internal sealed class IdentityComparer : IComparer<IMetric>, IEqualityComparer<IMetric>
        {
            public int Compare(IMetric x, IMetric y)
            {
                int result = x.Provider.Id.CompareTo(y.Provider.Id);
                if (result != 0)
                    return result;
                return String.CompareOrdinal(x.Name, y.Name);
            }

            public bool Equals(IMetric x, IMetric y)
            {
                return Compare(x, y) == 0;
            }

            /// <summary>
            /// Hashes the producer object while Equals compares Producer.Id, so this stays
            /// consistent only if equal ids give equal producer hashes.
            /// </summary>
            public int GetHashCode(IMetric obj)
            {
                return obj.Name.GetHashCode() ^ obj.Provider.GetHashCode() * Constants.GetInt32(5728);
            }
        }
    }
}
