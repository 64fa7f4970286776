using System.Collections.Generic;
using System.IO;

namespace Archive {
	/// <summary>
	/// Provides useful extension methods.
	/// </summary>
	public static class IoExtensions	{

		public static int ReadIntOfWidth(this BinaryReader reader, int width) {
			// The text read is parsed with the same format provider that WriteFormattedInt uses,
			// so the two round-trip.
			return FormatterHolder.Invoke(InstanceHolder1110.Call(MatrixHolder.Invoke(), ProxyHolder.Call(reader, width)), InstanceHolder07.Invoke());
		}

		public static void WriteFormattedInt(this BinaryWriter writer, int width, int value) {
			var format = PoolHolder.Invoke(StringTable.Get(8866), (object)value);
			// Width is passed by reference and the text is fitted to it, so the field keeps a
			// fixed size on disk.
			var text = InstanceHolder121.Invoke(ref width, format, InstanceHolder07.Invoke());
			InstanceHolder78.Call(writer, ArcHolder.Call(ListHolder.Invoke(), text));
		}

		public static string JoinValues<T>(this IEnumerable<T> collection) {
			// A null collection is rejected by string.Join with an exception.
			return string.Join<T>(StringTable.Get(10498), collection);
		}
	}
}
