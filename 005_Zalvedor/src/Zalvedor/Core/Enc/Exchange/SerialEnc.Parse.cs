using System;
using System.IO;
using Support;

namespace Zalvedor.Core.Enc.Exchange
{
	public partial class SerialEnc
	{
		/// <summary>
		/// Fixed columns: data server id (2), week (10), date YYYYMMDD (8), exchange set type
		/// (10, BASE or UPDATE), format version (5), exchange set number (6, e.g. V01X01).
		/// </summary>
		public static SerialEnc Parse(ReadOnlySpan<char> text)
		{
			var s = text;
			var dataServerId = SpanParser.TakeChars(ref s, 2).ToString();
			var week = SpanParser.TakeChars(ref s, 10).Trim().ToString();
			var date = SpanParser.ParseNullableDate(SpanParser.TakeChars(ref s, 8), "yyyyMMdd")
				?? throw new InvalidDataException("SERIAL.ENC has no valid date");
			var type = SpanParser.TakeChars(ref s, 10).Trim();
			MediaType mediaType;
			if (type.SequenceEqual("BASE".AsSpan()))
				mediaType = MediaType.BASE;
			else if (type.SequenceEqual("UPDATE".AsSpan()))
				mediaType = MediaType.UPDATE;
			else
				throw new InvalidDataException("SERIAL.ENC has an unknown exchange set type: " + type.ToString());
			var formatVersion = SpanParser.TakeChars(ref s, 5).Trim().ToString();
			var volumeId = VolumeId.Parse(SpanParser.TakeChars(ref s, 6));
			return new SerialEnc(CellNameText.From(dataServerId), week, date, mediaType,
				CellNameText.From(formatVersion), volumeId);
		}
	}
}
