namespace GeoExport
{
internal sealed class PointReader : PageSourceBase
{
    bool PageSourceBase.IsKnown(string fileName) => HasName(fileName);
    System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => ReadPoints(stream);
    string PageSourceBase.Label => SourceName;
    private static System.Collections.Generic.List<string> names;

     static PointReader ()
    {
        System.Collections.Generic.List<string> list = ListFactory.Create(); ListOps.Add(list, StringTable.ReadString(435));
        names = list;
    }

    public  System.Collections.Generic.IEnumerable<string> Names
    {
        get
        {
            return names;
        }
    }

    public  string SourceName => StringTable.ReadString(1521);

    public  bool HasName ( string  name)
    {
        // Input is normalized before the lookup, so callers need not match the stored form.
        return ListChecker.Contains(names, NameNormalizer.Normalize(name));
    }

    public  System.Collections.Generic.List<RouteResult> ReadPoints ( System.IO.Stream  stream)
    {
        // Waypoints are read lazily, so read errors show up when the track enumerates them.
        Track track = new Track(ReadWaypoints(stream), (ReadMode)EmbeddedBlob.ReadInt32(424));
        System.Collections.Generic.List<RouteResult> results = RouteResultListFactory.Create(); RouteResultListOps.Add(results, new RouteResult(track, Defaults.Value));
        return results;
    }

    /// <summary>
    /// This is an iterator, so nothing is read until the result is enumerated, and the reader is
    /// closed when enumeration ends or is abandoned.
    /// </summary>
    private System.Collections.Generic.IEnumerable<Waypoint> ReadWaypoints ( System.IO.Stream  stream)
    {
        // DTD processing is prohibited, so a file carrying a document type declaration makes the
        // reader throw instead of expanding entities.
        System.Xml.XmlReaderSettings settings = XmlReaderSettingsFactory.Create(); DtdSettings.Set(settings, System.Xml.DtdProcessing.Prohibit);
        System.Xml.XmlReader reader = XmlReaderFactory.Create(stream, settings);
        try
        {
            ContentMover.MoveToContent(reader);
            // The root element is checked once, after skipping to content, and a file whose root
            // has this name is rejected before any waypoint is read.
            if (StringEquality.Equal(NodeNameReader.Read(reader), StringTable.ReadString(4756)))
            {
                throw InvalidDataExceptionFactory.Create(StringTable.ReadString(9597));
            }

            while (true)
            {
                // Only an element node with the waypoint name is read as a waypoint; any other
                // node is skipped by the read call below.
                if ((int)NodeKinds.Get(reader) == EmbeddedBlob.ReadInt32(3624) && TextEquality.Equal(NodeNameReader.Read(reader), StringTable.ReadString(2193)))
                {
                    yield return ReadWaypoint(reader);
                    // Reading the node already moves the reader past the waypoint element, so
                    // another read here would skip the sibling that follows it.
                    continue;
                }

                if (!ReaderAdvancer.Read(reader))
                {
                    break;
                }
            }
        }
        finally
        {
            if (reader != null)
            {
                Disposer.Close(reader);
            }
        }
    }

    private  Waypoint ReadWaypoint ( System.Xml.XmlReader  reader)
    {
        // A missing latitude or longitude attribute reaches the number parser as null. Any format
        // text other than the one compared value gets the fallback style. The three distance
        // values are each set up separately and stay unset.
        System.Xml.Linq.XElement element = XElementCast.FromNode(NodeFromReader.ReadNode(reader)); string name = AttributeValue.ValueOrNull(AttributeLookup.Get(element, XNameFactory.ToXName(StringTable.ReadString(1540))));         System.Nullable<Zalvedor.Core.Geo.GeoPoint> point        =default(    System.Nullable<Zalvedor.Core.Geo.GeoPoint>); NullableGeoPoint.Initialize(ref point); var position = point;                       System.Nullable<Zalvedor.Core.Geo.Angle> latitude = new System.Nullable<Zalvedor.Core.Geo.Angle>(AngleFactory.Create(ValueParser.ParseNumber(AttributeValue.ValueOrNull(AttributeLookup.Get(element, XNameFactory.ToXName(StringTable.ReadString(1545))))), Zalvedor.Core.Geo.Angle.Degree)); System.Nullable<Zalvedor.Core.Geo.Angle> longitude = new System.Nullable<Zalvedor.Core.Geo.Angle>(AngleFactory.Create(ValueParser.ParseNumber(AttributeValue.ValueOrNull(AttributeLookup.Get(element, XNameFactory.ToXName(StringTable.ReadString(1552))))), Zalvedor.Core.Geo.Angle.Degree));        System.Xml.Linq.XAttribute formatAttribute = AttributeLookup.Get(element, XNameFactory.ToXName(StringTable.ReadString(1559)));         string formatText = formatAttribute == null ? null : AttributeValue.Value(formatAttribute);                        System.Nullable<CoordinateFormats.CoordinateFormat> format = new System.Nullable<  CoordinateFormats.CoordinateFormat >((CoordinateFormats.CoordinateFormat)(TextEquality.Equal(formatText, StringTable.ReadString(1574)) ? EmbeddedBlob.ReadInt32(436) : EmbeddedBlob.ReadInt32(432)));  System.Nullable<Zalvedor.Core.Geo.Distance> distance        =default(    System.Nullable<Zalvedor.Core.Geo.Distance>); NullableDistance.Initialize(ref distance); var firstDistance = distance;    NullableDistance.Initialize(ref distance); var secondDistance = distance;    NullableDistance.Initialize(ref distance);
        return WayPointBuilder.Create(name, null, position, latitude, longitude, format, firstDistance, secondDistance, distance);
    }
}
}
