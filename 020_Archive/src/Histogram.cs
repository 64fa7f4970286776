/*
 * Counts occurrences per key in a dictionary, exposes the totals through an indexer and
 * enumeration, and can print them to the console with the largest count first.
 */
using System.Collections.Generic;
using System.Linq;

namespace Archive
{
    internal sealed class Histogram<TKey> : IEnumerable<KeyValuePair<TKey, ulong>>
    {
        private Dictionary<TKey, ulong> counts = new Dictionary<TKey, ulong>();
        private object syncRoot = new object();

        /// <summary>
        /// Add takes syncRoot, so concurrent Add calls on the same key do not lose increments,
        /// because the Contains check and the update happen inside one lock.
        /// </summary>
        internal void Add(TKey key, int count = 1)
        {
            lock(syncRoot)
            {
                if(Contains(key))
                {
                    this.counts[key] += (ulong)count;
                }
                else
                {
                    this.counts.Add(key, (ulong)count);
                }
            }
        }

        internal bool Contains(TKey key)
        {
            return this.counts.ContainsKey(key);
        }

        internal ulong this[TKey key]
        {
            get
            {
                return this.counts[key];
            }
            set
            {
                // Setting a value creates or overwrites the count without taking the lock.
                this.counts[key] = value;
            }
        }

        internal IEnumerator<KeyValuePair<TKey, ulong>> EnumerateEntries()
        {
            // The cast boxes the dictionary's struct enumerator.
            return (IEnumerator<KeyValuePair<TKey, ulong>>)this.counts.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)this.counts.GetEnumerator();
        }

        IEnumerator<KeyValuePair<TKey, ulong>> IEnumerable<KeyValuePair<TKey, ulong>>.GetEnumerator()
        {
            return (IEnumerator<KeyValuePair<TKey, ulong>>)this.counts.GetEnumerator();
        }

        internal void DumpSorted()
        {
            // Equal counts keep dictionary order because OrderByDescending is stable; a blank line
            // ends the output.
            foreach(var entry in this.counts.OrderByDescending(pair => pair.Value))
            {
                System.Console.WriteLine("{0} {1}", entry.Key, entry.Value);
            }
            System.Console.WriteLine();
        }
    }
}
