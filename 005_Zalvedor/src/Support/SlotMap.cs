/*
 * Maps keys to value-type entries kept in a growable array, with a dictionary giving each key its
 * slot index and a queue holding slots freed by Remove. Add reuses a freed slot first and
 * otherwise takes the next unused one, growing the array when needed. Set and GetRef look up the
 * slot and write to it or expose it in place. The dictionary is created on the first resize.
 */
using System;
using System.Collections.Generic;

namespace Support
{
    internal class SlotMap<TKey, Value> where Value : struct
    {
        private Dictionary<TKey, ushort> dictionary;
        private Queue<ushort> freeSlots;
        private Value[] objectPool;
        private int slotCount;

        public SlotMap() : this(0)
        {
        }

        public SlotMap(int capacity)
        {
            if (capacity > 0)
            {
                EnsureCapacity(capacity);
            }
        }

        public SlotMap(SlotMap<TKey, Value> other)
        {
            objectPool = new Value[other.Capacity];
            // Only the first slotCount entries are in use, so only those are copied; the new array
            // keeps the source's full capacity.
            if (other.objectPool != null) Array.Copy(other.objectPool, objectPool, other.slotCount);
            slotCount = other.slotCount;
            if (other.freeSlots != null) freeSlots = new Queue<ushort>(other.freeSlots);
            if (other.dictionary != null) dictionary = new Dictionary<TKey, ushort>(other.dictionary);
        }

        public int Capacity => objectPool?.Length ?? 0;

        /// <summary>
        /// slotCount counts every slot ever handed out, and freed slots wait in the queue; for
        /// example, three adds and one remove give 3 - 1 = 2.
        /// </summary>
        public int Count => slotCount - (freeSlots?.Count ?? 0);

        public void Clear()
        {
            // The array and its capacity are kept, so later adds reuse slots from zero without
            // reallocating.
            freeSlots?.Clear();
            dictionary?.Clear();
            slotCount = 0;
        }

        private int IndexOf(TKey key)
        {
            // Throws when the key is absent, so Set and GetRef need the key to exist already.
            return dictionary[key];
        }

        private int TryIndexOf(TKey key)
        {
            if (dictionary == null || !dictionary.TryGetValue(key, out ushort index))
            {
                return -1;
            }
            return index;
        }

        private int AllocateSlot()
        {
            if (freeSlots != null && freeSlots.Count > 0)
            {
                // Freed slots are reused before slotCount grows, which keeps the used part of the
                // array dense.
                return freeSlots.Dequeue();
            }
            return slotCount++;
        }

        public void Add(TKey key, Value value)
        {
            int slot = AllocateSlot();
            if (slot >= Capacity)
            {
                // Grows to the next power of two above the slot; for example, slot 4 gives
                // NextPowerOfTwo(5) = 8.
                Resize(NextPowerOfTwo(slot + 1));
            }
            objectPool[slot] = value;
            dictionary[key] = (ushort)slot;
        }

        public bool ContainsKey(TKey key)
        {
            return dictionary != null && dictionary.ContainsKey(key);
        }

        public void Set(TKey key, in Value value)
        {
            int slot = IndexOf(key);
            objectPool[slot] = value;
        }

        public bool Remove(TKey key)
        {
            int slot = TryIndexOf(key);
            if (slot == -1)
            {
                return false;
            }
            dictionary.Remove(key);
            (freeSlots ?? (freeSlots = new Queue<ushort>())).Enqueue((ushort)slot);
            // Clears the freed slot so that it holds no old value until it is reused.
            objectPool[slot] = default(Value);
            return true;
        }

        public ref Value GetRef(TKey key)
        {
            int slot = IndexOf(key);
            // The ref points into the current array, and Array.Resize in a later Add moves the
            // entries to a new array, so writes through an older ref no longer reach the map.
            return ref objectPool[slot];
        }

        public void EnsureCapacity(int capacity)
        {
            if (Capacity < capacity)
            {
                Resize(capacity);
            }
        }

        private void Resize(int newSize)
        {
            Array.Resize(ref objectPool, newSize);
            // This is the only place the dictionary is created, on the first growth, sized to
            // match the array.
            if (dictionary == null)
            {
                dictionary = new Dictionary<TKey, ushort>(newSize);
            }
        }

        private static int NextPowerOfTwo(int n)
        {
            // Spreads the highest set bit of n-1 into all lower bits and then adds one, so 5
            // becomes 4, then 7, then 8; an exact power such as 8 stays 8.
            n--;
            n |= n >> 1;
            n |= n >> 2;
            n |= n >> 4;
            n |= n >> 8;
            n |= n >> 16;
            n++;
            return n;
        }

        public IEnumerable<Value> GetUnorderedValues()
        {
            if (dictionary != null)
            {
                // Walks the dictionary's slot indexes, so freed slots are skipped and the order
                // follows the dictionary, not the array.
                foreach (ushort index in dictionary.Values)
                {
                    yield return objectPool[index];
                }
            }
        }
    }
}
