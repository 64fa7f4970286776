using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Zalvedor.Core.Enc.Iso8211
{
    /// <summary>
    /// A field description of the DDR: name, subfield labels (the array descriptor, repeating when
    /// it starts with '*') and format controls such as "(A(2),I(10),3A,4R,b12)".
    /// </summary>
    public sealed class FieldDescription
    {
        private FieldDescription(Tag tag, string name, string[] labels, bool repeating, SubfieldFormat[] formats)
        {
            Tag = tag;
            Name = name;
            Labels = labels;
            IsRepeating = repeating;
            Formats = formats;
        }

        public Tag Tag { get; }
        public string Name { get; }
        public IReadOnlyList<string> Labels { get; }
        public bool IsRepeating { get; }
        internal SubfieldFormat[] Formats { get; }

        internal static FieldDescription Parse(Tag tag, ReadOnlySpan<byte> data, int fieldControlLength)
        {
            var text = Encoding.ASCII.GetString(data.Slice(Math.Min(fieldControlLength, data.Length)));
            var parts = text.Split((char)Iso8211File.UnitTerminator);
            var name = parts.Length > 0 ? parts[0] : string.Empty;
            var descriptor = parts.Length > 1 ? parts[1] : string.Empty;
            var formatText = parts.Length > 2 ? parts[2] : string.Empty;
            bool repeating = descriptor.StartsWith("*");
            var labels = descriptor.TrimStart('*').Split(new[] { '!' }, StringSplitOptions.RemoveEmptyEntries);
            var formats = ParseFormats(formatText);
            // A single format with several labels applies to each of them, e.g. "(b24)" for
            // "*YCOO!XCOO".
            if (formats.Length == 1 && labels.Length > 1)
                formats = Enumerable.Repeat(formats[0], labels.Length).ToArray();
            if (labels.Length == 0 && formats.Length > 0)
                labels = formats.Select((f, i) => formats.Length == 1 ? string.Empty : i.ToString(CultureInfo.InvariantCulture)).ToArray();
            if (labels.Length != formats.Length && formats.Length > 0)
                throw new Iso8211Exception($"Field {tag} has {labels.Length} subfields but {formats.Length} formats");
            return new FieldDescription(tag, name, labels, repeating, formats);
        }

        /// <summary>
        /// Expands repeat counts and groups: "(3A,2(b11,b12))" gives A, A, A, b11, b12, b11, b12.
        /// </summary>
        internal static SubfieldFormat[] ParseFormats(string text)
        {
            text = text.Trim();
            if (text.Length == 0) return Array.Empty<SubfieldFormat>();
            if (text[0] == '(' && text[text.Length - 1] == ')')
                text = text.Substring(1, text.Length - 2);
            var result = new List<SubfieldFormat>();
            int i = 0;
            while (i < text.Length)
            {
                if (text[i] == ',' || text[i] == ' ') { ++i; continue; }
                int count = 0;
                while (i < text.Length && char.IsDigit(text[i]))
                    count = count * 10 + (text[i++] - '0');
                if (count == 0) count = 1;
                if (i >= text.Length) throw new Iso8211Exception("Format controls end after a repeat count");
                if (text[i] == '(')
                {
                    int depth = 0, start = i;
                    for (; i < text.Length; ++i)
                    {
                        if (text[i] == '(') ++depth;
                        else if (text[i] == ')' && --depth == 0) break;
                    }
                    var inner = ParseFormats(text.Substring(start, i - start + 1));
                    ++i;
                    for (int c = 0; c < count; ++c) result.AddRange(inner);
                    continue;
                }
                char kind = text[i++];
                int width = 0;
                if (kind == 'b')
                {
                    if (i + 2 > text.Length) throw new Iso8211Exception("Binary format needs two digits");
                    width = (text[i] - '0') * 10 + (text[i + 1] - '0');
                    i += 2;
                }
                else if (i < text.Length && text[i] == '(')
                {
                    int close = text.IndexOf(')', i);
                    if (close < 0) throw new Iso8211Exception("Unclosed width in format controls");
                    width = int.Parse(text.Substring(i + 1, close - i - 1), CultureInfo.InvariantCulture);
                    i = close + 1;
                }
                if ("AIRSCBb@".IndexOf(kind) < 0)
                    throw new Iso8211Exception($"Unknown format control {kind}");
                for (int c = 0; c < count; ++c) result.Add(new SubfieldFormat(kind, width));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Decodes the field's bytes into rows of values, one row per repetition of the subfields.
        /// </summary>
        internal ParsedField Decode(ReadOnlySpan<byte> data)
        {
            var rows = new List<object[]>();
            if (Formats.Length > 0)
            {
                do
                {
                    var row = new object[Formats.Length];
                    for (int i = 0; i < Formats.Length; ++i)
                        row[i] = Formats[i].Read(ref data);
                    rows.Add(row);
                } while (IsRepeating && !data.IsEmpty);
            }
            return new ParsedField(Tag, Name, Labels, rows);
        }
    }

    /// <summary>
    /// One format control: kind A, I, R, S, C, B or b, with a width (chars for text, bits for B, a
    /// two-digit code for b, where the first digit is 1 unsigned, 2 signed, 3 to 5 real, and the
    /// second the byte count). Width 0 means the value ends at the unit terminator.
    /// </summary>
    internal readonly struct SubfieldFormat
    {
        public SubfieldFormat(char kind, int width)
        {
            Kind = kind;
            Width = width;
        }

        public char Kind { get; }
        public int Width { get; }

        public object Read(ref ReadOnlySpan<byte> data)
        {
            switch (Kind)
            {
                case 'b':
                    {
                        int type = Width / 10, size = Width % 10;
                        if (data.Length < size) throw new Iso8211Exception("Binary subfield runs past the end of the field");
                        var bytes = data.Slice(0, size);
                        data = data.Slice(size);
                        switch (type)
                        {
                            case 1:
                                return size switch
                                {
                                    1 => (object)(uint)bytes[0],
                                    2 => (uint)BinaryPrimitives.ReadUInt16LittleEndian(bytes),
                                    4 => BinaryPrimitives.ReadUInt32LittleEndian(bytes),
                                    _ => throw new Iso8211Exception($"Unsupported binary width b{Width}")
                                };
                            case 2:
                                return size switch
                                {
                                    1 => (object)(int)(sbyte)bytes[0],
                                    2 => (int)BinaryPrimitives.ReadInt16LittleEndian(bytes),
                                    4 => BinaryPrimitives.ReadInt32LittleEndian(bytes),
                                    _ => throw new Iso8211Exception($"Unsupported binary width b{Width}")
                                };
                            default:
                                return size switch
                                {
                                    4 => (object)(double)BinaryPrimitives.ReadSingleLittleEndian(bytes),
                                    8 => BinaryPrimitives.ReadDoubleLittleEndian(bytes),
                                    _ => throw new Iso8211Exception($"Unsupported binary width b{Width}")
                                };
                        }
                    }
                case 'B':
                    {
                        int size = (Width + 7) / 8;
                        if (data.Length < size) throw new Iso8211Exception("Bit field subfield runs past the end of the field");
                        var bytes = data.Slice(0, size).ToArray();
                        data = data.Slice(size);
                        return bytes;
                    }
                default:
                    {
                        ReadOnlySpan<byte> text;
                        if (Width > 0)
                        {
                            if (data.Length < Width) throw new Iso8211Exception("Fixed-width subfield runs past the end of the field");
                            text = data.Slice(0, Width);
                            data = data.Slice(Width);
                        }
                        else
                        {
                            int end = data.IndexOf(Iso8211File.UnitTerminator);
                            text = end < 0 ? data : data.Slice(0, end);
                            data = end < 0 ? ReadOnlySpan<byte>.Empty : data.Slice(end + 1);
                        }
                        var s = Encoding.Latin1.GetString(text);
                        switch (Kind)
                        {
                            case 'I':
                                return long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? l : (object)null;
                            case 'R':
                            case 'S':
                                return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : (object)null;
                            default:
                                return s;
                        }
                    }
            }
        }
    }

    /// <summary>
    /// A decoded field: labels and one row of values per repetition.
    /// </summary>
    public sealed class ParsedField
    {
        internal ParsedField(Tag tag, string name, IReadOnlyList<string> labels, IReadOnlyList<object[]> rows)
        {
            Tag = tag;
            Name = name;
            Labels = labels;
            Rows = rows;
        }

        public Tag Tag { get; }
        public string Name { get; }
        public IReadOnlyList<string> Labels { get; }
        public IReadOnlyList<object[]> Rows { get; }

        /// <summary>
        /// The value of the labelled subfield in the first row, or null when the label is absent.
        /// </summary>
        public object this[string label] => Get(label, 0);

        public object Get(string label, int row)
        {
            for (int i = 0; i < Labels.Count; ++i)
                if (Labels[i] == label)
                    return row < Rows.Count ? Rows[row][i] : null;
            return null;
        }

        public string GetString(string label) => this[label]?.ToString();

        public double GetDouble(string label) => this[label] is IConvertible c ? c.ToDouble(CultureInfo.InvariantCulture) : double.NaN;

        public override string ToString() => $"{Tag}: {string.Join(", ", Labels.Select(l => l + "=" + this[l]))}";
    }

    /// <summary>
    /// A decoded record: its fields in order, also found by tag.
    /// </summary>
    public sealed class ParsedRecord : IReadOnlyList<ParsedField>
    {
        private readonly IReadOnlyList<ParsedField> fields;

        internal ParsedRecord(IReadOnlyList<ParsedField> fields) => this.fields = fields;

        public ParsedField this[int index] => fields[index];

        /// <summary>
        /// The first field with the tag, or null.
        /// </summary>
        public ParsedField this[Tag tag] => fields.FirstOrDefault(f => f.Tag == tag);

        public int Count => fields.Count;

        public IEnumerator<ParsedField> GetEnumerator() => fields.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
