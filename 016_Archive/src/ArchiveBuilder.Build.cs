using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Archive
{
    public sealed partial class ArchiveBuilder
    {
        private IniSection _section;
        private List<StoredValueList> _data;

        internal ArchiveBuilder(IniSection parent)
        {
            _data = new List<StoredValueList>();
            _data.Add(new StoredValueList());

            _section = parent;
        }

        private StoredValueList Current
        {
            get
            {
                return _data.Last();
            }
        }

        /// <summary>
        /// Only valid when the section header is Data. It empties the last value group only, so
        /// earlier groups added with AddSection are kept, and stores the instance under the empty
        /// tag.
        /// </summary>
        public void AddValue(object instance)
        {
            if (_section.Header != DataDescriptiveFieldArea.Data)
            {
                throw new NotSupportedException(LanguageResources.TypeMayNotBeInstantiatedProperly);
            }
            Current.Clear();
            Add("", instance);
        }

        /// <summary>
        /// Values go into the last group, the one opened by the most recent AddSection.
        /// </summary>
        public ArchiveBuilder SetValue<T>(string tag, T value)
        {
            Add(tag, value);
            return this;
        }

        /// <summary>
        /// A null nullable is stored as DBNull, so it is written the same way as SetNull.
        /// </summary>
        public ArchiveBuilder SetValue<T>(string tag, T? value) where T : struct
        {
            Add(tag, value.HasValue ? (object)value.Value : DBNull.Value);
            return this;
        }

        public ArchiveBuilder SetNull(string tag)
        {
            Add(tag, DBNull.Value);
            return this;
        }

        /// <summary>
        /// Starts a new repeated group. Later SetValue calls fill it, and Build writes the groups
        /// in the order they were added.
        /// </summary>
        public ArchiveBuilder AddSection()
        {
            _data.Add(new StoredValueList());
            return this;
        }

        /// <summary>
        /// Fields are written in the order set by the section's entries, not in the order the
        /// values were set. A field with no stored value is written as DBNull. Two values with the
        /// same tag in one group make SingleOrDefault throw.
        /// </summary>
        private void Write(PrefixedBinaryWriter writer, StoredValueList data)
        {
            int index = ResourceBlob.ReadInt32(1480);
            while (index < _section.Entries.Count)
            {
                ParsedField field = _section.Entries[index];
                StoredValue instance = data.SingleOrDefault(_ => _.Tag == field.Name);

                object value = DBNull.Value;
                if (instance != null)
                {
                    value = instance.GetValue();
                }

                try
                {
                    writer.WriteObject(value, field);
                }
                catch (Exception ex)
                {
                    // Wraps the failure with the section and field names so the bad value can be
                    // located.
                    throw new InvalidOperationException(string.Format(LanguageResources.ErrorWritingValue, _section.Name, field.Name), ex);
                }

                index += ResourceBlob.ReadInt32(1484);
            }
        }

        /// <summary>
        /// Every group is written in turn, and a single end marker follows the last group rather
        /// than each one.
        /// </summary>
        public ArchiveResult Build()
        {
            MemoryStream ms = new MemoryStream();
            try
            {
                PrefixedBinaryWriter bw = new PrefixedBinaryWriter(ms, Iso8211StringEncodingFactory.Iso8211);
                try
                {
                    foreach (var data in _data)
                    {
                        Write(bw, data);
                    }
                    bw.WriteEndMarker();
                }
                finally
                {
                    if (bw != null)
                    {
                        ((IDisposable)bw).Dispose();
                    }
                }

                return new ArchiveResult(Name, ms.ToArray());
            }
            finally
            {
                if (ms != null)
                {
                    ((IDisposable)ms).Dispose();
                }
            }
        }

        public string Name
        {
            get { return _section.Name; }
        }
    }

    public sealed class ArchiveResult
    {
        private string _tag;
        private byte[] _bytes;

        internal ArchiveResult(string tag, byte[] bytes)
        {
            Tag = tag;
            Bytes = bytes;
        }

        public string Tag
        {
            get
            {
                return _tag;
            }
            private set
            {
                _tag = value;
            }
        }

        public byte[] Bytes
        {
            get
            {
                return _bytes;
            }
            private set
            {
                _bytes = value;
            }
        }
    }

    public sealed class ArchiveWriter
    {
        private Tag _dataDescriptiveRecord;
        private List<ResourcePackage> _entries = new List<ResourcePackage>();

        public ArchiveWriter(Tag dataDescriptiveRecord)
        {
            DataDescriptiveRecord = dataDescriptiveRecord;
        }

        /// <summary>
        /// The entry is counted before the value is set, so the first entry gets 1. The third call
        /// gives 3, counting entries from CreateEntry too.
        /// </summary>
        public ResourcePackage AddEntry()
        {
            ResourcePackage entry = CreateEntry();
            entry.SetEntryValue(PackedStringReader.ReadString(2181), (object)(uint)_entries.Count);
            return entry;
        }

        /// <summary>
        /// Adds an entry without the numbered value that AddEntry sets. It is still written by
        /// WriteTo, in creation order.
        /// </summary>
        public ResourcePackage CreateEntry()
        {
            ResourcePackage entry = new ResourcePackage(DataDescriptiveRecord);
            _entries.Add(entry);
            return entry;
        }

        public Tag DataDescriptiveRecord
        {
            get
            {
                return _dataDescriptiveRecord;
            }
            private set
            {
                _dataDescriptiveRecord = value;
            }
        }

        /// <summary>
        /// The data descriptive record always comes first, then the entries in the order they were
        /// created. Everything is buffered and passed to the writer in one call.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            MemoryStream ms = new MemoryStream();
            try
            {
                TableWriter tw = new TableWriter(ms, Iso8211StringEncodingFactory.Iso8211);
                try
                {
                    tw.WriteDescriptiveRecord(DataDescriptiveRecord);
                    foreach (ResourcePackage entry in _entries)
                    {
                        entry.WritePackage(tw);
                    }
                }
                finally
                {
                    if (tw != null)
                    {
                        ((IDisposable)tw).Dispose();
                    }
                }

                writer.Write(ms.ToArray());
            }
            finally
            {
                if (ms != null)
                {
                    ((IDisposable)ms).Dispose();
                }
            }
        }
    }
}
