using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Archive
{
    /// <summary>
    /// Unpacks what CompressedArchive packs, writing the ISO 8211 records back byte for byte.
    /// </summary>
    internal sealed class ArchiveWriter : ScannerBase
    {
        private readonly Stream input;
        private readonly BinaryWriter output;
        private BitReader reader;
        private RecordSerializer serializer;

        public ArchiveWriter(Stream input, Stream output)
        {
            this.input = input;
            this.output = new BinaryWriter(output, Encoding.ASCII, true);
        }

        protected override bool IsEmpty
        {
            get { return !reader.HasMoreBits; }
        }

        protected override ulong Offset
        {
            get { return (ulong)input.Position; }
        }

        public override void Advance()
        {
            Begin();
            // Each record starts with a set bit; a clear bit ends the data.
            while (!IsEmpty && reader.ReadBit())
            {
                ResetBuffer();
                Commit();
            }
            Finish();
        }

        protected override void Begin()
        {
            reader = new BitReader(input);
            serializer = new RecordSerializer();
        }

        protected override void ResetBuffer()
        {
            CurrentDirectory = null;
        }

        /// <summary>
        /// Unpacks one record.
        /// </summary>
        protected override void Commit()
        {
            for (int i = 0; i < CompressedArchive.LeaderPrefixLength; i++)
            {
                output.Write((byte)reader.ReadBits(8));
            }

            serializer.Serialize(reader, output);
            CurrentDirectory = serializer.CurrentDirectory;
            DebugCheck();

            output.Write(reader.ReadBytes(CurrentDirectory.Sum(entry => entry.FirstValue)));
        }

        protected override void Finish()
        {
            output.Flush();
        }

        protected override void Validate()
        {
            Require(CurrentDirectory != null && CurrentDirectory.Count > 0, "Record without a directory.");
        }

        // Not used by this layout: every record is unpacked whole by Commit.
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
            output.Dispose();
        }
    }
}
