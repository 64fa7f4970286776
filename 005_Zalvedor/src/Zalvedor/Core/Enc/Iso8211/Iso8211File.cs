using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Zalvedor.Core.Enc.Iso8211
{
    /// <summary>
    /// Reads an ISO 8211 file held in memory: the data descriptive record (DDR) first, then the
    /// data records one at a time. Each record is a 24-byte leader, a directory of tag, length and
    /// position entries ending with a field terminator, and the field area.
    /// </summary>
    public sealed class Iso8211File : IRecordReader
    {
        internal const byte UnitTerminator = 0x1F;
        internal const byte FieldTerminator = 0x1E;
        private const int LeaderLength = 24;

        private readonly byte[] data;
        private readonly Dictionary<Tag, FieldDescription> descriptions = new Dictionary<Tag, FieldDescription>();
        private readonly int firstRecord;
        private int position;

        private Iso8211File(byte[] data)
        {
            this.data = data;
            var ddr = ReadRecordAt(0, out var next);
            if (ddr.LeaderId != (byte)'L')
                throw new Iso8211Exception("The first record is not a data descriptive record");
            for (int i = 0; i < ddr.Count; ++i)
            {
                var field = ddr[i];
                // The file control field "0000" holds no subfield formats.
                if (field.Tag == new Tag("0000")) continue;
                var description = FieldDescription.Parse(field.Tag, field.Data.Span, ddr.FieldControlLength);
                descriptions[field.Tag] = description;
            }
            firstRecord = next;
            position = next;
        }

        /// <summary>
        /// The descriptions of the DDR, by field tag.
        /// </summary>
        public IReadOnlyDictionary<Tag, FieldDescription> FieldDescriptions => descriptions;

        public static Iso8211File OpenRead(string path) => new Iso8211File(File.ReadAllBytes(path));

        public static Iso8211File OpenRead(Stream stream) => OpenRead(stream, false);

        /// <summary>
        /// The stream is read to its end at once, then closed unless leaveOpen is set.
        /// </summary>
        public static Iso8211File OpenRead(Stream stream, bool leaveOpen)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            try
            {
                using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    return new Iso8211File(ms.ToArray());
                }
            }
            finally
            {
                if (!leaveOpen) stream.Dispose();
            }
        }

        public bool ReadNext(RecordAction processor)
        {
            if (position >= data.Length)
                return false;
            // Padding after the last record (spaces or zero bytes) ends the file.
            if (data[position] == (byte)' ' || data[position] == 0)
                return false;
            var record = ReadRecordAt(position, out var next);
            position = next;
            processor(ref record);
            return true;
        }

        public void Reset() => position = firstRecord;

        public void Dispose() { }

        internal bool TryGetDescription(Tag tag, out FieldDescription description)
            => descriptions.TryGetValue(tag, out description);

        private RecordHandle ReadRecordAt(int start, out int next)
        {
            if (data.Length - start < LeaderLength)
                throw new Iso8211Exception($"Record at {start} is shorter than its leader");
            var leader = new ReadOnlySpan<byte>(data, start, LeaderLength);
            int recordLength = ParseNumber(leader.Slice(0, 5), "record length");
            int baseAddress = ParseNumber(leader.Slice(12, 5), "field area address");
            int sizeOfLength = ParseNumber(leader.Slice(20, 1), "size of field length");
            int sizeOfPosition = ParseNumber(leader.Slice(21, 1), "size of field position");
            int sizeOfTag = ParseNumber(leader.Slice(23, 1), "size of field tag");
            int fieldControlLength = leader[10] == (byte)' ' ? 0 : ParseNumber(leader.Slice(10, 2), "field control length");
            if (recordLength < LeaderLength || start + recordLength > data.Length || baseAddress > recordLength || sizeOfTag == 0)
                throw new Iso8211Exception($"Record at {start} has an invalid leader");

            var fields = new List<FieldEntry>();
            int entrySize = sizeOfTag + sizeOfLength + sizeOfPosition;
            int p = start + LeaderLength;
            while (p < start + baseAddress && data[p] != FieldTerminator)
            {
                if (p + entrySize > start + baseAddress)
                    throw new Iso8211Exception($"Record at {start} has a truncated directory");
                var entry = new ReadOnlySpan<byte>(data, p, entrySize);
                var tag = new Tag(Encoding.ASCII.GetString(entry.Slice(0, sizeOfTag)));
                int length = ParseNumber(entry.Slice(sizeOfTag, sizeOfLength), "field length");
                int pos = ParseNumber(entry.Slice(sizeOfTag + sizeOfLength, sizeOfPosition), "field position");
                int fieldStart = start + baseAddress + pos;
                if (fieldStart + length > start + recordLength)
                    throw new Iso8211Exception($"Field {tag} lies outside its record");
                fields.Add(new FieldEntry(tag, fieldStart, length));
                p += entrySize;
            }
            if (p >= start + baseAddress)
                throw new Iso8211Exception($"Record at {start} has no directory terminator");
            next = start + recordLength;
            return new RecordHandle(this, data, leader[6], fieldControlLength, fields.ToArray());
        }

        private static int ParseNumber(ReadOnlySpan<byte> digits, string what)
        {
            int value = 0;
            foreach (var b in digits)
            {
                if (b == (byte)' ') continue;
                if (b < (byte)'0' || b > (byte)'9')
                    throw new Iso8211Exception($"Invalid {what} in leader or directory");
                value = value * 10 + (b - '0');
            }
            return value;
        }
    }

    /// <summary>
    /// One directory entry: the field's tag and where its bytes are in the file.
    /// </summary>
    internal readonly struct FieldEntry
    {
        public FieldEntry(Tag tag, int start, int length)
        {
            Tag = tag;
            Start = start;
            Length = length;
        }

        public Tag Tag { get; }
        public int Start { get; }
        public int Length { get; }
    }

    /// <summary>
    /// Opens record readers over files on disk.
    /// </summary>
    public static class RecordReaderFactory
    {
        public static IRecordReader ReadFile(string path) => Iso8211File.OpenRead(path);

        public static IRecordReader ReadStream(Stream stream, bool leaveOpen = false) => Iso8211File.OpenRead(stream, leaveOpen);
    }

    public static class RecordReaderExtensions
    {
        /// <summary>
        /// Hands every remaining record to the processor until it returns false or the records
        /// run out.
        /// </summary>
        public static void ReadAll(this IRecordReader reader, Func<RecordHandle, bool> processor)
        {
            bool proceed = true;
            while (proceed && reader.ReadNext((ref RecordHandle rh) => proceed = processor(rh)))
            {
            }
        }
    }
}
