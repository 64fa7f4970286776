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

    internal sealed class CylRectFromEdges
    {
        internal static void Assign(ref CylRect rect, double north, double south, double east, double west, AngleUnits units)
        {
            rect = new CylRect(north, south, east, west, units);
        }
    }
    internal sealed class DoubleIsNaN
    {
        internal static bool Test(double value) => double.IsNaN(value);
    }
    internal sealed class BearingMultiple
    {
        internal static Bearing Of(Bearing step, int count) => new Bearing(step.Degrees * count, AngleUnits.Degs);
    }
    internal sealed class PixelRectShift
    {
        /// <summary>Shifts each edge of the rectangle by the matching edge of the move.</summary>
        internal static PixelRect Of(PixelRect rect, PixelRect move) =>
            new PixelRect(rect._left + move._left, rect._top + move._top, rect._right + move._right, rect._bottom + move._bottom);
    }
    internal sealed class BoolArrayFactory
    {
        internal static bool[] Create(int length) => new bool[length];
    }
    internal sealed class CylRectEmpty
    {
        internal static bool Test(ref CylRect rect) => rect.IsEmpty;
    }
    internal sealed class UpperLowerClamp
    {
        internal static double Of(double value, double upper, double lower) => Math.Min(Math.Max(value, lower), upper);
    }
    internal sealed class NullableDoubleValue
    {
        internal static double Get(ref double? value) => value.Value;
    }
    internal sealed class CustomStructResetter
    {
        internal static void Reset(ref CustomStruct value) => value = new CustomStruct(new List<PixelPoint>(), new List<int>());
    }
    internal sealed class CylRectResetter
    {
        internal static void Reset(ref CylRect rect) => rect = CylRect.NewEmpty();
    }
    internal sealed class BearingDegreesLess
    {
        internal static bool Test(Bearing first, Bearing second) => first.Degrees < second.Degrees;
    }
    internal sealed class GeoPointFromLatLon
    {
        internal static GeoPoint Create(Angle latitude, Angle longitude) => new GeoPoint(latitude, longitude);
    }
    internal sealed class DistanceArrayFactory
    {
        internal static Distance[] Create(int length) => new Distance[length];
    }
    internal sealed class GeoLongitude
    {
        internal static Angle Get(ref GeoPoint point) => point.Longitude;
    }
    internal sealed class DoubleArrayFactory
    {
        internal static double[] Create(int length) => new double[length];
    }
    internal sealed class SPointLatitude
    {
        internal static int Get(ref SPoint point) => point.Latitude;
    }
    internal sealed class FloorToInt
    {
        internal static int Of(double value) => (int)Math.Floor(value);
    }
    internal sealed class ArcSine
    {
        internal static double Of(double value) => Math.Asin(value);
    }
    internal sealed class CylRectFromCenter
    {
        internal static void Assign(ref CylRect rect, SPoint center, Distance margin) => rect = new CylRect(center, margin);
    }
    internal sealed class WgsMinorAxis
    {
        internal static double Get() => GeoPoint.EllipsoidMinorWGS84;
    }
    internal sealed class FieldInfoArrayLength
    {
        internal static int GetLength(FieldInfo[] array) => array.Length;
    }
    internal sealed class FloatArrayFactory
    {
        internal static float[] Create(int length) => new float[length];
    }
    internal sealed class AngleFromRadians
    {
        internal static Angle Create(double radians) => new Angle(radians, AngleUnits.Rads);
    }
    internal sealed class Cosine
    {
        internal static double Of(double radians) => Math.Cos(radians);
    }
    internal sealed class SPointFromGeoPoint
    {
        internal static void Assign(ref SPoint point, GeoPoint value) => point = new SPoint(value);
    }
    internal sealed class LongListMin
    {
        internal static long Of(List<long> values) => values.Min();
    }
    internal sealed class CylRectVerticalAngle
    {
        /// <summary>The rectangle's north-south extent.</summary>
        internal static Angle Get(ref CylRect rect) => new Angle(WgsPrimitives.ToDegrees(rect.VerticalLength));
    }
    internal sealed class Magnitude
    {
        internal static double Of(double value) => Math.Abs(value);
    }
    internal sealed class ProjectedPointListItem
    {
        internal static ProjectedPoint Get(List<ProjectedPoint> points, int index) => points[index];
    }
    internal sealed class SelectorCacheFactory
    {
        internal static ExtentProjector.SelectorCache Create() => new ExtentProjector.SelectorCache();
    }
    internal sealed class PixelPointFromXY
    {
        internal static void Assign(ref PixelPoint point, int x, int y) => point = new PixelPoint(x, y);
    }
    internal sealed class DistanceInUnits
    {
        internal static double Get(ref Distance distance, Distance.Units units) => distance.Convert(units);
    }
    internal sealed class LazyGeodesicLines
    {
        internal static List<GeodesicLine> Get(Lazy<List<GeodesicLine>> lazy) => lazy.Value;
    }
    internal sealed class BoolListFactory
    {
        internal static List<bool> Create() => new List<bool>();
    }
    internal sealed class IntSetContains
    {
        internal static bool Test(HashSet<int> set, int value) => set.Contains(value);
    }
    internal sealed class GeoPointFromCartesian
    {
        internal static GeoPoint Create(double x, double y, double z) => GeoPoint.FromCartesianParametric(x, y, z);
    }
    internal sealed class BearingFromAngle
    {
        internal static Bearing Create(Angle angle) => new Bearing(angle.Degrees, AngleUnits.Degs);
    }
    internal sealed class PointPairFormatter
    {
        internal static string Format(string format, GeoPoint first, GeoPoint second) => string.Format(format, first, second);
    }
    internal sealed class AngleRadians
    {
        internal static double Get(ref Angle angle) => angle.Rad;
    }
    internal sealed class BearingDegreesAtMost
    {
        internal static bool Test(Bearing first, Bearing second) => first.Degrees <= second.Degrees;
    }
    internal sealed class NullableBoolValue
    {
        internal static bool Get(ref bool? value) => value.Value;
    }
    internal sealed class Sine
    {
        internal static double Of(double radians) => Math.Sin(radians);
    }
    internal sealed class LocatorGeoLocationSetter
    {
        internal static void Set(PixelLocator locator, GeoPoint location) => locator.GeoLocation = location;
    }
    internal sealed class IntListAdder
    {
        internal static void Add(List<int> list, int value) => list.Add(value);
    }
    internal sealed class AbsoluteBearing
    {
        internal static Bearing Of(ref Bearing bearing) => new Bearing(Math.Abs(bearing.Degrees), AngleUnits.Degs);
    }
    internal sealed class VectorZ
    {
        internal static double Get(ref Vector3D vector) => vector.Z;
    }
    internal sealed class CylRectSouthEast
    {
        /// <summary>South-east corner.</summary>
        internal static SPoint Get(ref CylRect rect) => new SPoint(rect.South, rect.East);
    }
    internal sealed class CylRectEastDegrees
    {
        /// <summary>East edge in degrees.</summary>
        internal static double Get(ref CylRect rect) => WgsPrimitives.ToDegrees(rect.East);
    }
    internal sealed class PixelRectFromEdges
    {
        internal static void Assign(ref PixelRect rect, int left, int top, int right, int bottom) => rect = new PixelRect(left, top, right, bottom);
    }
    internal sealed class IntListClearer
    {
        internal static void Clear(List<int> list) => list.Clear();
    }
    internal sealed class SPointLatitudeDegrees
    {
        /// <summary>Latitude in degrees.</summary>
        internal static double Get(ref SPoint point) => WgsPrimitives.ToDegrees(point.Latitude);
    }
    internal sealed class AngleFromBearing
    {
        internal static Angle Create(Bearing bearing) => new Angle(bearing.Degrees);
    }
    internal sealed class DistanceTimesFactor
    {
        internal static Distance Of(Distance distance, double factor) => distance * factor;
    }
    internal sealed class PixelRectHeight
    {
        internal static double Get(ref PixelRect rect) => rect._bottom - rect._top;
    }
    internal sealed class VectorX
    {
        internal static double Get(ref Vector3D vector) => vector.X;
    }
    internal sealed class BearingDifference
    {
        internal static Bearing Of(Bearing first, Bearing second) => first - second;
    }
    internal sealed class ProjectedPointListClearer
    {
        internal static void Clear(List<ProjectedPoint> points) => points.Clear();
    }
    internal sealed class EmptyCylRectFactory
    {
        internal static CylRect Create() => CylRect.NewEmpty();
    }
    internal sealed class AngleFromDegrees
    {
        internal static Angle Create(double degrees) => new Angle(degrees);
    }
    internal sealed class CylRectWestDegrees
    {
        /// <summary>West edge in degrees.</summary>
        internal static double Get(ref CylRect rect) => WgsPrimitives.ToDegrees(rect.West);
    }
    internal sealed class GeoLatitude
    {
        internal static Angle Get(ref GeoPoint point) => point.Latitude;
    }
    internal sealed class NullableDoubleHasValue
    {
        internal static bool Test(ref double? value) => value.HasValue;
    }
    internal sealed class HalfCircumferenceUnits
    {
        /// <summary>Half the circumference in integer units (180 degrees).</summary>
        internal static long Get() => WgsPrimitives.HalfCircumference;
        internal static long Read() => WgsPrimitives.HalfCircumference;
    }
    internal sealed class BearingNegation
    {
        internal static Bearing Of(Bearing bearing) => Bearing.Zero - bearing;
    }
    internal sealed class CylRectHorizontalAngle
    {
        /// <summary>The rectangle's east-west extent.</summary>
        internal static Angle Get(ref CylRect rect) => new Angle(WgsPrimitives.ToDegrees(rect.HorizontalLength));
    }
    internal sealed class CylRectNorthDegrees
    {
        /// <summary>North edge in degrees.</summary>
        internal static double Get(ref CylRect rect) => WgsPrimitives.ToDegrees(rect.North);
    }
    internal sealed class AbsoluteValue
    {
        internal static double Of(double value) => Math.Abs(value);
    }
    internal sealed class IntListFactory
    {
        internal static List<int> Create(int capacity) => new List<int>(capacity);
    }
    internal sealed class FloatArrayMin
    {
        internal static float Of(float[] values) => values.Min();
    }
    internal sealed class ListItemRemover
    {
        internal static void RemoveAt<T>(List<T> list, int index) => list.RemoveAt(index);
    }
    internal sealed class SPointLongitude
    {
        internal static int Get(ref SPoint point) => point.Longitude;
        internal static int Read(ref SPoint point) => point.Longitude;
    }
    internal sealed class InvalidGeoPoint
    {
        internal static GeoPoint Get() => GeoPoint.Invalid;
    }
    internal sealed class BearingFromDegrees
    {
        internal static Bearing Create(double degrees) => new Bearing(degrees, AngleUnits.Degs);
    }
    internal sealed class MeridionalArcPerPart
    {
        internal static Distance Of(ref GeoPoint point, AngleUnits units) => point.MeridionalArcLengthPerMeridionalPart(units);
    }
    internal sealed class BearingInUnits
    {
        internal static double Get(ref Bearing bearing, AngleUnits units) => new Angle(bearing.Degrees).Convert(units);
    }
    internal sealed class LocatorGeoLocation
    {
        internal static GeoPoint Get(PixelLocator locator) => locator.GeoLocation;
    }
    internal sealed class SPointLongitudeDegrees
    {
        /// <summary>Longitude in degrees.</summary>
        internal static double Get(ref SPoint point) => WgsPrimitives.ToDegrees(point.Longitude);
    }
    internal sealed class DoubleMinMax
    {
        internal static double Min(double first, double second) => Math.Min(first, second);
        internal static double Max(double first, double second) => Math.Max(first, second);
    }
    internal sealed class GeoPointValid
    {
        internal static bool Test(ref GeoPoint point) => point.IsValid;
    }
    internal sealed class CorridorListAdder
    {
        internal static void Add(List<GeoCorridor> list, GeoCorridor item) => list.Add(item);
    }
    internal sealed class CylRectCovers
    {
        /// <summary>Whether outer covers all of inner.</summary>
        internal static bool Test(ref CylRect outer, ref CylRect inner) => outer.Union(inner).Equals(outer);
    }
    internal sealed class LongMaximum
    {
        internal static long Of(int first, long second) => Math.Max(first, second);
    }
    internal sealed class BearingCosine
    {
        internal static double Of(ref Bearing bearing) => Math.Cos(new Angle(bearing.Degrees).Rad);
    }
    internal sealed class GeoPointEquals
    {
        internal static bool Test(ref GeoPoint point, GeoPoint other) => point.Equals(other);
    }
    internal sealed class PixelRectWidth
    {
        internal static double Get(ref PixelRect rect) => rect._right - rect._left;
    }
    internal sealed class CylRectFromGeoCorners
    {
        internal static void Assign(ref CylRect rect, GeoPoint first, GeoPoint second) => rect = new CylRect(first, second);
    }
    internal sealed class ArgumentErrorFactory
    {
        internal static ArgumentException Create(string message) => new ArgumentException(message);
    }
    internal sealed class CylRectContains
    {
        internal static bool Test(ref CylRect rect, SPoint point) => rect.Contains(point);
    }
    internal sealed class LongAbsoluteValue
    {
        internal static long Of(long value) => Math.Abs(value);
    }
    internal sealed class HalfCircleUnits
    {
        internal static long Get() => WgsPrimitives.HalfCircumference;
    }
    internal sealed class OppositeBearing
    {
        /// <summary>The opposite direction.</summary>
        internal static Bearing Of(ref Bearing bearing) => bearing + new Bearing(180.0, AngleUnits.Degs);
    }
    internal sealed class CartesianComponents
    {
        internal static void Extract(ref CartesianParametricCoordinate coordinate, ref double x, ref double y, ref double z,
            LatitudeType latitudeType, CartesianParametricCoordinate.NormalisationType normalisation)
        {
            double length = normalisation == CartesianParametricCoordinate.NormalisationType.Unit ? coordinate.Length : 1.0;
            x = coordinate.X / length;
            y = coordinate.Y / length;
            z = coordinate.Z / length;
        }
    }
    internal sealed class DistanceGreater
    {
        internal static bool Test(Distance first, Distance second) => first > second;
    }
    internal sealed class DoubleArrayMax
    {
        internal static double Of(double[] values) => values.Max();
    }
    internal sealed class CylRectsIntersect
    {
        internal static bool Test(ref CylRect first, ref CylRect second) => CylRect.Intersects(ref first, ref second);
    }
    internal sealed class SPointGeoPoint
    {
        internal static GeoPoint Get(ref SPoint point) => point.GeoPoint;
    }
    internal sealed class LatitudeOfGeoPoint
    {
        internal static Angle Get(ref GeoPoint point) => point.Latitude;
    }
    internal sealed class BearingBelow
    {
        internal static bool Test(Bearing first, Bearing second) => first.Degrees < second.Degrees;
    }
    internal sealed class DistanceEqual
    {
        internal static bool Test(Distance first, Distance second) => first == second;
    }
    internal sealed class IntegerFloor
    {
        internal static int Of(double value) => (int)Math.Floor(value);
    }
    internal sealed class SPointsApart
    {
        /// <summary>Whether the two points lie farther apart than the tolerance.</summary>
        internal static bool Test(ref SPoint point, SPoint other, Distance tolerance) => point.GeoPoint.Distinct(other.GeoPoint, tolerance);
    }
    internal sealed class CylRectEast
    {
        internal static int Get(ref CylRect rect) => rect.East;
    }
    internal sealed class WgsMajorAxis
    {
        internal static double Get() => GeoPoint.EllipsoidMajorWGS84;
    }
    internal sealed class LocatorScreenPointSetter
    {
        internal static void Set(PixelLocator locator, SPoint point) => locator.ScreenPoint = point;
    }
    internal sealed class ProjectedPointY
    {
        internal static int Get(ref ProjectedPoint point) => point._y;
        internal static int Read(ref ProjectedPoint point) => point._y;
    }
    internal sealed class DistanceShorter
    {
        internal static bool Test(Distance first, Distance second) => first < second;
    }
    internal sealed class GeoPointFromValues
    {
        internal static GeoPoint Create(double latitude, double longitude, AngleUnits units) => new GeoPoint(latitude, longitude, units);
    }
    internal sealed class GeoPointFromNumbers
    {
        internal static GeoPoint Create(double latitude, double longitude, AngleUnits units) => new GeoPoint(latitude, longitude, units);
    }
    internal sealed class IntSetFactory
    {
        internal static HashSet<int> Create(IEnumerable<int> values) => new HashSet<int>(values);
    }
    internal sealed class AngleGreater
    {
        internal static bool Test(Angle first, Angle second) => first > second;
    }
    internal sealed class GeoPointIListItem
    {
        internal static GeoPoint Get(IList<GeoPoint> list, int index) => list[index];
    }
    internal sealed class CylRectIntersection
    {
        /// <summary>The overlap of the two rectangles, in one or two pieces.</summary>
        internal static IEnumerable<CylRect> Of(ref CylRect rect, CylRect other) => rect.Intersection(other);
    }
    internal sealed class GeoPointListItem
    {
        internal static GeoPoint Get(List<GeoPoint> list, int index) => list[index];
    }
    internal sealed class UnitsPerDegree
    {
        internal static int Get() => WgsPrimitives.UnitsPerDegree;
        internal static int Read() => WgsPrimitives.UnitsPerDegree;
    }
    internal sealed class CylRectSouth
    {
        internal static int Get(ref CylRect rect) => rect.South;
    }
    internal sealed class DistanceRatio
    {
        internal static double Of(Distance first, Distance second) => first / second;
    }
    internal sealed class LongMinimum
    {
        internal static long Of(int first, long second) => Math.Min(first, second);
    }
    internal sealed class GeoPointsClose
    {
        /// <summary>Whether the two points lie within the tolerance of each other.</summary>
        internal static bool Test(ref GeoPoint point, GeoPoint other, Distance tolerance) => !point.Distinct(other, tolerance);
    }
    internal sealed class BearingSum
    {
        internal static Bearing Of(Bearing first, Bearing second) => first + second;
    }
    internal sealed class BearingDegrees
    {
        internal static double Get(ref Bearing bearing) => bearing.Degrees;
    }
    internal sealed class Pi
    {
        internal static double Get() => Math.PI;
    }
    internal sealed class Floor
    {
        internal static double Of(double value) => Math.Floor(value);
    }
    internal sealed class DistanceArrayMin
    {
        internal static Distance Of(Distance[] values) => values.Min();
    }
    internal sealed class SPointListFactory
    {
        internal static List<SPoint> Create() => new List<SPoint>();
    }
    internal sealed class DistanceMeters
    {
        internal static double Get(ref Distance distance) => distance.Meters;
    }
    internal sealed class AngleInUnits
    {
        internal static double Get(ref Angle angle, AngleUnits units) => angle.Convert(units);
    }
    internal sealed class DefaultPixelPoint
    {
        internal static PixelPoint Create() => new PixelPoint();
    }
    internal sealed class CylRectNorthEast
    {
        /// <summary>North-east corner.</summary>
        internal static SPoint Get(ref CylRect rect) => new SPoint(rect.North, rect.East);
    }
    internal sealed class DistanceAbsolute
    {
        internal static Distance Of(ref Distance distance) => distance.Abs();
    }
    internal sealed class ArcTangent2
    {
        internal static double Of(double y, double x) => Math.Atan2(y, x);
    }
    internal sealed class CylRectUnion
    {
        internal static CylRect Of(ref CylRect first, ref CylRect second) => CylRect.Union(ref first, ref second);
    }
    internal sealed class PixelRectFWiden
    {
        /// <summary>Widens each edge of the rectangle outward by the matching margin.</summary>
        internal static PixelRectF Of(PixelRectF rect, PixelRectF margin) =>
            new PixelRectF(rect._left - margin._left, rect._top - margin._top, rect._right + margin._right, rect._bottom + margin._bottom);
        internal static PixelRectF Compute(PixelRectF rect, PixelRectF margin) => Of(rect, margin);
    }
    internal sealed class InvalidOperationExceptionFactory
    {
        internal static InvalidOperationException Create(string message) => new InvalidOperationException(message);
    }
    internal sealed class Maximum
    {
        internal static double Of(double first, double second) => Math.Max(first, second);
    }
    internal sealed class WholeWorldRect
    {
        internal static CylRect Get() => CylRect.WholeWorld;
    }
    internal sealed class FactorTimesAngle
    {
        internal static Angle Of(double factor, Angle angle) => factor * angle;
    }
    internal sealed class GeoPointCartesian
    {
        internal static CartesianParametricCoordinate Get(ref GeoPoint point) => point.CartesianParametric();
    }
    internal sealed class SquareRootValue
    {
        internal static double Of(double value) => Math.Sqrt(value);
    }
    internal sealed class PixelRectContains
    {
        internal static bool Test(ref PixelRect rect, PixelPoint point) =>
            point._x >= rect._left && point._x < rect._right && point._y >= rect._top && point._y < rect._bottom;
    }
    internal sealed class DistanceFromMeters
    {
        internal static Distance Create(double metres) => new Distance(metres);
    }
    internal sealed class CylRectPointUnion
    {
        internal static CylRect Of(ref CylRect rect, SPoint point) => rect.Union(point);
    }
    internal sealed class PixelRectFFromPixelRect
    {
        internal static void Assign(ref PixelRectF target, PixelRect source) => target = new PixelRectF(source);
        internal static void Set(ref PixelRectF target, PixelRect source) => target = new PixelRectF(source);
    }
    internal sealed class Vector3DFromXYZ
    {
        internal static void Assign(ref Vector3D vector, double x, double y, double z) => vector = new Vector3D(x, y, z);
    }
    internal sealed class AngleNegation
    {
        internal static Angle Of(Angle angle) => -angle;
    }
    internal sealed class CylRectOverlap
    {
        /// <summary>Cuts the overlap of clip and bounds into its (at most two) pieces; returns how
        /// many there are.</summary>
        internal static int Split(ref CylRect clip, ref CylRect first, ref CylRect second, ref CylRect bounds)
        {
            List<CylRect> parts = clip.Intersection(bounds).ToList();
            first = parts.Count > 0 ? parts[0] : CylRect.NewEmpty();
            second = parts.Count > 1 ? parts[1] : CylRect.NewEmpty();
            return parts.Count;
        }
    }
    internal sealed class PixelSizeFromPoints
    {
        internal static void Assign(ref PixelSize size, PixelPoint from, PixelPoint to) => size = new PixelSize(from, to);
    }
    internal sealed class MeridionalArc
    {
        internal static Distance Of(ref GeoPoint point) => point.MeridionalArcLength();
    }
    internal sealed class ValueFormatter
    {
        internal static string Format(string format, object value) => string.Format(format, value);
    }
    internal sealed class InvariantFormat
    {
        internal static IFormatProvider Get() => CultureInfo.InvariantCulture;
    }
    internal sealed class InvalidOperationErrorFactory
    {
        internal static InvalidOperationException Create(string message) => new InvalidOperationException(message);
    }
    internal sealed class SizedCorridorListFactory
    {
        internal static List<GeoCorridor> Create(int capacity) => new List<GeoCorridor>(capacity);
    }
    internal sealed class CylRectFromSPointCorners
    {
        internal static void Assign(ref CylRect rect, SPoint first, SPoint second) => rect = new CylRect(first, second);
    }
    internal sealed class CylRectNorthWest
    {
        /// <summary>North-west corner.</summary>
        internal static SPoint Get(ref CylRect rect) => new SPoint(rect.North, rect.West);
    }
    internal sealed class WgsAxisRatioSquared
    {
        /// <summary>Square of the WGS84 minor-to-major axis ratio, 1 - e².</summary>
        internal static double Get() => 1.0 - GeoPoint.EllipsoidFirstEccentricitySquaredWGS84;
    }
    internal sealed class DistanceDividedBy
    {
        internal static Distance Of(Distance distance, double divisor) => distance / divisor;
    }
    internal sealed class DistanceAtMost
    {
        internal static bool Test(ref Distance distance, Distance limit) => distance <= limit;
    }
    internal sealed class ProjectedRectBottom
    {
        internal static int Get(ref ProjectedRect rect) => rect._bottom;
    }
    internal sealed class AngleEqual
    {
        internal static bool Test(Angle first, Angle second) => first == second;
    }
    internal sealed class FactorTimesDistance
    {
        internal static Distance Of(double factor, Distance distance) => factor * distance;
    }
    internal sealed class DistanceDifference
    {
        internal static Distance Of(Distance first, Distance second) => first - second;
    }
    internal sealed class MaxLatitudeUnits
    {
        /// <summary>90 degrees in integer units.</summary>
        internal static int Get() => WgsPrimitives.MaxLat;
    }
    internal sealed class IntArrayLength
    {
        internal static int GetLength(int[] array) => array.Length;
    }
    internal sealed class MaxLatitudeLong
    {
        /// <summary>90 degrees in integer units.</summary>
        internal static long Get() => WgsPrimitives.MaxLat;
    }
    internal sealed class BearingDegreesAtLeast
    {
        internal static bool Test(Bearing first, Bearing second) => first.Degrees >= second.Degrees;
    }
    internal sealed class DistanceValid
    {
        internal static bool Test(ref Distance distance) => distance.IsValid;
    }
    internal sealed class CylRectCenter
    {
        internal static SPoint Get(ref CylRect rect) => rect.Center;
    }
    internal sealed class BufferedCylRect
    {
        internal static CylRect Of(ref CylRect rect, int horizontal, int vertical) => rect.BufferedRect(horizontal, vertical);
    }
    internal sealed class DebugCategoryWriter
    {
        internal static void Write(string category, string message) => Debug.WriteLine(message, category);
    }
    internal sealed class PixelRectFCopy
    {
        internal static void Assign(ref PixelRectF target, PixelRectF source) => target = source;
        internal static void Set(ref PixelRectF target, PixelRectF source) => target = source;
    }
    internal sealed class BearingUnequal
    {
        internal static bool Test(Bearing first, Bearing second) => first != second;
    }
    internal sealed class LongArrayFactory
    {
        internal static long[] Create(int length) => new long[length];
    }
    internal sealed class DegreesToRadians
    {
        /// <summary>Degrees to radians.</summary>
        internal static double Of(double degrees) => new Angle(degrees).Rad;
    }
    internal sealed class MathEx
    {
        internal static double Clamp(double value, double min, double max) => Math.Clamp(value, min, max);
    }
    internal sealed class VectorY
    {
        internal static double Get(ref Vector3D vector) => vector.Y;
    }
    internal sealed class MethodInfoCaster
    {
        internal static MethodInfo AsMethodInfo(object value) => value as MethodInfo;
    }
    internal sealed class ConstructorInfoCaster
    {
        internal static ConstructorInfo AsConstructorInfo(object value) => value as ConstructorInfo;
    }
    internal sealed class LongMagnitude
    {
        internal static long Of(long value) => Math.Abs(value);
        internal static long Compute(long value) => Math.Abs(value);
    }
    internal sealed class CircumferenceUnits
    {
        /// <summary>The full circumference in integer units (360 degrees).</summary>
        internal static long Get() => WgsPrimitives.Circumference;
    }
    internal sealed class NullableDoubleResetter
    {
        internal static void Reset(ref double? value) => value = null;
    }
    internal sealed class GeodesicLineCaster
    {
        internal static GeodesicLine AsGeodesicLine(GeoCell cell) => cell as GeodesicLine;
    }
    internal sealed class ObjectTypeHandleProvider
    {
        internal static RuntimeTypeHandle GetHandle() => typeof(object).TypeHandle;
    }
    internal sealed class GeoPointIListCounter
    {
        internal static int Count(IList<GeoPoint> list) => list.Count;
    }
    internal sealed class ParameterInfoArrayLength
    {
        internal static int GetLength(ParameterInfo[] array) => array.Length;
    }
    internal sealed class Ceiling
    {
        internal static double Of(double value) => Math.Ceiling(value);
    }
    internal sealed class PixelPointFArrayFactory
    {
        internal static PixelPointF[] Create(int length) => new PixelPointF[length];
    }
    internal sealed class PixelSizeResetter
    {
        internal static void Reset(ref PixelSize size) => size = default(PixelSize);
    }
    internal sealed class CorridorListFactory
    {
        internal static List<GeoCorridor> Create() => new List<GeoCorridor>();
    }
    internal sealed class PathWriterResetter
    {
        internal static void Reset(ref IPathWriter writer) => writer = new IPathWriter(new List<PixelPointF>(), new List<int>());
    }
    internal sealed class LocatorInExtentSetter
    {
        internal static void Set(PixelLocator locator, bool inExtent) => locator.bInExtent = inExtent;
    }
    internal sealed class CircleIntersectionContains
    {
        internal static bool Test(CircleIntersection polygon, GeoPoint point) => polygon.Contains(point);
    }
    internal sealed class SPointListClearer
    {
        internal static void Clear(List<SPoint> list) => list.Clear();
    }
    internal sealed class GeoPointListCounter
    {
        internal static int Count(List<GeoPoint> list) => list.Count;
    }
    internal sealed class CorridorListCounter
    {
        internal static int Count(List<GeoCorridor> list) => list.Count;
    }
    internal sealed class SPointListCounter
    {
        internal static int Count(List<SPoint> list) => list.Count;
    }
    internal sealed class IntListItem
    {
        internal static int Get(List<int> list, int index) => list[index];
    }
    internal sealed class CorridorListClearer
    {
        internal static void Clear(List<GeoCorridor> list) => list.Clear();
    }
    internal sealed class CorridorListItem
    {
        internal static GeoCorridor Get(List<GeoCorridor> list, int index) => list[index];
    }
    internal sealed class BoolListAdder
    {
        internal static void Add(List<bool> list, bool value) => list.Add(value);
    }
    internal sealed class MapPointGeo
    {
        internal static GeoPoint Get(ProjectedMapPoint point) => point.Geo;
    }
    internal sealed class SPointListAdder
    {
        internal static void Add(List<SPoint> list, SPoint point) => list.Add(point);
        internal static void Append(List<SPoint> list, SPoint point) => list.Add(point);
    }
    internal sealed class IntMaximum
    {
        internal static int Of(int first, int second) => Math.Max(first, second);
    }
    internal sealed class AngleSubtraction
    {
        internal static Angle Of(Angle first, Angle second) => first - second;
    }
    internal sealed class ProjectedPointYAsDouble
    {
        internal static double Get(ref ProjectedPoint point) => point._y;
    }
    internal sealed class MapPointProjected
    {
        internal static ProjectedPoint Get(ProjectedMapPoint point) => point.Projected;
    }
    internal sealed class BearingFromValue
    {
        internal static void Assign(ref Bearing bearing, double value, AngleUnits units) => bearing = new Bearing(value, units);
    }
    internal sealed class LocatorScreenPoint
    {
        internal static SPoint Get(PixelLocator locator) => locator.ScreenPoint;
        internal static SPoint Read(PixelLocator locator) => locator.ScreenPoint;
    }
    internal sealed class InvalidArgumentFactory
    {
        internal static ArgumentException Create(string message) => new ArgumentException(message);
    }
    internal sealed class DistanceLess
    {
        internal static bool Test(Distance first, Distance second) => first < second;
    }
    internal sealed class SquareRoot
    {
        internal static double Of(double value) => Math.Sqrt(value);
        internal static double Compute(double value) => Math.Sqrt(value);
    }
    internal sealed class RangeClamp
    {
        internal static double Of(double value, double min, double max) => Math.Clamp(value, min, max);
    }
    internal sealed class ProjectedPointListAdder
    {
        internal static void Add(List<ProjectedPoint> list, ProjectedPoint point) => list.Add(point);
    }
    internal sealed class PixelSizeFromDimensions
    {
        internal static void Assign(ref PixelSize size, int width, int height) => size = new PixelSize(width, height);
    }
    internal sealed class Power
    {
        internal static double Of(double value, double power) => Math.Pow(value, power);
        internal static double Compute(double value, double power) => Math.Pow(value, power);
    }
    internal sealed class ProjectedPointListCounter
    {
        internal static int Count(List<ProjectedPoint> list) => list.Count;
    }
    internal sealed class AngleSum
    {
        internal static Angle Of(Angle first, Angle second) => first + second;
    }
    internal sealed class CylRectSouthDegrees
    {
        /// <summary>South edge in degrees.</summary>
        internal static double Get(ref CylRect rect) => WgsPrimitives.ToDegrees(rect.South);
    }
    internal sealed class AngleLess
    {
        internal static bool Test(Angle first, Angle second) => first < second;
    }
    internal sealed class FloatArrayMax
    {
        internal static float Of(float[] values) => values.Max();
    }
    internal sealed class PixelRectUnion
    {
        internal static PixelRect Of(PixelRect first, PixelRect second) =>
            new PixelRect(Math.Min(first._left, second._left), Math.Min(first._top, second._top),
                Math.Max(first._right, second._right), Math.Max(first._bottom, second._bottom));
    }
    internal sealed class CylRectWest
    {
        internal static int Get(ref CylRect rect) => rect.West;
    }
    internal sealed class CylRectFromUnits
    {
        internal static CylRect Create(int north, int south, int east, int west) => new CylRect(north, south, east, west);
    }
    internal sealed class DebugValueWriter
    {
        internal static void Write(double value) => Debug.WriteLine(value);
    }
    internal sealed class TypeArrayFactory
    {
        internal static Type[] Create(int length) => new Type[length];
    }
    internal sealed class DelegateBinderTypeHandleProvider
    {
        internal static RuntimeTypeHandle GetHandle() => typeof(DelegateBinder).TypeHandle;
    }
    internal sealed class CylRectSouthWest
    {
        /// <summary>South-west corner.</summary>
        internal static SPoint Get(ref CylRect rect) => new SPoint(rect.South, rect.West);
    }
    internal sealed class ProjectedRectTop
    {
        internal static int Get(ref ProjectedRect rect) => rect._top;
    }
    internal sealed class CylRectNorth
    {
        internal static int Get(ref CylRect rect) => rect.North;
    }
    internal sealed class GeoPointLatitude
    {
        internal static Angle Get(ref GeoPoint point) => point.Latitude;
    }
    internal sealed class GeoPointFromAngles
    {
        internal static GeoPoint Create(Angle latitude, Angle longitude) => new GeoPoint(latitude, longitude);
    }
    internal sealed class BearingSine
    {
        internal static double Of(ref Bearing bearing) => Math.Sin(new Angle(bearing.Degrees).Rad);
    }
    internal sealed class InverseMeridionalArc
    {
        internal static double Of(AngleUnits units, Distance arcLength) => GeoPoint.InverseMeridionalArcLength(units, arcLength);
    }
    internal sealed class CylRectHorizontalLength
    {
        internal static long Get(ref CylRect rect) => rect.HorizontalLength;
    }
    internal sealed class DistanceSum
    {
        internal static Distance Of(Distance first, Distance second) => first + second;
    }
    internal sealed class ProjectedPointX
    {
        internal static int Get(ref ProjectedPoint point) => point._x;
        internal static int Read(ref ProjectedPoint point) => point._x;
    }
    internal sealed class DistanceFromValue
    {
        internal static void Assign(ref Distance distance, double value, Distance.Units units) => distance.Set(value, units);
    }
    internal sealed class LongRangeClamp
    {
        internal static long Of(long value, long min, long max) => Math.Clamp(value, min, max);
    }
    internal sealed class InvalidStateErrorFactory
    {
        internal static InvalidOperationException Create(string message) => new InvalidOperationException(message);
    }
    internal sealed class AngleDegrees
    {
        internal static double Get(ref Angle angle) => angle.Degrees;
    }
    internal sealed class SPointListItem
    {
        internal static SPoint Get(List<SPoint> list, int index) => list[index];
    }
}
