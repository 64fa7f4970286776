/*
 * Builds an XML route document from a track's points and an optional list of corrections, then
 * saves it to the given path. Write walks the points in order, giving each an id from a running
 * counter and attaching a leg that describes the step from the point before. Corrections, when
 * present, go into a separate extensions block with their own id sequence. A footer group then
 * lists member ids from the start value up to the counter value reached after the last point.
 * Element and attribute names, number units and id steps all come from StringTable and
 * EmbeddedBlob lookups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Zalvedor.Core.Geo;

namespace GeoExport
{
    /// <summary>
    ///   Writes a route and its corrections into an XML route file
    /// </summary>
    internal sealed class XmlTrackWriter : ExporterBase
    {
        /// <summary>
        /// Lets the writer be driven through ExporterBase with the same arguments as a direct Write
        /// call.
        /// </summary>
        void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => Write(track, path, wayPoints);
        /// <summary>
        /// Set once by the constructor; it picks the point-name rewrite and the correction element
        /// name in Write.
        /// </summary>
        private ExportFormat _format;

        public XmlTrackWriter(ExportFormat format)
        {
            _format = format;
        }

        /// <summary>
        /// The whole document is built in memory and saved only as the last step, so an exception
        /// thrown during building leaves no file at the path.
        /// </summary>
        public void Write(Track track, string filePath, List<WayPointInfo> corrections)
        {
            // Retrieve the name without file extension
            string routeName = Path.GetFileNameWithoutExtension(filePath);

            // Create the document
            XDocument document = new XDocument();

            // Define the namespace
            XNamespace defaultNamespace = XNamespace.Get(StringTable.ReadString(2880));

            // Define the top element
            XElement topElement = new XElement(defaultNamespace + StringTable.ReadString(3888));
            // The route header carries one fixed attribute and a child element whose attribute
            // holds the file name without its extension.
            topElement.Add(new object[]
            {
                new XAttribute(StringTable.ReadString(3899), StringTable.ReadString(6984)),
                new XElement(defaultNamespace + StringTable.ReadString(7059),
                             new XAttribute(StringTable.ReadString(7078), routeName))
            });

            XElement pointsElement = new XElement(defaultNamespace + StringTable.ReadString(1853));
            // Running id for points; it is advanced after each point, and its final value bounds
            // the footer member list.
            int pointId = EmbeddedBlob.ReadInt32(1716);
            // Holds the point from the previous pass; it stays null on the first pass, so the
            // first point gets no leg.
            Waypoint previous = null;
            XElement footerElement;
            XElement groupElement;
            XElement membersElement;

            foreach (Waypoint point in track.Points)
            {
                string pointName = point.Name;
                // Only in one export format are names rewritten, and only when the pattern
                // matches; otherwise the name is kept unchanged.
                if ((int)_format == EmbeddedBlob.ReadInt32(1720))
                {
                    Match match = Regex.Match(pointName, StringTable.ReadString(7097));
                    if (match.Success)
                    {
                        // The new name is a fixed prefix plus one captured group, left-padded to a
                        // fixed width, so a capture shorter than that width gets fill characters
                        // in front of it.
                        pointName = StringTable.ReadString(7118)
                                    + match.Groups[EmbeddedBlob.ReadInt32(1724)].Value.PadLeft(
                                        EmbeddedBlob.ReadInt32(1728), (char)EmbeddedBlob.ReadInt32(1732));
                    }
                }

                XElement pointElement = new XElement(defaultNamespace + StringTable.ReadString(2564),
                                                     new XAttribute(StringTable.ReadString(1813), pointId),
                                                     new XAttribute(StringTable.ReadString(1910), pointName));

                // Latitude and longitude are written in degrees as two attributes of one child
                // element.
                pointElement.Add(new XElement(defaultNamespace + StringTable.ReadString(1229),
                                              new XAttribute(StringTable.ReadString(1818), point.Position.Latitude.Degrees),
                                              new XAttribute(StringTable.ReadString(1825), point.Position.Longitude.Degrees)));

                // The leg from the previous point
                if (previous != null)
                {
                    // The leg is taken from the previous point's format, distance and accuracy,
                    // not from the current point's.
                    XElement legElement = new XElement(defaultNamespace + StringTable.ReadString(2612),
                                                       new XAttribute(StringTable.ReadString(2661), GetFormatName(previous.Format)));
                    // A distance equal to Distance.Invalid is left out instead of being converted;
                    // accuracy is handled the same way below.
                    if (previous.Distance != Distance.Invalid)
                    {
                        legElement.Add(new XAttribute(StringTable.ReadString(2686),
                                                      previous.Distance.ConvertTo((Distance.Units)EmbeddedBlob.ReadInt32(1760))));
                    }
                    if (previous.Accuracy != Distance.Invalid)
                    {
                        legElement.Add(new XAttribute(StringTable.ReadString(2709),
                                                      previous.Accuracy.ConvertTo((Distance.Units)EmbeddedBlob.ReadInt32(1764))));
                    }
                    pointElement.Add(legElement);
                }

                pointsElement.Add(pointElement);
                // The id step comes from EmbeddedBlob, so point ids rise by that amount in
                // document order.
                pointId += EmbeddedBlob.ReadInt32(1768);
                previous = point;
            }
            topElement.Add(pointsElement);
            // Captured before corrections reuse pointId, so correction ids never widen the footer
            // range.
            int pointsEndId = pointId;

            // A null or empty list adds no extensions block at all.
            if (corrections != null && corrections.Any())
            {
                XElement extensionsElement = new XElement(defaultNamespace + StringTable.ReadString(7125));
                XElement correctionsElement = new XElement(defaultNamespace + StringTable.ReadString(7144),
                                                           new XAttribute(StringTable.ReadString(1813), EmbeddedBlob.ReadInt32(1780)),
                                                           new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(6595)));
                XElement correctionPoints = new XElement(defaultNamespace + StringTable.ReadString(7161));
                // Correction ids restart from their own start value instead of continuing from the
                // point ids.
                pointId = EmbeddedBlob.ReadInt32(1788);
                foreach (WayPointInfo correction in corrections)
                {
                    string elementName = StringTable.ReadString(2581);
                    // Matches the format against a stored value; on a match every correction uses
                    // the alternative element name.
                    if ((int)_format == EmbeddedBlob.ReadInt32(1792))
                    {
                        elementName = StringTable.ReadString(7182);
                    }

                    XElement correctionElement = new XElement(defaultNamespace + elementName,
                                                              new XAttribute(StringTable.ReadString(2622), pointId));

                    // Add date time
                    if (correction.Timestamp.HasValue)
                    {
                        DateTime timestamp = correction.Timestamp.Value;
                        // The timestamp is formatted with the invariant culture, so the output
                        // does not depend on the machine's locale, and a fixed suffix is then
                        // appended.
                        correctionElement.Add(new XAttribute(StringTable.ReadString(2654),
                                                             timestamp.ToString(StringTable.ReadString(3975), CultureInfo.InvariantCulture)
                                                             + StringTable.ReadString(7211)));
                    }

                    // Add speed
                    if (correction.Speed.Value > EmbeddedBlob.ReadDouble(1796))
                    {
                        // Speed is written only when it is above a stored threshold, after
                        // conversion to a stored unit.
                        correctionElement.Add(new XAttribute(StringTable.ReadString(2643),
                                                             correction.Speed.ConvertTo((Speed.Units)EmbeddedBlob.ReadInt32(1804))));
                    }

                    correctionPoints.Add(correctionElement);
                    pointId += EmbeddedBlob.ReadInt32(1808);
                }

                correctionsElement.Add(correctionPoints);
                extensionsElement.Add(correctionsElement);
                topElement.Add(extensionsElement);
            }

            footerElement = new XElement(defaultNamespace + StringTable.ReadString(7214));
            groupElement = new XElement(defaultNamespace + StringTable.ReadString(7235),
                                        new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(7254)),
                                        new XAttribute(StringTable.ReadString(7275), StringTable.ReadString(1780)));
            membersElement = new XElement(defaultNamespace + StringTable.ReadString(7300));
            // The bound is exclusive and uses the counter value reached after the last point, so
            // only point ids are included.
            for (int memberId = EmbeddedBlob.ReadInt32(1824); memberId < pointsEndId; memberId += EmbeddedBlob.ReadInt32(1828))
            {
                membersElement.Add(new XElement(defaultNamespace + StringTable.ReadString(7313),
                                                new XAttribute(StringTable.ReadString(7324), memberId)));
            }
            // The members list is wrapped in one more element before it goes into the group, and
            // the group goes into the footer.
            groupElement.Add(new XElement(defaultNamespace + StringTable.ReadString(7335), membersElement));
            footerElement.Add(groupElement);
            topElement.Add(footerElement);

            // Add the top element
            document.Add(topElement);

            // Save the file
            document.Save(filePath);
        }

        /// <summary>
        /// Maps a coordinate format to its written name; exactly two values are known.
        /// </summary>
        private static string GetFormatName(CoordinateFormats.CoordinateFormat format)
        {
            // The enum value zero maps to the first name.
            if (format == 0)
            {
                return StringTable.ReadString(7344);
            }
            if ((int)format == EmbeddedBlob.ReadInt32(1832))
            {
                return StringTable.ReadString(7363);
            }
            // Any other format throws, which stops Write before the document is saved.
            throw new NotSupportedException(string.Format(StringTable.ReadString(4675), format));
        }
    }
}
