using System;
using System.IO;
using System.Text;

namespace Archive
{
	/// <summary>
	/// Reads the blocks of an archive from a stream.
	/// </summary>
	internal sealed class ValueReader : IDisposable
	{
		/// <summary>
		/// Backing stream reader from System.io
		/// </summary>
		private BinaryReader cellStreamReader;

		/// <summary>
		/// Version
		/// </summary>
		public int Version { get; private set; }

		/// <summary>
		/// Archive format version.
		/// </summary>
		public static int FormatVersion => IntConstantResolver.Get(28);

		/// <summary>
		/// Signifies that the end of the stream has been reached.
		/// </summary>
		public bool EndOfStream { get; private set; }

		/// <summary>
		/// Creates a reader over the given stream.
		/// </summary>
		/// <param name="stream">The archive stream</param>
		public ValueReader(Stream stream)
		{
			EndOfStream = false;
			// leaveOpen keeps the caller's stream open when this reader is disposed.
			cellStreamReader = new BinaryReader(stream, Encoding.UTF8, leaveOpen: true);
		}

		/// <summary>
		/// Reads the next block, or returns null at the end of the stream.
		/// </summary>
		public RawBlock ReadValue()
		{
			// Needs a seekable stream for Position and Length. The end is detected only between
			// blocks.
			if (cellStreamReader.BaseStream.Position == cellStreamReader.BaseStream.Length)
			{
				EndOfStream = true;
				return null;
			}

			byte designator = cellStreamReader.ReadByte();
			char type = Convert.ToChar(designator);

			//Compressed block
			if (type == IntConstantResolver.Get(40))
			{
				uint length = cellStreamReader.ReadUInt32();
				byte priority = cellStreamReader.ReadByte();
				// The length comes from the stream, so it is checked before the array is
				// allocated. A length beyond the remaining bytes throws InvalidDataException
				// instead of allocating a large buffer.
				CheckLength(length);
				byte[] data = new byte[(int)length];
				long offset = 0;
				while (offset < length)
				{
					// Reads in chunks no larger than the configured size. The last chunk takes
					// only what is left, so offset ends exactly at length.
					int chunk = (int)Math.Min(length - offset, (long)(uint)IntConstantResolver.Get(108));
					cellStreamReader.ReadBytes(chunk).CopyTo(data, offset);
					offset += chunk;
				}
				return new CompressedBlock(data, (PriorityLevel)priority);
			}

			//Trailer block of a given length
			if (type == IntConstantResolver.Get(44))
			{
				uint length = cellStreamReader.ReadUInt32();
				CheckLength(length);
				return new TrailerBlock(cellStreamReader.ReadBytes((int)length));
			}

			//Shifted text block
			if (type == IntConstantResolver.Get(48))
			{
				MemoryStream text = new MemoryStream();
				// Stops at the end of the stream or at the first lead character at or above the
				// threshold. That character is only peeked, so it stays for the next block.
				while (cellStreamReader.BaseStream.Position < cellStreamReader.BaseStream.Length
					&& cellStreamReader.PeekChar() < IntConstantResolver.Get(88))
				{
					int lead = cellStreamReader.PeekChar();
					// The shift table maps the lead character to the size of its group. Only part
					// of the bytes read is written to the text.
					int size = TextBlock.shiftTable[lead];
					text.Write(cellStreamReader.ReadBytes(size + IntConstantResolver.Get(76)),
						IntConstantResolver.Get(80), size + IntConstantResolver.Get(84));
				}
				return new TextBlock(text.ToArray());
			}

			//Header block
			if (type == IntConstantResolver.Get(56))
			{
				return new HeaderBlock(cellStreamReader.ReadBytes(IntConstantResolver.Get(100)));
			}

			//Trailer block up to the end of the stream
			if (type == IntConstantResolver.Get(60))
			{
				using (MemoryStream rest = new MemoryStream())
				{
					// Consumes everything from the current position to the end of the stream, so
					// the next call returns null.
					cellStreamReader.BaseStream.CopyTo(rest);
					return new TrailerBlock(rest.ToArray());
				}
			}

			//Fixed length text block
			if (type == IntConstantResolver.Get(64))
			{
				return new TextBlock(cellStreamReader.ReadBytes(IntConstantResolver.Get(72)));
			}

			//Named file
			if (type == IntConstantResolver.Get(68))
			{
				uint length = cellStreamReader.ReadUInt32();
				string name = cellStreamReader.ReadString();
				CheckLength(length);
				byte[] content = new byte[(int)length];
				long offset = 0;
				while (offset < length)
				{
					int chunk = (int)Math.Min(length - offset, (long)(uint)IntConstantResolver.Get(96));
					cellStreamReader.ReadBytes(chunk).CopyTo(content, offset);
					offset += chunk;
				}
				return new ContentFile(name, content);
			}

			// An unknown marker stops reading and reports the byte and stream position.
			throw new InvalidDataException(string.Format(TextResolver.Get(46), designator,
				cellStreamReader.BaseStream.Position));
		}

		/// <summary>
		/// Ensures that a block length read from the stream does not exceed the remaining data.
		/// </summary>
		private void CheckLength(uint length)
		{
			Stream stream = cellStreamReader.BaseStream;
			// Remaining is counted from the current position, after the length field has been
			// read.
			long remaining = stream.Length - stream.Position;
			if (length > remaining)
			{
				throw new InvalidDataException(string.Format(
					"Block length {0} exceeds the {1} bytes remaining at position {2}.",
					length, remaining, stream.Position));
			}
		}

		/// <summary>
		/// Closes the underlying reader.
		/// </summary>
		public void CloseReader()
		{
			// The null check lets CloseReader and Dispose be called more than once.
			if (cellStreamReader != null)
			{
				cellStreamReader.Dispose();
				cellStreamReader = null;
			}
		}

		void IDisposable.Dispose()
		{
			CloseReader();
		}
	}
}
