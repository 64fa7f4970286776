/*
 * Reports, for one named section of work, how many bytes were read from a BinaryReader's stream
 * and how much a BitWriter's bit count grew. Start builds the section and records the reader
 * position and TotalBits. Disposing it takes the differences and prints one console line. A
 * separate static helper hashes a string one character at a time.
 */
using System;
using System.IO;

namespace Archive {
	/// <summary>
	/// Measures the input read and the bits written while a section is processed.
	/// </summary>
	internal sealed class TimedSection : IDisposable {
		private BinaryReader reader;
		private BitWriter writer;
		private string name;
		private long startPosition;
		private ulong startBits;
		protected bool isTiming;

		private TimedSection(BinaryReader reader, BitWriter writer, string name) {
			this.reader = reader;
			this.writer = writer;
			this.name = name;
		}

		/// <summary>
		/// The constructor is private, so Start is the only way to get a section, and it has
		/// already recorded its starting point.
		/// </summary>
		internal static TimedSection Start(BinaryReader reader, BitWriter writer, string name = "") {
			TimedSection section = new TimedSection(reader, writer, name);
			section.Begin();
			return section;
		}

		protected void Begin() {
			startPosition = StreamPosition.Get(BinaryReaderStream.Get(reader));
			startBits = writer.TotalBits;
			isTiming = IntConstants.Get(8424) != 0;
		}

		protected void End() {
			if (!isTiming) {
				return;
			}
			long bytesRead = StreamPosition.Get(BinaryReaderStream.Get(reader)) - startPosition;
			double bytesWritten = (writer.TotalBits - startBits) / IntConstants.GetScale(8428);
			isTiming = IntConstants.Get(8436) != 0;
			ConsoleLine.Write(StringTable.Get(10501), name, (object)bytesRead, (object)bytesWritten);
		}

		public void Dispose() {
			if (isTiming) {
				End();
			}
			FinalizerSuppressor.Suppress(this);
		}
	}

	/// <summary>
	/// Computes a string hash.
	/// </summary>
	internal sealed class Fnv1aHasher {
		internal static uint ComputeHash(string text) {
			// A null string yields the default hash of zero.
			uint hash = default;
			if (text != null) {
				hash = (uint)IntConstants.Get(8440);
				int i = IntConstants.Get(8444);
				while (i < TextLength.Get(text)) {
					hash = (TextChar.At(text, i) ^ hash) * (uint)IntConstants.Get(8448);
					i += IntConstants.Get(8452);
				}
			}
			return hash;
		}
	}
}
