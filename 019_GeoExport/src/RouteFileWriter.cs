/*
 * Serializes a route into a binary file that starts with an ASCII signature and a header size,
 * then a day count, the point counts and padding. One fixed-layout record per waypoint follows,
 * and four long values are written last at the header-size position. Every size, position and
 * value other than the counts, coordinates and day count comes from EmbeddedBlob.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Zalvedor.Core.Geo;

namespace GeoExport {
	internal sealed class RouteFileWriter : ExporterBase {
		/// <summary>
		/// Explicit implementation, so calls made through ExporterBase are forwarded unchanged to
		/// Export.
		/// </summary>
		void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => Export(track, path, wayPoints);
		#region IExportFormat Members

		public void Export(Track route, string p_stPath, List<WayPointInfo> p_lstExport) {
			BinaryWriter x_wrtOut = new BinaryWriter(File.Open(p_stPath, (FileMode)EmbeddedBlob.ReadInt32(976)));
			try {
				// Write magic identifier as a signature.
				byte[] x_bMagic = Encoding.ASCII.GetBytes(StringTable.ReadString(1463));
				// The header size is a base plus one stride per waypoint plus a tail, raised to a
				// floor, so short routes still get the minimum size.
				int nHeaderSize = Math.Max(EmbeddedBlob.ReadInt32(980) + route.Points.Count * EmbeddedBlob.ReadInt32(984) + EmbeddedBlob.ReadInt32(988), EmbeddedBlob.ReadInt32(992));
				x_wrtOut.Write(x_bMagic);
				x_wrtOut.Write(nHeaderSize);

				{
					TimeSpan x_ts = DateTime.UtcNow - new DateTime(EmbeddedBlob.ReadInt32(996), EmbeddedBlob.ReadInt32(1000), EmbeddedBlob.ReadInt32(1004));
					// This is whole days since a reference date read from the blob; the cast drops
					// any fractional day.
					int x_iDays = (int)x_ts.TotalDays;
					x_wrtOut.Write(x_iDays);
					// Write route waypoint counts
					x_wrtOut.Write(route.Points.Count);
					// Both count fields receive the same value.
					x_wrtOut.Write(route.Points.Count);
					x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1008)]);
					x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1012)]);
					x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1016)]);
					x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1020)]);
					x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1024)]);
					x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1028)]);
				}

				{
					int nOffset = EmbeddedBlob.ReadInt32(1032);
					foreach (Waypoint p_point in route.Points) {
						// The offset starts from a blob value and advances by a fixed stride per
						// waypoint.
						x_wrtOut.Write(nOffset); // Offset
						x_wrtOut.Write(EmbeddedBlob.ReadInt32(1036));
						x_wrtOut.Write(EmbeddedBlob.ReadInt32(1040));
						x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1044)]);

						x_wrtOut.Write(p_point.GeoPoint.Latitude.Degrees);
						x_wrtOut.Write(p_point.GeoPoint.Longitude.Degrees);

						byte[] bTurnBuffer = new byte[EmbeddedBlob.ReadInt32(1048)];
						// The flag byte is set only by whether the waypoint has a non-default
						// coordinate format.
						bTurnBuffer[EmbeddedBlob.ReadInt32(1052)] = (byte)((p_point.Format != default(CoordinateFormats.CoordinateFormat)) ? EmbeddedBlob.ReadInt32(1056) : EmbeddedBlob.ReadInt32(1060));
						x_wrtOut.Write(bTurnBuffer);
						nOffset += EmbeddedBlob.ReadInt32(1064);
					}
				}
				// The trailing values are written at nHeaderSize relative to a blob-defined
				// origin, not directly after the last record.
				long nPointNamesOffset = x_wrtOut.Seek(nHeaderSize, (SeekOrigin)EmbeddedBlob.ReadInt32(1068));
				x_wrtOut.Write((long)EmbeddedBlob.ReadInt32(1072));
				x_wrtOut.Write((long)EmbeddedBlob.ReadInt32(1076));
				x_wrtOut.Write((long)EmbeddedBlob.ReadInt32(1080));
				x_wrtOut.Write((long)EmbeddedBlob.ReadInt32(1084));
			} finally {
				// Closing in finally frees the file even if a write fails midway.
				x_wrtOut.Close();
			}
		}
		#endregion
	}
}
