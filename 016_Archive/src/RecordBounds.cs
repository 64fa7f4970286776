/*
 * Holds four integer layout sizes and renders them as text. The public constructor reads each size
 * from one byte of a given array, at an index taken from ResourceBlob, and converts that byte
 * through str; the internal one takes the sizes directly. All properties read these fields, and
 * both description methods take their labels from PackedStringReader.
 */
using System;
using System.Globalization;
using System.Text;

namespace Archive
{
    public sealed class RecordBounds
    {
        readonly Int32 fs;
        readonly Int32 fl;
        readonly Int32 fp;
        readonly Int32 rl;
        internal RecordBounds(Int32 _fs, Int32 _fl, Int32 _fp)
        {
            fs = _fs;
            fl = _fl;
            rl = _fp;
        }

        /// <summary>
        /// The four indices sit at consecutive four-byte offsets in ResourceBlob, and the array
        /// must reach every one of them or indexing throws.
        /// </summary>
        public RecordBounds(byte[] array)
        {
            fs = str(array[ResourceBlob.ReadInt32(784)]);
            fl = str(array[ResourceBlob.ReadInt32(788)]);
            fp = str(array[ResourceBlob.ReadInt32(792)]);
            rl = str(array[ResourceBlob.ReadInt32(796)]);
        }

        public Int32 Width { get { return fs; } }
        public Int32 Height { get { return fl; } }
        public Int32 Depth { get { return rl; } }

        // The names RecordReader uses for the same three sizes: the tag width first (it also sizes
        // each tag pair of the tree index), then the length and position widths.
        public Int32 LengthSize { get { return rl; } }
        public Int32 PositionSize { get { return fs; } }
        public Int32 TagSize { get { return fl; } }

        public override String ToString()
        {
            return BuildDescription();
        }
        /// <summary>
        /// fp is left out here and appears only in BuildDetailedDescription.
        /// </summary>
        public String BuildDescription()
        {
            var sb = new StringBuilder();
            sb.AppendLine(PackedStringReader.ReadString(2577));
            sb.AppendLine(String.Concat(PackedStringReader.ReadString(2596), fs.ToString()));
            sb.AppendLine(String.Concat(PackedStringReader.ReadString(2639), fl.ToString()));
            sb.AppendLine(String.Concat(PackedStringReader.ReadString(2686), rl.ToString()));
            return sb.ToString();
        }

        public String BuildDetailedDescription()
        {
            var sb = new StringBuilder();
            sb.AppendLine(PackedStringReader.ReadString(2723));
            sb.AppendLine(String.Concat(PackedStringReader.ReadString(2762), fs.ToString()));
            sb.AppendLine(String.Concat(PackedStringReader.ReadString(2815), fl.ToString()));
            sb.AppendLine(String.Concat(PackedStringReader.ReadString(2872), fp.ToString()));
            sb.AppendLine(String.Concat(PackedStringReader.ReadString(2901), rl.ToString()));
            return sb.ToString();
        }

        /// <summary>
        /// Treats the byte as a character code and places it in a char buffer whose size and slot
        /// come from ResourceBlob, then parses that text as an invariant-culture integer: in a
        /// one-character buffer, 0x37, the code of '7', gives 7.
        /// </summary>
        Int32 str(byte b)
        {
            char[] r = new char[Convert.ToInt32(ResourceBlob.ReadInt32(776))];
            r[ResourceBlob.ReadInt32(780)] = (char)(b);
            return Convert.ToInt32(new String(r), CultureInfo.InvariantCulture);
        }
    }
}
