/*
 * Builds a text report from a RecordReader and returns it through ToText. The longer constructor
 * first writes a header with the file name and size. Both constructors then append the reader's
 * descriptive record and each record it yields, in detailed or short form depending on a flag read
 * from ResourceBlob.
 */
using System;
using System.Text;

namespace Archive
{
    public sealed class AssemblyReport
    {
        private StringBuilder builder;

        public AssemblyReport(RecordReader reader, string fileName, long fileSize)
        {
            this.builder = new StringBuilder();
            this.builder.Append(Environment.NewLine);
            this.builder.Append(PackedStringReader.ReadString(3937) + Environment.NewLine);
            this.builder.Append(PackedStringReader.ReadString(4030) + Environment.NewLine);
            this.builder.Append(Environment.NewLine);
            this.builder.Append(PackedStringReader.ReadString(4121) + fileName);
            this.builder.Append(PackedStringReader.ReadString(4138) + fileSize.ToString(PackedStringReader.ReadString(4143)) + PackedStringReader.ReadString(4166) + Environment.NewLine);
            this.builder.Append(Environment.NewLine);
            // A nonzero stored integer turns on detailed formatting.
            this.AppendRecords(reader, ResourceBlob.ReadInt32(992) != 0);
        }

        public AssemblyReport(RecordReader reader)
        {
            this.builder = new StringBuilder();
            this.AppendRecords(reader, ResourceBlob.ReadInt32(996) != 0);
        }

        private void AppendRecords(RecordReader reader, bool detailed)
        {
            // The descriptive record always comes first, ahead of the records read in the loop.
            this.builder.Append(reader.DataDescriptiveRecord.FormatDetails(detailed));
            if (detailed)
            {
                this.builder.AppendLine();
                this.builder.AppendLine(PackedStringReader.ReadString(3850));
            }
            Package record = reader.ReadRecord();
            // A null from ReadRecord ends the loop, so a reader with no records gives only the
            // descriptive record.
            while (record != null)
            {
                this.builder.AppendLine();
                this.builder.Append(record.FormatDetails(detailed));
                record = reader.ReadRecord();
                // In detailed mode a separator line follows every record, including the last one.
                if (detailed)
                {
                    this.builder.AppendLine();
                    this.builder.AppendLine(PackedStringReader.ReadString(3850));
                }
            }
        }

        public string ToText()
        {
            return this.builder.ToString();
        }
    }
}
