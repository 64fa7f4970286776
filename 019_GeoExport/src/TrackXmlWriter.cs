/*
 * Writes a route's waypoints to an XML file at the given path, with one child element per waypoint
 * in route order under a single namespaced root. Each child records the waypoint's name,
 * coordinates, format code, leg distance and speed. The speed comes from a supplied point with the
 * same name, or from a default value when there is none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zalvedor.Core.Geo;

namespace GeoExport
{
    #region TrackXmlWriter
    sealed class TrackXmlWriter : ExporterBase
    {
        void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => WriteTrack(track, path, wayPoints);
        public void WriteTrack( Track route, string outputPath, List<WayPointInfo> sSMPoints )
        {
            XDocument doc = new XDocument();

            XNamespace ns = XNamespace.Get( StringTable.ReadString( 3332 ) );
            XElement folder = new XElement( ns + StringTable.ReadString( 7458 ) );
            // The root's attribute is the output file name without its extension, so
            // "C:\out\leg1.xml" gives "leg1".
            folder.Add( new XAttribute( StringTable.ReadString( 3298 ), Path.GetFileNameWithoutExtension( outputPath ) ) );

            foreach( Waypoint waypoint in route.Waypoints )
            {
                // Find any SSM point that matches this waypoint
                double speed  = EmbeddedBlob.ReadDouble( 1980 );

                if( sSMPoints != null )
                {
                    // Only the first point with a matching name is used, and any later duplicates
                    // are ignored.
                    WayPointInfo ssmPoint = sSMPoints.FirstOrDefault( p => p.Name == waypoint.Name );

                    if( ssmPoint != null )
                    {
                        speed = ssmPoint.Speed.GetValueInUnits( (Speed.Units)EmbeddedBlob.ReadInt32( 1988 ) );
                    }
                }

                XElement placemark = new XElement( StringTable.ReadString( 7479 ) );
                placemark.Add( new XAttribute( StringTable.ReadString( 3298 ), waypoint.Name ) );
                placemark.Add( new XAttribute( StringTable.ReadString( 3232 ), waypoint.GeoPoint.Left.DecimalDegrees ) );
                placemark.Add( new XAttribute( StringTable.ReadString( 3249 ), waypoint.GeoPoint.Right.DecimalDegrees ) );
                placemark.Add( new XElement( StringTable.ReadString( 7498 ) ) );
                placemark.Add( new XAttribute( StringTable.ReadString( 3268 ), GetFormatCode( waypoint.CoordinateFormat ) ) );

                // The larger of the two distances is kept, so a rhumb-line leg of 1200 m and a
                // great-circle leg of 1195 m records 1200.
                double legDistance = Math.Max( waypoint.RhumbLineDistanceToNextWaypoint.Meters, waypoint.GreatCircleDistanceToNextWaypoint.Meters );

                placemark.Add( new XAttribute( StringTable.ReadString( 3285 ), legDistance ) );
                placemark.Add( new XAttribute( StringTable.ReadString( 3307 ), speed ) );

                folder.Add( placemark );
            }

            doc.Add( folder );

            // Nothing reaches disk until every waypoint has been converted, so a format error
            // leaves no file written.
            doc.Save( outputPath );
        }

        /// <summary>
        /// Any format other than the default value or the one matching the embedded code throws
        /// ArgumentException, which aborts the whole export.
        /// </summary>
        private static int GetFormatCode( CoordinateFormat format )
        {
            if( format == default( CoordinateFormat ) )
            {
                return EmbeddedBlob.ReadInt32( 1996 );
            }

            if( (int)format == EmbeddedBlob.ReadInt32( 1992 ) )
            {
                return EmbeddedBlob.ReadInt32( 2000 );
            }

            throw new ArgumentException( string.Format( StringTable.ReadString( 4675 ), format ) );
        }
    }
#endregion
}
