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
    internal sealed class FrameFactory
    {
        internal static Projection Create(Zalvedor.Draw.Transform transform) { return new Projection(transform); }
    }
    internal sealed class SystemParametersHandleHelper
    {
        internal static RuntimeTypeHandle GetTypeHandle01() { return typeof(SystemParameters).TypeHandle; }
    }
    internal sealed class ObjectPoolHolder
    {
        internal static readonly object[] Pool = new object[0];
    }
    internal sealed class PenHolder2
    {
        internal static readonly Pen DefaultPen = null;
    }
    internal sealed class PathHolder
    {
        internal static DashStyle Invoke() { return DashStyles.Dash; }
    }
    internal sealed class SliderHolder
    {
        internal static DashStyle Invoke() { return DashStyles.Dot; }
    }
    internal sealed class SingletonHolder72
    {
        internal static DashStyle Invoke() { return DashStyles.Solid; }
    }
    internal sealed class ToolbarHolder
    {
        internal static PathSegment Invoke(List<PathSegment> segments, int index) { return segments[index]; }
    }
    internal sealed class SizeHolder
    {
        internal static List<StreamGeometry> Call() { return new List<StreamGeometry>(); }
    }
    internal sealed class ActionHolder
    {
        internal static StreamGeometry Call() { return new StreamGeometry(); }
    }
    internal sealed class ExtensionHolder
    {
        internal static int Invoke(PathSegment segment) { return segment.Start; }
    }
    internal sealed class SingletonHolder392
    {
        internal static int Invoke(PathSegment segment) { return segment.Count; }
    }
    internal sealed class StoryboardHolder
    {
        internal static StreamGeometryContext Invoke(StreamGeometry geometry) { return geometry.Open(); }
    }
    internal sealed class FilterHolder
    {
        internal static void Invoke(StreamGeometryContext context, Point start, bool isFilled, bool isClosed) { context.BeginFigure(start, isFilled, isClosed); }
    }
    internal sealed class GaugeHolder
    {
        internal static void Invoke(StreamGeometryContext context, Point[] points, bool isStroked, bool isSmoothJoin) { context.PolyLineTo(points, isStroked, isSmoothJoin); }
    }
    internal sealed class SingletonHolder482
    {
        internal static void Invoke(StreamGeometryContext context) { ((IDisposable)context).Dispose(); }
    }
    internal sealed class SummaryHolder
    {
        internal static void Invoke(List<StreamGeometry> list, StreamGeometry geometry) { list.Add(geometry); }
    }
    internal sealed class PointArrayFactory
    {
        internal static Point[] CreatePointArray(int length) { return new Point[length]; }
    }
    internal sealed class SingletonHolder462
    {
        internal static void Call(Point[] source, int sourceIndex, Point[] destination, int destinationIndex, int length) { Array.Copy(source, sourceIndex, destination, destinationIndex, length); }
    }
    internal sealed class SingletonHolder48
    {
        internal static double Call(ref Vertex vertex) { return vertex.X; }
    }
    internal sealed class SingletonHolder71
    {
        internal static double Call(ref Vertex vertex) { return vertex.Y; }
    }
    internal sealed class CredentialHolder
    {
        internal static void Call(ref Matrix matrix, Point[] points) { matrix.Transform(points); }
    }
    internal sealed class CacheLookup
    {
        internal static bool Invoke<TKey, TValue>(Dictionary<TKey, TValue> cache, TKey key) { return cache.ContainsKey(key); }
    }
    internal sealed class CacheStore
    {
        internal static void Invoke<TKey, TValue>(Dictionary<TKey, TValue> cache, TKey key, TValue value) { cache[key] = value; }
    }
    internal sealed class CacheRead
    {
        internal static TValue Invoke<TKey, TValue>(Dictionary<TKey, TValue> cache, TKey key) { return cache[key]; }
    }
    internal sealed class HistogramHolder
    {
        internal static Typeface Call(FontFamily family, FontStyle style, FontWeight weight, FontStretch stretch) { return new Typeface(family, style, weight, stretch); }
    }
    internal sealed class SingletonHolder05
    {
        internal static FontStretch Call() { return FontStretches.Normal; }
    }
    internal sealed class SingletonHolder39
    {
        internal static FontFamily Call(string familyName) { return new FontFamily(familyName); }
    }
    internal sealed class SingletonHolder552
    {
        internal static FontStyle Call() { return FontStyles.Italic; }
    }
    internal sealed class SingletonHolder582
    {
        internal static FontStyle Call() { return FontStyles.Normal; }
    }
    internal sealed class SingletonHolder342
    {
        internal static FontWeight Call() { return FontWeights.Bold; }
    }
    internal sealed class SingletonHolder402
    {
        internal static FontWeight Call() { return FontWeights.Normal; }
    }
    internal sealed class BinderHolder
    {
        internal static Distance Invoke(Projection projection, PixelSize size) { return projection.GetDistance(size); }
    }
    internal sealed class SingletonHolder092
    {
        internal static double Invoke(Distance distance, Distance perPixel) { return distance / perPixel; }
    }
    internal sealed class SingletonHolder08
    {
        internal static Distance Invoke(Distance distance, int factor) { return distance * factor; }
    }
    internal sealed class FormatHolder
    {
        internal static IFormatProvider Provider { get { return CultureInfo.CurrentCulture; } }
    }
}
