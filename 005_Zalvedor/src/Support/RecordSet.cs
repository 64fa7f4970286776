using System.Collections;
using System.Collections.Generic;
using Zalvedor.Core.Enc;
using Zalvedor.Core.Enc.Structures;

namespace Support
{
    /// <summary>
    /// The vector records of one record type, by name, stored in a slot map so that a record can
    /// be handed out and changed by reference.
    /// </summary>
    internal sealed class RecordSet<T> : IEnumerable<T> where T : struct
    {
        private readonly SlotMap<Name, T> records = new SlotMap<Name, T>();

        public RecordSet(RecordType recordType) => RecordType = recordType;

        public RecordType RecordType { get; }

        public int Count => records.Count;

        public bool Contains(Name name) => records.ContainsKey(name);

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name.
        /// </summary>
        public ref T this[Name name] => ref records.GetRef(name);

        public void Insert(Name name, in T record)
        {
            if (records.ContainsKey(name))
                throw new System.InvalidOperationException($"Record {name} is already present");
            records.Add(name, record);
        }

        public void Replace(Name name, in T record) => records.Set(name, in record);

        public bool Remove(Name name) => records.Remove(name);

        public void Clear() => records.Clear();

        public void Reserve(int capacity) => records.EnsureCapacity(capacity);

        public IEnumerator<T> GetEnumerator() => records.GetUnorderedValues().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
