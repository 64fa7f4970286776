using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Archive {
    /// <summary>
    /// BinaryWriter that writes and formats strings according to ISO-8211.
    /// </summary>
    public class PrefixedBinaryWriter : BinaryWriter {

		public Encoding Encoding {
			get; private set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PrefixedBinaryWriter"/> class which writes to the given stream with the given encoding.
		/// </summary>
		public PrefixedBinaryWriter(Stream stream, Encoding encoding) : base(stream, encoding) {
			Encoding = encoding;
		}

        /// <summary>
        /// Writes the value to the stream. This method overrides the function of the underlying BinaryWriter because
        /// the default implementation automatically puts the length of the string in the stream, which is incompatible with
        /// ISO-8211 and causes errors in the file.
        /// </summary>
        public override void Write(string value) {
            // Null and empty strings write nothing at all; the base BinaryWriter would instead
            // write a length prefix that ISO 8211 does not allow.
            if(!string.IsNullOrEmpty(value))
				Write(Encoding.GetBytes(value));
        }
		
		/// <summary>
		/// Writes an integer to the stream, padded with leading zeros to the given length
		/// </summary>
		public void WriteFormatted(int value, int length) {
			// "D" pads but never truncates, so a value longer than the given length comes out
			// longer. A negative value gains a leading minus sign.
			var format = "D" + length;
			var val = value.ToString(format);

			Write(GetEncodedBytes(val));
		}

		/// <summary>
		/// Writes a long number to the stream, padded with leading zeros to the given length
		/// </summary>
		public void WriteFormatted(long value, int length) {

			var format = "D" + length;
			var val = value.ToString(format);
			
			Write(GetEncodedBytes(val));
		}
		
		private byte[] GetEncodedBytes(string value) {
			return Encoding.GetBytes(value);
		}

		/// <summary>
		/// Writes a string followed by the field terminator
		/// </summary>
		public void WriteTerminated(string value) {
			Write(GetEncodedBytes(value));
			WriteEndMarker();
		}

		/// <summary>
		/// Writes the value as a fixed-width number to the stream
		/// </summary>
		public void WriteTaggedInt(int value) {
			WriteFormatted(value, 4);
		}

		internal void WriteEndMarker() {
			Write((byte)30);
		}
		internal void WriteNullMarker() {
			Write((byte)31);
		}

		/// <summary>
		/// Writes the record leader
		/// </summary>
		public void WriteRecord(LicenseKey value) {
			Write((byte)value.ProductCode);
			Write((byte)value.Kind);
			Write((byte)value.TierCode);
			Write((byte)value.Edition);
			Write((byte)value.SuffixCode);
			WriteFormatted(value.Days, 5);
			WriteFormatted(value.Checksum, 6);
			Write(value.Payload);
			WriteBounds(value.Sig);
		}

		/// <summary>
		/// Writes a directory entry for a field area
		/// </summary>
		public void WriteEntry(int tag, RecordBounds value) {
			Write("0");
			Write("0");
			Write("0");
			Write("0");
			Write("0");
			Write("1");
			WriteFormatted(tag, 3);
			Write("0");
			WriteBounds(value);
		}
		
		/// <summary>
		/// Always 17 characters: 4 + 5 + 3 + 5 digits. A value wider than its slot is not truncated
		/// and shifts every later byte.
		/// </summary>
		private void WriteBounds(RecordBounds value) {
			WriteFormatted(value.Width, 4);
			WriteFormatted(value.Height, 5);
			WriteFormatted(0, 3);
			WriteFormatted(value.Depth, 5);
		}

		/// <summary>
		/// Writes an array of fields
		/// </summary>
		public void WriteStringList(IEnumerable<string> fields) {
			// Fields are joined by the field terminator (30) with none after the last one; callers
			// must add it if the format needs it.
			Write(string.Join(((char)30).ToString(), fields));
		}

		/// <summary>
		/// Writes a list of field controls, collapsing consecutive repeated entries into a count
		/// </summary>
		public void WriteCollapsedRanges(IEnumerable<string> value) {

			var fieldControls = new List<string>();
			var buffer = new List<string>();

			foreach(string t in value) {
				if(buffer.Any() && buffer.Last() != t) {
					if(buffer.Count > 1) {
						fieldControls.Add($"({buffer.Count},({buffer.Last()}))");
					} else {
						fieldControls.Add(buffer.Last());
					}
					buffer.Clear();
				}
				buffer.Add(t);
			}
			if(buffer.Any()) {
				if(buffer.Count > 1) {
					fieldControls.Add($"({buffer.Count},({buffer.Last()}))");
				} else {
					fieldControls.Add(buffer.Last());
				}
			}
			// For an empty input nothing is written, not even the leading terminator.
			if(fieldControls.Any()) {
				Write("\u001e");
				Write(string.Join(";", fieldControls));
				Write("0");
			}
		}

		/// <summary>
		/// Writes data fields to the file.
		/// </summary>
		public void WriteRecords(RecordBounds entry, IEnumerable<RecordHeader> values) {

			foreach(var v in values) {
				// Each caption must be exactly entry.Depth characters long, so every record has
				// the same width.
				if(v.Caption.Length != entry.Depth)
					throw new InvalidOperationException("Tag must be a string of exactly 3 characters.");

				Write(v.Caption);
				WriteFormatted(v.PrimaryValue, entry.Width);
				WriteFormatted(v.SecondaryValue, entry.Height);
			}
		}

		/// <summary>
		/// Writes a sub field value to the stream
		/// </summary>
		public void WriteObject(object value, ParsedField type) {

			switch(type.Kind) {

				default:
					throw new NotSupportedException(type.Kind.ToString());

				case Phase.Binary:
					break;

				case Phase.None:
					// A positive index marks fixed-width text: it is left-padded with '=' up to
					// index characters, and a null string becomes all padding.
					if(type.index > 0) {
						var str = (string)value;
						var strLength = str == null ? 0 : str.Length;
						var dif = type.index - strLength;

						if(dif < 0)
							throw new NotSupportedException("String with set length is bigger.");

						Write(new string('=', dif));

						if(str != null)
							Write(str);

					} else {
						Write((string)value);
						WriteNullMarker();
					}
					return;

				case Phase.Alpha:
					var adrsi = (uint)value;
					WriteFormatted(adrsi, type.index);
					return;

				// Null writes only the terminator. Invariant culture keeps '.' as the decimal
				// separator whatever the machine's locale.
				case Phase.Beta:

					if(value != null) {
						var xx = (double)value;
						Write(xx.ToString(CultureInfo.InvariantCulture));
					}
					WriteNullMarker();
					return;
			}

			// Only Phase.Binary reaches this call; every other case returns or throws first.
			WriteBinary(value, type.index, type.status, type.size);
		}

		private void WriteBinary(object value, int index, NumericKind type, int length) {

			if(type == NumericKind.CharacterSet) {
				if(length != 0)
					throw new ArgumentException("Variable length binary expected");
				var val = (int)value;
				Write(BitConverter.GetBytes(val));
				return;
			}

			if(type == NumericKind.IntegerFormat) {
				if(length > sizeof(uint))
					throw new ArgumentException("Fixed binary length expected");
				var udVal = (uint)value;
				// BitConverter uses the machine's byte order. Take keeps the low-order bytes only
				// on little-endian hosts.
				Write(BitConverter.GetBytes(udVal).Take(length).ToArray());
				return;
			}

			throw new ArgumentException(type.ToString());
		}
	}
}
