/*
 * Converts map shapes and label sets to and from XML text. SaveShape picks an encoding by trying
 * the empty, rectangle and feature casts in turn, writing a kind number plus kind-specific
 * children, and ParseShape reads that number back to choose which children to rebuild. Points,
 * parts and segments pass through small private helpers used in both directions, so the nesting
 * written on save is the nesting expected on parse. Every element name comes from XmlName, so a
 * saved document parses back only while both sides use the same string ids. Missing or
 * unrecognised input yields an empty shape or empty label set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zalvedor.Core.Geo;
using Microsoft.Practices.Prism.Logging;

namespace App
{
    /// <summary>
    /// Holds no state: every member is static and reads only its arguments, AppSettings and the
    /// shared string and data tables.
    /// </summary>
    internal sealed class ShapeXmlConverter
    {
        /// <summary>
        /// The casts run in order, so a shape matching an earlier cast never reaches a later one. A
        /// shape matching none returns string.Empty, which ParseShape maps back to an EmptyShape.
        /// </summary>
        internal static string SaveShape(FeatureShape shape)
        {
            XElement root = EmptyElementFactory.Create(XmlName(4775));
            if (EmptyShapeCaster.AsEmptyShape(shape) != null)
            {
                // An empty shape is stored as the kind element alone, with no geometry.
                ChildAdder.Add(root, ElementFactory.Create(XmlName(4794), EmbeddedDataReader.ReadInt32(1492)));
                return ElementXmlText.Read(root, (SaveOptions)EmbeddedDataReader.ReadInt32(1496));
            }

            RectangleShape rectangle = RectangleShapeCaster.AsRectangleShape(shape);
            if (rectangle != null)
            {
                object[] content = ObjectArrayFactory.CreateObjectArray(EmbeddedDataReader.ReadInt32(1500));
                content[EmbeddedDataReader.ReadInt32(1504)] = ElementFactory.Create(XmlName(4794), EmbeddedDataReader.ReadInt32(1508));
                // The corner getters take the rectangle by ref, so bounds is fetched again before
                // reading the second corner; the max corner then never depends on what the first
                // call left in the local.
                CylRect bounds = ShapeRect.Get(rectangle);
                content[EmbeddedDataReader.ReadInt32(1512)] = ElementFactory.Create(XmlName(4803), PointToElement(RectMin.Get(ref bounds)));
                bounds = ShapeRect.Get(rectangle);
                content[EmbeddedDataReader.ReadInt32(1516)] = ElementFactory.Create(XmlName(4808), PointToElement(RectMax.Get(ref bounds)));
                ContentAdder.Add(root, content);
                return ElementXmlText.Read(root, (SaveOptions)EmbeddedDataReader.ReadInt32(1520));
            }

            global::Feature feature = FeatureCaster.AsFeature(shape);
            if (feature != null)
            {
                // Features of the kind matching this stored number keep no geometry, only the two
                // port names from AppSettings; ParseShape's Text case reads these same two child
                // names back.
                if ((int)feature.Kind == EmbeddedDataReader.ReadInt32(1524))
                {
                    object[] content = ObjectArrayFactory.CreateObjectArray(EmbeddedDataReader.ReadInt32(1528));
                    content[EmbeddedDataReader.ReadInt32(1532)] = ElementFactory.Create(XmlName(4794), (int)shape.Kind);
                    content[EmbeddedDataReader.ReadInt32(1536)] = TextElementFactory.Create(XmlName(4813), AppSettings.StartPortName);
                    content[EmbeddedDataReader.ReadInt32(1540)] = TextElementFactory.Create(XmlName(4840), AppSettings.EndPortName);
                    ContentAdder.Add(root, content);
                }
                else
                {
                    // All other features store their kind and three lists, each wrapped in its own
                    // element: hit-test parts, visible parts and segments.
                    object[] content = ObjectArrayFactory.CreateObjectArray(EmbeddedDataReader.ReadInt32(1544));
                    content[EmbeddedDataReader.ReadInt32(1548)] = ElementFactory.Create(XmlName(4794), (int)shape.Kind);
                    content[EmbeddedDataReader.ReadInt32(1552)] = ElementFactory.Create(XmlName(4863), FeatureHitTestParts.Get(feature).Select(part => PartToElement(part)));
                    content[EmbeddedDataReader.ReadInt32(1556)] = ElementFactory.Create(XmlName(4894), FeatureVisibleParts.Get(feature).Select(part => PartToElement(part)));
                    content[EmbeddedDataReader.ReadInt32(1560)] = ElementFactory.Create(XmlName(4917), FeatureSegments.Get(feature).Select(segment => SegmentToElement(segment)));
                    ContentAdder.Add(root, content);
                }
                return ElementXmlText.Read(root, (SaveOptions)EmbeddedDataReader.ReadInt32(1564));
            }

            // Reached for shapes matching none of the three casts.
            return string.Empty;
        }

        /// <summary>
        /// Builds a readable one-line description, using the same cast order as SaveShape. Features
        /// of kinds other than the two checked, and unmatched shapes, get the fallback text at the
        /// end.
        /// </summary>
        internal static string DescribeShape(FeatureShape shape)
        {
            if (EmptyShapeCaster.AsEmptyShape(shape) != null)
            {
                return StringTable.ReadString(4938);
            }

            RectangleShape rectangle = RectangleShapeCaster.AsRectangleShape(shape);
            if (rectangle != null)
            {
                string format = StringTable.ReadString(4961);
                CylRect bounds = ShapeRect.Get(rectangle);
                object firstCorner = RectMin.Get(ref bounds);
                bounds = ShapeRect.Get(rectangle);
                // Both corners are passed as objects, so the format string from the table decides
                // how each is rendered.
                return CultureFormat.Format(format, firstCorner, RectMax.Get(ref bounds));
            }

            global::Feature feature = FeatureCaster.AsFeature(shape);
            if (feature != null)
            {
                // Both recognised feature kinds append the feature's extent to a fixed prefix from
                // the string table.
                if ((int)feature.Kind == EmbeddedDataReader.ReadInt32(1568))
                {
                    return TextAndRegistry.Concat(StringTable.ReadString(5012), FeatureExtent.Get(feature));
                }
                if ((int)feature.Kind == EmbeddedDataReader.ReadInt32(1572))
                {
                    return TextAndRegistry.Concat(StringTable.ReadString(5035), FeatureExtent.Get(feature));
                }
            }

            return StringTable.ReadString(5074);
        }

        /// <summary>
        /// Rebuilds a shape from SaveShape's output. A null or empty string, a root with another
        /// name, a missing kind element or an unhandled kind all give an EmptyShape instead of a
        /// partial shape.
        /// </summary>
        internal static FeatureShape ParseShape(string data)
        {
            if (TextCheck.IsNullOrEmpty(data))
            {
                return new EmptyShape();
            }

            XElement root = ElementParser.Parse(data);
            // The root name is matched against the string with the same id SaveShape uses for its
            // root.
            if (TextComparison.Equal(LocalNameReader.Get(XmlElementName.Get(root)), StringTable.ReadString(4775)))
            {
                XElement kindElement = ChildElement.Read(root, XmlName(4794));
                if (kindElement != null)
                {
                    // Kind values outside the cases below, and any case that breaks, fall through
                    // to the EmptyShape at the end.
                    ShapeKind kind = (ShapeKind)ElementAsInt.Read(kindElement);
                    switch (kind)
                    {
                        case ShapeKind.None:
                            return new EmptyShape();

                        case ShapeKind.Rectangle:
                        {
                            XElement firstElement = ChildElement.Read(root, XmlName(4803));
                            XElement secondElement = ChildElement.Read(root, XmlName(4808));
                            // Example: with a first corner whose CornerLatitude is 10 and
                            // CornerLongitude 20 and a second with 30 and 40, the factory receives
                            // 10, 30, 20, 40, both latitudes first, then both longitudes.
                            SPoint firstPoint = ElementToPoint(firstElement);
                            SPoint secondPoint = ElementToPoint(secondElement);
                            // The rectangle is built only when both corner elements exist;
                            // otherwise the case breaks and an EmptyShape is returned.
                            if (firstElement != null && secondElement != null)
                            {
                                return new RectangleShape(CylRectFactory.Create(
                                    CornerLatitude.Get(ref firstPoint),
                                    CornerLatitude.Get(ref secondPoint),
                                    CornerLongitude.Get(ref firstPoint),
                                    CornerLongitude.Get(ref secondPoint)));
                            }
                            break;
                        }

                        case ShapeKind.Text:
                        {
                            // Without the first port element a message is logged and an empty
                            // shape is returned.
                            if (NamedChild.Get(root, XmlName(4813)) == null)
                            {
                                LoggerFacadeLog.Log(AppInfo.DefaultCategory, StringTable.ReadString(5089), (Category)EmbeddedDataReader.ReadInt32(1576), (Priority)EmbeddedDataReader.ReadInt32(1580));
                                return new EmptyShape();
                            }
                            string fontFamily = ElementContent.Get(NamedChild.Get(root, XmlName(4813)));
                            string cultureName = ElementContent.Get(NamedChild.Get(root, XmlName(4840)));
                            // The new feature's kind comes from embedded data, not from the parsed
                            // kind variable; the two stored strings are then set on it.
                            global::Feature text = new global::Feature((ShapeKind)EmbeddedDataReader.ReadInt32(1584));
                            StartPortSetter.Set(text, fontFamily);
                            EndPortSetter.Set(text, cultureName);
                            return text;
                        }

                        case ShapeKind.Polygon:
                        {
                            // When the extent element is missing, an empty element of the same
                            // name is created so ElementValue.Read still gets an element.
                            XElement extent = ChildElement.Read(root, XmlName(5361));
                            if (extent == null)
                            {
                                extent = EmptyElementFactory.Create(XmlName(5361));
                            }

                            // Mirrors PartToElement's nesting: each list element holds part
                            // elements, each part wraps an inner element whose children each hold
                            // one point. The result selector flattens one part's point elements
                            // into one list, so each part element becomes exactly one
                            // PixelShapePart. These are deferred LINQ queries, walked only when
                            // the Feature enumerates them.
                            IEnumerable<PixelShapePart> primaryParts = ChildElements.Get(root, XmlName(4863))
                                .SelectMany(group => ChildElements.Get(group, XmlName(27598)), (group, part) => ChildElements.Get(part, XmlName(27613)).SelectMany(inner => ChildElements.Get(inner, XmlName(27630))))
                                .Select(points => points.Select(point => ElementToPoint(point)).ToList())
                                .Select(points => new PixelShapePart(points));
                            // Same walk over the list SaveShape fills from FeatureVisibleParts;
                            // this sequence is passed to the Feature constructor ahead of the
                            // primary parts.
                            IEnumerable<PixelShapePart> secondaryParts = ChildElements.Get(root, XmlName(4894))
                                .SelectMany(group => ChildElements.Get(group, XmlName(27598)), (group, part) => ChildElements.Get(part, XmlName(27613)).SelectMany(inner => ChildElements.Get(inner, XmlName(27630))))
                                .Select(points => points.Select(point => ElementToPoint(point)).ToList())
                                .Select(points => new PixelShapePart(points));

                            IEnumerable<XElement> segmentElements = ChildElements.Get(root, XmlName(4917));
                            List<ISegment> segments = SegmentListFactory.Create();
                            if (segmentElements != null)
                            {
                                // Descendants finds segment elements at any depth under the list
                                // elements, and each is turned into a segment by ParseSegment.
                                segments = segmentElements.Descendants(XmlName(5384)).Select(element => ParseSegment(element)).ToList();
                            }
                            return new global::Feature(secondaryParts, primaryParts, segments, kind, ElementValue.Read(extent));
                        }
                    }
                }
            }

            return new EmptyShape();
        }

        /// <summary>
        /// Reads start and end points as SegmentToElement writes them and converts each to a
        /// GeoPoint. The kind text picks the segment type; a missing kind element leaves kind null.
        /// </summary>
        private static ISegment ParseSegment(XElement element)
        {
            SPoint point = ElementToPoint(ChildElement.Read(element, XmlName(5399)));
            GeoPoint start = GeoPointConversion.ToGeoPoint(ref point);
            point = ElementToPoint(ChildElement.Read(element, XmlName(5410)));
            GeoPoint end = GeoPointConversion.ToGeoPoint(ref point);
            XElement kindElement = ChildElement.Read(element, XmlName(4794));
            string kind;
            if (kindElement == null)
            {
                kind = null;
            }
            else
            {
                kind = ElementValue.Get(kindElement);
            }
            // Only a kind equal to this table string gives an AnchorSegment; every other value
            // gives a Journal.
            if (TextEquality.Equal(kind, StringTable.ReadString(5417)))
            {
                return new AnchorSegment(start, end);
            }
            return new Journal(start, end);
        }

        /// <summary>
        /// Writes the two label sequences as separate lists, each entry in an element with the same
        /// item name, so ParseLabelSet can read them back in the same order.
        /// </summary>
        internal static string SaveLabelSet(EmptyResult labels)
        {
            XElement root = EmptyElementFactory.Create(XmlName(5420));
            object[] content = ObjectArrayFactory.CreateObjectArray(EmbeddedDataReader.ReadInt32(1588));
            content[EmbeddedDataReader.ReadInt32(1592)] = ElementFactory.Create(XmlName(5451), LabelNames.Get(labels).Select(text => ElementFactory.Create(XmlName(5503), text)));
            content[EmbeddedDataReader.ReadInt32(1596)] = ElementFactory.Create(XmlName(5478), LabelSettings.Get(labels).Select(text => ElementFactory.Create(XmlName(5503), text)));
            ContentAdder.Add(root, content);
            return ElementXmlText.Read(root, (SaveOptions)EmbeddedDataReader.ReadInt32(1600));
        }

        /// <summary>
        /// The first list becomes the first constructor argument and the second the second. A
        /// missing list leaves an empty sequence; an empty input or a wrong root name gives a
        /// default EmptyResult.
        /// </summary>
        internal static EmptyResult ParseLabelSet(string data)
        {
            if (TextCheck.IsNullOrEmpty(data))
            {
                return new EmptyResult();
            }

            XElement root = ElementParser.Parse(data);
            if (TextComparison.Equal(LocalNameReader.Get(XmlElementName.Get(root)), StringTable.ReadString(5420)))
            {
                IEnumerable<string> firstTexts = EmptyStrings.Get();
                IEnumerable<string> secondTexts = EmptyStrings.Get();
                XElement firstElement = ChildElement.Read(root, XmlName(5451));
                if (firstElement != null)
                {
                    // Deferred: item values are read only when the sequence is enumerated.
                    firstTexts = ChildElements.Get(firstElement, XmlName(5503)).Select(item => ElementValue.Read(item));
                }
                XElement secondElement = ChildElement.Read(root, XmlName(5478));
                if (secondElement != null)
                {
                    secondTexts = ChildElements.Get(secondElement, XmlName(5503)).Select(item => ElementValue.Read(item));
                }
                return new EmptyResult(firstTexts, secondTexts);
            }

            return new EmptyResult();
        }

        /// <summary>
        /// Wraps one part as part element, inner element, then one element per point, each holding
        /// PointToElement's output, the nesting ParseShape walks in its polygon case.
        /// </summary>
        private static XElement PartToElement(PixelShapePart part)
        {
            return ElementFactory.Create(XmlName(27598), ElementFactory.Create(XmlName(27613),
                part.Points.Select(point => ElementFactory.Create(XmlName(27630), PointToElement(new SPoint(point))))));
        }

        /// <summary>
        /// Writes kind, start and end in the shape ParseSegment reads: kind as a child with the
        /// shared kind name, points wrapped under their own names.
        /// </summary>
        private static XElement SegmentToElement(ISegment segment)
        {
            object[] content = ObjectArrayFactory.CreateObjectArray(EmbeddedDataReader.ReadInt32(4572));
            content[EmbeddedDataReader.ReadInt32(4576)] = ElementFactory.Create(XmlName(4794), segment.SegmentKind);
            content[EmbeddedDataReader.ReadInt32(4580)] = ElementFactory.Create(XmlName(5399), PointToElement(new SPoint(segment.Start)));
            content[EmbeddedDataReader.ReadInt32(4584)] = ElementFactory.Create(XmlName(5410), PointToElement(new SPoint(segment.End)));
            return ElementArrayFactory.Create(XmlName(5384), content);
        }

        /// <summary>
        /// A point becomes a fixed element holding latitude and longitude children; ElementToPoint
        /// reads the same two names back in the same order.
        /// </summary>
        private static XElement PointToElement(SPoint point)
        {
            object[] content = ObjectArrayFactory.CreateObjectArray(EmbeddedDataReader.ReadInt32(1604));
            content[EmbeddedDataReader.ReadInt32(1608)] = ElementFactory.Create(XmlName(5523), PointLatitude.Get(ref point));
            content[EmbeddedDataReader.ReadInt32(1612)] = ElementFactory.Create(XmlName(5530), PointLongitude.Get(ref point));
            return ElementArrayFactory.Create(XmlName(5512), content);
        }

        /// <summary>
        /// Reads the point element below the given element and builds an SPoint from its two
        /// numeric children. If the point element or either child is missing, a reset default
        /// SPoint is returned.
        /// </summary>
        private static SPoint ElementToPoint(XElement element)
        {
            XElement pointElement = ChildElement.Read(element, XmlName(5512));
            if (pointElement != null)
            {
                XElement first = ChildElement.Read(pointElement, XmlName(5523));
                XElement second = ChildElement.Read(pointElement, XmlName(5530));
                if (first != null && second != null)
                {
                    // The angle units come from embedded data, not from the XML.
                    return new SPoint((double)ElementAsDouble.Read(first), (double)ElementAsDouble.Read(second), (AngleUnits)EmbeddedDataReader.ReadInt32(1616));
                }
            }
            // Reset here gives callers a defined value for a missing point instead of a
            // half-filled one.
            SPoint empty = default(SPoint);
            SPointReset.ResetSPoint(ref empty);
            return empty;
        }

        /// <summary>
        /// Every element name in this class is built here from a string-table id, so save and parse
        /// match only while their ids match.
        /// </summary>
        private static XName XmlName(int id)
        {
            return XmlNames.Get(StringTable.ReadString(id));
        }
    }
}
