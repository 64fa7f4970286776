/*
 * Writes a route as pipe-separated text lines. The first line is a header naming the route and
 * listing multiples of 5000 up to the waypoint count, and two fixed route lines follow it. Each
 * waypoint then gets two lines: one with its coordinates in degrees and decimal minutes plus its
 * id, and one with that id again and a symbol name. Ids start at 5000 and step by 5000, so the
 * header list and the waypoint ids use the same spacing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Resources;
using Zalvedor.Core.Geo;
namespace GeoExport
{
	internal sealed class TextRouteExporter : ExporterBase
	{
		void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => Export(track, path, wayPoints);
		public void Export(Track route, string fileName, List<WayPointInfo> recomendedSpeeds) 
		{
			StreamWriter writer=File.CreateText(fileName);

			try
			{
				// The route is named after the file, without its folder or extension.
				string cleanName= Path.GetFileNameWithoutExtension(fileName);

				string points="";
				int headerId= 5000;

				// The loop collects every multiple of 5000 that does not exceed the waypoint
				// count. With 12000 waypoints it yields "5000|10000", and with fewer than 5000 the
				// list stays empty.
				while (headerId <= route.getRouteEffective().Count)
				{
					points+= string.Format("{0}", headerId);
					if (headerId + 5000 <= route.getRouteEffective().Count)
					{
						points+="|";
					}
					headerId+= 5000;
				}

				writer.Write(string.Concat("1|3|2000|30|2|3000|-1|2|", cleanName, "|", points));
				writer.WriteLine();
				writer.Write(string.Concat("0|1|", cleanName, "|", cleanName));
				writer.WriteLine();
				writer.Write(string.Concat("0|2|", cleanName, "|1||0|1|0|0"));
				writer.WriteLine();

				int waypointId= 5000;
				foreach (Waypoint wp in route.getRouteEffective())
				{
					writer.Write(string.Format("{0}|{1}", convertWayPointToGPSString(wp.getGeoPoint()), waypointId));
					writer.WriteLine();
					writer.Write(string.Format("0|{0}||{1}|||", waypointId, symbolInfo(wp.symbol)));
					writer.WriteLine();
					waypointId+= 5000;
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

		/// <summary>
		/// Splits each axis into whole degrees and fractional minutes taken from the same angle. A
		/// negative angle negates both values so that they print positive, with S or W as the
		/// hemisphere. For example, -33.5 gives -33 and -30, which are flipped to 33 and 30 with S.
		/// An angle of exactly zero counts as S or W.
		/// </summary>
		private string convertWayPointToGPSString(GeoPoint point)
		{
			Angle angle= point.Latitude;
			int degrees=(int) angle.deg();
			angle= point.Latitude;
			double minutes=(angle.deg() - degrees)*60.0;
			bool isNorth= angle.deg() > 0;
			if (!isNorth)
			{
				degrees=(-degrees);
				minutes=(-minutes);
			}
			string latitudeText= string.Concat(new string[]
				{
					degrees.ToString("+000#;-000#;+0000"),
					minutes.ToString("00.000#;0=00.000#;00.000+0", CultureInfo.InvariantCulture),
					"|",
					isNorth ? "N" : "S"
				});
			string longitudeText="";
			angle= point.Longitude;
			degrees=(int) angle.deg();
			angle= point.Longitude;
			minutes=(angle.deg() - degrees)*60.0;
			bool isEast= angle.deg() > 0;
			if (!isEast)
			{
				degrees=(-degrees);
				minutes=(-minutes);
			}
			longitudeText= degrees.ToString("+000#;-000#;+0000") + minutes.ToString("00.000#;0=00.000#;00.000+0", CultureInfo.InvariantCulture) + "|" + (isEast ? "E" : "W");

			return latitudeText+"|"+longitudeText;
		}

		private string symbolInfo(SymbolType symbolType)
		{
			switch (symbolType)
			{
				case SymbolType.Flag:
					return "FlagtText";
				case SymbolType.Mark:
					return "Mark1";
				default:
					// Any symbol other than Flag or Mark throws here, after the output file has
					// already been created.
					throw new Exception(string.Format("Sign Type undefined : {0}", symbolType));
			}
		}
	}
}
