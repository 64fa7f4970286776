using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Enc;
using Zalvedor.Core.Enc.Structures;

namespace Support
{
    /// <summary>
    /// The feature records of a data set, found by record name or by long name (FOID).
    /// </summary>
    internal sealed class FeatureCollection : IEnumerable<FeatureRecord>
    {
        private readonly SlotMap<Name, FeatureRecord> records = new SlotMap<Name, FeatureRecord>();
        private readonly Dictionary<LongName, Name> byLongName = new Dictionary<LongName, Name>();

        public int Count => records.Count;

        public ref FeatureRecord this[Name name] => ref records.GetRef(name);

        public ref FeatureRecord this[LongName name] => ref records.GetRef(byLongName[name]);

        public void Insert(in FeatureRecord record)
        {
            if (records.ContainsKey(record.Name))
                throw new System.InvalidOperationException($"Feature {record.Name} is already present");
            records.Add(record.Name, record);
            byLongName[record.LongName] = record.Name;
        }

        /// <summary>
        /// Replaces the record of the same name and returns the one it displaced.
        /// </summary>
        public FeatureRecord Replace(in FeatureRecord record)
        {
            var old = records.GetRef(record.Name);
            records.Set(record.Name, in record);
            if (!old.LongName.Equals(record.LongName))
                byLongName.Remove(old.LongName);
            byLongName[record.LongName] = record.Name;
            return old;
        }

        /// <summary>
        /// Removes the named record and returns it; throws KeyNotFoundException for an unknown name.
        /// </summary>
        public FeatureRecord Remove(Name name)
        {
            var old = records.GetRef(name);
            records.Remove(name);
            byLongName.Remove(old.LongName);
            return old;
        }

        public void Clear()
        {
            records.Clear();
            byLongName.Clear();
        }

        public void Reserve(int capacity) => records.EnsureCapacity(capacity);

        public IEnumerable<FeatureRecord> MetaFeatures() => this.Where(f => ObjectClass.IsMetaObjectClass(f.ObjectCode));

        public IEnumerable<FeatureRecord> SkinOfEarthFeatures() => this.Where(f => f.Group == Group.SkinOfEarth);

        public IEnumerator<FeatureRecord> GetEnumerator() => records.GetUnorderedValues().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
