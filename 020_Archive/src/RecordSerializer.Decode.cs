/*
 * Rebuilds a record's leader and directory from a bit stream and writes them as bytes. Serialize
 * first restores the widths in DecodeLeader. DecodeDirectory then either keeps CurrentDirectory
 * from the previous record or decodes a new one, by field format or as a plain list, and the
 * entries are written with running positions. Widths, m_FieldKind and CurrentDirectory carry over
 * between calls, so records must be decoded in stream order.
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
		/// Directory of the last record; later records may reuse its tags or its lengths.
		/// </summary>
		public List<StatusReport> CurrentDirectory { get; private set; }

		private void DecodeLeader(BitReader dataIn, BinaryWriter dataOut)
		{
			// A clear bit means new biased widths follow in fixed-width bit fields; otherwise the
			// previous widths stay in effect.
			if (!dataIn.ReadBit()) {
				m_PosSize = dataIn.ReadBits(IntConstants.Get(4960)) + IntConstants.Get(4964);
				m_PosOfs = dataIn.ReadBits(IntConstants.Get(4968)) + IntConstants.Get(4972);
			}

			// Leaders
			dataOut.Write((byte)(m_PosSize + IntConstants.Get(4976)));
			dataOut.Write((byte)(m_PosOfs + IntConstants.Get(4980)));
			dataOut.Write((char)IntConstants.Get(4984));
			dataOut.Write((char)IntConstants.Get(4988));
		}

		public void Serialize(BitReader dataIn, BinaryWriter dataOut)
		{
			DecodeLeader(dataIn, dataOut);
			DecodeDirectory(dataIn);

			// Positions are not in the stream but are running sums of lengths: lengths 5 and 3
			// from start p give positions p and p+5.
			int position = IntConstants.Get(4992);
			foreach (StatusReport entry in CurrentDirectory) {
				entry.SecondValue = position;
				WriteEntry(dataOut, entry);
				position += entry.FirstValue;
			}

			dataOut.Write((byte)IntConstants.Get(4996));

			// Non-basic kinds advance after every record, which changes the format used for the
			// next one.
			if (!IsBasicKind(m_FieldKind))
				AdvanceKind();
		}

		void DecodeDirectory(BitReader dataIn)
		{
			// An empty list means no format exists for this kind, so the plain directory coding is
			// used.
			List<FieldDescriptor> fieldList = GetFormat(m_FieldKind).ToList();

			if (fieldList.Any())
			{
				if (IsBasicKind(m_FieldKind))
				{
					// A clear bit moves to the next kind and retries with its format; a set second
					// bit keeps the previous directory unchanged.
					if (!dataIn.ReadBit())
					{
						AdvanceKind();
						DecodeDirectory(dataIn);
						return;
					}

					if (dataIn.ReadBit())
						return;
				}

				DecodeWithFormat(dataIn, fieldList);
				return;
			}

			DecodePlainDirectory(dataIn);
		}

		void DecodeWithFormat(BitReader dataIn, List<FieldDescriptor> fieldList)
		{
			DecodeFormattedDirectory(dataIn, fieldList);
		}

		void DecodeFormattedDirectory(BitReader dataIn, IEnumerable<FieldDescriptor> fieldList)
		{
			List<StatusReport> directory = new List<StatusReport>();
			List<FieldDescriptor> fields = fieldList.ToList();

			if (!fields.Any())
				throw new ApplicationException();

			foreach (FieldDescriptor field in fields) {
				// Optional fields pick one of two counts by a presence bit; repeated fields read
				// theirs through RANGEMAP.
				int count = IntConstants.Get(5000);

				if (field.Multiplicity == FieldDescriptor.MultiplicityKind.Optional)
					count = dataIn.ReadBit() ? IntConstants.Get(5016) : IntConstants.Get(5012);
				else if (field.Multiplicity == FieldDescriptor.MultiplicityKind.Repeated)
					count = ReadRangeCount(dataIn);

				List<int> lengths = new List<int>(count);
				for (int i = IntConstants.Get(5020); i < count; i += IntConstants.Get(5024)) {
					// Known sizes consume no bits, because EncodeFields writes lengths only when
					// none is known.
					if (field.KnownSize.HasValue)
						lengths.Add(field.KnownSize.Value);
					else
						lengths.Add(ReadLength(dataIn, field.FieldTag, m_PosSize));
				}

				foreach (int length in lengths) {
					if (length > IntConstants.Get(5028))
						directory.Add(new StatusReport() { Label = field.FieldTag, FirstValue = length });
				}
			}

			CurrentDirectory = directory;
		}

		int ReadRangeCount(BitReader dataIn)
		{
			return RANGEMAP.LocateIndex(dataIn);
		}

		void DecodePlainDirectory(BitReader dataIn)
		{
			// A clear first bit reuses the old tags; a second clear bit then re-reads the lengths
			// past the leading entries.
			if (!dataIn.ReadBit()) {
				if (!dataIn.ReadBit()) {
					foreach (StatusReport entry in CurrentDirectory.Skip(IntConstants.Get(5032)))
						entry.FirstValue = ReadLength(dataIn, entry.Label, m_PosSize);
				}
			} else {
				List<StatusReport> directory = new List<StatusReport>();

				// The fixed leading entry is recreated here because EncodeDirectory does not send
				// leading entries when a kind is active.
				if (m_FieldKind != FieldKind.None)
					directory.Add(new StatusReport() { Label = StringTable.Get(2201), SecondValue = IntConstants.Get(5036), FirstValue = IntConstants.Get(5040) });

				// At least one entry is read, and each set bit after an entry announces another.
				do {
					directory.Add(ReadEntry(dataIn, m_PosSize));
				} while (dataIn.ReadBit());

				CurrentDirectory = directory;
			}
		}

		void WriteEntry(BinaryWriter dataOut, StatusReport entry)
		{
			dataOut.Write(EncodingSelector.SelectEncoding(IntConstants.Get(5044)).GetBytes(entry.Label));
			IoExtensions.WriteFormattedInt(dataOut, entry.FirstValue, m_PosSize);
			IoExtensions.WriteFormattedInt(dataOut, entry.SecondValue, m_PosOfs);
		}

		StatusReport ReadEntry(BitReader dataIn, int width)
		{
			string fieldTag = ListTables.IndexedKeys.Decode(dataIn);
			int length = ReadLength(dataIn, fieldTag, width);

			return new StatusReport() { FirstValue = length, Label = fieldTag };
		}

		int ReadLength(BitReader dataIn, string fieldTag, int width)
		{
			// With a kind active, CodesByName tags have a fixed length that is read from no bits,
			// and tags with high codes use a scaled length.
			if (m_FieldKind != FieldKind.None) {
				if (StringCodes.CodesByName.ContainsKey(fieldTag))
					return StringCodes.CodesByName[fieldTag];

				if (TypeCodeResolver.ResolveCode(fieldTag) > IntConstants.Get(5048))
					return ReadScaledLength(dataIn, TypeCodeResolver.ResolveCode(fieldTag), width);
			}

			return TypeCodeResolver.KeyMap.LocateIndex(dataIn);
		}

		int ReadScaledLength(BitReader dataIn, int scale, int width)
		{
			// Inverse of WriteScaledLength: with scale 4 and offset c, index 3 gives c+12.
			return TypeCodeResolver.KeyMap.LocateIndex(dataIn) * scale + IntConstants.Get(5052);
		}
	}
}
