using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zalvedor.Core.Geo;
using Microsoft.Practices.Prism.Logging;

namespace App
{
    /// <summary>
    /// Converts shapes and label sets to XML strings and back. Save and parse use the same name
    /// ids, so changing an id on one side breaks reading data saved by the other.
    /// </summary>
    internal sealed class ShapeXmlConverter
    {
        /// <summary>
        /// The type tests run in a fixed order and the first match wins. A shape that matches none
        /// of them yields string.Empty.
        /// </summary>
        internal static string SaveShape(FeatureShape shape)
        {
            XElement root = InstanceHolder023.Invoke(XmlName(4775));
            if (TreeNodeCaster.AsTreeNode(shape) != null)
            {
                SingletonHolder0172.Call(root, SharedHolder091.Invoke(XmlName(4794), EmbeddedDataReader.ReadInt32(1492)));
                return StaticHolder143.Call(root, (SaveOptions)EmbeddedDataReader.ReadInt32(1496));
            }

            RectangleShape rectangle = TryItemCaster.TryCast(shape);
            if (rectangle != null)
            {
                // The array length and the slot indices below all come from embedded data, so the
                // array must be large enough for every slot assigned.
                object[] content = ObjectArrayFactory.CreateObjectArray(EmbeddedDataReader.ReadInt32(1500));
                content[EmbeddedDataReader.ReadInt32(1504)] = SharedHolder091.Invoke(XmlName(4794), EmbeddedDataReader.ReadInt32(1508));
                CylRect bounds = SharedHolder002.Call(rectangle);
                content[EmbeddedDataReader.ReadInt32(1512)] = SharedHolder091.Invoke(XmlName(4803), PointToElement(SharedHolder008.Invoke(ref bounds)));
                // The bounds are read again because the previous call took the local by ref. Each
                // corner is taken from its own fresh copy, so nothing the first call did to the
                // local carries into the second.
                bounds = SharedHolder002.Call(rectangle);
                content[EmbeddedDataReader.ReadInt32(1516)] = SharedHolder091.Invoke(XmlName(4808), PointToElement(InstanceHolder109.Invoke(ref bounds)));
                InstanceHolder094.Call(root, content);
                return StaticHolder143.Call(root, (SaveOptions)EmbeddedDataReader.ReadInt32(1520));
            }

            global::Feature feature = ItemTemplateAsCaster.AsItemTemplate(shape);
            if (feature != null)
            {
                // For this kind, the font family and culture come from the current AppSettings
                // rather than from the feature. ParseShape writes them back onto the restored text
                // feature.
                if ((int)feature.Kind == EmbeddedDataReader.ReadInt32(1524))
                {
                    object[] content = ObjectArrayFactory.CreateObjectArray(EmbeddedDataReader.ReadInt32(1528));
                    content[EmbeddedDataReader.ReadInt32(1532)] = SharedHolder091.Invoke(XmlName(4794), (int)shape.Kind);
                    content[EmbeddedDataReader.ReadInt32(1536)] = ClipHolder.Invoke(XmlName(4813), AppSettings.FontFamily);
                    content[EmbeddedDataReader.ReadInt32(1540)] = ClipHolder.Invoke(XmlName(4840), AppSettings.CultureName);
                    InstanceHolder094.Call(root, content);
                }
                else
                {
                    object[] content = ObjectArrayFactory.CreateObjectArray(EmbeddedDataReader.ReadInt32(1544));
                    content[EmbeddedDataReader.ReadInt32(1548)] = SharedHolder091.Invoke(XmlName(4794), (int)shape.Kind);
                    // The Select calls are deferred, so the parts and segments are enumerated when
                    // the element content is built.
                    content[EmbeddedDataReader.ReadInt32(1552)] = SharedHolder091.Invoke(XmlName(4863), ShellContext.Call(feature).Select(part => PartToElement(part)));
                    content[EmbeddedDataReader.ReadInt32(1556)] = SharedHolder091.Invoke(XmlName(4894), SpruceHolder.Call(feature).Select(part => PartToElement(part)));
                    content[EmbeddedDataReader.ReadInt32(1560)] = SharedHolder091.Invoke(XmlName(4917), StaticHolder072.Call(feature).Select(segment => SegmentToElement(segment)));
                    InstanceHolder094.Call(root, content);
                }
                return StaticHolder143.Call(root, (SaveOptions)EmbeddedDataReader.ReadInt32(1564));
            }

            return string.Empty;
        }

        internal static string DescribeShape(FeatureShape shape)
        {
            if (TreeNodeCaster.AsTreeNode(shape) != null)
            {
                return StringTable.ReadString(4938);
            }

            RectangleShape rectangle = TryItemCaster.TryCast(shape);
            if (rectangle != null)
            {
                string format = StringTable.ReadString(4961);
                CylRect bounds = SharedHolder002.Call(rectangle);
                object firstCorner = SharedHolder008.Invoke(ref bounds);
                bounds = SharedHolder002.Call(rectangle);
                return SingletonHolder1432.Invoke(format, firstCorner, InstanceHolder109.Invoke(ref bounds));
            }

            global::Feature feature = ItemTemplateAsCaster.AsItemTemplate(shape);
            if (feature != null)
            {
                if ((int)feature.Kind == EmbeddedDataReader.ReadInt32(1568))
                {
                    return SingletonHolder050.Invoke(StringTable.ReadString(5012), SharedHolder076.Call(feature));
                }
                if ((int)feature.Kind == EmbeddedDataReader.ReadInt32(1572))
                {
                    return SingletonHolder050.Invoke(StringTable.ReadString(5035), SharedHolder076.Call(feature));
                }
            }

            return StringTable.ReadString(5074);
        }

        /// <summary>
        /// Every path that cannot rebuild a shape returns a new EmptyShape rather than null.
        /// </summary>
        internal static FeatureShape ParseShape(string data)
        {
            if (SingletonHolder074.Invoke(data))
            {
                return new EmptyShape();
            }

            XElement root = SingletonHolder1022.Invoke(data);
            // The root name must equal the one SaveShape writes. Any other root falls through to
            // EmptyShape.
            if (TextEqualsHolder.Call(SingletonHolder0902.Call(SingletonHolder056.Call(root)), StringTable.ReadString(4775)))
            {
                XElement kindElement = StaticHolder107.Call(root, XmlName(4794));
                if (kindElement != null)
                {
                    ShapeKind kind = (ShapeKind)DriveInfoCache.Invoke(kindElement);
                    switch (kind)
                    {
                        case ShapeKind.None:
                            return new EmptyShape();

                        case ShapeKind.Rectangle:
                        {
                            XElement firstElement = StaticHolder107.Call(root, XmlName(4803));
                            XElement secondElement = StaticHolder107.Call(root, XmlName(4808));
                            SPoint firstPoint = ElementToPoint(firstElement);
                            SPoint secondPoint = ElementToPoint(secondElement);
                            // If either corner element is missing, control breaks out of the
                            // switch to the final EmptyShape.
                            if (firstElement != null && secondElement != null)
                            {
                                return new RectangleShape(StateHolder087.Invoke(
                                    PointHolder.Invoke(ref firstPoint),
                                    PointHolder.Invoke(ref secondPoint),
                                    SharedHolder096.Invoke(ref firstPoint),
                                    SharedHolder096.Invoke(ref secondPoint)));
                            }
                            break;
                        }

                        case ShapeKind.Text:
                        {
                            // Only the font element is required. A missing culture element is not
                            // checked here.
                            if (InstanceHolder038.Call(root, XmlName(4813)) == null)
                            {
                                StaticInstanceHolder54.Call(AppInfo.DefaultCategory, StringTable.ReadString(5089), (Category)EmbeddedDataReader.ReadInt32(1576), (Priority)EmbeddedDataReader.ReadInt32(1580));
                                return new EmptyShape();
                            }
                            string fontFamily = AmberHolder.Call(InstanceHolder038.Call(root, XmlName(4813)));
                            string cultureName = AmberHolder.Call(InstanceHolder038.Call(root, XmlName(4840)));
                            global::Feature text = new global::Feature((ShapeKind)EmbeddedDataReader.ReadInt32(1584));
                            StaticInstanceHolder72.Call(text, fontFamily);
                            StaticHolder030.Call(text, cultureName);
                            return text;
                        }

                        case ShapeKind.Polygon:
                        {
                            // A missing extent is replaced by a new element of the same name, so a
                            // value is always passed to the constructor rather than null.
                            XElement extent = StaticHolder107.Call(root, XmlName(5361));
                            if (extent == null)
                            {
                                extent = InstanceHolder023.Invoke(XmlName(5361));
                            }

                            // These queries are lazy and keep the parsed XML alive until the
                            // feature enumerates them. The points of each part are materialised
                            // into their own list.
                            IEnumerable<PixelShapePart> primaryParts = SingletonHolder116.Call(root, XmlName(4863))
                                .SelectMany(group => SingletonHolder116.Call(group, XmlName(27598)), (group, part) => SingletonHolder116.Call(part, XmlName(27613)).SelectMany(inner => SingletonHolder116.Call(inner, XmlName(27630))))
                                .Select(points => points.Select(point => ElementToPoint(point)).ToList())
                                .Select(points => new PixelShapePart(points));
                            IEnumerable<PixelShapePart> secondaryParts = SingletonHolder116.Call(root, XmlName(4894))
                                .SelectMany(group => SingletonHolder116.Call(group, XmlName(27598)), (group, part) => SingletonHolder116.Call(part, XmlName(27613)).SelectMany(inner => SingletonHolder116.Call(inner, XmlName(27630))))
                                .Select(points => points.Select(point => ElementToPoint(point)).ToList())
                                .Select(points => new PixelShapePart(points));

                            IEnumerable<XElement> segmentElements = SingletonHolder116.Call(root, XmlName(4917));
                            List<ISegment> segments = SingletonHolder114.Invoke();
                            if (segmentElements != null)
                            {
                                // Descendants finds segment elements at any depth below the group.
                                segments = segmentElements.Descendants(XmlName(5384)).Select(element => ParseSegment(element)).ToList();
                            }
                            return new global::Feature(secondaryParts, primaryParts, segments, kind, StaticHolder084.Call(extent));
                        }
                    }
                }
            }

            return new EmptyShape();
        }

        /// <summary>
        /// A missing start or end point is read as the reset point from ElementToPoint, not
        /// rejected.
        /// </summary>
        private static ISegment ParseSegment(XElement element)
        {
            SPoint point = ElementToPoint(StaticHolder107.Call(element, XmlName(5399)));
            GeoPoint start = SpaceEstimator.Invoke(ref point);
            point = ElementToPoint(StaticHolder107.Call(element, XmlName(5410)));
            GeoPoint end = SpaceEstimator.Invoke(ref point);
            XElement kindElement = StaticHolder107.Call(element, XmlName(4794));
            // A missing kind element leaves kind null, and null never matches the comparison
            // below.
            string kind;
            if (kindElement == null)
            {
                kind = null;
            }
            else
            {
                kind = StaticHolder084.Invoke(kindElement);
            }
            // Only this one kind text produces an AnchorSegment. Any other value, or no kind at
            // all, becomes a Journal.
            if (SingletonHolder0552.Invoke(kind, StringTable.ReadString(5417)))
            {
                return new AnchorSegment(start, end);
            }
            return new Journal(start, end);
        }

        internal static string SaveLabelSet(EmptyResult labels)
        {
            // Both lists store each text in an element with the same name, so they are told apart
            // only by their parent element.
            XElement root = InstanceHolder023.Invoke(XmlName(5420));
            object[] content = ObjectArrayFactory.CreateObjectArray(EmbeddedDataReader.ReadInt32(1588));
            content[EmbeddedDataReader.ReadInt32(1592)] = SharedHolder091.Invoke(XmlName(5451), LabelTextHolder.Call(labels).Select(text => SharedHolder091.Invoke(XmlName(5503), text)));
            content[EmbeddedDataReader.ReadInt32(1596)] = SharedHolder091.Invoke(XmlName(5478), StaticInstanceHolder04.Call(labels).Select(text => SharedHolder091.Invoke(XmlName(5503), text)));
            InstanceHolder094.Call(root, content);
            return StaticHolder143.Call(root, (SaveOptions)EmbeddedDataReader.ReadInt32(1600));
        }

        /// <summary>
        /// Empty input and an unexpected root both give an empty EmptyResult.
        /// </summary>
        internal static EmptyResult ParseLabelSet(string data)
        {
            if (SingletonHolder074.Invoke(data))
            {
                return new EmptyResult();
            }

            XElement root = SingletonHolder1022.Invoke(data);
            if (TextEqualsHolder.Call(SingletonHolder0902.Call(SingletonHolder056.Call(root)), StringTable.ReadString(5420)))
            {
                // A missing list element leaves its default sequence in place.
                IEnumerable<string> firstTexts = InstanceHolder095.Invoke();
                IEnumerable<string> secondTexts = InstanceHolder095.Invoke();
                XElement firstElement = StaticHolder107.Call(root, XmlName(5451));
                if (firstElement != null)
                {
                    // This Select is lazy and reads the XML only when EmptyResult enumerates it.
                    firstTexts = SingletonHolder116.Call(firstElement, XmlName(5503)).Select(item => StaticHolder084.Call(item));
                }
                XElement secondElement = StaticHolder107.Call(root, XmlName(5478));
                if (secondElement != null)
                {
                    secondTexts = SingletonHolder116.Call(secondElement, XmlName(5503)).Select(item => StaticHolder084.Call(item));
                }
                return new EmptyResult(firstTexts, secondTexts);
            }

            return new EmptyResult();
        }

        /// <summary>
        /// Each point gets its own wrapper element, which holds a point element from
        /// PointToElement.
        /// </summary>
        private static XElement PartToElement(PixelShapePart part)
        {
            return SharedHolder091.Invoke(XmlName(27598), SharedHolder091.Invoke(XmlName(27613),
                part.Points.Select(point => SharedHolder091.Invoke(XmlName(27630), PointToElement(new SPoint(point))))));
        }

        private static XElement SegmentToElement(ISegment segment)
        {
            // The content array length and slots come from embedded data. It must hold all three
            // assignments.
            object[] content = ObjectArrayFactory.CreateObjectArray(EmbeddedDataReader.ReadInt32(4572));
            content[EmbeddedDataReader.ReadInt32(4576)] = SharedHolder091.Invoke(XmlName(4794), segment.SegmentKind);
            content[EmbeddedDataReader.ReadInt32(4580)] = SharedHolder091.Invoke(XmlName(5399), PointToElement(new SPoint(segment.Start)));
            content[EmbeddedDataReader.ReadInt32(4584)] = SharedHolder091.Invoke(XmlName(5410), PointToElement(new SPoint(segment.End)));
            return LicenseValidator.Invoke(XmlName(5384), content);
        }

        private static XElement PointToElement(SPoint point)
        {
            object[] content = ObjectArrayFactory.CreateObjectArray(EmbeddedDataReader.ReadInt32(1604));
            content[EmbeddedDataReader.ReadInt32(1608)] = SharedHolder091.Invoke(XmlName(5523), StaticHolder006.Invoke(ref point));
            content[EmbeddedDataReader.ReadInt32(1612)] = SharedHolder091.Invoke(XmlName(5530), StaticInstanceHolder93.Invoke(ref point));
            return LicenseValidator.Invoke(XmlName(5512), content);
        }

        /// <summary>
        /// The caller passes the wrapper element, and the point element is looked up as its child.
        /// Both coordinate children are needed. If either one, or the point element, is missing,
        /// the result is a reset default point.
        /// </summary>
        private static SPoint ElementToPoint(XElement element)
        {
            XElement pointElement = StaticHolder107.Call(element, XmlName(5512));
            if (pointElement != null)
            {
                XElement first = StaticHolder107.Call(pointElement, XmlName(5523));
                XElement second = StaticHolder107.Call(pointElement, XmlName(5530));
                if (first != null && second != null)
                {
                    // Every point read back is built with the same fixed AngleUnits value.
                    return new SPoint((double)GroveHolder.Invoke(first), (double)GroveHolder.Invoke(second), (AngleUnits)EmbeddedDataReader.ReadInt32(1616));
                }
            }
            SPoint empty = default(SPoint);
            SPointReset.ResetSPoint(ref empty);
            return empty;
        }

        /// <summary>
        /// All element names go through the string table, so a name can change only by changing its
        /// table entry.
        /// </summary>
        private static XName XmlName(int id)
        {
            return InstanceHolder126.Invoke(StringTable.ReadString(id));
        }
    }
}
