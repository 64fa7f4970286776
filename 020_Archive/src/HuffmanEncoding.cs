/*
 * RangeMap splits integers into back-to-back segments, one per code length, and writes a value as
 * its segment's Huffman code followed by the value's offset within that segment; LocateIndex reads
 * them back in the same order. ScannerBase is an abstract scanner whose subclasses supply the
 * operations, while it holds the current directory list, a Require check that reports the current
 * offset, and static logarithm-based slot helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Archive
{
	internal sealed class RangeMap
	{
		private List<Segment> encodings;
		private HuffmanTree<Segment> encodingCache;

		/// <summary>
		/// Each segment begins where the previous one ends, because code advances by 2^width; from
		/// start s with lengths 2 and 3, segments cover [s, s+4) and [s+4, s+12). Frequencies are
		/// matched to segments by order.
		/// </summary>
		public RangeMap(IEnumerable<int> codeLengths, IEnumerable<int> symbolFrequencies)
		{
			var encodingBits = new List<Segment>();
			var code = IntConstantResolver.GetInt(5480);
			foreach (var pair in codeLengths.Select(length => new
				{
					Code = code,
					Bits = length
				}))
			{
				encodingBits.Add(new Segment { Start = pair.Code, Width = pair.Bits });
				code += 1 << pair.Bits;
			}
			this.encodings = encodingBits;
			this.encodingCache = new HuffmanTree<Segment>(encodingBits, symbolFrequencies);
		}

		internal void WriteRange(BitWriter bitWriter, int value)
		{
			// Segments never overlap, so at most one contains the value.
			var encoding = this.encodings.Find(segment => value >= segment.Start && value < segment.Start + (1 << segment.Width));
			if (encoding == null)
			{
				throw new S57CompressionException(string.Format(TextResolver.GetString(7749), (object)value));
			}
			// The segment code must precede the offset bits, since LocateIndex decodes the segment
			// first to learn how many offset bits follow.
			bitWriter.WriteBitArray(this.encodingCache.GetCode(encoding));
			var offset = value - encoding.Start;
			bitWriter.WriteIntBits(offset, encoding.Width);
		}
		
		internal int LocateIndex(BitReader reader)
		{
			var encoding = this.encodingCache.Decode(reader);
			var index = reader.ReadBits(encoding.Width);
			return encoding.Start + index;
		}

		internal sealed class Segment : IEquatable<Segment>
		{
			internal int Start;
			internal int Width;

			/// <summary>
			/// Compares by Start and Width rather than by reference.
			/// </summary>
			public bool Equals(Segment other)
			{
				return this.Start == other.Start && this.Width == other.Width;
			}
		}
	}
	
	public abstract class ScannerBase : IDisposable
	{
		private List<StatusReport> currentDirectory;
		protected abstract bool IsEmpty { get; }
		protected abstract ulong Offset { get; }

		protected abstract void Validate();
		protected abstract int NormalizeIndex(int nextValue);
		protected abstract string ResolveName(string command);
		protected abstract void AppendStrings(HuffmanTree<string> fileList, int position = -1);
		protected abstract void AppendChars(HuffmanTree<char> fileList, int value);
		protected abstract int CombineIndices(int first, int second);
		protected abstract void ResetBuffer();
		public abstract void Advance();
		protected abstract void Finish();
		protected abstract void Begin();
		protected abstract void Commit();

		protected List<StatusReport> CurrentDirectory
		{
			get
			{
				return this.currentDirectory;
			}
			set
			{
				this.currentDirectory = value;
			}
		}

		/// <summary>
		/// With the Conditional attribute, calls to this method are dropped entirely unless DEBUG
		/// is defined.
		/// </summary>
		[Conditional("DEBUG")]
		protected void DebugCheck()
		{
			this.Validate();
		}

		internal static int GetSlot(int value)
		{
			return ToSlot((int)PowerFunction.Pow(IntConstantResolver.GetLong(5492), value) - IntConstantResolver.GetInt(5500));
		}

		internal static int ToSlot(int value)
		{
			return IntMinimum.Of(IntConstantResolver.GetInt(5504), (int)Logarithm.Log(value, IntConstantResolver.GetLong(5508))) + IntConstantResolver.GetInt(5516);
		}

		internal static int ToSlot(long value)
		{
			return (int)Logarithm.Log(value, IntConstantResolver.GetLong(5520)) + IntConstantResolver.GetInt(5528);
		}

		/// <summary>
		/// The thrown message starts with the current Offset so failures can be located in the
		/// stream.
		/// </summary>
		protected void Require(bool success, string message, params object[] parameters)
		{
			if(!success)
			{
				var builder = new StringBuilder();
				builder.AppendFormat("Position: {0}", this.Offset);
				builder.AppendFormat(message, parameters);
				throw new S57CompressionException(builder.ToString());
			}
		}

		public virtual void Dispose()
		{
		}
	}
}
