using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Archive
{
    /// <summary>
    /// One block of a pack, in the form ValueReader reads: a designator byte, then the block's own
    /// layout.
    /// </summary>
    public abstract class RawBlock
    {
        protected RawBlock(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; private set; }

        internal abstract void Accept(BlockVisitor visitor);

        internal abstract void WriteTo(BinaryWriter writer);
    }

    internal abstract class BlockVisitor
    {
        internal abstract void VisitText(TextBlock text);

        internal abstract void VisitTrailer(TrailerBlock trailer);

        internal abstract void VisitHeader(HeaderBlock header);

        internal abstract void VisitCompressed(CompressedBlock compressed);

        internal abstract void VisitFile(ContentFile file);
    }

    /// <summary>
    /// The text of a companion file. In the pack it is stored as groups, each a lead byte giving
    /// the group size followed by that many bytes.
    /// </summary>
    public sealed class TextBlock : RawBlock
    {
        /// <summary>
        /// Group size for each lead character: the lead character is the size.
        /// </summary>
        internal static readonly int[] shiftTable = CreateShiftTable();

        public TextBlock(byte[] data)
            : base(data)
        {
        }

        public string Text
        {
            get { return Encoding.ASCII.GetString(Data); }
        }

        private static int[] CreateShiftTable()
        {
            int[] table = new int[256];
            for (int i = 0; i < table.Length; i++)
            {
                table[i] = i;
            }
            return table;
        }

        /// <summary>
        /// The companion name: the last character moved on by one, e.g. ".000" gives ".001".
        /// </summary>
        public static string IncrementLastChar(string fileName)
        {
            return fileName.Substring(0, fileName.Length - 1) + (char)(fileName[fileName.Length - 1] + 1);
        }

        /// <summary>
        /// True when the file holds text that a text block can carry.
        /// </summary>
        public static bool IsWellFormed(string fileName)
        {
            try
            {
                FromBytes(File.ReadAllBytes(fileName));
                return true;
            }
            catch (InvalidDataException)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts printable ASCII with tabs and line breaks; anything else throws
        /// InvalidDataException.
        /// </summary>
        public static TextBlock FromBytes(byte[] data)
        {
            foreach (byte value in data)
            {
                if ((value < 0x20 || value > 0x7E) && value != (byte)'\t' && value != (byte)'\r' && value != (byte)'\n')
                {
                    throw new InvalidDataException(string.Format("Byte {0} cannot be stored in a text block.", value));
                }
            }
            return new TextBlock(data);
        }

        internal override void Accept(BlockVisitor visitor)
        {
            visitor.VisitText(this);
        }

        internal override void WriteTo(BinaryWriter writer)
        {
            writer.Write((byte)IntConstantResolver.Get(48));
            int groupSize = IntConstantResolver.Get(88) - 1;
            for (int offset = 0; offset < Data.Length; offset += groupSize)
            {
                int count = Math.Min(groupSize, Data.Length - offset);
                writer.Write((byte)count);
                writer.Write(Data, offset, count);
            }
        }
    }

    /// <summary>
    /// The file name that starts a cell, stored at a fixed length, padded with spaces.
    /// </summary>
    public sealed class HeaderBlock : RawBlock
    {
        public HeaderBlock(byte[] data)
            : base(data)
        {
        }

        public string Name
        {
            get { return Encoding.ASCII.GetString(Data).Trim(); }
        }

        internal override void Accept(BlockVisitor visitor)
        {
            visitor.VisitHeader(this);
        }

        internal override void WriteTo(BinaryWriter writer)
        {
            byte[] name = new byte[IntConstantResolver.Get(100)];
            for (int i = 0; i < name.Length; i++)
            {
                name[i] = (byte)' ';
            }
            Array.Copy(Data, name, Math.Min(Data.Length, name.Length));
            writer.Write((byte)IntConstantResolver.Get(56));
            writer.Write(name);
        }
    }

    /// <summary>
    /// Bytes kept as they are.
    /// </summary>
    public sealed class TrailerBlock : RawBlock
    {
        public TrailerBlock(byte[] data)
            : base(data)
        {
        }

        internal override void Accept(BlockVisitor visitor)
        {
            visitor.VisitTrailer(this);
        }

        internal override void WriteTo(BinaryWriter writer)
        {
            writer.Write((byte)IntConstantResolver.Get(44));
            writer.Write((uint)Data.Length);
            writer.Write(Data);
        }
    }

    /// <summary>
    /// Cell data packed by CompressedArchive, with the method that re-creates the original
    /// compressed section.
    /// </summary>
    public sealed class CompressedBlock : RawBlock
    {
        public CompressedBlock(byte[] data, PriorityLevel priority)
            : base(data)
        {
            Priority = priority;
        }

        public PriorityLevel Priority { get; private set; }

        internal override void Accept(BlockVisitor visitor)
        {
            visitor.VisitCompressed(this);
        }

        internal override void WriteTo(BinaryWriter writer)
        {
            writer.Write((byte)IntConstantResolver.Get(40));
            writer.Write((uint)Data.Length);
            writer.Write((byte)Priority);
            writer.Write(Data);
        }
    }

    /// <summary>
    /// A named file stored unchanged.
    /// </summary>
    public sealed class ContentFile : RawBlock
    {
        public ContentFile(string name, byte[] data)
            : base(data)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Only well-formed XML files are stored.
        /// </summary>
        public static bool IsSupportedFile(string fileName)
        {
            try
            {
                XDocument.Load(fileName);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }

        internal override void Accept(BlockVisitor visitor)
        {
            visitor.VisitFile(this);
        }

        internal override void WriteTo(BinaryWriter writer)
        {
            writer.Write((byte)IntConstantResolver.Get(68));
            writer.Write((uint)Data.Length);
            writer.Write(Name);
            writer.Write(Data);
        }
    }
}
