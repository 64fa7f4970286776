/*
 * Builds an XML document from a route and saves it to the given path, replacing any file already
 * there. WriteRoute builds a root element in a fixed order: first a points element with one child
 * per route point, then a section for the optional waypoint list, then a footer of empty elements.
 * It saves only after the whole tree is built. Element names, attribute names and most numeric
 * values are looked up from StringTable and EmbeddedBlob by fixed offsets. GetFormatCode maps each
 * point's coordinate format to a number, and the ExporterBase.Process call forwards unchanged to
 * WriteRoute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Zalvedor.Core;
using Zalvedor.Core.Geo;
using GeoPoint = Zalvedor.Core.Geo.GeoPoint;

namespace GeoExport
{
    /// <summary>
    /// Writes routes, with an optional list of waypoints, to an XML route file.
    /// </summary>
    internal sealed class KmlRouteWriter : ExporterBase
    {
        /// <summary>
        /// Explicit interface implementation, so this member is reachable only through an
        /// ExporterBase reference; it passes its three arguments straight to WriteRoute.
        /// </summary>
        void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => WriteRoute(track, path, wayPoints);
        //////////
        #region Constructor and Finalizer
        //////////

        public KmlRouteWriter()
        {
        }

        //////////
        #endregion

        //////////
        #region Public methods
        //////////

        /// <summary>
        /// Write the specified route to the specified file in this format, overwriting the file if it already exists.
        /// </summary>
        /// <param name="route">The route to be written.</param>
        /// <param name="filePath">The target file name, with path.</param>
        /// <param name="waypoints">Optional list of waypoints to include with the route.</param>
        public void WriteRoute(Track route, string filePath, List<WayPointInfo> waypoints)
        {
            // Create a new XDocument to hold the data
            XDocument xdoc = XDocumentFactory.Create();

            // Create the root element
            XName rootName = XNameFactory.Get(StringTable.ReadString(6499));
            // The array length and each slot index come from EmbeddedBlob, so the array size and
            // the slots filled below must stay consistent or an index will be out of range.
            object[] rootContent = ObjectArrayFactory.Create(EmbeddedBlob.ReadInt32(1496));
            // The value of this root attribute is derived from filePath, so the same route saved
            // under two names yields two different attribute values.
            rootContent[EmbeddedBlob.ReadInt32(1500)] = XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(4773)), FileNameWithoutExtension.Read(filePath));
            rootContent[EmbeddedBlob.ReadInt32(1504)] = XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6518)), StringTable.ReadString(6537));
            XElement rootElement = XmlElementBuilder.Create(rootName, rootContent);

            // Create the element holding the route points
            XName pointsName = XNameFactory.Get(StringTable.ReadString(2174));
            object[] pointsContent = ObjectArrayFactory.Create(EmbeddedBlob.ReadInt32(1508));
            // Both attributes on the points element are computed from the count of the route's
            // points; the list is read again for each one.
            pointsContent[EmbeddedBlob.ReadInt32(1512)] = XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(4835)), ItemCounter.Count(SegmentPoints.Read(route)));
            // The second attribute is that same point count shifted by a constant read from
            // EmbeddedBlob.
            pointsContent[EmbeddedBlob.ReadInt32(1516)] = XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6540)), ItemCounter.Count(SegmentPoints.Read(route)) + EmbeddedBlob.ReadInt32(1520));
            XElement pointsElement = XmlElementBuilder.Create(pointsName, pointsContent);

            // Assigned only after both the points section and the waypoint section have been
            // added, so the footer always ends up as the last child of the root.
            XElement footerElement;

            // Serialize each waypoint stored in the route
            List<Waypoint>.Enumerator pointEnumerator = WaypointListEnumerator.Read(SegmentPoints.Read(route));
            // The try/finally disposes the enumerator even when building an attribute throws, as
            // GetFormatCode does for an unsupported format. The exception then propagates and the
            // save at the end is never reached, so no file is written.
            try
            {
                // List<T>.Enumerator is a struct, so it is passed by ref; a copy would not advance
                // and the loop would never move on.
                while (WaypointEnumeratorStep.MoveNext(ref pointEnumerator))
                {
                    // One child element is built per route point and appended in list order, so
                    // the output keeps the route's point sequence.
                    Waypoint waypoint = EnumeratorCurrent.Get(ref pointEnumerator);

                    // Add the waypoint element
                    XElement waypointElement = EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(2193)));

                    // Add the attributes
                    XmlNodeAppender.Add(waypointElement, XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(2210)), WaypointName.Read(waypoint)));
                    // Attributes are appended in call order, and that order is the order they
                    // appear in the saved element.
                    XmlNodeAppender.Add(waypointElement, XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(1540)), WaypointShipName.Get(waypoint)));

                    // Latitude and longitude are each taken in degrees and multiplied by their own
                    // scale factor from EmbeddedBlob before being written.
                    XName latitudeName = XNameFactory.Get(StringTable.ReadString(1545));
                    GeoPoint position = WaypointPosition.Read(waypoint);
                    Angle angle = PointLatitude.Get(ref position);
                    XmlNodeAppender.Add(waypointElement, XAttributeFactory.Create(latitudeName, DegreesOfAngle.Get(ref angle) * EmbeddedBlob.ReadDouble(1524)));

                    XName longitudeName = XNameFactory.Get(StringTable.ReadString(1552));
                    // The position is read again before the longitude is taken, so the longitude
                    // does not come from the copy that was passed by ref for the latitude.
                    position = WaypointPosition.Read(waypoint);
                    angle = PointLongitude.Get(ref position);
                    XmlNodeAppender.Add(waypointElement, XAttributeFactory.Create(longitudeName, DegreesOfAngle.Get(ref angle) * EmbeddedBlob.ReadDouble(1532)));

                    // GetFormatCode throws NotSupportedException for any format other than the two
                    // it recognises, which aborts the whole write.
                    XmlNodeAppender.Add(waypointElement, XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(1559)), GetFormatCode(WaypointFormat.Get(waypoint))));

                    // Add the distances, falling back to a default where a distance is not set
                    XName firstDistanceName = XNameFactory.Get(StringTable.ReadString(2223));
                    Distance distance = WaypointMinDistance.Get(waypoint);
                    double firstDistance;
                    // An invalid distance is not converted; a fixed fallback number from
                    // EmbeddedBlob is written in its place, so the attribute is present on every
                    // point.
                    if (!DistanceValidity.IsValid(ref distance))
                    {
                        firstDistance = EmbeddedBlob.ReadDouble(1540);
                    }
                    else
                    {
                        // A valid distance is read again and converted to a unit chosen by an
                        // EmbeddedBlob value; the written number is in that unit, not the unit the
                        // distance was stored in.
                        distance = WaypointMinDistance.Get(waypoint);
                        firstDistance = DistanceConverter.Convert(ref distance, (Distance.Units)EmbeddedBlob.ReadInt32(1548));
                    }
                    XmlNodeAppender.Add(waypointElement, XAttributeFactory.Create(firstDistanceName, firstDistance));

                    XName secondDistanceName = XNameFactory.Get(StringTable.ReadString(2238));
                    // Same fallback-or-convert pattern as above, with its own fallback value and
                    // target unit.
                    distance = WaypointMaxDistance.Get(waypoint);
                    double secondDistance;
                    if (!DistanceValidity.IsValid(ref distance))
                    {
                        secondDistance = EmbeddedBlob.ReadDouble(1552);
                    }
                    else
                    {
                        distance = WaypointMaxDistance.Get(waypoint);
                        secondDistance = DistanceConverter.Convert(ref distance, (Distance.Units)EmbeddedBlob.ReadInt32(1560));
                    }
                    XmlNodeAppender.Add(waypointElement, XAttributeFactory.Create(secondDistanceName, secondDistance));

                    XName thirdDistanceName = XNameFactory.Get(StringTable.ReadString(2251));
                    // The third distance follows the same pattern again, with separate blob
                    // entries for its fallback and unit.
                    distance = WaypointDepth.Get(waypoint);
                    double thirdDistance;
                    if (!DistanceValidity.IsValid(ref distance))
                    {
                        thirdDistance = EmbeddedBlob.ReadDouble(1564);
                    }
                    else
                    {
                        distance = WaypointDepth.Get(waypoint);
                        thirdDistance = DistanceConverter.Convert(ref distance, (Distance.Units)EmbeddedBlob.ReadInt32(1572));
                    }
                    XmlNodeAppender.Add(waypointElement, XAttributeFactory.Create(thirdDistanceName, thirdDistance));

                    // Add the waypoint element to the points element
                    XmlNodeAppender.Add(pointsElement, waypointElement);
                }
            }
            finally
            {
                pointEnumerator.Dispose();
            }

            // Appending the points element here, before the waypoint section and footer, fixes its
            // position as the first of the root's three sections.
            XmlNodeAppender.Add(rootElement, pointsElement);

            // Add the optional waypoint list
            if (waypoints == null)
            {
                // With no waypoint list, the section is still written but holds only its
                // attribute, whose value comes from a different blob entry than in the non-null
                // branch. An empty but non-null list takes the else branch and yields an empty
                // items element.
                XmlNodeAppender.Add(rootElement, XmlElementFactory.Create(XNameFactory.Get(StringTable.ReadString(2274)), XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6559)), EmbeddedBlob.ReadInt32(1576))));
            }
            else
            {
                XElement waypointsElement = XmlElementFactory.Create(XNameFactory.Get(StringTable.ReadString(2274)), XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6559)), EmbeddedBlob.ReadInt32(1580)));

                XName listName = XNameFactory.Get(StringTable.ReadString(2299));
                // The list element carries four attributes whose values are all fixed string or
                // blob constants, independent of the route and the waypoints.
                object[] listContent = ObjectArrayFactory.Create(EmbeddedBlob.ReadInt32(1584));
                listContent[EmbeddedBlob.ReadInt32(1588)] = XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6578)), StringTable.ReadString(6595));
                listContent[EmbeddedBlob.ReadInt32(1592)] = XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6628)), EmbeddedBlob.ReadInt32(1596));
                listContent[EmbeddedBlob.ReadInt32(1600)] = XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6651)), EmbeddedBlob.ReadInt32(1604));
                listContent[EmbeddedBlob.ReadInt32(1608)] = XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6676)), EmbeddedBlob.ReadInt32(1612));
                XElement listElement = XmlElementBuilder.Create(listName, listContent);

                // Items are collected in this element during the loop and attached to the list
                // element only afterwards.
                XElement itemsElement = EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(2322)));

                List<WayPointInfo>.Enumerator waypointEnumerator = WayPointInfoListEnumerator.Get(waypoints);
                try
                {
                    // The struct enumerator is advanced by ref, as in the points loop, and
                    // disposed in the finally block.
                    while (WayPointInfoEnumeratorStep.MoveNext(ref waypointEnumerator))
                    {
                        WayPointInfo info = WayPointInfoEnumeratorCurrent.Get(ref waypointEnumerator);
                        XElement itemElement = EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(2345)));
                        // These two attributes are constants repeated on every item.
                        XmlNodeAppender.Add(itemElement, XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6693)), EmbeddedBlob.ReadInt32(1616)));
                        XmlNodeAppender.Add(itemElement, XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6716)), EmbeddedBlob.ReadInt32(1620)));

                        XName timeName = XNameFactory.Get(StringTable.ReadString(2377));
                        string timeText;
                        // A missing timestamp is written as a fixed string, so the time attribute
                        // always exists.
                        if (!NullableDateCheck.HasValue(ref info.Timestamp))
                        {
                            timeText = StringTable.ReadString(2619);
                        }
                        else
                        {
                            DateTime timestamp = NullableDateValue.GetValueOrDefault(ref info.Timestamp);
                            // Formatting with the invariant culture keeps the date text
                            // independent of the machine's regional settings.
                            timeText = DateDefaultFormatter.Format(ref timestamp, InvariantCultureSource.Get());
                        }
                        XmlNodeAppender.Add(itemElement, XAttributeFactory.Create(timeName, timeText));

                        // These three attributes share one constant string value.
                        XmlNodeAppender.Add(itemElement, XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6733)), StringTable.ReadString(6742)));
                        XmlNodeAppender.Add(itemElement, XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6759)), StringTable.ReadString(6742)));
                        XmlNodeAppender.Add(itemElement, XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(6766)), StringTable.ReadString(6742)));
                        // Speed is converted to a unit chosen by an EmbeddedBlob value before it
                        // is written.
                        XmlNodeAppender.Add(itemElement, XAttributeFactory.Create(XNameFactory.Get(StringTable.ReadString(2366)), SpeedConverter.Convert(ref info.Speed, (Speed.Units)EmbeddedBlob.ReadInt32(1624))));

                        XmlNodeAppender.Add(itemsElement, itemElement);
                    }
                }
                finally
                {
                    waypointEnumerator.Dispose();
                }

                // Nesting order is items inside list, list inside the waypoint section, and that
                // section inside root, after the points element.
                XmlNodeAppender.Add(listElement, itemsElement);
                XmlNodeAppender.Add(waypointsElement, listElement);
                XmlNodeAppender.Add(rootElement, waypointsElement);
            }

            // Add the closing section
            footerElement = EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(6785)));
            // The footer is a fixed run of nine empty elements whose order follows these calls.
            XmlNodeAppender.Add(footerElement, EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(6800))));
            XmlNodeAppender.Add(footerElement, EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(6825))));
            XmlNodeAppender.Add(footerElement, EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(6844))));
            XmlNodeAppender.Add(footerElement, EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(6877))));
            XmlNodeAppender.Add(footerElement, EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(6894))));
            XmlNodeAppender.Add(footerElement, EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(6913))));
            XmlNodeAppender.Add(footerElement, EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(6928))));
            XmlNodeAppender.Add(footerElement, EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(6939))));
            XmlNodeAppender.Add(footerElement, EmptyElementFactory.Create(XNameFactory.Get(StringTable.ReadString(6954))));
            XmlNodeAppender.Add(rootElement, footerElement);

            // Add everything to the document
            XmlNodeAppender.Add(xdoc, rootElement);

            // And write it out to disk
            XmlDocumentSaver.Write(xdoc, filePath);
        }

        //////////
        #endregion

        //////////
        #region Private methods
        //////////

        private static int GetFormatCode(CoordinateFormats.CoordinateFormat format)
        {
            // The enum's default value maps to one numeric code.
            if (format == default(CoordinateFormats.CoordinateFormat))
            {
                return EmbeddedBlob.ReadInt32(1632);
            }

            // A single other format value, identified by an EmbeddedBlob number, maps to a second
            // code.
            if ((int)format == EmbeddedBlob.ReadInt32(1628))
            {
                return EmbeddedBlob.ReadInt32(1636);
            }

            // Every other format throws here; the message is composed from a format string and the
            // unsupported value.
            throw NotSupportedExceptionFactory.Create(StringFormatter.Compose(StringTable.ReadString(4675), format));
        }

        #endregion
    }
}
