using System;
using System.Collections.Generic;
using System.IO;

namespace Archive {
	/// <summary>
	/// BitWriter
	/// </summary>
	internal sealed class BitWriter : IDisposable {

		/// <summary>
		/// Backup byte buffer, contains the last recorded eight-bit field.
		/// </summary>
		private byte bytebuff;

		/// <summary>
		/// Number of valid bits in the "bits" backup buffer (0 - 7), eight-bit field.
		/// </summary>
		private int numbits;

		/// <summary>
		/// Indicates if the writer has been closed.
		/// </summary>
		private bool closed;

		/// <summary>
		/// Stream containing encoded eigh-bit fields
		/// </summary>
		private Stream m_stream;

		/// <summary>
		/// Number of encoded bits which has been abstracted to this stream.
		/// </summary>
		private ulong m_encodedBits;

		/// <summary>
		/// Number of padding bits written so far.
		/// </summary>
		private int m_wastedBits;

		/// <summary>
		/// Creates an instance of BitWriter using the specified BaseStream.
		/// </summary>
		/// <param name="stream">BaseStream to use</param>
		public BitWriter(Stream stream){
			BitWriterStreamSetter.Set(this, stream);
		}

		/// <summary>
		/// Gets or sets the BaseStream of this stream
		/// </summary>
		internal Stream BaseStream {
			get { return this.m_stream; }
			set { this.m_stream = value; }
		}

		/// <summary>
		/// Gets the number of encoded bits THUS FAR
		/// </summary>
		public ulong TotalBits {
			get{ return this.m_encodedBits; }
		}

		/// <summary>
		/// Put the lowest bits of a byte onto the stream
		/// </summary>
		/// <param name="b"></param>
		/// <param name="index"></param>
		private void PutBits(byte b, int index){
			// Prepare the byte, p
			byte p = (byte)((IntConstants.Get(8156) << (index & IntConstants.Get(8160))) - IntConstants.Get(8164));
			b &= p;

			// Schedule the missing parts of the byte to be rewritten
			int squeeze = IntConstants.Get(8168) - this.numbits;
			// When more bits are requested than fit in the partial byte, the high part is written
			// first to complete the byte, so bits always leave in most-significant-first order.
			if (index > squeeze){
				byte rewrite = (byte)(b >> (index - squeeze & IntConstants.Get(8172)));
				PutBits(rewrite, squeeze);
				index -= squeeze;
				// Make sure the eight-bit buffer is merely the part of byte b to be re-written
				b &= (byte)((IntConstants.Get(8176) << (index & IntConstants.Get(8180))) - IntConstants.Get(8184));
			}

			// Insert the prepared byte in the bits buffer
			this.bytebuff = (byte)(this.bytebuff << (index & IntConstants.Get(8188)));
			this.bytebuff |= b;
			// TotalBits counts only payload bits; nothing counted here is padding.
			this.m_encodedBits += (ulong)index;
			this.numbits += index;
			// Reaching a full byte emits it at once, which keeps numbits below eight between
			// calls.
			if (this.numbits == IntConstants.Get(8192)) {
				this.ReSave();
			}
		}

		/// <summary>
		/// Put the lowest bits of a byte onto the stream
		/// </summary>
		/// <param name="value">Byte value.</param>
		/// <param name="count">Number of bits to write.</param>
		public void WriteBits(byte value, int count) {
			PutBits(value, count);
		}

		/// <summary>
		/// Write a sign bit followed by the magnitude of an integer.
		/// </summary>
		public void WriteSignedInt(int value, int count) {
			// The sign goes out as its own bit and takes one bit of count, so the magnitude gets
			// count minus one bits.
			WriteBit(value < IntConstants.Get(8196));
			WriteIntBits(IntAbsolute.Abs(value), count - IntConstants.Get(8200));
		}

		/// <summary>
		/// Write a sign bit followed by the magnitude of a long integer.
		/// </summary>
		public void WriteSignedLong(long value, int count) {
			WriteBit(value < IntConstants.Get(8204));
			WriteLongBits(LongAbsolute.Abs(value), count - IntConstants.Get(8208));
		}

		/// <summary>
		/// Write the lowest bits of a long integer.
		/// </summary>
		public void WriteLongBits(long value, int count) {
			byte[] bytes = LongBytes.Get(value);
			int whole = count / IntConstants.Get(8212);
			int rest = count % IntConstants.Get(8216);
			if (rest > IntConstants.Get(8220)) {
				// The partial top byte goes out before the whole bytes, so a count of 12 writes 4
				// bits of the next byte and then 8 bits of the lowest byte.
				int mask = (byte)(IntConstants.Get(8224) << (rest & IntConstants.Get(8228))) - IntConstants.Get(8232);
				byte p = (byte)(bytes[whole] & mask);
				WriteBits(p, rest);
			}
			if (whole > IntConstants.Get(8236)) {
				// Whole bytes are walked from the highest index down so the value leaves high part
				// first, matching the bit order inside PutBits.
				for (int r = whole - IntConstants.Get(8240); r >= IntConstants.Get(8252); r -= IntConstants.Get(8248)) {
					WriteBits(bytes[r], IntConstants.Get(8244));
				}
			}
		}

		/// <summary>
		/// Write the lowest bits of an unsigned integer.
		/// </summary>
		public void WriteUintBits(uint value, int count) {
			byte[] bytes = UIntBytes.Get(value);
			int whole = count / IntConstants.Get(8256);
			int rest = count % IntConstants.Get(8260);
			if (rest > IntConstants.Get(8264)) {
				// The mask keeps just the low rest bits of the byte holding the partial part;
				// higher bits would otherwise leak into neighbouring fields.
				int mask = (byte)(IntConstants.Get(8268) << (rest & IntConstants.Get(8272))) - IntConstants.Get(8276);
				byte p = (byte)(bytes[whole] & mask);
				WriteBits(p, rest);
			}
			if (whole > IntConstants.Get(8280)) {
				for (int r = whole - IntConstants.Get(8284); r >= IntConstants.Get(8296); r -= IntConstants.Get(8292)) {
					WriteBits(bytes[r], IntConstants.Get(8288));
				}
			}
		}

		/// <summary>
		/// Write the lowest bits of an integer.
		/// </summary>
		public void WriteIntBits(int value, int count) {
			byte[] bytes = IntBytes.Get(value);
			int whole = count / IntConstants.Get(8300);
			int rest = count % IntConstants.Get(8304);
			// A count that is a multiple of eight skips this branch, so only whole bytes are
			// written.
			if (rest > IntConstants.Get(8308)) {
				int mask = (byte)(IntConstants.Get(8312) << (rest & IntConstants.Get(8316))) - IntConstants.Get(8320);
				byte p = (byte)(bytes[whole] & mask);
				WriteBits(p, rest);
			}
			if (whole > IntConstants.Get(8324)) {
				for (int r = whole - IntConstants.Get(8328); r >= IntConstants.Get(8340); r -= IntConstants.Get(8336)) {
					WriteBits(bytes[r], IntConstants.Get(8332));
				}
			}
		}

		/// <summary>
		/// Save the eight-bit buffer as a stream 'b' padded to the left, if
		/// it contains at least one valid field.
		/// </summary>
		private void ReSave(){
			// An empty buffer writes nothing, so calling this repeatedly after a flush adds no
			// stray bytes.
			if (this.numbits == 0) { return;}

			// The eight-bit backup buffer always has 8 - numbits valid fields
			byte b = (byte)(this.bytebuff << (IntConstants.Get(8344) - this.numbits & IntConstants.Get(8348)));
			StreamByteWriter.WriteByte(BitWriterStream.Get(this), b);

			/// Set the number of bits in bits back to zero and set numits to zero.
			this.bytebuff = (byte)IntConstants.Get(8352);
			this.numbits = IntConstants.Get(8356);
		}

		/// <summary>
		/// Perform a final flush of bits and base stream.
		/// </summary>
		public void Flush() {
			this.FlushBitsToBaseStream();
		}

		/// <summary>
		///  Save the eight-bit buffer as a stream 'b' padded to the left and flush the base stream, 
		///  if it contains at least one valid field.
		/// </summary>
		private void FlushBitsToBaseStream() {
			// A partly filled byte is padded up to eight bits, and those pad bits are counted
			// separately from TotalBits.
			if (this.numbits > IntConstants.Get(8360)) {
				WastedBitsSetter.Set(this, WastedBitsGetter.Get(this) + (IntConstants.Get(8364) - this.numbits));
			}
			this.ReSave();
			StreamFlusher.Flush(BitWriterStream.Get(this));
		}

		/// <summary>
		/// Flush the pending bits and write the whole byte array onto the stream.
		/// </summary>
		public void WriteByteArray(byte[] data) {
			// Pending bits are padded out first so the array starts on a byte boundary in the
			// stream.
			this.FlushBitsToBaseStream();
			// Eight bits per byte are added so TotalBits includes raw array data.
			this.m_encodedBits += (ulong)(IntConstants.Get(8368) * (int)ByteArrayLength.GetLength(data));
			StreamBlockWriter.WriteBlock(BitWriterStream.Get(this), data, IntConstants.Get(8372), (int)ByteArrayLength.GetLength(data));
		}

		private void Close() {
			// Close runs at most once; a second Dispose leaves the buffer untouched.
			if (this.closed) {
				return;
			}
			// Close writes any partial byte but does not flush the base stream, unlike Flush.
			this.ReSave();
			this.closed = IntConstants.Get(8376) != 0;
		}

		public void Dispose(){
			Close();
		}

		/// <summary>
		/// Write the specified boolean value as a single bit.
		/// </summary>
		public void WriteBit(bool value) {
			WriteBits((byte)(value ? IntConstants.Get(8384) : IntConstants.Get(8380)), IntConstants.Get(8388));
		}

		/// <summary>
		/// Write all bits of the specified BitArray.
		/// </summary>
		public void WriteBitArray(System.Collections.BitArray array) {
			int c = IntConstants.Get(8392);
			while (c < BitArrayCount.Get(array)) {
				WriteBit(BitArrayBit.Get(array, c));
				c += IntConstants.Get(8396);
			}
		}

		/// <summary>
		/// Write all bits of the specified bit buffer.
		/// </summary>
		public void WriteBitBuffer(BitVector buffer) {
			IReadOnlyList<byte> bytes = buffer.ToByteList();
			int i = IntConstants.Get(8400);
			while (i < ByteListCount.Get(bytes)) {
				// Every byte but the last is full; the last holds only BitsInLastByte bits, stored
				// at the top of the byte.
				int nBits = i < ByteListCount.Get(bytes) - IntConstants.Get(8404) ? IntConstants.Get(8408) : buffer.BitsInLastByte;
				if (nBits == 0) { nBits = IntConstants.Get(8408); }
				int squeeze = IntConstants.Get(8412) - nBits;
				// Shifting down moves the top-aligned bits to the low end, where WriteBits takes
				// its input.
				byte b = (byte)(ByteListItem.Get(bytes, i) >> (squeeze & IntConstants.Get(8416)));
				WriteBits(b, nBits);
				i += IntConstants.Get(8420);
			}
		}

		/// <summary>
		/// Gets the number of wasted bits THUS FAR
		/// </summary>
		public int WastedBits {
			get { return this.m_wastedBits; }
			internal set { this.m_wastedBits = value; }
		}

	}//End BitWriter

}
