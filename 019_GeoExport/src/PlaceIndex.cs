/*
 * Reads a binary waypoint file with the ".mps" extension and returns its points as one track
 * wrapped in a single RouteResult. CheckVersion validates the header and turns its options value
 * into a default coordinate format, carried by a template waypoint. ReadPlaces then reads
 * fixed-layout records until the end of the stream, building each point from that template. Any
 * record whose marker fields do not match raises InvalidDataException.
 */
using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GeoExport
{
	internal sealed class PlaceIndex : PageSourceBase
	{
		/// <summary>
		/// These explicit members forward to the public ones, so callers using PageSourceBase get
		/// the same behaviour.
		/// </summary>
		bool PageSourceBase.IsKnown(string fileName) => ContainsName(fileName);
		System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => ReadPlaces(stream);
		string PageSourceBase.Label => DisplayName;

		public IEnumerable<string> Names
		{
			get
			{
				return fileNameExtension;
			}
		}

		public string DisplayName

		{
			get
			{
				return "TransferMapSourceWpt";
			}
		}
		/// <summary>
		/// Only the extension from Path.GetExtension is compared, and List.Contains is
		/// case-sensitive, so "a.mps" matches but "a.MPS" does not.
		/// </summary>
		public bool ContainsName(string fileName)
		{
			return fileNameExtension.Contains(
				Path.GetExtension(fileName)
			);
		}

		private static List<string> fileNameExtension;

		static PlaceIndex()
		{
			List<string> extension = new List<string>();
			extension.Add(".mps");
			fileNameExtension = extension;
		}

		public List<RouteResult> ReadPlaces(System.IO.Stream stream)
		{
			// Disposing the BinaryReader also closes the caller's stream.
			using (var br = new System.IO.BinaryReader(stream))
			{
				var header = CheckVersion(br);
				var list = new List<Waypoint>();
				// Reading Length requires a seekable stream, and a truncated final record makes
				// the reads throw EndOfStreamException.
				while (br.BaseStream.Position != br.BaseStream.Length)
				{
					ushort id = br.ReadUInt16();
					// A fresh builder is made for each record, so fields set for an earlier waypoint
					// do not carry over to a later one.
					var routePoint = new WayPointBuilder(header);
					// The record id is kept only as the description text.
					routePoint.description = id.ToString();
					Check(br.ReadUInt16() == EmbeddedBlob.ReadInt32(496));
					var _length = br.ReadByte();
					// The name is a fixed-width field, so trailing fill characters are trimmed.
					routePoint.name = Encoding.Default.GetString(br.ReadBytes(EmbeddedBlob.ReadInt32(500))).TrimEnd((char)EmbeddedBlob.ReadInt32(504));
					br.ReadBytes(EmbeddedBlob.ReadInt32(508));
					routePoint.latitude = new Angle(br.ReadDouble(), Angle.Radian);
					routePoint.longitude = new Angle(br.ReadDouble(), Angle.Radian);
					var _distance = br.ReadUInt32();
					var _Symbol = br.ReadUInt32();
					Check((int)br.ReadUInt32() == EmbeddedBlob.ReadInt32(512));
					// A distance of zero means no distance is set on the point.
					if (_distance != 0)
					{
						routePoint.SetDistance(new Distance(_distance, Distance.Metre));
					}
					// The header's format is the fallback when the symbol code is not one of the
					// recognised values.
					routePoint.pointType = ProcessSymbol(_Symbol, header.PointType);
					list.Add(routePoint.Build(EmbeddedBlob.ReadInt32(516) != 0));
				}
				var routeSegment = new Track(list, (ReadMode)EmbeddedBlob.ReadInt32(520));
				var _list = new List<RouteResult>();
				_list.Add(new RouteResult(routeSegment, Defaults.Direct));
				return _list;
			}
		}
		/// <summary>
		/// For zero or either listed code, one of two fixed formats is returned; any other value
		/// returns the caller's fallback.
		/// </summary>
		private static CoordinateFormats.CoordinateFormat ProcessSymbol(uint symbolValue, CoordinateFormats.CoordinateFormat symbol = default(CoordinateFormats.CoordinateFormat))
		{
			if (symbolValue == 0 || (int)symbolValue == EmbeddedBlob.ReadInt32(524) || (int)symbolValue == EmbeddedBlob.ReadInt32(528))
			{
				if ((int)symbolValue != EmbeddedBlob.ReadInt32(532))
				{
					return (CoordinateFormats.CoordinateFormat)EmbeddedBlob.ReadInt32(536);
				}
				return (CoordinateFormats.CoordinateFormat)EmbeddedBlob.ReadInt32(540);
			}

			return symbol;
		}
		private static void Check(bool condition)
		{
			if (!condition)
			{
				throw new InvalidDataException(StringTable.ReadString(1631));
			}
		}
		private static Waypoint CheckVersion(BinaryReader binaryReader)
		{
			if (Encoding.Default.GetString(binaryReader.ReadBytes(EmbeddedBlob.ReadInt32(544))) != "WPTFile\0")
			{
				throw new InvalidDataException("Error File Version");
			}
			// These header fields are read only to advance past them.
			var _headerUnknown = binaryReader.ReadInt32();
			var _maxDistance = new Distance(binaryReader.ReadUInt32(), Distance.Metre);
			var _options = binaryReader.ReadUInt32();
			Check((int)binaryReader.ReadUInt32() == EmbeddedBlob.ReadInt32(548));
			var format = ProcessSymbol(_options, (CoordinateFormats.CoordinateFormat)EmbeddedBlob.ReadInt32(552));
			return new Waypoint("", "", InvalidGeoPoint.Read(), format);
		}
	}
}
