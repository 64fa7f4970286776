/*
 * Holds the header values of an exchange set's serial file: data server id, week, publication
 * date, media type, format version and exchange set number. The static Read overloads load the
 * whole file as ASCII text and hand it to Parse, which builds the object through the internal
 * constructor.
 */
using System;
using System.IO;
using System.Text;
using Support;

namespace Zalvedor.Core.Enc.Exchange
{
	public partial class SerialEnc
	{
		/// <summary>
		/// The data server id and format version are kept as CellNameText and turned back into
		/// strings each time their properties are read.
		/// </summary>
		CellNameText dataServerId;
		readonly string week;
		readonly DateTime date;
		readonly MediaType mediaType;
		CellNameText formatVersion;
		readonly VolumeId exchangeSetNumber;

		internal SerialEnc(CellNameText dataServerId, string week, DateTime date, MediaType mediaType, CellNameText formatVersion, VolumeId volumeId)
		{
			this.dataServerId = dataServerId;
			this.week = week;
			this.date = date;
			this.mediaType = mediaType;
			this.formatVersion = formatVersion;
			this.exchangeSetNumber = volumeId;
		}

		public string DataServerId
		{
			get { return CellNameText.ToText(dataServerId); }
		}

		public string Week
		{
			get { return week; }
		}

		public DateTime PublicationDate
		{
			get { return date; }
		}

		public MediaType MediaType
		{
			get { return mediaType; }
		}

		public static SerialEnc Read(Stream stream)
		{
			// Disposing the reader also disposes the stream that was passed in, so the caller
			// cannot reuse it after Read returns.
			using (var sr = new StreamReader(stream, Encoding.ASCII))
			{
				var text = sr.ReadToEnd().AsSpan();
				return Parse(text);
			}
		}

		public static SerialEnc Read(string path)
		{
			// The whole file is loaded into memory before parsing.
			return Parse(File.ReadAllText(path, Encoding.ASCII).AsSpan());
		}

		public string FormatVersion
		{
			get { return CellNameText.ToText(formatVersion); }
		}

		public VolumeId ExchangeSetNumber
		{
			get { return exchangeSetNumber; }
		}

		public override string ToString()
		{
			return $@"SerialEnc:
{DataServerId} {MediaType} {Week} {ExchangeSetNumber} {PublicationDate:s}";
		}
	}

}
