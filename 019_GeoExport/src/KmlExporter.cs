/*
 * Writes a track's route points to an XML file with one root element carrying a creator attribute
 * and one route element. Under the route element, each route point becomes a point element holding
 * latitude, longitude and a comment naming its first leg's line type. The whole document is built
 * in memory and saved only at the end.
 */
using System;
using System.Collections.Generic;
using Zalvedor.Core.Geo;
using System.Xml.Linq;
using System.IO;

namespace GeoExport
{
    sealed class KmlExporter : ExporterBase
    {
        /// <summary>
        /// Explicit interface implementation that forwards unchanged to Export, so callers holding
        /// only the ExporterBase type reach the same code.
        /// </summary>
        void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => Export(track, path, wayPoints);
        public void Export(Track route, string filePath, List<WayPointInfo> wptInfos)
        {
            XDocument doc = new XDocument();

            var ns = XNamespace.Get(Resource.CNSD47);

            var root = new XElement(ns+Resource.SGpx, //root element
            new XAttribute("creator", Path.GetFileNameWithoutExtension(filePath)));

            var rtept = new XElement(ns+Resource.SRte);

            foreach (var rp in route.RoutePoints)    
            {
                // Coordinates are converted to WGS84 before formatting. The comment comes from
                // Legs[0] only, so a route point with no legs throws here.
                XElement pt = new XElement(ns+Resource.SRtePt,
                    new XAttribute(Resource.SLat, rp.Latitude.GetValueInWGS84().GetDDfs()),
                    new XAttribute(Resource.SLon, rp.Longitude.GetValueInWGS84().GetDDfs()),
                    new XAttribute(Resource.SCmt, GetCmtByWptType(rp.Legs[0].Type)));
                pt.Add(new XElement(ns+Resource.SName));

                rtept.Add(pt);
            }
          
            root.Add(rtept);
            doc.Add(root);
            doc.Save(filePath);
        }

        /// <summary>
        /// Only GreatCircle and RhumbLine map to text, and any other value throws. That aborts
        /// Export before doc.Save, so no file is written.
        /// </summary>
        private static string GetCmtByWptType(CoordinateFormats.CoordinateFormat type)
        {
            switch (type)
            {
                case CoordinateFormats.CoordinateFormat.GreatCircle:
                    return Resource.SOrtoDromica;
                case CoordinateFormats.CoordinateFormat.RhumbLine:
                    return Resource.SLoxodromica;
                default:
                    throw new Exception(Resource.SMethodNotImplemented + " for " + type);
            }
        }
    }

}
