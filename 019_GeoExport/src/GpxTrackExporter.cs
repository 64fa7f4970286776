/*
 * Writes a track's waypoints to a text file as comma-separated key,value lines: a fixed header
 * block first, then 19 lines per waypoint. The waypoint number starts at one value read from
 * EmbeddedBlob and grows by another value read from it after each waypoint. GetTypeToString
 * supplies the leg-type line and throws for unknown types, which stops the export partway through.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

namespace GeoExport
{
	internal sealed class GpxTrackExporter : ExporterBase
	{
		/// <summary>
		/// Callers that hold only an ExporterBase reach ExportTrack through this explicit Process
		/// implementation.
		/// </summary>
		void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => ExportTrack(track, path, wayPoints);
		public GpxTrackExporter() : base()
		{}

		public void ExportTrack(Track aRoute, string targetFilePath, List<WayPointInfo> formats)
		{
			// Creates or overwrites the target file. The finally block closes it even if a later
			// write or the leg-type lookup throws.
			StreamWriter csvFile = new StreamWriter(targetFilePath);
			try
			{
				//File 1.
				csvFile.WriteLine("file,1");

				//File 1, line 1.
				csvFile.WriteLine("STRTS_RTENAME,{0}", aRoute.Points.Count);
				csvFile.WriteLine("STRTS_ORIGFILENAME,{0}", Path.GetFileName(targetFilePath));
				csvFile.WriteLine("STRTS_ROUTECOMMENT,Created by the Zalvedor Product Suite (work in progress)");
				csvFile.WriteLine("STRTS_CREATIONDATE,20210806");
				csvFile.WriteLine("STRTS_PROGRAMVERSION,0.99beta");
				csvFile.WriteLine("STRTS_COLUMHEADCORR,{0}");

				//File 1, line 2.
				int lineNumber = EmbeddedBlob.ReadInt32(2024);
				foreach (Waypoint waypoint in aRoute.Points)
				{
					csvFile.WriteLine("STRT_LNGNO,{0}", lineNumber);
					csvFile.WriteLine("STRT_ROUTECOMMENT,{0}", waypoint.Name);
					// InvariantCulture keeps '.' as the decimal separator, so 52.5 is never
					// written as "52,5" and cannot be confused with the comma delimiter.
					csvFile.WriteLine("STRT_LAT,{0}", waypoint.Position.Latitude.Degrees.ToString(CultureInfo.InvariantCulture));
					csvFile.WriteLine("STRT_LONG,{0}", waypoint.Position.Longitude.Degrees.ToString(CultureInfo.InvariantCulture));
					csvFile.WriteLine("STRT_SPDKT,Speed not defined");
					csvFile.WriteLine("STRT_BEAM,0.0");
					csvFile.WriteLine("STRT_VBEAMS,0.0");
					csvFile.WriteLine("STRT_VBEAME,0.0");
					csvFile.WriteLine("STRT_WIDTH,0.0");
					csvFile.WriteLine("STRT_LNGNM,{0}", waypoint.Distance.Meters.ToString(CultureInfo.InvariantCulture));
					// Throws ArgumentException for any leg type other than rhumb line or great
					// circle, so the remaining waypoints are not written.
					csvFile.WriteLine(GetTypeToString(waypoint.LegType));
					// The course of the leg that leaves the waypoint; the last waypoint has none.
					csvFile.WriteLine("STRT_TCRS,{0}", (waypoint.Legs.Find(leg => leg.From == waypoint)?.Course.Degrees ?? 0.0).ToString(CultureInfo.InvariantCulture));
					csvFile.WriteLine("STRT_RESERVED1,0.0");
					csvFile.WriteLine("STRT_RESERVED2,0.0");
					csvFile.WriteLine("STRT_RESERVED3,0.0");
					csvFile.WriteLine("STRT_RESERVED4,0.0");
					csvFile.WriteLine("STRT_RESERVED5,0.0");
					csvFile.WriteLine("STRT_RESERVED6,0.0");
					csvFile.WriteLine("STRT_RESERVED7,0.0");

					//Line number.
					lineNumber += EmbeddedBlob.ReadInt32(2028);
				}
			}
			finally
			{
				//Close...
				csvFile?.Close();
			}
		}

		/// <summary>
		/// Returns the whole key,value line, not only the code, so the caller writes it without
		/// formatting.
		/// </summary>
		private string GetTypeToString(CoordinateFormats.CoordinateFormat format)
		{
			switch (format)
			{
				case CoordinateFormats.CoordinateFormat.RhumbLine:
					return "STRT_LEGTYPE,RL";
				case CoordinateFormats.CoordinateFormat.GreatCircle:
					return "STRT_LEGTYPE,GC";
				default:
					throw new ArgumentException(string.Format("Unsupported leg type: {0}", format));
			}
		}
	}
}
