using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
using Zalvedor.Draw;
using FontStyle = System.Windows.FontStyle;
namespace App.Core
{
    internal sealed class ResourceDecompressor
    {
        internal static byte[] Decompress(long keyId, Stream input) { return KeyBlobDecoder.Decode(keyId, input); }
    }
    internal sealed class ProjectionFactory
    {
        internal static Projection Create(Zalvedor.Draw.Transform transform) { return new Projection(transform); }
    }
    internal sealed class SystemParametersHandleHelper
    {
        internal static RuntimeTypeHandle GetTypeHandle() { return typeof(SystemParameters).TypeHandle; }
    }
    internal sealed class EmptyIndexArgs
    {
        internal static readonly object[] Value = new object[0];
    }
    internal sealed class NullPen
    {
        internal static readonly Pen Value = null;
    }
    internal sealed class DashedStyle
    {
        internal static DashStyle Get() { return DashStyles.Dash; }
    }
    internal sealed class DottedStyle
    {
        internal static DashStyle Get() { return DashStyles.Dot; }
    }
    internal sealed class SolidStyle
    {
        internal static DashStyle Get() { return DashStyles.Solid; }
    }
    internal sealed class SegmentAt
    {
        internal static PathSegment Get(List<PathSegment> segments, int index) { return segments[index]; }
    }
    internal sealed class GeometryListFactory
    {
        internal static List<StreamGeometry> Create() { return new List<StreamGeometry>(); }
    }
    internal sealed class GeometryFactory
    {
        internal static StreamGeometry Create() { return new StreamGeometry(); }
    }
    internal sealed class SegmentStart
    {
        internal static int Get(PathSegment segment) { return segment.Start; }
    }
    internal sealed class SegmentCount
    {
        internal static int Get(PathSegment segment) { return segment.Count; }
    }
    internal sealed class GeometryOpener
    {
        internal static StreamGeometryContext Open(StreamGeometry geometry) { return geometry.Open(); }
    }
    internal sealed class FigureStarter
    {
        internal static void Begin(StreamGeometryContext context, Point start, bool isFilled, bool isClosed) { context.BeginFigure(start, isFilled, isClosed); }
    }
    internal sealed class PolyLineWriter
    {
        internal static void PolyLineTo(StreamGeometryContext context, Point[] points, bool isStroked, bool isSmoothJoin) { context.PolyLineTo(points, isStroked, isSmoothJoin); }
    }
    internal sealed class ContextDisposal
    {
        internal static void Dispose(StreamGeometryContext context) { ((IDisposable)context).Dispose(); }
    }
    internal sealed class GeometryListAdder
    {
        internal static void Add(List<StreamGeometry> list, StreamGeometry geometry) { list.Add(geometry); }
    }
    internal sealed class PointArrayFactory
    {
        internal static Point[] CreatePointArray(int length) { return new Point[length]; }
    }
    internal sealed class PointArrayCopier
    {
        internal static void Copy(Point[] source, int sourceIndex, Point[] destination, int destinationIndex, int length) { Array.Copy(source, sourceIndex, destination, destinationIndex, length); }
    }
    internal sealed class VertexX
    {
        internal static double Get(ref Vertex vertex) { return vertex.X; }
    }
    internal sealed class VertexY
    {
        internal static double Get(ref Vertex vertex) { return vertex.Y; }
    }
    internal sealed class PointsTransformer
    {
        internal static void Transform(ref Matrix matrix, Point[] points) { matrix.Transform(points); }
    }
    internal sealed class CacheLookup
    {
        internal static bool Contains<TKey, TValue>(Dictionary<TKey, TValue> cache, TKey key) { return cache.ContainsKey(key); }
    }
    internal sealed class CacheStore
    {
        internal static void Set<TKey, TValue>(Dictionary<TKey, TValue> cache, TKey key, TValue value) { cache[key] = value; }
    }
    internal sealed class CacheRead
    {
        internal static TValue Get<TKey, TValue>(Dictionary<TKey, TValue> cache, TKey key) { return cache[key]; }
    }
    internal sealed class TypefaceFactory
    {
        internal static Typeface Create(FontFamily family, FontStyle style, FontWeight weight, FontStretch stretch) { return new Typeface(family, style, weight, stretch); }
    }
    internal sealed class NormalStretch
    {
        internal static FontStretch Get() { return FontStretches.Normal; }
    }
    internal sealed class FontFamilyFactory
    {
        internal static FontFamily Create(string familyName) { return new FontFamily(familyName); }
    }
    internal sealed class ItalicStyle
    {
        internal static FontStyle Get() { return FontStyles.Italic; }
    }
    internal sealed class NormalStyle
    {
        internal static FontStyle Get() { return FontStyles.Normal; }
    }
    internal sealed class BoldWeight
    {
        internal static FontWeight Get() { return FontWeights.Bold; }
    }
    internal sealed class NormalWeight
    {
        internal static FontWeight Get() { return FontWeights.Normal; }
    }
    internal sealed class ProjectionDistance
    {
        internal static Distance Get(Projection projection, PixelSize size) { return projection.GetDistance(size); }
    }
    internal sealed class DistanceRatio
    {
        internal static double Divide(Distance distance, Distance perPixel) { return distance / perPixel; }
    }
    internal sealed class DistanceScaler
    {
        internal static Distance Multiply(Distance distance, int factor) { return distance * factor; }
    }
    internal sealed class CurrentCultureFormat
    {
        internal static IFormatProvider Provider { get { return CultureInfo.CurrentCulture; } }
    }
}
