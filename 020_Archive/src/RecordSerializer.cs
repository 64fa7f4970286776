/*
 * Encodes a record's byte leader and directory into a compact bit stream, the counterpart of
 * Serialize. Transcode reads the leader widths and the directory entries, and writes only a flag
 * when the widths repeat. EncodeDirectory likewise sends flags instead of tags or lengths that
 * equal CurrentDirectory. MatchesFormat tests whether a directory fits a field format, and
 * EncodeFields writes it as presence bits, counts and unknown lengths. Lengths go through
 * WriteLength, which skips fixed ones and scales others, so every choice here must match the
 * reading order in the decode half.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Archive
{
	internal sealed partial class RecordSerializer
	{
		/// <summary>
		/// Field formats keyed by compression format and field kind.
		/// </summary>
		static Dictionary<Tuple<ChannelKind, FieldKind>, IReadOnlyList<FieldDescriptor>> FormatDef;
        static RangeMap RANGEMAP;
        /// <summary>
        /// Current field kind; it changes between records through AdvanceKind and SetLayoutMode,
        /// and it selects the format and the length rules.
        /// </summary>
        FieldKind m_FieldKind;
		ChannelKind m_CompressionFormat = (ChannelKind)IntConstants.Get(5180);
		/// <summary>
		/// Widths of the length and position numbers in directory entries, kept across records so
		/// that an unchanged leader costs one bit.
		/// </summary>
		int m_PosSize = IntConstants.Get(5184);
		int m_PosOfs = IntConstants.Get(5188);

		public RecordSerializer ()
		{
			CurrentDirectory = new List<StatusReport> ();
		}

        // Reads the sizes of the length and position fields from the record leader
        void EncodeLeader(BinaryReader dataIn, BitWriter dataOut)
        {
            // Both widths are stored as biased bytes, and the remaining fixed leader bytes are
            // skipped.
            int posSize = dataIn.ReadByte() - IntConstants.Get(4764);
			int posOfs = dataIn.ReadByte() - IntConstants.Get(4768);
			dataIn.ReadBytes (IntConstants.Get(4772));

            // Unchanged widths send only a flag bit, which DecodeLeader reads as keeping the
            // previous widths.
            if (m_PosSize == posSize && m_PosOfs == posOfs)
            {
                dataOut.WriteBit(IntConstants.Get(4776) != 0);
                return;
            }

			m_PosSize = posSize;
			m_PosOfs = posOfs;

            WriteBlockHeader(dataOut);
        }

        internal void WriteBlockHeader(BitWriter dataOut)
        {
			// A flag bit comes first, then each width minus a bias in a fixed number of bits, the
			// layout DecodeLeader reads back.
			dataOut.WriteBit (IntConstants.Get(4780) != 0);
			dataOut.WriteIntBits (m_PosSize - IntConstants.Get(4784), IntConstants.Get(4788));
			dataOut.WriteIntBits (m_PosOfs - IntConstants.Get(4792), IntConstants.Get(4796));
        }

        public void Transcode(BinaryReader dataIn, BitWriter dataOut)
        {
            EncodeLeader(dataIn, dataOut);
            List<StatusReport> directory = ReadDirectory(dataIn);
            EncodeRecord(dataOut, directory);
        }

        void EncodeFieldsWithFormat(BitWriter dataOut, List<StatusReport> directory, List<FieldDescriptor> fieldList)
        {
            EncodeFields(dataOut, fieldList, directory);
        }

        void EncodeDirectory(BitWriter dataOut, List<StatusReport> directory)
        {
            // Tags equal to the previous directory are not resent. A second flag says whether the
            // lengths are also equal, and otherwise the lengths after the leading entries follow.
            if (SameTags(CurrentDirectory, directory))
            {
                dataOut.WriteBit(IntConstants.Get(4816) != 0);
                if (SameLengths(CurrentDirectory, directory))
                {
                    dataOut.WriteBit(IntConstants.Get(4820) != 0);
                    return;
                }

                dataOut.WriteBit(IntConstants.Get(4824) != 0);
                foreach (StatusReport entry in directory.Skip(IntConstants.Get(4828)))
                {
                    WriteLength(dataOut, entry);
                }
            }
            else
            {
                // With a kind active, leading entries are not sent because DecodePlainDirectory
                // recreates a fixed one.
                IEnumerable<StatusReport> entries = m_FieldKind != FieldKind.None ? directory.Skip(IntConstants.Get(4832)) : directory;

                foreach (StatusReport entry in entries)
                {
                    // Each entry is preceded by a continuation bit, and the list ends with a
                    // closing bit.
                    dataOut.WriteBit(IntConstants.Get(4836) != 0);
                    WriteSegment(dataOut, entry);
                }

                dataOut.WriteBit(IntConstants.Get(4840) != 0);
            }
        }

        void WriteSegment(BitWriter dataOut, StatusReport entry)
        {
            // The tag goes out as its IndexedKeys bit code, which ReadEntry decodes.
            dataOut.WriteBitArray(ListTables.IndexedKeys.GetCode(entry.Label));
            WriteLength(dataOut, entry);
        }

        void WriteLength(BitWriter dataOut, StatusReport entry)
        {
            // Tags in StringCodes.CodesByName have implied lengths and write nothing. Tags with a
            // resolved code above a threshold are scaled, and the rest write the length through
            // KeyMap.
            if (m_FieldKind != FieldKind.None)
            {
                if (StringCodes.CodesByName.ContainsKey(entry.Label))
                    return;

                if (TypeCodeResolver.ResolveCode(entry.Label) > IntConstants.Get(4844))
                {
                    WriteScaledLength(dataOut, TypeCodeResolver.ResolveCode(entry.Label), entry.FirstValue);
                    return;
                }
            }

            TypeCodeResolver.KeyMap.WriteRange(dataOut, entry.FirstValue);
        }

        void WriteScaledLength(BitWriter dataOut, int scale, int length)
        {
            // Integer division drops any remainder: with offset c and scale 4, a length of c+12
            // writes 3 and reads back as c+12, but c+13 also writes 3.
            int value = (length - IntConstants.Get(4848)) / scale;
            TypeCodeResolver.KeyMap.WriteRange(dataOut, value);
        }

        bool MatchesFormat(IEnumerable<FieldDescriptor> fieldList, List<StatusReport> directory)
        {
            // baseDir is a cursor into the directory; each field consumes the consecutive run of
            // entries that carry its tag.
            int baseDir = IntConstants.Get(4852);
            List<FieldDescriptor> fields = fieldList.ToList();

            if (!fields.Any())
                return IntConstants.Get(4856) != 0;

            foreach (FieldDescriptor field in fields)
            {
                List<StatusReport> entries = directory.Skip(baseDir).TakeWhile(entry => entry.Label == field.FieldTag).ToList();

                // Single and optional fields limit the size of their run, and known sizes are
                // checked against every entry's length.
                if (field.Multiplicity == FieldDescriptor.MultiplicityKind.Single)
                {
                    if (entries.Count != IntConstants.Get(4864))
                        return IntConstants.Get(4868) != 0;
                }
                else if (field.Multiplicity == FieldDescriptor.MultiplicityKind.Optional)
                {
                    if (entries.Count > IntConstants.Get(4872))
                        return IntConstants.Get(4876) != 0;
                }

                if (field.KnownSize.HasValue)
                {
                    if (entries.Any(entry => (entry.FirstValue == field.KnownSize ? 1 : 0) == IntConstants.Get(8788)))
                        return IntConstants.Get(4880) != 0;
                }

                baseDir += entries.Count;
            }

            // The directory fits only if the fields consumed every entry: for fields A single and
            // B repeated, entries A, B, B move the cursor from s to s+3, which must equal Count.
            return baseDir == directory.Count;
        }

        void EncodeFields(BitWriter dataOut, IEnumerable<FieldDescriptor> fieldList, List<StatusReport> directory)
        {
            int baseDir = IntConstants.Get(4884);
            List<FieldDescriptor> fields = fieldList.ToList();

            if (!fields.Any())
                throw new ApplicationException();

            foreach (FieldDescriptor field in fields)
            {
                // Same cursor walk as MatchesFormat; an entry whose tag matches no field at the
                // cursor is never written.
                List<StatusReport> entries = directory.Skip(baseDir).TakeWhile(entry => entry.Label == field.FieldTag).ToList();

                // Optional fields send a presence bit and repeated fields send their count,
                // matching the reads in DecodeFormattedDirectory.
                if (field.Multiplicity == FieldDescriptor.MultiplicityKind.Optional)
                {
                    dataOut.WriteBit(entries.Any());
                }
                else if (field.Multiplicity == FieldDescriptor.MultiplicityKind.Repeated)
                {
                    WriteRangeCount(dataOut, entries);
                }

                // Lengths are sent only when the format gives no known size.
                if (!field.KnownSize.HasValue)
                {
                    foreach (StatusReport entry in entries)
                        WriteLength(dataOut, entry);
                }

                baseDir += entries.Count;
            }
        }

        void WriteRangeCount(BitWriter dataOut, List<StatusReport> entries)
        {
            RANGEMAP.WriteRange(dataOut, entries.Count);
        }

        List<StatusReport> ReadDirectory(BinaryReader dataIn)
        {
            List<StatusReport> directory = new List<StatusReport>();

            // Entries are read until the next character equals a terminator constant; PeekChar
            // returns -1 at the end of the stream.
            while (dataIn.PeekChar() != IntConstants.Get(4896))
            {
                directory.Add(ReadEntry(dataIn));
            }

            return directory;
        }

        StatusReport ReadEntry(BinaryReader dataIn)
        {
            // Each entry is a fixed number of ASCII tag bytes followed by the length and the
            // position at their leader widths.
            string fieldTag = Encoding.ASCII.GetString(dataIn.ReadBytes(IntConstants.Get(4900)));
            int length = IoExtensions.ReadIntOfWidth(dataIn, m_PosSize);
            int position = IoExtensions.ReadIntOfWidth(dataIn, m_PosOfs);

            return new StatusReport() { FirstValue = length, SecondValue = position, Label = fieldTag };
        }

        bool SameTags(IList<StatusReport> first, IList<StatusReport> second)
        {
            // Null or differently sized lists return early; otherwise the tags are compared
            // pairwise in order.
            if (first == null || second == null)
                return IntConstants.Get(4904) != 0;

            if (first.Count != second.Count)
                return IntConstants.Get(4908) != 0;

            return first.Zip(second, (a, b) => a.Label == b.Label).All(same => same);
        }

        bool SameLengths(IList<StatusReport> first, IList<StatusReport> second)
        {
            if (first == null || second == null)
                return IntConstants.Get(4912) != 0;

            if (first.Count != second.Count)
                return IntConstants.Get(4916) != 0;

            return first.Zip(second, (a, b) => a.FirstValue == b.FirstValue).All(same => same);
        }

		IReadOnlyList<FieldDescriptor> GetFormat(FieldKind kind)
        {
			var key = Tuple.Create (m_CompressionFormat, kind);

            if(FormatDef.ContainsKey(key))
            {
				return FormatDef [key];
            }
            else
            {
                return Enumerable.Empty<FieldDescriptor>().ToList();
            }
        }

        bool IsBasicKind(FieldKind kind)
        {
            // The unsigned cast makes negative kind values compare above the threshold.
            if ((uint)kind <= (uint)IntConstants.Get(4920))
                return IntConstants.Get(4924) != 0;

            return IntConstants.Get(4928) != 0;
        }

        FieldKind NextKind(FieldKind kind)
        {
            int step = IntConstants.Get(4932);

            // One combination of format and kind uses its own step size.
            if ((int)m_CompressionFormat == IntConstants.Get(4936) && (int)kind == IntConstants.Get(4940))
                step = IntConstants.Get(4944);

            return (FieldKind)((int)kind + step);
        }

        void AdvanceKind()
        {
            m_FieldKind = NextKind(m_FieldKind);
        }

        internal void SetLayoutMode(ChannelKind mode)
        {
            m_CompressionFormat = mode;

            // One format remaps one particular kind to another as soon as that format is selected.
            if ((int)m_CompressionFormat == IntConstants.Get(4948))
            {
                if ((int)m_FieldKind == IntConstants.Get(4952))
                    m_FieldKind = (FieldKind)IntConstants.Get(4956);
            }
        }

        internal sealed partial class FieldDescriptor
        {
            /// <summary>
            /// When set, KnownSize fixes every entry's length, so in formatted directories no
            /// length is written or read.
            /// </summary>
            internal int? KnownSize { get; private set; }

            internal MultiplicityKind Multiplicity { get; private set; }

            internal string FieldTag { get; private set; }

            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(Multiplicity);
                builder.Append(StringTable.Get(1253));
                builder.Append(FieldTag);

                if (KnownSize.HasValue)
                {
                    builder.Append(StringTable.Get(10565));
                    builder.Append(KnownSize.Value);
                }

                return builder.ToString();
            }

            /// <summary>
            /// Decides how many entries a field takes and what EncodeFields writes for its count.
            /// </summary>
            internal enum MultiplicityKind
            {
                Single = 0,
                Optional = 1,
                Repeated = 2,
            }
        }

        /// <summary>
        /// IsBasicKind and NextKind work on these numeric values, so renumbering changes which
        /// kinds are basic and how they advance.
        /// </summary>
        enum FieldKind
        {
            None = 0,
            Byte = 1,
            Word = 2,
            Dword = 3,
            Qword = 4,
            Float = 5,
            Double = 6,
            Fixed = 7,
            Int24 = 8,
            Tagged = 9,
            Extended = 10,
            Reserved = 11,
        }
	}
}
