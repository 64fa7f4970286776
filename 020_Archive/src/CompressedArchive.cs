using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Archive
{
    /// <summary>
    /// Packs the ISO 8211 records of a cell into bits. Each record is one set bit, the leader up
    /// to its entry map as bytes, the entry map and directory through RecordSerializer, then the
    /// field area as whole bytes; a clear bit ends the data. ArchiveWriter reads it back.
    /// </summary>
    internal sealed class CompressedArchive : ScannerBase
    {
        /// <summary>
        /// The leader bytes before the four-byte entry map that RecordSerializer handles.
        /// </summary>
        internal const int LeaderPrefixLength = 20;

        private readonly BinaryReader input;
        private readonly Stream output;
        private BitWriter writer;
        private RecordSerializer serializer;

        public CompressedArchive(Stream input, Stream output)
        {
            this.input = new BinaryReader(input, Encoding.ASCII, true);
            this.output = output;
        }

        protected override bool IsEmpty
        {
            get { return input.BaseStream.Position >= input.BaseStream.Length; }
        }

        protected override ulong Offset
        {
            get { return (ulong)input.BaseStream.Position; }
        }

        public override void Advance()
        {
            Begin();
            while (!IsEmpty)
            {
                ResetBuffer();
                Commit();
            }
            Finish();
        }

        protected override void Begin()
        {
            writer = new BitWriter(output);
            serializer = new RecordSerializer();
        }

        protected override void ResetBuffer()
        {
            CurrentDirectory = null;
        }

        /// <summary>
        /// Packs one record.
        /// </summary>
        protected override void Commit()
        {
            writer.WriteBit(true);
            byte[] leader = input.ReadBytes(LeaderPrefixLength);
            Require(leader.Length == LeaderPrefixLength, "Record leader cut short.");
            foreach (byte value in leader)
            {
                writer.WriteIntBits(value, 8);
            }

            serializer.Transcode(input, writer);
            // The field terminator that ends the directory; ArchiveWriter writes it back.
            input.ReadByte();
            CurrentDirectory = serializer.CurrentDirectory;
            DebugCheck();

            int length = CurrentDirectory.Sum(entry => entry.FirstValue);
            byte[] fields = input.ReadBytes(length);
            Require(fields.Length == length, "Field area cut short: {0} of {1} bytes.", fields.Length, length);
            writer.WriteByteArray(fields);
        }

        protected override void Finish()
        {
            writer.WriteBit(false);
            writer.Flush();
        }

        protected override void Validate()
        {
            Require(CurrentDirectory != null && CurrentDirectory.Count > 0, "Record without a directory.");
        }

        // Not used by this layout: every record is packed whole by Commit.
        protected override int NormalizeIndex(int nextValue)
        {
            throw new NotSupportedException();
        }

        protected override string ResolveName(string command)
        {
            throw new NotSupportedException();
        }

        protected override void AppendStrings(HuffmanTree<string> fileList, int position = -1)
        {
            throw new NotSupportedException();
        }

        protected override void AppendChars(HuffmanTree<char> fileList, int value)
        {
            throw new NotSupportedException();
        }

        protected override int CombineIndices(int first, int second)
        {
            throw new NotSupportedException();
        }

        public override void Dispose()
        {
            if (writer != null)
            {
                writer.Dispose();
            }
            input.Dispose();
        }
    }
}
