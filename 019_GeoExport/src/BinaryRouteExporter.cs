/*
 * Writes a route's effective waypoints to a binary file: a fixed byte header, the waypoint count
 * and three zero ints, then one fixed-size record per waypoint. Each record holds an id, a 16-byte
 * ASCII name field, latitude and longitude in radians as floats, a distance in meters and a symbol
 * code. The explicit ExporterBase.Process forwards to Export, so both entry points produce the
 * same file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Resources;
using Zalvedor.Core.Geo;
namespace GeoExport
{
	internal sealed class BinaryRouteExporter : ExporterBase
	{
		void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => Export(track, path, wayPoints);
		public void Export(Track route, string fileName, List<WayPointInfo> recomendedSpeeds) 
		{
			BinaryWriter writer= new BinaryWriter(File.Open(fileName, FileMode.Create));
			try
			{
				byte[] datac =
				{
					31,
					8,
					8,
					233,
					118,
					87,
					93,
					0,
					3
				};
				writer.Write(datac);
				writer.Write(route.getRouteEffective().Count);
				writer.Write(0);
				writer.Write(0);
				writer.Write(0);
				// Ids start at 1000 and rise by 100 per record, so the third waypoint gets 1200.
				short waypointId = 1000;

				foreach (Waypoint wp in route.getRouteEffective())
				{
					writer.Write(waypointId);
					writer.Write((short) 0);
					writer.Write(Convert.ToChar(0));

					// The array starts zeroed, so short names end up zero-padded, and a
					// 20-character name copies indices 0 to 15 and then breaks.
					byte[] nameField = new byte[16];
					byte[] nameBytes = Encoding.ASCII.GetBytes(wp.name);
					int index = 0;
					while (index < Encoding.ASCII.GetBytes(wp.name).Length)
					{
						nameField[index] = nameBytes[index];
						if (index == nameField.Length - 1)
						{
							break;
						}
						index++;
					}
					writer.Write(nameField);
					writer.Write(new byte[6]);
					writer.Write((float) wp.getGeoPoint().Latitude.rad());
					writer.Write((float) wp.getGeoPoint().Longitude.rad());

					// A NaN distance is written as 0 rather than cast to int.
					if (!wp.getDistance().IsNaN())
					{
						writer.Write((int)wp.getDistance().meters());
					}
					else
					{
						writer.Write(0);
					}

					writer.Write(wp.symbol == SymbolType.Flag ? 98 : 64);
					writer.Write(0);
					waypointId += 100;
				}
			}
			finally
			{
				if (writer != null)
				{
					writer.Dispose();
				}
			}
		}
	}
}
