/*
 * Abstract named frame whose constructor decodes a control byte array. Two ASCII digits become the
 * header and body enums, and the remaining bytes become padding, separator, terminator and escape
 * characters. ToString lays these fields out on one line, and Render returns empty text unless a
 * subclass overrides it.
 */
namespace Archive {
    using System;

    public abstract class Frame : NamedItem {
        public readonly TagKind Header;
        public readonly FrameBody Body;
        public readonly char[] PaddingChars;
        public readonly char TextSeparator;
        public readonly char[] Separators;
        public readonly char Terminator;

        /// <summary>
        /// Reads the field controls in the order TableWriter writes them: structure code, type
        /// code, two auxiliary characters, the two printable terminators, then the escape sequence.
        /// </summary>
        protected Frame(string tag, byte[] data) : base(tag) {
            // Data needs at least six bytes. A digit byte such as '3' (51) minus '0' (48) gives
            // enum value 3.
            Header = (TagKind)(data[0] - '0');
            Body = (FrameBody)(data[1] - '0');
            PaddingChars = new[] { (char)data[2], (char)data[3] };
            TextSeparator = (char)data[4];
            Terminator = (char)data[5];
            // Every byte after the sixth is copied, so eight bytes give two separators and exactly
            // six give an empty array.
            Separators = new char[Math.Max(data.Length - 6, 0)];
            for (int i = 0; i < Separators.Length; i++) {
                Separators[i] = (char)data[6 + i];
            }
        }

        public override string ToString() {
            string[] text = {
                base.ToString(),
                PackedStringReader.ReadString(935),
                Header.ToString(),
                PackedStringReader.ReadString(964),
                Body.ToString(),
                PackedStringReader.ReadString(964),
                TextSeparator.ToString(),
                PackedStringReader.ReadString(964),
                Terminator.ToString(),
                PackedStringReader.ReadString(964),
                new string(Separators),
                Environment.NewLine
            };
            return string.Concat(text);
        }

        /// <summary>
        /// The base version ignores the flag and yields an empty string.
        /// </summary>
        public virtual string Render(bool ignoreLabel) {
            return "";
        }
    }
}
