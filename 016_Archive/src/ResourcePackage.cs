using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Archive
{
    /// <summary>
    /// One data record being built for ArchiveWriter: a field builder per defined field, written
    /// as leader, directory and field area in the layout TableWriter.WriteDataRecord uses.
    /// </summary>
    public sealed class ResourcePackage
    {
        private readonly Tag descriptiveRecord;
        private readonly List<ArchiveBuilder> fields = new List<ArchiveBuilder>();

        internal ResourcePackage(Tag descriptiveRecord)
        {
            this.descriptiveRecord = descriptiveRecord;
        }

        /// <summary>
        /// Stores a single value in the named field, adding the field on first use; the field must
        /// be defined in the descriptive record.
        /// </summary>
        public void SetEntryValue(string name, object value)
        {
            Named(name).AddValue(value);
        }

        public ArchiveBuilder Named(string name)
        {
            ArchiveBuilder builder = fields.FirstOrDefault(field => field.Name == name);
            if (builder == null)
            {
                IniSection section = descriptiveRecord.Frames.FindById(name) as IniSection;
                if (section == null)
                {
                    throw new FieldNotFoundException(name);
                }
                builder = new ArchiveBuilder(section);
                fields.Add(builder);
            }
            return builder;
        }

        internal void WritePackage(TableWriter writer)
        {
            List<ArchiveResult> results = fields.Select(field => field.Build()).ToList();
            RecordBounds bounds = descriptiveRecord.Header.Sig;
            List<RecordHeader> directory = new List<RecordHeader>();
            int position = 0;
            foreach (ArchiveResult result in results)
            {
                directory.Add(new RecordHeader { Caption = result.Tag, PrimaryValue = result.Bytes.Length, SecondaryValue = position });
                position += result.Bytes.Length;
            }

            byte[] directoryBytes = Encode(writer.Encoding, w =>
            {
                w.WriteRecords(bounds, directory);
                w.WriteEndMarker();
            });
            // The leader is the record length followed by the entry that WriteEntry writes at
            // fixed widths, so its size does not depend on the values.
            int lengthWidth = ResourceBlob.ReadInt32(1644);
            int leaderLength = lengthWidth + Encode(writer.Encoding, w => w.WriteEntry(0, bounds)).Length;
            int fieldAreaStart = leaderLength + directoryBytes.Length;

            writer.WriteFormatted(fieldAreaStart + position, lengthWidth);
            writer.WriteEntry(fieldAreaStart, bounds);
            writer.Write(directoryBytes);

            foreach (ArchiveResult result in results)
            {
                writer.Write(result.Bytes);
            }
        }

        private static byte[] Encode(System.Text.Encoding encoding, Action<PrefixedBinaryWriter> write)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                using (PrefixedBinaryWriter bufferWriter = new PrefixedBinaryWriter(buffer, encoding))
                {
                    write(bufferWriter);
                }
                return buffer.ToArray();
            }
        }
    }
}
