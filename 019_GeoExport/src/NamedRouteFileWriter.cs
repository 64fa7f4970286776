/*
 * Serializes a route into a binary file of fixed-width records, taking every size, position and
 * flag value from EmbeddedBlob. Export writes a size field and the point count, seeks to write the
 * route name, seeks again, then writes one record per waypoint in route order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Zalvedor.Core.Geo;

namespace GeoExport {
	internal sealed class NamedRouteFileWriter : ExporterBase {
		/// <summary>
		/// Explicit implementation, so calls made through ExporterBase are forwarded unchanged to
		/// Export.
		/// </summary>
		void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => Export(track, path, wayPoints);
		#region IExportFormat Members

		public void Export(Track route, string p_stPath, List<WayPointInfo> p_lstExport) {
			BinaryWriter x_wrtOut = new BinaryWriter(File.Open(p_stPath, (FileMode)EmbeddedBlob.ReadInt32(1088)));
			try {
				// The size grows linearly: a base value plus one fixed stride for each waypoint.
				x_wrtOut.Write(EmbeddedBlob.ReadInt32(1092) + route.Points.Count * EmbeddedBlob.ReadInt32(1096));
				x_wrtOut.Write(route.Points.Count);

				long nPointNamesOffset = x_wrtOut.Seek(EmbeddedBlob.ReadInt32(1100), (SeekOrigin)EmbeddedBlob.ReadInt32(1104));
				byte[] bNameBuffer = new byte[EmbeddedBlob.ReadInt32(1108)];
				// Names longer than the limit are cut off, and non-ASCII characters become '?'.
				// The zeroed buffer pads short names to a fixed width, and a null Name throws.
				int nNameLength = Encoding.ASCII.GetBytes(route.Name, EmbeddedBlob.ReadInt32(1112), Math.Min(EmbeddedBlob.ReadInt32(1116), route.Name.Length), bNameBuffer, EmbeddedBlob.ReadInt32(1120));
				x_wrtOut.Write(bNameBuffer);

				x_wrtOut.Seek(EmbeddedBlob.ReadInt32(1124), (SeekOrigin)EmbeddedBlob.ReadInt32(1128));

				int nOffset = EmbeddedBlob.ReadInt32(1132);
				foreach (Waypoint p_point in route.Points) {
					// Each record opens with the running offset, so a reader can locate records by
					// position.
					x_wrtOut.Write(nOffset);
					x_wrtOut.Write(EmbeddedBlob.ReadInt32(1136));

					bNameBuffer = new byte[EmbeddedBlob.ReadInt32(1140)];
					nNameLength = Encoding.ASCII.GetBytes(p_point.Name, EmbeddedBlob.ReadInt32(1144), Math.Min(EmbeddedBlob.ReadInt32(1148), p_point.Name.Length), bNameBuffer, EmbeddedBlob.ReadInt32(1152));
					x_wrtOut.Write(bNameBuffer);

					x_wrtOut.Write(p_point.GeoPoint.Latitude.Degrees);
					x_wrtOut.Write(p_point.GeoPoint.Longitude.Degrees);

					x_wrtOut.Write(nOffset);
					x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1156)]);
					x_wrtOut.Write((uint)EmbeddedBlob.ReadInt32(1160));
					x_wrtOut.Write(EmbeddedBlob.ReadInt32(1164));
					x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1168)]);
					x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1172)]);

					byte[] bTurnBuffer = new byte[EmbeddedBlob.ReadInt32(1176)];
					// The flag byte only records whether the waypoint's format differs from the
					// default.
					bTurnBuffer[EmbeddedBlob.ReadInt32(1180)] = (byte)((p_point.Format != default(CoordinateFormats.CoordinateFormat)) ? EmbeddedBlob.ReadInt32(1184) : EmbeddedBlob.ReadInt32(1188));
					x_wrtOut.Write(bTurnBuffer);
					x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1192)]);
					x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1196)]);
					x_wrtOut.Write(new byte[EmbeddedBlob.ReadInt32(1200)]);
					// Each record's offset is the start value plus one stride for every earlier
					// waypoint.
					nOffset += EmbeddedBlob.ReadInt32(1204);
				}
			} finally {
				// This runs even when a write throws, so the file handle is released, though the
				// file may be left partial.
				x_wrtOut.Close();
			}
		}
		#endregion
	}
}
