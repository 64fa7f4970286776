namespace Archive {
    using System;

    public abstract class Frame : NamedItem {
        public readonly TagKind Header;
        public readonly FrameBody Body;
        public readonly char[] PaddingChars;
        public readonly char TextSeparator;
        public readonly char[] Separators;
        public readonly char Terminator;

        public override string ToString() {
            // Header, body, text separator, terminator and separators are joined with the same
            // separator string, one frame per line.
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
        /// Returns an empty string unless a subclass overrides it; ignoreLabel has no effect here.
        /// </summary>
        public virtual string Render(bool ignoreLabel) {
            return "";
        }
    }
}
