/*
 * Writes a track or route to a file in a chosen export format. A static table, built once from
 * EmbeddedBlob and StringTable, pairs each ServiceKind with the extension string its target path
 * must carry. Execute checks the path's extension against that table, then picks a new exporter
 * for the format and hands it the track, path and optional waypoints. Any failure while exporting
 * comes back as an ArgumentException that keeps the first exception as its inner exception.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GeoExport {
	public sealed class ServiceRouter {
		/// <summary>
		/// Read by Execute to check that a path's extension matches the requested format; filled
		/// once by the static constructor.
		/// </summary>
		public static readonly Dictionary<ServiceKind, string> MessageIds;

		/// <summary>
		/// Keys are ints read from EmbeddedBlob at offsets 36 to 116 in steps of 4. Dictionary.Add
		/// throws if two offsets give the same key, and an exception here makes the type unusable
		/// through TypeInitializationException.
		/// </summary>
		static ServiceRouter() {
			Dictionary<ServiceKind, string> dictionary = new Dictionary<ServiceKind, string>();
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 36 ), StringTable.ReadString( 321 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 40 ), StringTable.ReadString( 330 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 44 ), StringTable.ReadString( 339 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 48 ), StringTable.ReadString( 348 ) );
			// String offset 348 is used again, so two kinds accept the same extension; offset 339
			// is likewise shared with the entry at offset 80.
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 52 ), StringTable.ReadString( 348 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 56 ), StringTable.ReadString( 361 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 60 ), StringTable.ReadString( 370 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 64 ), StringTable.ReadString( 379 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 68 ), StringTable.ReadString( 388 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 72 ), StringTable.ReadString( 397 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 76 ), StringTable.ReadString( 406 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 80 ), StringTable.ReadString( 339 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 84 ), StringTable.ReadString( 415 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 88 ), StringTable.ReadString( 426 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 92 ), StringTable.ReadString( 435 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 96 ), StringTable.ReadString( 444 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 100 ), StringTable.ReadString( 453 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 104 ), StringTable.ReadString( 462 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 108 ), StringTable.ReadString( 471 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 112 ), StringTable.ReadString( 480 ) );
			dictionary.Add( (ServiceKind) EmbeddedBlob.ReadInt32( 116 ), StringTable.ReadString( 487 ) );
			MessageIds = dictionary;
		}

		public static void Execute( RouteResult result, ServiceKind format, string path ) {
			// Passes the route's waypoint info along so exporters that write waypoints receive it.
			Execute( result.Route, format, path, result.WayPointsInfo );
		}

		public static void Execute( Track track, ServiceKind format, string path, List<WayPointInfo> wayPoints = null ) {
			// Path.GetExtension includes the leading dot and gives an empty string when there is
			// none; IsNullOrEmpty also covers a null result.
			string extension = Path.GetExtension( path );
			if ( string.IsNullOrEmpty( extension ) ) {
				throw new ArgumentException( string.Concat( path, StringTable.ReadString( 1 ) ) );
			}
			// The != comparison is ordinal and case-sensitive, so ".GPX" fails where ".gpx" is
			// expected. A format missing from MessageIds throws KeyNotFoundException here, outside
			// the try, so it is not wrapped.
			if ( MessageIds[ format ] != extension ) {
				throw new ArgumentException( string.Format( StringTable.ReadString( 52 ), path, format ) );
			}
			// A NotSupportedException from Exporter is raised inside this try, so it is also
			// rewrapped as ArgumentException.
			try {
				Exporter( format ).Process( track, path, wayPoints );
			} catch ( Exception innerException ) {
				throw new ArgumentException( string.Format( StringTable.ReadString( 159 ), path, format ), innerException );
			}
		}

		private static ExporterBase Exporter( ServiceKind format ) {
			// Builds a new exporter on every call; Excel97 and Excel2007 share XmlTrackWriter,
			// which receives the format itself.
			return (format) switch {
				ServiceKind.DistanceCsv => new GeoCsvExporter(),
				ServiceKind.Csv => new RouteCsvExporter(),
				ServiceKind.Binary => new BinaryRouteExporter(),
				ServiceKind.Gpx => new GpxExporter(),
				ServiceKind.Kml => new KmlRouteWriter(),
				ServiceKind.RouteXml => new RouteXmlExporter(),
				ServiceKind.XmlTrack => new XmlTrackExporter(),
				ServiceKind.Route => new RouteFileWriter(),
				ServiceKind.NamedRoute => new NamedRouteFileWriter(),
				ServiceKind.Track => new TrackExporter(),
				ServiceKind.Excel97 => new XmlTrackWriter( format ),
				ServiceKind.Excel2007 => new XmlTrackWriter( format ),
				ServiceKind.Dat => new FileExporter(),
				ServiceKind.TrackLog => new TrackWriter(),
				ServiceKind.Placemarks => new PlacemarkExporter(),
				ServiceKind.Kmz => new KmlExporter(),
				ServiceKind.Txt => new TextExporter(),
				ServiceKind.TrackXml => new TrackXmlWriter(),
				ServiceKind.TextRoute => new TextRouteExporter(),
				ServiceKind.GpxTrack => new GpxTrackExporter(),
				ServiceKind.OpenXML => new RouteExporter(),
				_ => throw new NotSupportedException( string.Format( StringTable.ReadString( 266 ), format ) ),
			};
		}
	}
}
