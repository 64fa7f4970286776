/*
 * Serializes a table as one descriptive record followed by data records. Each record is built in
 * an in-memory WriteBuffer and then copied to the underlying stream. WriteDescriptiveRecord must
 * run once and first, because it stores the tag in writtenTag. Each WriteDataRecord call then
 * looks up every field's IniSection in that stored tag. Descriptive records describe each labelled
 * frame, while data records send each document to an elementary or vector writer chosen by the
 * section's TagKind.
 */
namespace Archive {
using System;
using System.Linq;
public sealed class TableWriter : PrefixedBinaryWriter {
    /// <summary>
    /// Null until a descriptive record completes. It is set only after the buffer is flushed, so a
    /// failure part way through leaves it null and allows another attempt.
    /// </summary>
    private Tag writtenTag; public TableWriter(System.IO.Stream stream, System.Text.Encoding
      encoding) : base( stream, encoding) {}
    
        
        public void WriteDescriptiveRecord(Tag tag) {
            if (writtenTag != null) {
                // A second descriptive record is rejected, so all data records share one layout.
                throw InvalidOperationFactory.Create(PackedStringReader.ReadString(6867));
            }
            
            // The record is built in memory first so its length is known before anything reaches
            // the target. If an exception escapes, Dispose drops the buffer without writing it.
            using(var buffer = new WriteBuffer(this,
                AsciiEncodingSource.GetEncoding())) {
                var writer = buffer.Writer;
                
                var header = tag.Header;
                writer.WriteRecord(header);
                
                writer.WriteRecords(header.Sig,
                    tag.Label);
                
                writer.WriteEndMarker();
                
                WriteFieldDescriptions(writer, tag);
                
                // Writes, directly to this writer and ahead of the buffered bytes, the buffered
                // length plus a value read from ResourceBlob; a 40-byte buffer with an added value
                // k gives 40 + k.
                WriteFormatted(buffer.Length +
                    ResourceBlob.ReadInt32(1616), ResourceBlob.ReadInt32(1620));
                
                buffer.Flush();
            }
            
            writtenTag = tag;
        }
        
        /// <summary>
        /// Emits one description per label, in label order, finding the frame by the label's
        /// caption. Each description ends with an end marker.
        /// </summary>
        private static void WriteFieldDescriptions(PrefixedBinaryWriter writer,
            Tag tag) {
            foreach(var label in tag.Label) {
                var frame =
                    tag.Frames.FindById(
                        label.Caption);
                writer.WriteFormatted((int) frame.Header,
                    ResourceBlob.ReadInt32(1624));
                
                writer.WriteFormatted((int) frame.Body,
                    ResourceBlob.ReadInt32(1628));
                
                writer.WriteFormatted(ResourceBlob.ReadInt32(1632),
                    ResourceBlob.ReadInt32(1636));
                
                writer.Write(frame.TextSeparator);
                
                writer.Write(frame.Terminator);
                
                // Separators are written only when the header's Days exceeds a value read from
                // ResourceBlob, so a reader must apply the same test.
                if (tag.Header.Days >
                    ResourceBlob.ReadInt32(1640)) {
                    writer.Write(frame.Separators);
                }
                
                // Frames other than TreeIndex and IniSection cannot be described and raise a
                // format error.
                if (frame is TreeIndex) {
                    var index = (TreeIndex) frame;
                    writer.Write(index.Name3);
                    writer.WriteNullMarker();
                    writer.Write(index.Source);
                }
                else if (frame is IniSection) {
                    var section =
                        frame as IniSection;
                    writer.Write(section.Name2);
                    
                    writer.WriteNullMarker();
                    // Elementary sections omit entry names, but both null markers are still
                    // written, so the layout of the description stays fixed.
                    if (section.Header !=
                        TagKind.Elementary) {
                        writer.WriteStringList(section.Entries.Select(
                            c => c.Name));
                    }
                    
                    writer.WriteNullMarker();
                    writer.WriteCollapsedRanges(section.Entries.Select(
                        c => c.Value));
                }
                else {
                    throw FormatErrorFactory.Create();
                }
                
                writer.WriteEndMarker();
            }
        }
        
        /// <summary>
        /// Requires a prior descriptive record. Fields are written in label order, pairing each
        /// label with the entry at the same position.
        /// </summary>
        public void WriteDataRecord(Package package) {
            if (writtenTag == null) {
                throw InvalidOperationFactory.Create(PackedStringReader.ReadString(6906));
            }
            
            using(var buffer = new WriteBuffer(this,
                AsciiEncodingSource.GetEncoding())) {
                var writer = buffer.Writer;
                
                writer.WriteFormatted(package.Header.Seats,
                    ResourceBlob.ReadInt32(1644));
                
                writer.WriteEntry(
                    package.Header.Checksum,
                    package.Header.Sig);
                
                writer.WriteRecords(
                    package.Header.Sig,
                    package.Label);
                
                writer.WriteEndMarker();
                
                // Zip stops at the shorter sequence, so surplus labels or entries are skipped. A
                // pair whose caption and name differ raises a format error.
                foreach(var pair in
                    package.Label.Zip(package.Entries, Tuple.Create)) {
                    var label = pair.Item1;
                    var document = pair.Item2;
                    if (label.Caption != document.Name) {
                        throw FormatErrorFactory.Create();
                    }
                    WriteField(writer, document,
                        writtenTag.Frames.FindById(document.Name) as IniSection);
                }
                
                writer.WriteEndMarker();
                
                buffer.Flush();
            }
        }
        
        /// <summary>
        /// Chooses the writer from the section's TagKind. Any other kind raises an
        /// ArgumentException carrying the kind's name.
        /// </summary>
        private static void WriteField(PrefixedBinaryWriter writer,
            BinaryDocument document, IniSection section) {
            switch(section.Header) {
                case TagKind.Elementary:
                    
                    WriteElementaryField(writer, document,
                        section);
                    
                    return;
                    
                case TagKind.Vector:
                    
                    WriteVectorField(writer, document,
                        section);
                    
                    return;
                    
                default:
                    
                    throw ArgumentExceptionFactory.Create(section.Header.ToString());
            }
        }

        /// <summary>
        /// Each cell is matched to the section entry whose name equals the cell's ToString().
        /// Single throws if no entry or more than one entry matches.
        /// </summary>
        private static void WriteVectorField(PrefixedBinaryWriter writer,
            BinaryDocument document, IniSection section) {
            foreach(var row in document.Sections) {
                foreach(var cell in row) {
                    var field =
                        section.Entries.Single(
                            entry => entry.Name == cell.ToString());
                    
                    writer.WriteObject(
                        cell.IsNull
                            ? cell.GetValue()
                            : null, field);
                }
            }
        }

        /// <summary>
        /// Single requires the section to have exactly one entry, otherwise it throws. The field is
        /// closed with an end marker.
        /// </summary>
        private static void WriteElementaryField(
            PrefixedBinaryWriter writer, BinaryDocument document,
            IniSection section) {
            var field = section.Entries.Single();
            writer.WriteObject(document.Value,
                field);
            
            writer.WriteEndMarker();
        }
        
        /// <summary>
        /// Collects one record in a MemoryStream through its own PrefixedBinaryWriter using the
        /// given encoding, and copies it to the target only on Flush.
        /// </summary>
        private sealed class WriteBuffer : IDisposable {
            private PrefixedBinaryWriter target; private PrefixedBinaryWriter writer; private System.
                IO.MemoryStream stream; private System.Text.Encoding encoding; public WriteBuffer(
                    PrefixedBinaryWriter target, System.Text.Encoding encoding) {
                this.target = target;
                this.encoding = encoding; Reset();
                }
/// <summary>
/// Replaces the stream and writer with fresh ones; the constructor calls it to set up the first
/// pair.
/// </summary>
public void Reset() { stream = new System.IO.MemoryStream(); writer = new PrefixedBinaryWriter(
                stream, encoding); }
/// <summary>
/// Flush copies the bytes only when their length exceeds a value read from ResourceBlob, then
/// releases the stream, so a later Dispose does nothing.
/// </summary>
public PrefixedBinaryWriter Writer { get {return writer;} }public
                    void Flush () { if(stream!=null) { if (stream.Length > ResourceBlob.ReadInt32(1652)) { target.Write(stream.ToArray()); } writer.Dispose(); writer = null; stream = null; }}
public void Dispose () { if(stream!=null) { writer.Dispose(); writer = null; stream = null; } }public long Length { get { return stream.Length;} }}
    }
}
