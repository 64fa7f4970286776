/*
 * Parses one section record built on Frame. The constructor trims the raw value text, splits it
 * into parts with SplitValues and pairs them in order with names read from a field-name string,
 * keeping the result in Entries. A header of zero skips splitting and stores the whole value under
 * an empty name. Outside that case, the named entries must match the split parts one to one, or
 * construction fails. ToString and Describe then render the parsed fields as text, and the format
 * and type helpers accept only certain Phase kinds and throw on the rest.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Archive
{
    /// <summary>
    /// Keeps the parsed fields in Entries in the order their names appear; nothing in this class
    /// adds to Entries after the constructor returns.
    /// </summary>
    public sealed class IniSection : Frame
    {
        private static char terminator;
        private static char separator;
        private static string suffix;
        public readonly bool IsReadOnly;
        private readonly string name2;
        public readonly List<ParsedField> Entries = new List<ParsedField>();

        public IniSection(string tag, byte[] data, string secondName, string fieldNames, string values, bool isReadOnly) : base(tag, data)
        {
            this.name2 = secondName;
            this.IsReadOnly = isReadOnly;
            // One header value is rejected before any parsing, so no entries are created for it.
            if ((int)this.Header == ResourceBlob.ReadInt32(148))
                throw new NotImplementedException(PackedStringReader.ReadString(545));

            string original = values;
            // The trim set holds a single character taken from stored data, and TextTrimmer strips
            // it from the value text before the end check below.
            char[] trimChars = new char[ResourceBlob.ReadInt32(152)];
            trimChars[ResourceBlob.ReadInt32(156)] = (char)ResourceBlob.ReadInt32(160);
            values = TextTrimmer.Trim(original, trimChars);
            // Only the final character is examined, and only when trimming left any.
            if (values.Length > 0 && values[values.Length - ResourceBlob.ReadInt32(164)] == ResourceBlob.ReadInt32(168))
                values = values.Substring(ResourceBlob.ReadInt32(172), values.Length - ResourceBlob.ReadInt32(176));

            // Header zero means an unnamed single value: the whole trimmed text becomes one entry,
            // SplitValues is never called, and the count check at the end is not reached. An empty
            // fieldNames string is still rejected here.
            if ((int)this.Header == 0)
            {
                if (fieldNames == "")
                    throw new Exception(PackedStringReader.ReadString(610));
                this.Entries.Add(new ParsedField("", values, this.Separators));
                return;
            }

            // Names are consumed left to right and each closed name takes the next part, so the
            // n-th name pairs with the n-th split part.
            List<string> parts = SplitValues(values);
            string fieldName = "";
            int index = ResourceBlob.ReadInt32(180);
            bool stop = (byte)ResourceBlob.ReadInt32(184) != 0;
            int i = ResourceBlob.ReadInt32(188);
            while (i < fieldNames.Length)
            {
                char c = fieldNames[i];
                // One delimiter character closes the current name and pairs it with parts[index].
                // If there are more names than parts, the List indexer throws
                // ArgumentOutOfRangeException before the count check is reached.
                if (c == ResourceBlob.ReadInt32(192))
                {
                    int current = index;
                    index = current + ResourceBlob.ReadInt32(200);
                    this.Entries.Add(new ParsedField(fieldName, parts[current], this.Separators));
                    fieldName = "";
                }
                else if (c != ResourceBlob.ReadInt32(196))
                {
                    // Every other character, except the one skipped above, is appended to the name
                    // being built.
                    fieldName = fieldName + c.ToString();
                }
                // Once the accumulated name equals one stored string, scanning stops and stop is
                // set. That partial name is then not added as a trailing entry, and the rest of
                // fieldNames is ignored.
                if (fieldName == PackedStringReader.ReadString(748))
                {
                    stop = (byte)ResourceBlob.ReadInt32(204) != 0;
                    break;
                }
                i += ResourceBlob.ReadInt32(208);
            }
            // A name with no closing delimiter at the end of fieldNames still gets the next part,
            // unless the loop broke on the stop name.
            if (!string.IsNullOrEmpty(fieldName) && !stop)
            {
                int current = index;
                index = current + ResourceBlob.ReadInt32(212);
                this.Entries.Add(new ParsedField(fieldName, parts[current], this.Separators));
            }
            // Every split part must be claimed by a name: two names against three parts, for
            // example, leaves one part unused and throws.
            if (this.Entries.Count != parts.Count)
                throw new Exception(PackedStringReader.ReadString(757));
        }

        public string Name2 { get { return this.name2; } }

        /// <summary>
        /// Splits on one separator character. A part whose selected character passes DigitCheck is
        /// added repeatedly while the loop counter stays below the number parsed from one of its
        /// characters, so one packed part can stand for several values; other parts are added
        /// unchanged.
        /// </summary>
        private static List<string> SplitValues(string values)
        {
            List<string> result = new List<string>();
            string text = values;
            // Values are split on a single stored character; String.Split keeps empty parts, and
            // the loop below passes them through.
            char[] separators = new char[ResourceBlob.ReadInt32(0)];
            separators[ResourceBlob.ReadInt32(4)] = (char)ResourceBlob.ReadInt32(8);
            string[] parts = text.Split(separators);
            int i = ResourceBlob.ReadInt32(12);
            while (i < parts.Length)
            {
                string part = parts[i];
                // An empty part (two separators in a row, or one at either end) is added unchanged.
                if (part.Length > 0 && DigitCheck.IsDigit(part[ResourceBlob.ReadInt32(16)]))
                {
                    int position = ResourceBlob.ReadInt32(20);
                    while (true)
                    {
                        // The repeat count is parsed fresh on each pass from one character of the
                        // part, using the invariant culture; the loop ends once position reaches
                        // that count.
                        char[] digits = new char[ResourceBlob.ReadInt32(36)];
                        digits[ResourceBlob.ReadInt32(40)] = part[ResourceBlob.ReadInt32(44)];
                        if (!(position < IntConverter.ToInt32(new string(digits), InvariantCultureSource.Get())))
                            break;
                        // Each repeat adds the same substring, which drops a fixed number of
                        // characters from the part.
                        result.Add(part.Substring(ResourceBlob.ReadInt32(24), part.Length - ResourceBlob.ReadInt32(28)));
                        position += ResourceBlob.ReadInt32(32);
                    }
                }
                else
                {
                    result.Add(part);
                }
                i += ResourceBlob.ReadInt32(48);
            }
            return result;
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            // The header line joins the base frame text with Name2. Each entry then goes on its
            // own prefixed line, and a null entry contributes an empty string because
            // String.Concat treats null as empty.
            builder.Append(string.Concat(BaseFrameText.Get(this), Name2, Environment.NewLine));
            foreach (var field in Entries)
            {
                builder.Append(string.Concat(PackedStringReader.ReadString(1), field == null ? null : field.ToString(), Environment.NewLine));
            }
            return builder.ToString();
        }

        public string Describe(TreeIndex treeIndex)
        {
            // Text pieces go into array slots whose count and positions come from stored values,
            // then are joined in slot order; a slot left unset would just be empty in the output.
            string[] parts = new string[ResourceBlob.ReadInt32(52)];
            parts[ResourceBlob.ReadInt32(56)] = PackedStringReader.ReadString(6);
            parts[ResourceBlob.ReadInt32(60)] = Name;
            parts[ResourceBlob.ReadInt32(64)] = Environment.NewLine;
            parts[ResourceBlob.ReadInt32(68)] = PackedStringReader.ReadString(17);
            // Depth comes from the caller's tree index, looked up by this frame's Name, so the
            // result depends on the index passed in.
            int depth = treeIndex.DepthOf(Name);
            parts[ResourceBlob.ReadInt32(72)] = depth.ToString();
            parts[ResourceBlob.ReadInt32(76)] = Environment.NewLine;
            parts[ResourceBlob.ReadInt32(80)] = PackedStringReader.ReadString(50);
            parts[ResourceBlob.ReadInt32(84)] = Header.ToString();
            parts[ResourceBlob.ReadInt32(88)] = Environment.NewLine;
            parts[ResourceBlob.ReadInt32(92)] = PackedStringReader.ReadString(83);
            parts[ResourceBlob.ReadInt32(96)] = Body.ToString();
            parts[ResourceBlob.ReadInt32(100)] = Environment.NewLine;
            parts[ResourceBlob.ReadInt32(104)] = PackedStringReader.ReadString(106);
            parts[ResourceBlob.ReadInt32(108)] = Name2;
            parts[ResourceBlob.ReadInt32(112)] = Environment.NewLine;
            parts[ResourceBlob.ReadInt32(116)] = DescribeSizes();
            parts[ResourceBlob.ReadInt32(120)] = DescribeFields();
            return string.Concat(parts);
        }

        private string DescribeFields()
        {
            var builder = new StringBuilder();
            // Position starts from a stored value and advances by a fixed step per field, so it
            // numbers the fields in Entries order.
            int position = ResourceBlob.ReadInt32(124);
            foreach (var field in this.Entries)
            {
                builder.Append(PackedStringReader.ReadString(141));
                builder.Append(field.Name);
                builder.Append(PackedStringReader.ReadString(172));
                builder.Append(field.Value);
                builder.Append(PackedStringReader.ReadString(191) + position.ToString());
                // A nonzero index takes precedence over size: index 0 with size 4 reports 4, while
                // index 2 reports 2 whatever the size.
                int length = field.index != 0 ? field.index : field.size;
                builder.Append(PackedStringReader.ReadString(206) + length.ToString());
                builder.Append(PackedStringReader.ReadString(219));
                builder.Append(GetFormatCode(field));
                builder.Append(PackedStringReader.ReadString(242));
                builder.Append(GetValueType(field));
                builder.Append(Environment.NewLine);
                position += ResourceBlob.ReadInt32(128);
            }
            return builder.ToString();
        }

        private string GetValueType(ParsedField field)
        {
            // None depends on isQuoted, while Beta, Alpha and unquoted None share one type text;
            // any other kind reaches the throw below.
            switch (field.Kind)
            {
                case Phase.Epsilon: { return PackedStringReader.ReadString(271); }
                case Phase.None: { return field.isQuoted ? PackedStringReader.ReadString(290) : PackedStringReader.ReadString(305); }
                case Phase.Beta: { return PackedStringReader.ReadString(305); }
                case Phase.Alpha: { return PackedStringReader.ReadString(305); }
                case Phase.Theta: { return PackedStringReader.ReadString(318); }
            }
            throw ExceptionFactory.Create(PackedStringReader.ReadString(331));
        }

        private string GetFormatCode(ParsedField field)
        {
            Phase kind = field.Kind;
            // Epsilon and None give the same text as GetValueType, Beta and Alpha get their own
            // codes, and Theta is decided by size and status.
            switch (kind)
            {
                case Phase.Epsilon: { return PackedStringReader.ReadString(271); }
                case Phase.None: { return field.isQuoted ? PackedStringReader.ReadString(290) : PackedStringReader.ReadString(305); }
                case Phase.Beta: { return PackedStringReader.ReadString(386); }
                case Phase.Alpha: { return PackedStringReader.ReadString(399); }
                case Phase.Theta:
                    {
                        int size = field.size;
                        // The size is taken relative to a stored base: offsets 0 and 1 map
                        // straight to a code, offset 3 also needs a matching status, and offset 2
                        // or any other value falls through to the exception.
                        switch (size - ResourceBlob.ReadInt32(132))
                        {
                            case 0: { return PackedStringReader.ReadString(408); }
                            case 1: { return PackedStringReader.ReadString(419); }
                            case 3:
                                {
                                    // For offset 3, one status value gives its own code and
                                    // another gives the same code as Alpha; any other status
                                    // throws.
                                    if ((int)field.status == ResourceBlob.ReadInt32(136))
                                        return PackedStringReader.ReadString(432);
                                    if ((int)field.status == ResourceBlob.ReadInt32(140))
                                        return PackedStringReader.ReadString(399);
                                    break;
                                }
                        }
                        break;
                    }
            }
            throw ExceptionFactory.Create(PackedStringReader.ReadString(443));
        }

        private string DescribeSizes()
        {
            var builder = new StringBuilder();
            builder.Append(PackedStringReader.ReadString(492));
            foreach (var field in this.Entries)
            {
                // Uses the same index-over-size rule as DescribeFields, so both listings show the
                // same number for each field.
                if (field.index != 0)
                    builder.Append(field.index.ToString() + PackedStringReader.ReadString(523));
                else
                    builder.Append(field.size.ToString() + PackedStringReader.ReadString(523));
            }
            // One header value adds an extra marker after the list of sizes.
            if ((int)this.Header == ResourceBlob.ReadInt32(144))
                builder.Append(PackedStringReader.ReadString(526));
            builder.Append(Environment.NewLine);
            return builder.ToString();
        }
    }
}
