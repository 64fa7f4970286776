/*
 * Decodes one field's raw bytes into either a single Value or a list of StoredValueList records,
 * depending on the section header and its parsed field descriptors. The constructor picks a path
 * by header, and ParseElementary and ParseSection call one Read helper per descriptor. Each helper
 * advances the shared position cursor through data, so entries must be read strictly in descriptor
 * order. Text containing control bytes adds the field name to SeenNames, and malformed quoted text
 * adds ErrorInfo entries to Children. Lookup and formatting methods then read Sections or Value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Archive
{
    public sealed class BinaryDocument : NamedItem
    {
        /// <summary>
        /// Set only on the elementary path; when non-null, ToString and FormatTree print it instead
        /// of Sections.
        /// </summary>
        public object Value;
        /// <summary>
        /// Names of text fields whose variable-length contents held a control byte; stays null
        /// until the first such field, and holds each name once.
        /// </summary>
        public List<string> SeenNames;
        /// <summary>
        /// Read offset into data shared by every Read helper; starts at 0, and each helper leaves
        /// it on the first byte after what it consumed.
        /// </summary>
        private int position;
        /// <summary>
        /// Backing store for Children, created on first access.
        /// </summary>
        private List<ErrorInfo> errors;
        /// <summary>
        /// One list per ParseSection call: a compound header yields one, a repeating header one per
        /// record.
        /// </summary>
        public readonly List<StoredValueList> Sections = new List<StoredValueList>();

        public BinaryDocument(string name, IniSection section, byte[] data)
            : base(name)
        {
            switch (section.Header)
            {
                case TagKind.Elementary:
                    ParseElementary(section, ref data);
                    break;
                case TagKind.Binary:
                    // A binary header always throws, so such fields cannot be loaded.
                    throw new NotImplementedException("Binary fields not supported");
                case TagKind.Repeating:
                    // Records are read until only the final terminator byte remains, or, via the
                    // check below, until exactly the two-byte 0x1E 0x00 ending remains; with 10
                    // bytes and the cursor at 8 on 0x1E 0x00, the loop stops.
                    while (position < data.Length - 1)
                    {
                        if (position == data.Length - 2 && data[position] == 0x1E && data[position + 1] == 0)
                        {
                            break;
                        }
                        ParseSection(section, ref data);
                    }
                    break;
                case TagKind.Compound:
                    ParseSection(section, ref data);
                    break;
            }

            // Check field terminators
            if (data[data.Length - 1] != 0x1E)
            {
                // Accepts data ending in 0x1E or in the pair 0x1E 0x00; any other ending throws
                // even after the entries parsed successfully.
                if (data[data.Length - 2] != 0x1E || data[data.Length - 1] != 0)
                {
                    throw new Exception("Malformed sub fields encountered");
                }
            }
        }

        #region Constructors

        /// <summary>
        /// Creates an empty document with no Value and no Sections, without parsing anything.
        /// </summary>
        protected internal BinaryDocument(string name)
            : base(name)
        {
        }

        #endregion

        /// <summary>
        /// Latin-1 maps each byte to the character with the same code, so unquoted text decodes
        /// byte for byte.
        /// </summary>
        private static readonly Encoding textEncoding = Encoding.GetEncoding("ISO-8859-1");

        private void ParseElementary(IniSection section, ref byte[] data)
        {
            // Exactly two entries are required; only the second is decoded, and the first consumes
            // no bytes.
            if (section.Entries.Count != 2)
            {
                throw new Exception("Invalid FFC value before scaling.");
            }

            ParsedField field = section.Entries[1];
            if (field.Kind == DataForm.Text)
            {
                this.Value = ReadString(field, ref data);
            }
            else if (field.Kind == DataForm.Binary)
            {
                this.Value = ReadBinary(field, ref data);
            }
            else if (field.Kind == DataForm.Real)
            {
                // The presence flag is discarded, so an empty real field leaves Value as NaN.
                bool hasValue = false;
                this.Value = ReadDouble(field, ref data, out hasValue);
            }
            else if (field.Kind == DataForm.Bytes)
            {
                this.Value = ReadBytes(field, ref data);
            }
            else if (field.Kind == DataForm.Integer)
            {
                this.Value = ReadUInt32(field, ref data);
            }
            else
            {
                throw new Exception(string.Format("Invalid data form {0}", field.Kind));
            }
        }

        private void ParseSection(IniSection section, ref byte[] data)
        {
            StoredValueList values = new StoredValueList();
            Sections.Add(values);

            foreach (ParsedField field in section.Entries)
            {
                if (field.Kind == DataForm.Text)
                {
                    string text = ReadString(field, ref data);
                    // The text is flagged as present only when it holds something other than
                    // whitespace.
                    values.Add(new StoredValue(field.Name, text, string.IsNullOrEmpty(text.Trim()) == false));
                }
                else if (field.Kind == DataForm.Binary)
                {
                    values.Add(new StoredValue(field.Name, ReadBinary(field, ref data)));
                }
                else if (field.Kind == DataForm.Real)
                {
                    bool hasValue = false;
                    double number = ReadDouble(field, ref data, out hasValue);
                    // hasValue is false only when the numeric text was empty, in which case number
                    // is NaN.
                    values.Add(new StoredValue(field.Name, number, hasValue));
                }
                else if (field.Kind == DataForm.Bytes)
                {
                    values.Add(new StoredValue(field.Name, ReadBytes(field, ref data)));
                }
                else if (field.Kind == DataForm.Integer)
                {
                    values.Add(new StoredValue(field.Name, ReadUInt32(field, ref data)));
                }
                else
                {
                    throw new Exception(string.Format("Invalid data form {0}", field.Kind));
                }
            }
        }

        private uint ReadUInt32(ParsedField field, ref byte[] data)
        {
            // index serves as the width in bytes here; zero, meaning no fixed width, is rejected.
            if (field.index == 0)
            {
                throw new Exception("Data length not set.");
            }

            StringBuilder sb = new StringBuilder();
            // Takes every other byte: index 6 gives j = 1, 3, 5, so three characters from
            // position, +2 and +4, and the cursor moves 6; index 5 reads two characters and moves
            // 4. Index 1 reads nothing, so the parse fails.
            for (int j = 1; j < field.index; j += 2)
            {
                sb.Append((char)data[position]);
                position += 2;
            }

            return UInt32.Parse(sb.ToString(), CultureInfo.InvariantCulture);
        }

        private byte[] ReadBytes(ParsedField field, ref byte[] data)
        {
            if (field.index == 0)
            {
                throw new Exception("Data length not set.");
            }

            // Copies index bytes verbatim and moves the cursor by the same amount.
            int length = field.index;
            byte[] bytes = new byte[length];

            for (int j = 0; j < length; j++)
            {
                bytes[j] = data[position];
                position += 1;
            }

            return bytes;
        }

        private double ReadDouble(ParsedField field, ref byte[] data, out bool hasValue)
        {
            StringBuilder sb = new StringBuilder();
            // With no fixed width, reads up to the 0x1F unit separator, then steps past it;
            // otherwise reads exactly index bytes.
            if (field.index == 0)
            {
                while (data[position] != 0x1F)
                {
                    sb.Append((char)data[position]);
                    position++;
                }

                position++;
            }
            else
            {
                for (int j = 0; j < field.index; j++)
                {
                    sb.Append((char)data[position]);
                    position++;
                }
            }

            // Only an empty string yields NaN; whitespace-only or non-numeric text reaches
            // Double.Parse and throws.
            if (String.Equals(sb.ToString(), ""))
            {
                hasValue = false;
                return Double.NaN;
            }
            else
            {
                double number = Double.Parse(sb.ToString(), CultureInfo.InvariantCulture);
                hasValue = true;
                return number;
            }
        }

        private object ReadBinary(ParsedField field, ref byte[] data)
        {
            switch (field.status)
            {
                case NumericKind.Unsigned:
                    // Assembles up to four bytes little-endian, byte j shifted left by 8*j: bytes
                    // 0x34 0x12 give 0x1234 = 4660. A size of 0 returns 0 without moving the
                    // cursor.
                    if (field.size > 4)
                    {
                        throw new ArgumentException("Data length too long for binary conversion.");
                    }

                    uint unsignedValue = 0;
                    for (int j = 0; j < field.size; j++)
                    {
                        uint part = data[position++];
                        for (int j2 = 0; j2 < j; j2++)
                        {
                            part = part << 8;
                        }

                        unsignedValue += part;
                    }

                    return unsignedValue;
                case NumericKind.Signed:
                    // Requires exactly four bytes and assembles them little-endian into an int, so
                    // a high top byte makes the result negative: FF FF FF FF gives 255 + 65280 +
                    // 16711680 - 16777216 = -1.
                    if (field.size != 4)
                    {
                        throw new ArgumentException("Data length too long for binary conversion.");
                    }

                    int signedValue = 0;
                    for (int j5 = 0; j5 < field.size; j5++)
                    {
                        int part = data[position++];
                        for (int j6 = 0; j6 < j5; j6++)
                        {
                            part = part << 8;
                        }

                        signedValue += part;
                    }

                    return signedValue;
                default:
                    throw new ArgumentException("Error Binary form not yet handled.");
            }
        }

        private string ReadString(ParsedField field, ref byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            if (field.index == 0)
            {
                // When only the terminator byte remains, an empty string is returned and the cursor
                // does not move.
                if (position >= data.Length - 1)
                {
                    return sb.ToString();
                }

                // Quoted text is read as two-byte UTF-16LE units and ends at the unit 0x1E 0x00.
                if (field.isQuoted)
                {
                    int start = position;
                    int length = 0;
                    while (data[position] != 0x1E || data[position + 1] != 0)
                    {
                        // A 0x1E 0x15 unit logs an error, skips three bytes and returns only the
                        // text gathered before it.
                        if (data[position] == 0x1e && data[position + 1] == 0x15)
                        {
                            Children.Add(new ErrorInfo("Extra terminator found", string.Format("Unexpected terminator at position {0}", position.ToString())));
                            position += 3;
                            return sb.Append(Encoding.Unicode.GetString(data, start, length)).ToString();
                        }
                        else if (position > 0 && data[position - 1] == 0xD && data[position] == 0xA)
                        {
                            Children.Add(new ErrorInfo("Extra terminator found", string.Format("Unexpected line break at position {0}", position.ToString())));
                            position += 2;
                            return sb.Append(Encoding.Unicode.GetString(data, start, length)).ToString();
                        }

                        // A control unit, with a low byte under 32 and a high byte of 0, records
                        // the field name but is still kept in the text.
                        if (data[position] < 32 && data[position + 1] == 0)
                        {
                            AddSeenName(field.Name);
                        }

                        // length counts the bytes consumed, so GetString decodes exactly the units
                        // scanned before the terminator.
                        length += 2;
                        position += 2;
                    }

                    sb.Append(Encoding.Unicode.GetString(data, start, length));
                    // The cursor moves two bytes forward, past the terminator pair, so the next
                    // entry starts after it.
                    position += 2;
                }
                else
                {
                    int start = position;
                    // Unquoted text runs to the next 0x1E: bytes 'A', 'B', 0x1E give "AB", and the
                    // cursor moves 3, skipping the terminator.
                    while (data[position] != 0x1E)
                    {
                        if (data[position] < 0x20)
                        {
                            AddSeenName(field.Name);
                        }

                        position++;
                    }

                    string val = textEncoding.GetString(data, start, position - start);
                    sb.Append(val);
                    position++;
                }
            }
            else
            {
                // Fixed-width text turns each of the index bytes into the character with the same
                // code.
                for (int j = 0; j < field.index; j++)
                {
                    sb.Append((char)data[position]);
                    position += 1;
                }
            }

            return sb.ToString();
        }

        private void AddSeenName(string name)
        {
            if (SeenNames == null)
            {
                SeenNames = new List<string>();
            }

            if (!SeenNames.Contains(name))
            {
                SeenNames.Add(name);
            }
        }

        /// <summary>
        /// Gathers matching items from every section in order, comparing Tag with ordinal string
        /// equality.
        /// </summary>
        public List<StoredValue> GetItemsNamed(string name)
        {
            List<StoredValue> result = new List<StoredValue>();

            foreach (var values in Sections)
            {
                result.AddRange(values.Where(item => String.Equals(item.Tag, name)));
            }

            return result;
        }

        public StoredValue GetItem(string name)
        {
            // Searches only the first section; with Sections empty, the list indexer throws.
            return Sections[0].FindByTag(name);
        }

        public StoredValue GetItem(int index)
        {
            // Indexes into the first section only.
            return Sections[0][index];
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The base text is followed by either the Value line or all items concatenated with no
            // separators.
            sb.Append(base.ToString());

            if (Value != null)
            {
                sb.AppendLine(Value.ToString());
            }
            else
            {
                foreach (StoredValueList values in Sections)
                {
                    foreach (StoredValue item in values)
                    {
                        sb.Append(item);
                    }
                }
            }

            return sb.ToString();
        }

        public string FormatTree()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append($"Field Name: {Name}");
            if (Value != null)
            {
                sb.AppendLine($"\n{(Value == null ? string.Empty : Value.ToString())}");
            }
            else
            {
                // The name line ends here, and each item below is preceded by its own line break.
                sb.AppendLine();

                foreach (StoredValueList values in Sections)
                {
                    foreach (StoredValue item in values)
                    {
                        sb.Append("\n");
                        sb.Append(item.ToString());
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Collects ErrorInfo entries from quoted-text parsing; the list is created on first
        /// access.
        /// </summary>
        public IList<ErrorInfo> Children
        {
            get { return errors ?? (errors = new List<ErrorInfo>()); }
        }
    }
}
