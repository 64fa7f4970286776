/*
 * Writes a track's waypoints to an XML file at the given path. Element names and numeric constants
 * are read by offset from StringTable and EmbeddedBlob. The root element holds a header, an empty
 * element, a collection with a count and one child per waypoint, and a trailing element with a
 * fixed number. Everything is built in memory and saved in one call at the end, so an exception
 * while building leaves the destination unwritten.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

using Zalvedor.Core.Geo;

namespace GeoExport
{
	internal sealed class PlacemarkExporter : ExporterBase
	{
		void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => ExportPlacemarksToFile(track, path, wayPoints);
		public void ExportPlacemarksToFile(Track track, string destFilename, List<WayPointInfo> wayPoints)
		{
			XDocument doc = new XDocument();

			// The array size and the slot indices both come from the blob, so they must agree or
			// an assignment throws.
			object[] header = new object[EmbeddedBlob.ReadInt32(1300)];
			header[EmbeddedBlob.ReadInt32(1304)] = new XElement(StringTable.ReadString(4773), Path.GetFileNameWithoutExtension(destFilename));
			header[EmbeddedBlob.ReadInt32(1308)] = new XElement(StringTable.ReadString(3899), StringTable.ReadString(4786));
			// Local time, formatted with the invariant culture so output does not vary with
			// machine settings.
			header[EmbeddedBlob.ReadInt32(1312)] = new XElement(StringTable.ReadString(4793), DateTime.Now.ToString(CultureInfo.InvariantCulture));

			XElement document = new XElement(StringTable.ReadString(4756), header);
			document.Add(new XElement(StringTable.ReadString(4814)));

			// The count equals the number of placemark children added below, one per point.
			XElement placemarks = new XElement(StringTable.ReadString(2174),
				new XElement(StringTable.ReadString(4835), track.Points.Count));

			foreach (Waypoint point in track.Points)
			{
				XElement placemark = new XElement(StringTable.ReadString(2193));
				placemark.Add(new XElement(StringTable.ReadString(2210), point.Name));
				placemark.Add(new XElement(StringTable.ReadString(1540), point.Description));
				placemark.Add(new XElement(StringTable.ReadString(1545), point.Position.Latitude.Degrees));
				placemark.Add(new XElement(StringTable.ReadString(1552), point.Position.Longitude.Degrees));
				placemark.Add(new XElement(StringTable.ReadString(1559), GetFormatCode(point.Format)));

				double depth;
				// An invalid depth gets a fixed fallback value; a valid one is converted to a unit
				// read from the blob.
				if (!point.Depth.IsValid)
				{
					depth = EmbeddedBlob.ReadDouble(1316);
				}
				else
				{
					depth = point.Depth.GetValue((Distance.Units)EmbeddedBlob.ReadInt32(1324));
				}
				placemark.Add(new XElement(StringTable.ReadString(4850), depth));

				placemarks.Add(placemark);
			}

			document.Add(placemarks);
			document.Add(new XElement(StringTable.ReadString(4857),
				new XElement(StringTable.ReadString(4878), EmbeddedBlob.ReadInt32(1328))));

			doc.Add(document);

			doc.Save(destFilename);
		}

		private static int GetFormatCode(CoordinateFormats.CoordinateFormat format)
		{
			// Only the default format and one other value map to codes; any other format throws,
			// aborting the export before anything is saved.
			if (format == default(CoordinateFormats.CoordinateFormat))
			{
				return EmbeddedBlob.ReadInt32(1336);
			}

			if ((int)format == EmbeddedBlob.ReadInt32(1332))
			{
				return EmbeddedBlob.ReadInt32(1340);
			}

			throw new ArgumentException(String.Format(StringTable.ReadString(4675), format));
		}
	}
}
