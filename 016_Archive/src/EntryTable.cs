/*
 * Parses a byte buffer into a list of RecordHeader entries, each read as three fixed-width ASCII
 * fields: a caption, then two integer texts stored as PrimaryValue and SecondaryValue. The field
 * widths come from the constructor, while the start offset and the count of trailing bytes left
 * unparsed are read from ResourceBlob. ToString joins the entries, and ToReport labels each field
 * with a string from PackedStringReader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Archive
{
    public sealed class EntryTable : List<RecordHeader> {
        private uint bytesRead;
        public EntryTable(int tagLength, int lengthFieldLength, int positionFieldLength, byte[] data) {
            // BytesRead starts as the full buffer length, not the bytes parsed, and internal code
            // may overwrite it.
            this.bytesRead = (uint)data.Length;
            int position = ResourceBlob.ReadInt32(1092);
            // Each pass advances position by tagLength + lengthFieldLength + positionFieldLength;
            // with widths 4, 8 and 8 that is 20 bytes per record.
            while (position < data.Length - ResourceBlob.ReadInt32(1096)) {
                string tag = BytesToText.GetString(AsciiEncodingSource.Get(), data, position, tagLength);
                position += tagLength;
                RecordHeader entry = new RecordHeader();
                entry.Caption = tag;
                string lengthText = BytesToText.GetString(AsciiEncodingSource.Get(), data, position, lengthFieldLength);
                position += lengthFieldLength;
                // Converted with IntConverter, so a malformed length text fails the whole
                // constructor rather than skipping the entry.
                entry.PrimaryValue = IntConverter.ToInt32(lengthText, InvariantCultureSource.Get());
                string positionText = BytesToText.GetString(AsciiEncodingSource.Get(), data, position, positionFieldLength);
                position += positionFieldLength;
                // The position text is converted the same way, so a bad value here also aborts
                // construction.
                entry.SecondaryValue = IntConverter.ToInt32(positionText, InvariantCultureSource.Get());
                this.Add(entry);
            }
        }
        public UInt32 BytesRead { get { return this.bytesRead; } internal set { this.bytesRead = value; } }
        public override string ToString() {
            StringBuilder builder = new StringBuilder();
            foreach (RecordHeader entry in this) {
                builder.Append(entry);
            }
            return builder.ToString();
        }
        public string ToReport() {
            StringBuilder builder = new StringBuilder();
            builder.Append(PackedStringReader.ReadString(4998));
            // Entries are reported in list order, which is the order they appeared in the buffer.
            foreach (RecordHeader entry in this) {
                builder.Append(string.Concat(PackedStringReader.ReadString(5031), entry.Caption));
                builder.Append(string.Concat(PackedStringReader.ReadString(5050), entry.PrimaryValue.ToString()));
                builder.Append(string.Concat(PackedStringReader.ReadString(5095), entry.SecondaryValue.ToString()));
            }
            return builder.ToString();
        }
    }
}
