using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Geodesy
{
    // Call-site helpers of this assembly: each does the one plain operation its callers imply
    // (a member read or write, a constructor, a framework call).

    internal sealed class Agate
    {
        internal static void Invoke(ref CylRect rect, double north, double south, double east, double west, AngleUnits units)
        {
            rect = new CylRect(north, south, east, west, units);
        }
    }
    internal sealed class Anchor
    {
        internal static bool Invoke(double value) => double.IsNaN(value);
    }
    internal sealed class Basalt
    {
        internal static Bearing Invoke(Bearing step, int count) => new Bearing(step.Degrees * count, AngleUnits.Degs);
    }
    internal sealed class Beacon
    {
        /// <summary>Shifts each edge of the rectangle by the matching edge of the move.</summary>
        internal static PixelRect Invoke(PixelRect rect, PixelRect move) =>
            new PixelRect(rect._left + move._left, rect._top + move._top, rect._right + move._right, rect._bottom + move._bottom);
    }
    internal sealed class BoolArrayFactory
    {
        internal static bool[] Create(int length) => new bool[length];
    }
    internal sealed class Cedar
    {
        internal static bool Invoke(ref CylRect rect) => rect.IsEmpty;
    }
    internal sealed class Clipping
    {
        internal static double Both(double value, double upper, double lower) => Math.Min(Math.Max(value, lower), upper);
    }
    internal sealed class Cobaltite
    {
        internal static double Invoke(ref double? value) => value.Value;
    }
    internal sealed class CustomStructResetter
    {
        internal static void Reset(ref CustomStruct value) => value = new CustomStruct(new List<PixelPoint>(), new List<int>());
    }
    internal sealed class CylRectResetter
    {
        internal static void Reset(ref CylRect rect) => rect = CylRect.NewEmpty();
    }
    internal sealed class Dahlia
    {
        internal static bool Invoke(Bearing first, Bearing second) => first.Degrees < second.Degrees;
    }
    internal sealed class Diorite
    {
        internal static GeoPoint Invoke(Angle latitude, Angle longitude) => new GeoPoint(latitude, longitude);
    }
    internal sealed class DistanceArrayFactory
    {
        internal static Distance[] Create(int length) => new Distance[length];
    }
    internal sealed class Dolomite
    {
        internal static Angle Invoke(ref GeoPoint point) => point.Longitude;
    }
    internal sealed class DoubleArrayFactory
    {
        internal static double[] Create(int length) => new double[length];
    }
    internal sealed class Drift
    {
        internal static int Invoke(ref SPoint point) => point.Latitude;
    }
    internal sealed class Elm
    {
        internal static int Invoke(double value) => (int)Math.Floor(value);
    }
    internal sealed class Epidote
    {
        internal static double Invoke(double value) => Math.Asin(value);
    }
    internal sealed class Erythrite
    {
        internal static void Invoke(ref CylRect rect, SPoint center, Distance margin) => rect = new CylRect(center, margin);
    }
    internal sealed class Feldspar
    {
        internal static double Invoke() => GeoPoint.EllipsoidMinorWGS84;
    }
    internal sealed class FieldInfoArrayLength
    {
        internal static int GetLength(FieldInfo[] array) => array.Length;
    }
    internal sealed class FloatArrayFactory
    {
        internal static float[] Create(int length) => new float[length];
    }
    internal sealed class Fluorite
    {
        internal static Angle Invoke(double radians) => new Angle(radians, AngleUnits.Rads);
    }
    internal sealed class Garnet
    {
        internal static double Invoke(double radians) => Math.Cos(radians);
    }
    internal sealed class Glimmer
    {
        internal static void Invoke(ref SPoint point, GeoPoint value) => point = new SPoint(value);
    }
    internal sealed class Gorse
    {
        internal static long Invoke(List<long> values) => values.Min();
    }
    internal sealed class Harbor
    {
        /// <summary>The rectangle's north-south extent.</summary>
        internal static Angle Invoke(ref CylRect rect) => new Angle(WgsPrimitives.ToDegrees(rect.VerticalLength));
    }
    internal sealed class Hazel
    {
        internal static double Invoke(double value) => Math.Abs(value);
    }
    internal sealed class Hornfels
    {
        internal static ProjectedPoint Invoke(List<ProjectedPoint> points, int index) => points[index];
    }
    internal sealed class Ignimbrite
    {
        internal static ExtentProjector.SelectorCache Invoke() => new ExtentProjector.SelectorCache();
    }
    internal sealed class Indigo
    {
        internal static void Invoke(ref PixelPoint point, int x, int y) => point = new PixelPoint(x, y);
    }
    internal sealed class InstanceHolder003
    {
        internal static double Invoke(ref Distance distance, Distance.Units units) => distance.Convert(units);
    }
    internal sealed class InstanceHolder004
    {
        internal static List<GeodesicLine> Call(Lazy<List<GeodesicLine>> lazy) => lazy.Value;
    }
    internal sealed class InstanceHolder005
    {
        internal static List<bool> Invoke() => new List<bool>();
    }
    internal sealed class InstanceHolder006
    {
        internal static bool Call(HashSet<int> set, int value) => set.Contains(value);
    }
    internal sealed class InstanceHolder007
    {
        internal static GeoPoint Invoke(double x, double y, double z) => GeoPoint.FromCartesianParametric(x, y, z);
    }
    internal sealed class InstanceHolder008
    {
        internal static Bearing Invoke(Angle angle) => new Bearing(angle.Degrees, AngleUnits.Degs);
    }
    internal sealed class InstanceHolder009
    {
        internal static string Invoke(string format, GeoPoint first, GeoPoint second) => string.Format(format, first, second);
    }
    internal sealed class InstanceHolder01
    {
        internal static double Invoke(ref Angle angle) => angle.Rad;
    }
    internal sealed class InstanceHolder013
    {
        internal static bool Invoke(Bearing first, Bearing second) => first.Degrees <= second.Degrees;
    }
    internal sealed class InstanceHolder014
    {
        internal static bool Invoke(ref bool? value) => value.Value;
    }
    internal sealed class InstanceHolder015
    {
        internal static double Invoke(double radians) => Math.Sin(radians);
    }
    internal sealed class InstanceHolder016
    {
        internal static void Invoke(PixelLocator locator, GeoPoint location) => locator.GeoLocation = location;
    }
    internal sealed class InstanceHolder018
    {
        internal static void Call(List<int> list, int value) => list.Add(value);
    }
    internal sealed class InstanceHolder022
    {
        internal static Bearing Invoke(ref Bearing bearing) => new Bearing(Math.Abs(bearing.Degrees), AngleUnits.Degs);
    }
    internal sealed class InstanceHolder023
    {
        internal static double Invoke(ref Vector3D vector) => vector.Z;
    }
    internal sealed class InstanceHolder025
    {
        /// <summary>South-east corner.</summary>
        internal static SPoint Invoke(ref CylRect rect) => new SPoint(rect.South, rect.East);
    }
    internal sealed class InstanceHolder027
    {
        /// <summary>East edge in degrees.</summary>
        internal static double Invoke(ref CylRect rect) => WgsPrimitives.ToDegrees(rect.East);
    }
    internal sealed class InstanceHolder03
    {
        internal static void Invoke(ref PixelRect rect, int left, int top, int right, int bottom) => rect = new PixelRect(left, top, right, bottom);
    }
    internal sealed class InstanceHolder030
    {
        internal static void Call(List<int> list) => list.Clear();
    }
    internal sealed class InstanceHolder034
    {
        /// <summary>Latitude in degrees.</summary>
        internal static double Invoke(ref SPoint point) => WgsPrimitives.ToDegrees(point.Latitude);
    }
    internal sealed class InstanceHolder040
    {
        internal static Angle Invoke(Bearing bearing) => new Angle(bearing.Degrees);
    }
    internal sealed class InstanceHolder043
    {
        internal static Distance Invoke(Distance distance, double factor) => distance * factor;
    }
    internal sealed class InstanceHolder044
    {
        internal static double Invoke(ref PixelRect rect) => rect._bottom - rect._top;
    }
    internal sealed class InstanceHolder045
    {
        internal static double Invoke(ref Vector3D vector) => vector.X;
    }
    internal sealed class InstanceHolder046
    {
        internal static Bearing Invoke(Bearing first, Bearing second) => first - second;
    }
    internal sealed class InstanceHolder047
    {
        internal static void Invoke(List<ProjectedPoint> points) => points.Clear();
    }
    internal sealed class InstanceHolder05
    {
        internal static CylRect Invoke() => CylRect.NewEmpty();
    }
    internal sealed class InstanceHolder051
    {
        internal static Angle Invoke(double degrees) => new Angle(degrees);
    }
    internal sealed class InstanceHolder052
    {
        /// <summary>West edge in degrees.</summary>
        internal static double Invoke(ref CylRect rect) => WgsPrimitives.ToDegrees(rect.West);
    }
    internal sealed class InstanceHolder053
    {
        internal static Angle Invoke(ref GeoPoint point) => point.Latitude;
    }
    internal sealed class InstanceHolder054
    {
        internal static bool Invoke(ref double? value) => value.HasValue;
    }
    internal sealed class InstanceHolder055
    {
        /// <summary>Half the circumference in integer units (180 degrees).</summary>
        internal static long Invoke() => WgsPrimitives.HalfCircumference;
        internal static long Apply() => WgsPrimitives.HalfCircumference;
    }
    internal sealed class InstanceHolder056
    {
        internal static Bearing Invoke(Bearing bearing) => Bearing.Zero - bearing;
    }
    internal sealed class InstanceHolder058
    {
        /// <summary>The rectangle's east-west extent.</summary>
        internal static Angle Invoke(ref CylRect rect) => new Angle(WgsPrimitives.ToDegrees(rect.HorizontalLength));
    }
    internal sealed class InstanceHolder061
    {
        /// <summary>North edge in degrees.</summary>
        internal static double Invoke(ref CylRect rect) => WgsPrimitives.ToDegrees(rect.North);
    }
    internal sealed class InstanceHolder062
    {
        internal static double Invoke(double value) => Math.Abs(value);
    }
    internal sealed class InstanceHolder064
    {
        internal static List<int> Invoke(int capacity) => new List<int>(capacity);
    }
    internal sealed class InstanceHolder066
    {
        internal static float Invoke(float[] values) => values.Min();
    }
    internal sealed class InstanceHolder067
    {
        internal static void Invoke<T>(List<T> list, int index) => list.RemoveAt(index);
    }
    internal sealed class InstanceHolder068
    {
        internal static int Invoke(ref SPoint point) => point.Longitude;
        internal static int Apply(ref SPoint point) => point.Longitude;
    }
    internal sealed class InstanceHolder070
    {
        internal static GeoPoint Invoke() => GeoPoint.Invalid;
    }
    internal sealed class InstanceHolder077
    {
        internal static Bearing Invoke(double degrees) => new Bearing(degrees, AngleUnits.Degs);
    }
    internal sealed class InstanceHolder078
    {
        internal static Distance Invoke(ref GeoPoint point, AngleUnits units) => point.MeridionalArcLengthPerMeridionalPart(units);
    }
    internal sealed class InstanceHolder079
    {
        internal static double Invoke(ref Bearing bearing, AngleUnits units) => new Angle(bearing.Degrees).Convert(units);
    }
    internal sealed class InstanceHolder080
    {
        internal static GeoPoint Call(PixelLocator locator) => locator.GeoLocation;
    }
    internal sealed class InstanceHolder081
    {
        /// <summary>Longitude in degrees.</summary>
        internal static double Invoke(ref SPoint point) => WgsPrimitives.ToDegrees(point.Longitude);
    }
    internal sealed class InstanceHolder083
    {
        internal static double Invoke(double first, double second) => Math.Min(first, second);
        internal static double Apply(double first, double second) => Math.Max(first, second);
    }
    internal sealed class InstanceHolder085
    {
        internal static bool Invoke(ref GeoPoint point) => point.IsValid;
    }
    internal sealed class InstanceHolder086
    {
        internal static void Call(List<GeoCorridor> list, GeoCorridor item) => list.Add(item);
    }
    internal sealed class InstanceHolder088
    {
        /// <summary>Whether outer covers all of inner.</summary>
        internal static bool Invoke(ref CylRect outer, ref CylRect inner) => outer.Union(inner).Equals(outer);
    }
    internal sealed class InstanceHolder09
    {
        internal static long Invoke(int first, long second) => Math.Max(first, second);
    }
    internal sealed class InstanceHolder090
    {
        internal static double Invoke(ref Bearing bearing) => Math.Cos(new Angle(bearing.Degrees).Rad);
    }
    internal sealed class InstanceHolder091
    {
        internal static bool Invoke(ref GeoPoint point, GeoPoint other) => point.Equals(other);
    }
    internal sealed class InstanceHolder097
    {
        internal static double Invoke(ref PixelRect rect) => rect._right - rect._left;
    }
    internal sealed class InstanceHolder10
    {
        internal static void Invoke(ref CylRect rect, GeoPoint first, GeoPoint second) => rect = new CylRect(first, second);
    }
    internal sealed class InstanceHolder101
    {
        internal static ArgumentException Invoke(string message) => new ArgumentException(message);
    }
    internal sealed class InstanceHolder102
    {
        internal static bool Invoke(ref CylRect rect, SPoint point) => rect.Contains(point);
    }
    internal sealed class InstanceHolder1022
    {
        internal static long Invoke(long value) => Math.Abs(value);
    }
    internal sealed class InstanceHolder103
    {
        internal static long Invoke() => WgsPrimitives.HalfCircumference;
    }
    internal sealed class InstanceHolder104
    {
        /// <summary>The opposite direction.</summary>
        internal static Bearing Invoke(ref Bearing bearing) => bearing + new Bearing(180.0, AngleUnits.Degs);
    }
    internal sealed class InstanceHolder1042
    {
        internal static void Invoke(ref CartesianParametricCoordinate coordinate, ref double x, ref double y, ref double z,
            LatitudeType latitudeType, CartesianParametricCoordinate.NormalisationType normalisation)
        {
            double length = normalisation == CartesianParametricCoordinate.NormalisationType.Unit ? coordinate.Length : 1.0;
            x = coordinate.X / length;
            y = coordinate.Y / length;
            z = coordinate.Z / length;
        }
    }
    internal sealed class InstanceHolder1052
    {
        internal static bool Invoke(Distance first, Distance second) => first > second;
    }
    internal sealed class InstanceHolder106
    {
        internal static double Invoke(double[] values) => values.Max();
    }
    internal sealed class InstanceHolder1072
    {
        internal static bool Invoke(ref CylRect first, ref CylRect second) => CylRect.Intersects(ref first, ref second);
    }
    internal sealed class InstanceHolder1092
    {
        internal static GeoPoint Invoke(ref SPoint point) => point.GeoPoint;
    }
    internal sealed class InstanceHolder110
    {
        internal static Angle Invoke(ref GeoPoint point) => point.Latitude;
    }
    internal sealed class InstanceHolder1102
    {
        internal static bool Invoke(Bearing first, Bearing second) => first.Degrees < second.Degrees;
    }
    internal sealed class InstanceHolder113
    {
        internal static bool Invoke(Distance first, Distance second) => first == second;
    }
    internal sealed class InstanceHolder1132
    {
        internal static int Invoke(double value) => (int)Math.Floor(value);
    }
    internal sealed class InstanceHolder114
    {
        /// <summary>Whether the two points lie farther apart than the tolerance.</summary>
        internal static bool Invoke(ref SPoint point, SPoint other, Distance tolerance) => point.GeoPoint.Distinct(other.GeoPoint, tolerance);
    }
    internal sealed class InstanceHolder115
    {
        internal static int Invoke(ref CylRect rect) => rect.East;
    }
    internal sealed class InstanceHolder1152
    {
        internal static double Invoke() => GeoPoint.EllipsoidMajorWGS84;
    }
    internal sealed class InstanceHolder116
    {
        internal static void Invoke(PixelLocator locator, SPoint point) => locator.ScreenPoint = point;
    }
    internal sealed class InstanceHolder117
    {
        internal static int Invoke(ref ProjectedPoint point) => point._y;
        internal static int Apply(ref ProjectedPoint point) => point._y;
    }
    internal sealed class InstanceHolder1172
    {
        internal static bool Invoke(Distance first, Distance second) => first < second;
    }
    internal sealed class InstanceHolder118
    {
        internal static GeoPoint Invoke(double latitude, double longitude, AngleUnits units) => new GeoPoint(latitude, longitude, units);
    }
    internal sealed class InstanceHolder1192
    {
        internal static GeoPoint Invoke(double latitude, double longitude, AngleUnits units) => new GeoPoint(latitude, longitude, units);
    }
    internal sealed class InstanceHolder120
    {
        internal static HashSet<int> Invoke(IEnumerable<int> values) => new HashSet<int>(values);
    }
    internal sealed class InstanceHolder122
    {
        internal static bool Invoke(Angle first, Angle second) => first > second;
    }
    internal sealed class InstanceHolder123
    {
        internal static GeoPoint Call(IList<GeoPoint> list, int index) => list[index];
    }
    internal sealed class InstanceHolder1232
    {
        /// <summary>The overlap of the two rectangles, in one or two pieces.</summary>
        internal static IEnumerable<CylRect> Invoke(ref CylRect rect, CylRect other) => rect.Intersection(other);
    }
    internal sealed class InstanceHolder124
    {
        internal static GeoPoint Call(List<GeoPoint> list, int index) => list[index];
    }
    internal sealed class InstanceHolder1272
    {
        internal static int Invoke() => WgsPrimitives.UnitsPerDegree;
        internal static int Apply() => WgsPrimitives.UnitsPerDegree;
    }
    internal sealed class InstanceHolder128
    {
        internal static int Invoke(ref CylRect rect) => rect.South;
    }
    internal sealed class InstanceHolder129
    {
        internal static double Invoke(Distance first, Distance second) => first / second;
    }
    internal sealed class InstanceHolder1292
    {
        internal static long Invoke(int first, long second) => Math.Min(first, second);
    }
    internal sealed class InstanceHolder13
    {
        /// <summary>Whether the two points lie within the tolerance of each other.</summary>
        internal static bool Invoke(ref GeoPoint point, GeoPoint other, Distance tolerance) => !point.Distinct(other, tolerance);
    }
    internal sealed class InstanceHolder130
    {
        internal static Bearing Invoke(Bearing first, Bearing second) => first + second;
    }
    internal sealed class InstanceHolder131
    {
        internal static double Invoke(ref Bearing bearing) => bearing.Degrees;
    }
    internal sealed class InstanceHolder135
    {
        internal static double Invoke() => Math.PI;
    }
    internal sealed class InstanceHolder136
    {
        internal static double Invoke(double value) => Math.Floor(value);
    }
    internal sealed class InstanceHolder137
    {
        internal static Distance Invoke(Distance[] values) => values.Min();
    }
    internal sealed class InstanceHolder14
    {
        internal static List<SPoint> Invoke() => new List<SPoint>();
    }
    internal sealed class InstanceHolder16
    {
        internal static double Invoke(ref Distance distance) => distance.Meters;
    }
    internal sealed class InstanceHolder18
    {
        internal static double Invoke(ref Angle angle, AngleUnits units) => angle.Convert(units);
    }
    internal sealed class InstanceHolder20
    {
        internal static PixelPoint Invoke() => new PixelPoint();
    }
    internal sealed class InstanceHolder22
    {
        /// <summary>North-east corner.</summary>
        internal static SPoint Invoke(ref CylRect rect) => new SPoint(rect.North, rect.East);
    }
    internal sealed class InstanceHolder24
    {
        internal static Distance Invoke(ref Distance distance) => distance.Abs();
    }
    internal sealed class InstanceHolder25
    {
        internal static double Invoke(double y, double x) => Math.Atan2(y, x);
    }
    internal sealed class InstanceHolder26
    {
        internal static CylRect Invoke(ref CylRect first, ref CylRect second) => CylRect.Union(ref first, ref second);
    }
    internal sealed class InstanceHolder28
    {
        /// <summary>Widens each edge of the rectangle outward by the matching margin.</summary>
        internal static PixelRectF Invoke(PixelRectF rect, PixelRectF margin) =>
            new PixelRectF(rect._left - margin._left, rect._top - margin._top, rect._right + margin._right, rect._bottom + margin._bottom);
        internal static PixelRectF Apply(PixelRectF rect, PixelRectF margin) => Invoke(rect, margin);
    }
    internal sealed class InstanceHolder29
    {
        internal static InvalidOperationException Invoke(string message) => new InvalidOperationException(message);
    }
    internal sealed class InstanceHolder30
    {
        internal static double Invoke(double first, double second) => Math.Max(first, second);
    }
    internal sealed class InstanceHolder34
    {
        internal static CylRect Invoke() => CylRect.WholeWorld;
    }
    internal sealed class InstanceHolder36
    {
        internal static Angle Invoke(double factor, Angle angle) => factor * angle;
    }
    internal sealed class InstanceHolder38
    {
        internal static CartesianParametricCoordinate Invoke(ref GeoPoint point) => point.CartesianParametric();
    }
    internal sealed class InstanceHolder39
    {
        internal static double Invoke(double value) => Math.Sqrt(value);
    }
    internal sealed class InstanceHolder40
    {
        internal static bool Invoke(ref PixelRect rect, PixelPoint point) =>
            point._x >= rect._left && point._x < rect._right && point._y >= rect._top && point._y < rect._bottom;
    }
    internal sealed class InstanceHolder42
    {
        internal static Distance Invoke(double metres) => new Distance(metres);
    }
    internal sealed class InstanceHolder45
    {
        internal static CylRect Invoke(ref CylRect rect, SPoint point) => rect.Union(point);
    }
    internal sealed class InstanceHolder49
    {
        internal static void Invoke(ref PixelRectF target, PixelRect source) => target = new PixelRectF(source);
        internal static void Apply(ref PixelRectF target, PixelRect source) => target = new PixelRectF(source);
    }
    internal sealed class InstanceHolder50
    {
        internal static void Invoke(ref Vector3D vector, double x, double y, double z) => vector = new Vector3D(x, y, z);
    }
    internal sealed class InstanceHolder54
    {
        internal static Angle Invoke(Angle angle) => -angle;
    }
    internal sealed class InstanceHolder55
    {
        /// <summary>Cuts the overlap of clip and bounds into its (at most two) pieces; returns how
        /// many there are.</summary>
        internal static int Invoke(ref CylRect clip, ref CylRect first, ref CylRect second, ref CylRect bounds)
        {
            List<CylRect> parts = clip.Intersection(bounds).ToList();
            first = parts.Count > 0 ? parts[0] : CylRect.NewEmpty();
            second = parts.Count > 1 ? parts[1] : CylRect.NewEmpty();
            return parts.Count;
        }
    }
    internal sealed class InstanceHolder57
    {
        internal static void Invoke(ref PixelSize size, PixelPoint from, PixelPoint to) => size = new PixelSize(from, to);
    }
    internal sealed class InstanceHolder60
    {
        internal static Distance Invoke(ref GeoPoint point) => point.MeridionalArcLength();
    }
    internal sealed class InstanceHolder61
    {
        internal static string Invoke(string format, object value) => string.Format(format, value);
    }
    internal sealed class InstanceHolder62
    {
        internal static IFormatProvider Invoke() => CultureInfo.InvariantCulture;
    }
    internal sealed class InstanceHolder64
    {
        internal static InvalidOperationException Invoke(string message) => new InvalidOperationException(message);
    }
    internal sealed class InstanceHolder66
    {
        internal static List<GeoCorridor> Invoke(int capacity) => new List<GeoCorridor>(capacity);
    }
    internal sealed class InstanceHolder70
    {
        internal static void Invoke(ref CylRect rect, SPoint first, SPoint second) => rect = new CylRect(first, second);
    }
    internal sealed class InstanceHolder75
    {
        /// <summary>North-west corner.</summary>
        internal static SPoint Invoke(ref CylRect rect) => new SPoint(rect.North, rect.West);
    }
    internal sealed class InstanceHolder76
    {
        /// <summary>Square of the WGS84 minor-to-major axis ratio, 1 - e².</summary>
        internal static double Invoke() => 1.0 - GeoPoint.EllipsoidFirstEccentricitySquaredWGS84;
    }
    internal sealed class InstanceHolder78
    {
        internal static Distance Invoke(Distance distance, double divisor) => distance / divisor;
    }
    internal sealed class InstanceHolder84
    {
        internal static bool Invoke(ref Distance distance, Distance limit) => distance <= limit;
    }
    internal sealed class InstanceHolder88
    {
        internal static int Invoke(ref ProjectedRect rect) => rect._bottom;
    }
    internal sealed class InstanceHolder92
    {
        internal static bool Invoke(Angle first, Angle second) => first == second;
    }
    internal sealed class InstanceHolder96
    {
        internal static Distance Invoke(double factor, Distance distance) => factor * distance;
    }
    internal sealed class InstanceHolder98
    {
        internal static Distance Invoke(Distance first, Distance second) => first - second;
    }
    internal sealed class InstanceHolder99
    {
        /// <summary>90 degrees in integer units.</summary>
        internal static int Invoke() => WgsPrimitives.MaxLat;
    }
    internal sealed class IntArrayLength
    {
        internal static int GetLength(int[] array) => array.Length;
    }
    internal sealed class Ivory
    {
        /// <summary>90 degrees in integer units.</summary>
        internal static long Invoke() => WgsPrimitives.MaxLat;
    }
    internal sealed class Jade
    {
        internal static bool Invoke(Bearing first, Bearing second) => first.Degrees >= second.Degrees;
    }
    internal sealed class Jasperoid
    {
        internal static bool Invoke(ref Distance distance) => distance.IsValid;
    }
    internal sealed class Juniper
    {
        internal static SPoint Invoke(ref CylRect rect) => rect.Center;
    }
    internal sealed class Kestrel
    {
        internal static CylRect Invoke(ref CylRect rect, int horizontal, int vertical) => rect.BufferedRect(horizontal, vertical);
    }
    internal sealed class Kimberlite
    {
        internal static void Invoke(string category, string message) => Debug.WriteLine(message, category);
    }
    internal sealed class Kohl
    {
        internal static void Invoke(ref PixelRectF target, PixelRectF source) => target = source;
        internal static void Apply(ref PixelRectF target, PixelRectF source) => target = source;
    }
    internal sealed class Lapis
    {
        internal static bool Invoke(Bearing first, Bearing second) => first != second;
    }
    internal sealed class LongArrayFactory
    {
        internal static long[] Create(int length) => new long[length];
    }
    internal sealed class Maple
    {
        /// <summary>Degrees to radians.</summary>
        internal static double Invoke(double degrees) => new Angle(degrees).Rad;
    }
    internal sealed class MathEx
    {
        internal static double Clamp(double value, double min, double max) => Math.Clamp(value, min, max);
    }
    internal sealed class Meadow
    {
        internal static double Invoke(ref Vector3D vector) => vector.Y;
    }
    internal sealed class MethodInfoCaster
    {
        internal static MethodInfo AsMethodInfo(object value) => value as MethodInfo;
    }
    internal sealed class MethodInfoResolver
    {
        internal static ConstructorInfo AsConstructorInfo(object value) => value as ConstructorInfo;
    }
    internal sealed class Nacre
    {
        internal static long Invoke(long value) => Math.Abs(value);
        internal static long Apply(long value) => Math.Abs(value);
    }
    internal sealed class Nettle
    {
        /// <summary>The full circumference in integer units (360 degrees).</summary>
        internal static long Invoke() => WgsPrimitives.Circumference;
    }
    internal sealed class NullableDoubleResetter
    {
        internal static void Reset(ref double? value) => value = null;
    }
    internal sealed class ObjectHandleCaster
    {
        internal static GeodesicLine AsObjectHandle(GeoCell cell) => cell as GeodesicLine;
    }
    internal sealed class ObjectTypeHandleProvider
    {
        internal static RuntimeTypeHandle GetHandle() => typeof(object).TypeHandle;
    }
    internal sealed class Onyx
    {
        internal static int Call(IList<GeoPoint> list) => list.Count;
    }
    internal sealed class ParameterInfoArrayLength
    {
        internal static int GetLength(ParameterInfo[] array) => array.Length;
    }
    internal sealed class Pearl
    {
        internal static double Invoke(double value) => Math.Ceiling(value);
    }
    internal sealed class PixelPointArrayFactory
    {
        internal static PixelPointF[] Create(int length) => new PixelPointF[length];
    }
    internal sealed class PixelSizeResetter
    {
        internal static void Reset(ref PixelSize size) => size = default(PixelSize);
    }
    internal sealed class Quince
    {
        internal static List<GeoCorridor> Invoke() => new List<GeoCorridor>();
    }
    internal sealed class RecordStructResetter
    {
        internal static void Reset(ref IPathWriter writer) => writer = new IPathWriter(new List<PixelPointF>(), new List<int>());
    }
    internal sealed class Rhyolite
    {
        internal static void Invoke(PixelLocator locator, bool inExtent) => locator.bInExtent = inExtent;
    }
    internal sealed class SharedHolder02
    {
        internal static bool Call(CircleIntersection polygon, GeoPoint point) => polygon.Contains(point);
    }
    internal sealed class SharedHolder108
    {
        internal static void Call(List<SPoint> list) => list.Clear();
    }
    internal sealed class SharedHolder120
    {
        internal static int Call(List<GeoPoint> list) => list.Count;
    }
    internal sealed class SharedHolder125
    {
        internal static int Call(List<GeoCorridor> list) => list.Count;
    }
    internal sealed class SharedHolder15
    {
        internal static int Call(List<SPoint> list) => list.Count;
    }
    internal sealed class SharedHolder21
    {
        internal static int Call(List<int> list, int index) => list[index];
    }
    internal sealed class SharedHolder31
    {
        internal static void Call(List<GeoCorridor> list) => list.Clear();
    }
    internal sealed class SharedHolder51
    {
        internal static GeoCorridor Call(List<GeoCorridor> list, int index) => list[index];
    }
    internal sealed class SharedHolder67
    {
        internal static void Call(List<bool> list, bool value) => list.Add(value);
    }
    internal sealed class SharedHolder72
    {
        internal static GeoPoint Invoke(ProjectedMapPoint point) => point.Geo;
    }
    internal sealed class SharedHolder73
    {
        internal static void Call(List<SPoint> list, SPoint point) => list.Add(point);
        internal static void Append(List<SPoint> list, SPoint point) => list.Add(point);
    }
    internal sealed class SingletonHolder01
    {
        internal static int Invoke(int first, int second) => Math.Max(first, second);
    }
    internal sealed class SingletonHolder03
    {
        internal static Angle Invoke(Angle first, Angle second) => first - second;
    }
    internal sealed class SingletonHolder04
    {
        internal static double Invoke(ref ProjectedPoint point) => point._y;
    }
    internal sealed class SingletonHolder06
    {
        internal static ProjectedPoint Invoke(ProjectedMapPoint point) => point.Projected;
    }
    internal sealed class SingletonHolder07
    {
        internal static void Invoke(ref Bearing bearing, double value, AngleUnits units) => bearing = new Bearing(value, units);
    }
    internal sealed class SingletonHolder10
    {
        internal static SPoint Call(PixelLocator locator) => locator.ScreenPoint;
        internal static SPoint Invoke(PixelLocator locator) => locator.ScreenPoint;
    }
    internal sealed class SingletonHolder12
    {
        internal static ArgumentException Invoke(string message) => new ArgumentException(message);
    }
    internal sealed class SingletonHolder13
    {
        internal static bool Invoke(Distance first, Distance second) => first < second;
    }
    internal sealed class SingletonHolder14
    {
        internal static double Invoke(double value) => Math.Sqrt(value);
        internal static double Apply(double value) => Math.Sqrt(value);
    }
    internal sealed class SingletonHolder16
    {
        internal static double Invoke(double value, double min, double max) => Math.Clamp(value, min, max);
    }
    internal sealed class SingletonHolder18
    {
        internal static void Invoke(List<ProjectedPoint> list, ProjectedPoint point) => list.Add(point);
    }
    internal sealed class SingletonHolder19
    {
        internal static void Invoke(ref PixelSize size, int width, int height) => size = new PixelSize(width, height);
    }
    internal sealed class SingletonHolder21
    {
        internal static double Invoke(double value, double power) => Math.Pow(value, power);
        internal static double Apply(double value, double power) => Math.Pow(value, power);
    }
    internal sealed class SingletonHolder25
    {
        internal static int Invoke(List<ProjectedPoint> list) => list.Count;
    }
    internal sealed class SingletonHolder26
    {
        internal static Angle Invoke(Angle first, Angle second) => first + second;
    }
    internal sealed class SingletonHolder27
    {
        /// <summary>South edge in degrees.</summary>
        internal static double Invoke(ref CylRect rect) => WgsPrimitives.ToDegrees(rect.South);
    }
    internal sealed class SingletonHolder29
    {
        internal static bool Invoke(Angle first, Angle second) => first < second;
    }
    internal sealed class SingletonHolder30
    {
        internal static float Invoke(float[] values) => values.Max();
    }
    internal sealed class SingletonHolder31
    {
        internal static PixelRect Invoke(PixelRect first, PixelRect second) =>
            new PixelRect(Math.Min(first._left, second._left), Math.Min(first._top, second._top),
                Math.Max(first._right, second._right), Math.Max(first._bottom, second._bottom));
    }
    internal sealed class SingletonHolder32
    {
        internal static int Invoke(ref CylRect rect) => rect.West;
    }
    internal sealed class Topaz
    {
        internal static CylRect Invoke(int north, int south, int east, int west) => new CylRect(north, south, east, west);
    }
    internal sealed class Tuff
    {
        internal static void Invoke(double value) => Debug.WriteLine(value);
    }
    internal sealed class TypeArrayFactory
    {
        internal static Type[] Create(int length) => new Type[length];
    }
    internal sealed class TypeHandleProvider
    {
        internal static RuntimeTypeHandle GetHandle() => typeof(DelegateBinder).TypeHandle;
    }
    internal sealed class Ulexite
    {
        /// <summary>South-west corner.</summary>
        internal static SPoint Invoke(ref CylRect rect) => new SPoint(rect.South, rect.West);
    }
    internal sealed class Upas
    {
        internal static int Invoke(ref ProjectedRect rect) => rect._top;
    }
    internal sealed class Uraninite
    {
        internal static int Invoke(ref CylRect rect) => rect.North;
    }
    internal sealed class Velvet
    {
        internal static Angle Invoke(ref GeoPoint point) => point.Latitude;
    }
    internal sealed class Vermeil
    {
        internal static GeoPoint Invoke(Angle latitude, Angle longitude) => new GeoPoint(latitude, longitude);
    }
    internal sealed class Vesicle
    {
        internal static double Invoke(ref Bearing bearing) => Math.Sin(new Angle(bearing.Degrees).Rad);
    }
    internal sealed class Vine
    {
        internal static double Invoke(AngleUnits units, Distance arcLength) => GeoPoint.InverseMeridionalArcLength(units, arcLength);
    }
    internal sealed class Wacke
    {
        internal static long Invoke(ref CylRect rect) => rect.HorizontalLength;
    }
    internal sealed class Willow
    {
        internal static Distance Invoke(Distance first, Distance second) => first + second;
    }
    internal sealed class Wolfram
    {
        internal static int Invoke(ref ProjectedPoint point) => point._x;
        internal static int Apply(ref ProjectedPoint point) => point._x;
    }
    internal sealed class Xenotime
    {
        internal static void Invoke(ref Distance distance, double value, Distance.Units units) => distance.Set(value, units);
    }
    internal sealed class Yarrow
    {
        internal static long Invoke(long value, long min, long max) => Math.Clamp(value, min, max);
    }
    internal sealed class Yew
    {
        internal static InvalidOperationException Invoke(string message) => new InvalidOperationException(message);
    }
    internal sealed class Zeolite
    {
        internal static double Invoke(ref Angle angle) => angle.Degrees;
    }
    internal sealed class Zephyr
    {
        internal static SPoint Call(List<SPoint> list, int index) => list[index];
    }
}
