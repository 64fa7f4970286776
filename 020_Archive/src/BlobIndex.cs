/*
 * Hands out integer indices for byte arrays: Intern returns the index already held for a known key
 * or assigns the next one, and Lookup returns an index that was already assigned.
 */
using System;
using System.Collections.Generic;

namespace Archive
{
    internal sealed class BlobIndex
    {
        private int nextIndex;
        private readonly Dictionary<ulong, Tuple<int, byte[]>> entries = new Dictionary<ulong, Tuple<int, byte[]>>();

        /// <summary>
        /// The key is the first eight bytes in machine byte order, so data needs at least eight
        /// bytes, and arrays that share those bytes share one key.
        /// </summary>
        private static ulong ToKey(
            byte[] data)
        {
            byte[] keyBytes = new byte[sizeof(ulong)];
            Array.Copy(
                    sourceArray:                data,
                    destinationArray:           keyBytes,
                    length:                     sizeof(ulong));
            return BitConverter.ToUInt64(
                                    value:      keyBytes,
                                    startIndex: new int());
        }

        public int Intern(
                byte[] data)
        {
            ulong key = ToKey(
                    data);

            if(this.entries.ContainsKey(key))
            {
                return this.entries[key].Item1;
            }

            int index = nextIndex;
            // Indices step by four (0, 4, 8, …), and Count reports the next value to be handed
            // out.
            this.nextIndex += sizeof(int);

            this.entries.Add(
                    key:    key,
                    value:  Tuple.Create(item1: index, item2: data));

            return index;
        }

        /// <summary>
        /// Throws if the data was never interned.
        /// </summary>
        public int Lookup(byte[] data)
        {
            return this.entries[
                    ToKey(data)].Item1;
        }

        public int Count
        {
            get
            {
                return this.nextIndex;
            }
        }
    }
}
