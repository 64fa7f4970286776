/*
 * Extension methods that read and write integers kept as fixed-width ASCII text through
 * BinaryReader and BinaryWriter, parsed and formatted with the invariant culture, plus a helper
 * that joins any sequence's values with a fixed separator.
 */
using System.Collections.Generic;
using System.IO;

namespace Archive {
	/// <summary>
	/// Provides useful extension methods.
	/// </summary>
	public static class IoExtensions	{

		/// <summary>
		/// The width bytes are taken as one field and parsed together as text.
		/// </summary>
		public static int ReadIntOfWidth(this BinaryReader reader, int width) {
			return IntParser.Parse(BytesToText.Decode(AsciiCharset.Get(), BinaryReaderBytes.Read(reader, width)), InvariantCultureSource.Get());
		}

		public static void WriteFormattedInt(this BinaryWriter writer, int width, int value) {
			var format = TextFormatter.Format(StringTable.Get(8866), (object)value);
			var text = IntFormatter.Format(ref width, format, InvariantCultureSource.Get());
			ByteArrayWriter.Write(writer, TextToBytes.GetBytes(AsciiEncodingSource.Get(), text));
		}

		public static string JoinValues<T>(this IEnumerable<T> collection) {
			return string.Join<T>(StringTable.Get(10498), collection);
		}
	}
}
