/*
 * Reads an XML movement export into one track result. ParseRecords hands the lazily yielded points
 * from TrackPoints to a Track, and each MgvntMeans element becomes one Waypoint numbered from 1.
 * TrackPoints empties the shared wayPoints list, and ReadTrackPointFrom adds a speed entry to it
 * for each point that has a VTG child, so the list covers only points already enumerated. IsKnown
 * checks the file ending, then tries to read the first point.
 */
using Zalvedor;
using Zalvedor.Core.Geo;
using Zalvedor.Geo.Routes;
using Zalvedor.Nautical.Geo;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace GeoExport
{
    //This code can be used to read a file that Pilot Professional exports
    internal sealed class GpxTrackImporter : PageSourceBase
    {
        private List<WayPointInfo> wayPoints;

        /// <summary>
        /// Holds one accepted file ending, matched case-insensitively against the end of the file
        /// name.
        /// </summary>
        private static List<string> extensions = new List<string>(new[] { ExportData.CSExportFileExtensionString });

        /// <summary>
        /// The only root namespace accepted; a root with no namespace is also let through.
        /// </summary>
        private static readonly XNamespace movementNamespace = XNamespace.Get("http://www.hegassociates.com/PilotProMovement");

        #region Constructor
        public GpxTrackImporter()
        {
        }
        #endregion

        #region Properties

        public IEnumerable<string> Names
        {
            get { return extensions; }
        }

        public string Label { get; } = string.Empty;

        public bool IsKnown(string fileName)
        {
            if (!Names.Any(f => fileName.EndsWith(f, StringComparison.InvariantCultureIgnoreCase)))
            {
                return false;
            }
            // Any exception, such as malformed XML, a foreign root namespace or an unparsable VTG
            // in the first point, makes the file count as unknown.
            try
            {
                using (FileStream fileStream = System.IO.File.OpenRead(fileName))
                {
                    // Any() stops after the first yielded point, so only one MgvntMeans element is
                    // parsed; a file with none returns false.
                    return TrackPoints(fileStream).Any();
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Methods

        private IEnumerable<Waypoint> TrackPoints(Stream sourceStream)
        {
            // As this is an iterator, the reset runs on the first MoveNext, not when TrackPoints
            // is called.
            wayPoints = new List<WayPointInfo>();
            //potentially large XML file containing many points to display.
            using (XmlReader xmlReader = XmlReader.Create(sourceStream, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Ignore }))
            {
                // Moves to the root element so its namespace can be checked before any point is
                // read.
                xmlReader.MoveToContent();
                string namespaceUri = xmlReader.NamespaceURI;
                if (!string.IsNullOrEmpty(namespaceUri) && XNamespace.Get(xmlReader.NamespaceURI) != movementNamespace)
                {
                    const string format = "NotPilotProMovementFileFormat";
                    InvalidDataException ex = new InvalidDataException(format);
                    throw ex;
                }
                int id = 1;
                while (true)
                {
                    // ReadFrom consumes the whole element and leaves the reader on the next node,
                    // so this branch must not also call Read, or a sibling point would be skipped.
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "MgvntMeans")
                    {
                        XElement el = (XElement)XNode.ReadFrom(xmlReader);
                        yield return ReadTrackPointFrom(el, id);
                        id++;
                    }
                    else if (!xmlReader.Read())
                    {
                        break;
                    }
                }
            }
        }

        private Waypoint ReadTrackPointFrom(XElement pointElement, int pid)
        {
            XElement latElement = pointElement.Element(pointElement.Name.Namespace + "Lat");
            string latString = latElement != null ? (string)latElement : string.Empty;
            Angle lat = ValueParser.ParseNumber(latString).ToSingleAngleOf(Angle.Radian);

            XElement lonElement = pointElement.Element(pointElement.Name.Namespace + "Lon");
            string lonString = lonElement != null ? (string)lonElement : string.Empty;
            Angle lon = ValueParser.ParseNumber(lonString).ToSingleAngleOf(Angle.Radian);

            XElement etimeElement = pointElement.Element(pointElement.Name.Namespace + "ETime");
            string etimeString = etimeElement != null ? (string)etimeElement : string.Empty;
            // An ETime that parses to zero marks the point Absolute; any other value marks it
            // Elapsed.
            CoordinateFormats.CoordinateFormat format = Time.TimeParse(etimeString) == 0 ? CoordinateFormats.CoordinateFormat.Absolute : CoordinateFormats.CoordinateFormat.Elapsed;

            XElement vtwElement = pointElement.Element(pointElement.Name.Namespace + "VTW");
            // Stays invalid unless a VTW child exists, and only a valid distance is set on the
            // point.
            Distance vtw = Distance.Invalid;
            if (vtwElement != null)
            {
                string vtwString = (string)vtwElement;
                vtw = ValueParser.ParseNumber(vtwString).ToUnitsOrDefault(Distance.Metre);
            }

            //// PPTime - Epoch Time
            XElement pptimeElement = pointElement.Element(pointElement.Name.Namespace + "PPTime");
            // A missing PPTime gives a null description.
            string pptimeString = pptimeElement != null ? (string)pptimeElement : null;
            string dateDescription = pptimeString;
            Waypoint trackPoint = new Waypoint(dateDescription, pid.ToString(), new Position(lat, lon), format);
            if (vtw.IsValid)
            {
                trackPoint.SetVariable(vtw);
                trackPoint.SetAttribute(vtw);
            }

            //Get speed from element.
            XElement vtgElement = pointElement.Element(pointElement.Name.Namespace + "VTG");
            if (vtgElement != null)
            {
                // Parsed with the invariant culture, so "12.5" is 12.5 knots whatever the machine
                // locale; a non-numeric value throws FormatException and ends the enumeration.
                double vtg = double.Parse(vtgElement.Value, CultureInfo.InvariantCulture);
                // Keyed by the same pid string the Waypoint gets as its name, so speeds can be
                // matched to points.
                wayPoints.Add(new WayPointInfo() { Name = pid.ToString(), Speed = new Speed(vtg, Speed.Units.Knot) });
            }
            //Return the track point.
            return trackPoint;
        }

        public List<RouteResult> ParseRecords(Stream sourceStream)
        {
            // wayPoints is filled while the point sequence is enumerated, so it is complete only
            // once all points have been read.
            Track track = new Track(TrackPoints(sourceStream), ReadMode.Immediate);
            List<RouteResult> results = new List<RouteResult>();
            results.Add(new RouteResult(track, wayPoints));
            return results;
        }
        #endregion

    }
}
