using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace App
{
    /// <summary>
    /// Reads the records of an ISO/IEC 8211 file, such as an exchange set's CATALOG.031: the first
    /// record is the data descriptive record (<see cref="FileLayout"/>), every following one a data
    /// record (<see cref="Node"/>).
    /// </summary>
    public sealed class NodeCursor : IDisposable
    {
        internal const byte FieldTerminator = 0x1E;
        internal const byte UnitTerminator = 0x1F;
        private const int LeaderLength = 24;

        private readonly Stream stream;
        private FileLayout layout;

        public NodeCursor(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Reads the data descriptive record; call it once, before the first <see cref="ReadNext"/>.
        /// </summary>
        public FileLayout ReadLayout()
        {
            var fields = ReadRecord();
            if (fields == null)
            {
                throw new InvalidDataException("The file has no data descriptive record.");
            }
            layout = new FileLayout(fields.Item2, fields.Item1);
            return layout;
        }

        /// <summary>
        /// Reads the next data record, or gives null at the end of the file.
        /// </summary>
        public Node ReadNext()
        {
            if (layout == null)
            {
                ReadLayout();
            }
            var fields = ReadRecord();
            if (fields == null)
            {
                return null;
            }
            return new Node(new Content(fields.Item2.Select(field => new ElementNode(field.Key, layout.Find(field.Key), field.Value)).ToList()));
        }

        /// <summary>
        /// Reads one record: its field control length and its fields (tag and bytes without the
        /// field terminator), in directory order.
        /// </summary>
        private Tuple<int, List<KeyValuePair<string, byte[]>>> ReadRecord()
        {
            var leader = new byte[LeaderLength];
            int read = ReadFully(leader, 0, LeaderLength);
            if (read == 0)
            {
                return null;
            }
            if (read < LeaderLength)
            {
                throw new InvalidDataException("The record leader is cut short.");
            }
            int recordLength = ParseNumber(leader, 0, 5);
            int fieldControlLength = leader[6] == (byte)'D' || leader[6] == (byte)'R' ? 0 : ParseNumber(leader, 10, 2);
            int baseAddress = ParseNumber(leader, 12, 5);
            int sizeOfLength = leader[20] - '0';
            int sizeOfPosition = leader[21] - '0';
            int sizeOfTag = leader[23] - '0';

            var body = new byte[recordLength - LeaderLength];
            if (ReadFully(body, 0, body.Length) < body.Length)
            {
                throw new InvalidDataException("The record is cut short.");
            }

            var fields = new List<KeyValuePair<string, byte[]>>();
            int entryLength = sizeOfTag + sizeOfLength + sizeOfPosition;
            int fieldArea = baseAddress - LeaderLength;
            for (int entry = 0; body[entry] != FieldTerminator; entry += entryLength)
            {
                string tag = Encoding.ASCII.GetString(body, entry, sizeOfTag);
                int length = ParseNumber(body, entry + sizeOfTag, sizeOfLength);
                int position = ParseNumber(body, entry + sizeOfTag + sizeOfLength, sizeOfPosition);
                int start = fieldArea + position;
                // The stored length counts the field terminator, which is dropped here.
                int count = length > 0 && body[start + length - 1] == FieldTerminator ? length - 1 : length;
                var data = new byte[count];
                Buffer.BlockCopy(body, start, data, 0, count);
                fields.Add(new KeyValuePair<string, byte[]>(tag, data));
            }
            return Tuple.Create(fieldControlLength, fields);
        }

        private int ReadFully(byte[] buffer, int offset, int count)
        {
            int total = 0;
            while (total < count)
            {
                int n = stream.Read(buffer, offset + total, count - total);
                if (n <= 0)
                {
                    break;
                }
                total += n;
            }
            return total;
        }

        private static int ParseNumber(byte[] data, int offset, int length)
        {
            return int.Parse(Encoding.ASCII.GetString(data, offset, length).Trim(), CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }

    /// <summary>
    /// The data descriptive record of an ISO/IEC 8211 file: for each field tag, the labels and
    /// formats of its subfields.
    /// </summary>
    public sealed class FileLayout
    {
        private readonly Dictionary<string, FieldDefinition> fields = new Dictionary<string, FieldDefinition>();

        internal FileLayout(IEnumerable<KeyValuePair<string, byte[]>> descriptions, int fieldControlLength)
        {
            foreach (var description in descriptions)
            {
                fields[description.Key] = FieldDefinition.Parse(description.Value, fieldControlLength);
            }
        }

        internal FieldDefinition Find(string tag)
        {
            FieldDefinition definition;
            return fields.TryGetValue(tag, out definition) ? definition : null;
        }
    }

    /// <summary>
    /// The description of one field: its subfield labels and, for each, the width of its value
    /// (null when the value ends with a unit terminator).
    /// </summary>
    internal sealed class FieldDefinition
    {
        internal string Name;
        internal bool Repeats;
        internal List<string> Labels = new List<string>();
        internal List<int?> Widths = new List<int?>();

        internal static FieldDefinition Parse(byte[] data, int fieldControlLength)
        {
            var definition = new FieldDefinition();
            string text = Encoding.ASCII.GetString(data);
            string[] parts = text.Substring(Math.Min(fieldControlLength, text.Length)).Split((char)NodeCursor.UnitTerminator);
            definition.Name = parts[0];
            if (parts.Length > 1 && parts[1].Length > 0)
            {
                string labels = parts[1];
                if (labels.StartsWith("*", StringComparison.Ordinal))
                {
                    definition.Repeats = true;
                    labels = labels.Substring(1);
                }
                definition.Labels = labels.Split('!').ToList();
            }
            if (parts.Length > 2)
            {
                definition.Widths = ParseFormats(parts[2]);
            }
            return definition;
        }

        /// <summary>
        /// Expands format controls such as "(A(8),2I(3),R,b14)" into one width per subfield; a
        /// binary format bNW takes W bytes.
        /// </summary>
        private static List<int?> ParseFormats(string formats)
        {
            var widths = new List<int?>();
            // Each item is an optional repeat count, a type letter, an optional binary width digit
            // pair and an optional width in parentheses, e.g. "2A(3)", "R", "b14".
            foreach (Match item in Regex.Matches(formats, @"(\d*)([A-Za-z])(\d*)(?:\((\d+)\))?"))
            {
                int repeat = item.Groups[1].Length > 0 ? int.Parse(item.Groups[1].Value, CultureInfo.InvariantCulture) : 1;
                int? width = null;
                if (item.Groups[4].Success)
                {
                    width = int.Parse(item.Groups[4].Value, CultureInfo.InvariantCulture);
                }
                else if (item.Groups[2].Value == "b" && item.Groups[3].Length == 2)
                {
                    width = item.Groups[3].Value[1] - '0';
                }
                for (int i = 0; i < repeat; i++)
                {
                    widths.Add(width);
                }
            }
            return widths;
        }
    }

    /// <summary>
    /// One data record.
    /// </summary>
    public sealed class Node
    {
        internal Node(Content content)
        {
            Content = content;
        }

        public Content Content { get; private set; }
    }

    /// <summary>
    /// The fields of a data record.
    /// </summary>
    public sealed class Content
    {
        private readonly List<ElementNode> elements;

        internal Content(List<ElementNode> elements)
        {
            this.elements = elements;
        }

        public IReadOnlyList<ElementNode> Elements => elements;

        /// <summary>
        /// The first field with the tag; a missing field gives an undefined element.
        /// </summary>
        public ElementNode FindElement(string tag)
        {
            return elements.FirstOrDefault(element => element.Tag == tag) ?? new ElementNode(tag, null, null);
        }
    }

    /// <summary>
    /// A field of a data record, or one subfield value of it.
    /// </summary>
    public sealed class ElementNode
    {
        private readonly FieldDefinition definition;
        private readonly byte[] data;
        private readonly string value;

        internal ElementNode(string tag, FieldDefinition definition, byte[] data)
        {
            Tag = tag;
            this.definition = definition;
            this.data = data;
        }

        private ElementNode(string tag, string value)
        {
            Tag = tag;
            this.value = value;
        }

        public string Tag { get; private set; }

        /// <summary>
        /// Whether the element holds a non-empty value.
        /// </summary>
        public bool IsDefined => value != null ? value.Length > 0 : data != null && data.Length > 0;

        /// <summary>
        /// The subfield with the label, read from the field's first (or only) set of subfields; an
        /// unknown label gives an undefined element.
        /// </summary>
        public ElementNode Child(string label)
        {
            if (definition == null || data == null)
            {
                return new ElementNode(label, (string)null);
            }
            int position = 0;
            for (int i = 0; i < definition.Labels.Count; i++)
            {
                int? width = i < definition.Widths.Count ? definition.Widths[i] : null;
                string text;
                if (width.HasValue)
                {
                    int count = Math.Min(width.Value, Math.Max(0, data.Length - position));
                    text = Encoding.ASCII.GetString(data, position, count);
                    position += count;
                }
                else
                {
                    int end = Array.IndexOf(data, NodeCursor.UnitTerminator, position);
                    if (end < 0)
                    {
                        end = data.Length;
                    }
                    text = Encoding.ASCII.GetString(data, position, end - position);
                    position = Math.Min(end + 1, data.Length);
                }
                if (definition.Labels[i] == label)
                {
                    return new ElementNode(label, text);
                }
            }
            return new ElementNode(label, (string)null);
        }

        public string AsText()
        {
            return value != null ? value : data != null ? Encoding.ASCII.GetString(data) : null;
        }

        public double AsDouble()
        {
            return double.Parse(AsText(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
