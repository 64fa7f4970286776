/*
 * Turns text from strings, XML elements and XML attributes into numbers, distances, geo points and
 * indicator codes, and builds the route and waypoint objects the export uses. Number and distance
 * parsing, and the ConvertWith helpers, read text with the culture from InvariantCultureSource, so
 * results don't depend on the current locale. The element and attribute helpers only pull out the
 * text, or null for a missing node, and hand it to the string overloads. WayPointBuilder holds a
 * waypoint's parts in mutable fields until Build makes a Waypoint from them. It keeps the Waypoint
 * it was last loaded with as source, which Reset reads back its distance limits and format from.
 */
namespace GeoExport {
    internal static class ValueParser {
        /// <summary>
        /// DoubleParser gets the invariant culture, so the decimal separator is read the same way
        /// on every machine; parse failures aren't caught here and reach the caller.
        /// </summary>
        public static double ParseNumber(string text) {
            return DoubleParser.Parse(text, InvariantCultureSource.Get());
        }
        public static Zalvedor.Core.Geo.Distance ParseDistance(string text, string fieldName) {
            double value = default;
            // The number style and the unit on the next lines are fixed values read from
            // EmbeddedBlob; the parsed number comes back through the ref argument.
            if (!DoubleTryParser.TryParse(text, (System.Globalization.NumberStyles)EmbeddedBlob.ReadInt32(164), InvariantCultureSource.Get(), ref value)) {
                // The StringTable message is composed with fieldName, so the error names the field
                // that held the bad text.
                throw ExceptionFactory.New(MessageFormatter.Compose(StringTable.ReadString(861), fieldName));
            }
            return new Zalvedor.Core.Geo.Distance(value, (Zalvedor.Core.Geo.Distance.Units)EmbeddedBlob.ReadInt32(168));
        }
        /// <summary>
        /// Only the single character that TextCharAt returns, at a position read from EmbeddedBlob,
        /// decides the result; the rest of the text is ignored.
        /// </summary>
        public static int ParseIndicator(string text) {
            return ParseIndicator(TextCharAt.Get(text, EmbeddedBlob.ReadInt32(172)));
        }
        /// <summary>
        /// The comparison is split around a threshold: at or below it two accepted characters map
        /// to one code, and above it two others map to a second code. Any other character ends in
        /// the exception from InvalidDataExceptionFactory.
        /// </summary>
        public static int ParseIndicator(char indicator) {
            if (indicator <= EmbeddedBlob.ReadInt32(176)) {
                if (indicator == EmbeddedBlob.ReadInt32(180) || indicator == EmbeddedBlob.ReadInt32(184)) {
                    return EmbeddedBlob.ReadInt32(196);
                }
            } else {
                if (indicator == EmbeddedBlob.ReadInt32(188) || indicator == EmbeddedBlob.ReadInt32(192)) {
                    return EmbeddedBlob.ReadInt32(200);
                }
            }
            throw InvalidDataExceptionFactory.New(StringTable.ReadString(932));
        }
        public static Zalvedor.Core.Geo.GeoPoint ParseGeoPoint(string text, string fieldName) {
            Zalvedor.Core.Geo.GeoPoint point = default;
            // The parser gets the substitution table that matches a table type read from
            // EmbeddedBlob, so the text is read with that table's character mapping.
            if (!GeoPointTryParser.TryParse(text, ref point, SubstitutionTableLookup.Get((Zalvedor.Core.Geo.CharacterSubstitutionTable.CharacterTableType)EmbeddedBlob.ReadInt32(204)))) {
                throw ExceptionFactory.New(MessageFormatter.Compose(StringTable.ReadString(989), fieldName));
            }
            return point;
        }
        /// <summary>
        /// Adapts a converter that takes a culture into the one-argument form that ConvertValue and
        /// TryConvert accept. InvariantCultureSource is queried each time the returned delegate
        /// runs, not once when it is created.
        /// </summary>
        public static System.Func<string, T> WithInvariantCulture<T>(this System.Func<string, System.Globalization.CultureInfo, T> converter) {
            return value => converter.Invoke(value, InvariantCultureSource.Get());
        }
        /// <summary>
        /// Unlike the overload with defaultValue, this one has no empty check, so null or empty
        /// text goes straight to the converter.
        /// </summary>
        public static T ConvertWith<T>(this string text, System.Func<string, System.Globalization.CultureInfo, T> converter) {
            return converter.Invoke(text, InvariantCultureSource.Get());
        }
        /// <summary>
        /// Text rejected by EmptyTextCheck returns defaultValue without calling the converter.
        /// </summary>
        public static T ConvertWith<T>(this string text, System.Func<string, System.Globalization.CultureInfo, T> converter, T defaultValue) {
            if (EmptyTextCheck.IsNullOrEmpty(text)) {
                return defaultValue;
            }
            return converter.Invoke(text, InvariantCultureSource.Get());
        }
        /// <summary>
        /// A null element turns into null text, so the converter alone decides what a missing
        /// element becomes.
        /// </summary>
        public static T ConvertValue<T>(this System.Xml.Linq.XElement element, System.Func<string, T> converter) {
            return ConvertValue<T>(element != null ? ElementText.Get(element) : null, converter);
        }
        public static T ConvertValue<T>(this System.Xml.Linq.XAttribute attribute, System.Func<string, T> converter) {
            return ConvertValue<T>(attribute != null ? AttributeValue.Get(attribute) : null, converter);
        }
        /// <summary>
        /// Both XML overloads end up here, and this overload only invokes the converter.
        /// </summary>
        public static T ConvertValue<T>(this string text, System.Func<string, T> converter) {
            return converter.Invoke(text);
        }
        /// <summary>
        /// A missing element passes null on, and the string overload handles null the same way as
        /// empty text.
        /// </summary>
        public static bool TryConvert<T>(this System.Xml.Linq.XElement element, System.Func<string, T> converter, ref T result) {
            return TryConvert<T>(element != null ? ElementText.Get(element) : null, converter, ref result);
        }
        public static bool TryConvert<T>(System.Xml.Linq.XAttribute attribute, System.Func<string, T> converter, ref T result) {
            return TryConvert<T>(attribute != null ? AttributeValue.Get(attribute) : null, converter, ref result);
        }
        /// <summary>
        /// Empty or missing text, as judged by EmptyTextCheck, and any exception thrown by the converter
        /// both end in a return without touching result.
        /// </summary>
        public static bool TryConvert<T>(string text, System.Func<string, T> converter, ref T result) {
            if (EmptyTextCheck.IsNullOrEmpty(text)) {
                return EmbeddedBlob.ReadInt32(208) != 0;
            }
            try {
                // result is assigned only after the converter returns, so a converter that throws
                // leaves the caller's variable unchanged.
                T value = converter.Invoke(text);
                result = value;
                return EmbeddedBlob.ReadInt32(212) != 0;
            } catch (System.Exception) {
                // Every exception type is caught here, so a converter failure becomes a return
                // value instead of reaching the caller.
                return EmbeddedBlob.ReadInt32(216) != 0;
            }
        }
        /// <summary>
        /// result is written on both paths: with the converted value, or with defaultValue when the
        /// inner call returns false. For example, empty text leaves value at defaultValue, the
        /// inner call returns early, and result gets defaultValue.
        /// </summary>
        public static bool TryConvert<T>(string text, System.Func<string, T> converter, ref T result, T defaultValue) {
            T value = defaultValue;
            if (!TryConvert<T>(text, converter, ref value)) {
                result = defaultValue;
                return EmbeddedBlob.ReadInt32(220) != 0;
            }
            result = value;
            return EmbeddedBlob.ReadInt32(224) != 0;
        }
    }
    /// <summary>
    /// The constructor replaces a null list with a new empty one, so WayPointsInfo is never null.
    /// Both setters are private, so only the constructor sets the route and the list.
    /// </summary>
    public sealed class RouteResult {
        private Track route;
        private System.Collections.Generic.List<WayPointInfo> wayPointsInfo;
        public RouteResult(Track route, System.Collections.Generic.List<WayPointInfo> wayPointsInfo = null) {
            Route = route;
            WayPointsInfo = wayPointsInfo ?? new System.Collections.Generic.List<WayPointInfo>();
        }
        public Track Route {
            get {
                return route;
            }

            private set {
                route = value;
            }
        }
        public System.Collections.Generic.List<WayPointInfo> WayPointsInfo {
            get {
                return wayPointsInfo;
            }

            private set {
                wayPointsInfo = value;
            }
        }
    }
    internal sealed class WayPointBuilder {
        private Waypoint source;
        
        internal CoordinateFormats.CoordinateFormat pointType;
        
        /// <summary>
        /// Loads a placeholder Waypoint with an empty name and description, the InvalidGeoPoint
        /// position and a format read from EmbeddedBlob. Reset then copies that placeholder's
        /// distance limits and format into the builder.
        /// </summary>
        public WayPointBuilder() : 
            this(new Waypoint("", "", InvalidGeoPoint.Get(), (CoordinateFormats.CoordinateFormat)EmbeddedBlob.ReadInt32(236))) {
        }
        
        internal Zalvedor.Core.Geo.Angle latitude = Zalvedor.Core.Geo.Angle.Invalid;
        
        internal Zalvedor.Core.Geo.Angle longitude = Zalvedor.Core.Geo.Angle.Invalid;
        
        internal Zalvedor.Core.Geo.Distance lowerDistance = Zalvedor.Core.Geo.Distance.Invalid;
        
        internal Zalvedor.Core.Geo.Distance upperDistance = Zalvedor.Core.Geo.Distance.Invalid;
        
        internal string name = "";
        
        internal string description = "";
        
        /// <summary>
        /// The waypoint becomes source, but Reset takes only its distance limits and format; its
        /// name, description and position are not copied into the builder.
        /// </summary>
        public WayPointBuilder(Waypoint waypoint) {
            Load(waypoint);
        }
        
        /// <summary>
        /// Angles, name and description are cleared, while the distance limits and the point type
        /// go back to the values from source, not to Invalid.
        /// </summary>
        private void Reset() {
            Waypoint waypoint = source;
            latitude = Zalvedor.Core.Geo.Angle.Invalid;
            longitude = Zalvedor.Core.Geo.Angle.Invalid;
            lowerDistance = WaypointMinDistance.Get(waypoint);
            upperDistance = WaypointMaxDistance.Get(waypoint);
            pointType = WaypointFormat.Get(waypoint);
            name = "";
            description = "";
        }
        
        public Waypoint Build(bool reset = true) {
            Zalvedor.Core.Geo.GeoPoint position;
            // If either angle fails the check, the waypoint gets the fallback position from
            // InvalidGeoPoint instead of a point built from one valid and one invalid angle.
            if (!AngleValidity.IsValid(ref latitude) || !AngleValidity.IsValid(ref longitude)) {
                position = InvalidGeoPoint.Get();
            } else {
                position = GeoPointFactory.New(latitude, longitude);
            }
            Waypoint waypoint = new Waypoint(name, description, position, pointType);
            // Each distance limit is attached only when it passes the DistanceValidity check, so
            // invalid limits leave the waypoint without that limit.
            if (DistanceValidity.IsValid(ref lowerDistance)) {
                WaypointMinDistanceSetter.Set(waypoint, lowerDistance);
            }
            if (DistanceValidity.IsValid(ref upperDistance)) {
                WaypointMaxDistanceSetter.Set(waypoint, upperDistance);
            }
            // With reset false the fields are kept, so calling Build again gives a waypoint with
            // the same settings.
            if (reset) {
                Reset();
            }
            return waypoint;
        }
        
        /// <summary>
        /// distance fills both limits and replaces any lowerDistance or upperDistance argument.
        /// Passing position together with either angle throws. An angle is used only when latitude
        /// and longitude are both given, so Create(latitude: a) leaves both angles invalid and
        /// Build falls back to InvalidGeoPoint.
        /// </summary>
        public static Waypoint Create(string description = null, string name = null, System.Nullable<Zalvedor.Core.Geo.GeoPoint> position = default(System.Nullable<Zalvedor.Core.Geo.GeoPoint>), System.Nullable<Zalvedor.Core.Geo.Angle> latitude = default(System.Nullable<Zalvedor.Core.Geo.Angle>), System.Nullable<Zalvedor.Core.Geo.Angle> longitude = default(System.Nullable<Zalvedor.Core.Geo.Angle>), System.Nullable<CoordinateFormats.CoordinateFormat> coordinateFormat = default(System.Nullable<CoordinateFormats.CoordinateFormat>), System.Nullable<Zalvedor.Core.Geo.Distance> distance = default(System.Nullable<Zalvedor.Core.Geo.Distance>), System.Nullable<Zalvedor.Core.Geo.Distance> lowerDistance = default(System.Nullable<Zalvedor.Core.Geo.Distance>), System.Nullable<Zalvedor.Core.Geo.Distance> upperDistance = default(System.Nullable<Zalvedor.Core.Geo.Distance>)) {
            WayPointBuilder builder = new WayPointBuilder();
            if (distance.HasValue) {
                lowerDistance = upperDistance = distance;
            }
            if (description != null) {
                builder.description = description;
            }
            if (name != null) {
                builder.name = name;
            }
            if (position.HasValue) {
                if (latitude.HasValue || longitude.HasValue) {
                    throw PlainArgumentExceptionFactory.Create();
                }
                Zalvedor.Core.Geo.GeoPoint point = position.Value;
                builder.latitude = PointLatitude.Get(ref point);
                builder.longitude = PointLongitude.Get(ref point);
            }
            if (latitude.HasValue) {
                if (longitude.HasValue) {
                    if (position.HasValue) {
                        throw PlainArgumentExceptionFactory.Create();
                    }
                    builder.latitude = latitude.Value;
                    builder.longitude = longitude.Value;
                }
            }
            if (coordinateFormat.HasValue) {
                builder.pointType = coordinateFormat.Value;
            }
            if (lowerDistance.HasValue) {
                builder.lowerDistance = lowerDistance.Value;
            }
            if (upperDistance.HasValue) {
                builder.upperDistance = upperDistance.Value;
            }
            return builder.Build(EmbeddedBlob.ReadInt32(228) != 0);
        }
        
        /// <summary>
        /// The other builder's values go through a built Waypoint, so only its distance limits and
        /// format carry over, as in Load(Waypoint). Whether the other builder is reset depends on
        /// the flag read from EmbeddedBlob.
        /// </summary>
        public void Load(WayPointBuilder other) {
            Load(other.Build(EmbeddedBlob.ReadInt32(232) != 0));
        }
        
        public void Load(Waypoint waypoint) {
            // Load has to set source before Reset runs, because Reset reads its defaults from
            // source.
            source = waypoint;
            Reset();
        }
        
        /// <summary>
        /// An invalid distance leaves both limits as they were; a valid one sets the lower and
        /// upper limits to the same value.
        /// </summary>
        internal void SetDistance(Zalvedor.Core.Geo.Distance distance) {
            if (DistanceValidity.IsValid(ref distance)) {
                lowerDistance = distance;
                upperDistance = distance;
            }
        }
    }
    public sealed class WayPointInfo {
        public string Name;
        
        /// <summary>
        /// Timestamp is nullable, so an entry can have no time while still carrying a name and a
        /// speed.
        /// </summary>
        public System.Nullable<System.DateTime> Timestamp;
        
        public Zalvedor.Core.Geo.Speed Speed;
    }
}
