using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Zalvedor.Core.Enc.Iso8211
{
    /// <summary>
    /// One record of an ISO 8211 file: its fields in directory order. Field 0 of a data record is
    /// the record identifier field ("0001").
    /// </summary>
    public readonly struct RecordHandle
    {
        private readonly Iso8211File file;
        private readonly byte[] data;
        private readonly FieldEntry[] fields;

        internal RecordHandle(Iso8211File file, byte[] data, byte leaderId, int fieldControlLength, FieldEntry[] fields)
        {
            this.file = file;
            this.data = data;
            this.fields = fields;
            LeaderId = leaderId;
            FieldControlLength = fieldControlLength;
        }

        /// <summary>
        /// Leader identifier: 'L' for the data descriptive record, 'D' or 'R' for data records.
        /// </summary>
        public byte LeaderId { get; }

        internal int FieldControlLength { get; }

        public int Count => fields?.Length ?? 0;

        public FieldHandle this[int index]
        {
            get
            {
                var e = fields[index];
                return new FieldHandle(file, e.Tag, new ReadOnlyMemory<byte>(data, e.Start, e.Length));
            }
        }

        /// <summary>
        /// Finds the first field with the tag.
        /// </summary>
        public bool TryGetField(Tag tag, out FieldHandle field)
        {
            for (int i = 0; i < Count; ++i)
            {
                if (fields[i].Tag == tag)
                {
                    field = this[i];
                    return true;
                }
            }
            field = default;
            return false;
        }

        /// <summary>
        /// Decodes every field with the formats of the DDR.
        /// </summary>
        public ParsedRecord ToParsed()
        {
            var list = new List<ParsedField>(Count);
            for (int i = 0; i < Count; ++i)
                list.Add(this[i].ToParsed());
            return new ParsedRecord(list);
        }
    }

    /// <summary>
    /// One field of a record. Data leaves out the field terminator.
    /// </summary>
    public readonly struct FieldHandle
    {
        private readonly Iso8211File file;
        private readonly ReadOnlyMemory<byte> raw;

        internal FieldHandle(Iso8211File file, Tag tag, ReadOnlyMemory<byte> raw)
        {
            this.file = file;
            this.raw = raw;
            Tag = tag;
        }

        public Tag Tag { get; }

        public ReadOnlyMemory<byte> Data
        {
            get
            {
                var span = raw.Span;
                // National text fields (UCS-2) end with the two-byte terminator 1E 00.
                if (Tag == Tag.NATF && span.Length >= 2 && span[span.Length - 2] == Iso8211File.FieldTerminator && span[span.Length - 1] == 0)
                    return raw.Slice(0, raw.Length - 2);
                if (span.Length >= 1 && span[span.Length - 1] == Iso8211File.FieldTerminator)
                    return raw.Slice(0, raw.Length - 1);
                return raw;
            }
        }

        public int Length => Data.Length;

        /// <summary>
        /// The field's first bytes read as the binary struct T.
        /// </summary>
        public T As<T>() where T : unmanaged
        {
            var span = Data.Span;
            if (span.Length < Unsafe.SizeOf<T>())
                throw new Iso8211Exception($"Field {Tag} is too short for {typeof(T).Name}");
            return MemoryMarshal.Read<T>(span);
        }

        /// <summary>
        /// The field read as an array of T, for repeating fields of fixed size.
        /// </summary>
        public ReadOnlySpan<T> AsSpan<T>() where T : unmanaged => MemoryMarshal.Cast<byte, T>(Data.Span);

        public FieldReader ReadContent() => new FieldReader(Data.Span);

        /// <summary>
        /// Decodes the subfields with the field's format controls from the DDR.
        /// </summary>
        public ParsedField ToParsed()
        {
            if (file == null || !file.TryGetDescription(Tag, out var description))
                throw new Iso8211Exception($"Field {Tag} has no description in the DDR");
            return description.Decode(Data.Span);
        }

        public override string ToString() => $"{Tag} ({Length} bytes)";
    }

    /// <summary>
    /// Reads subfields one after another from a field's bytes.
    /// </summary>
    public ref struct FieldReader
    {
        private ReadOnlySpan<byte> rest;

        public FieldReader(ReadOnlySpan<byte> data) => rest = data;

        public bool IsEmpty => rest.IsEmpty;

        public int Remaining => rest.Length;

        public bool TryRead<T>(out T value) where T : unmanaged
        {
            int size = Unsafe.SizeOf<T>();
            if (rest.Length < size)
            {
                value = default;
                return false;
            }
            value = MemoryMarshal.Read<T>(rest);
            rest = rest.Slice(size);
            return true;
        }

        public T Read<T>() where T : unmanaged
        {
            if (!TryRead<T>(out var value))
                throw new Iso8211Exception($"Subfield {typeof(T).Name} runs past the end of the field");
            return value;
        }

        /// <summary>
        /// Text up to the unit terminator (or the end of the field), in the basic lexical level.
        /// </summary>
        public string ReadBasicText()
        {
            int end = rest.IndexOf(Iso8211File.UnitTerminator);
            var text = end < 0 ? rest : rest.Slice(0, end);
            rest = end < 0 ? ReadOnlySpan<byte>.Empty : rest.Slice(end + 1);
            return Support.Windows1252Converter.Instance.Convert(text);
        }

        /// <summary>
        /// UCS-2 text up to the two-byte unit terminator (1F 00) or the end of the field.
        /// </summary>
        public string ReadUcs2Text()
        {
            int end = 0;
            while (end + 1 < rest.Length && !(rest[end] == Iso8211File.UnitTerminator && rest[end + 1] == 0))
                end += 2;
            var text = rest.Slice(0, Math.Min(end, rest.Length & ~1));
            rest = end + 1 < rest.Length ? rest.Slice(end + 2) : ReadOnlySpan<byte>.Empty;
            return Encoding.Unicode.GetString(text);
        }

        /// <summary>
        /// Fixed-width text of count bytes, such as A(8).
        /// </summary>
        public string ReadFixedText(int count)
        {
            if (rest.Length < count)
                throw new Iso8211Exception("Fixed-width subfield runs past the end of the field");
            var text = rest.Slice(0, count);
            rest = rest.Slice(count);
            return Support.Windows1252Converter.Instance.Convert(text);
        }
    }
}
