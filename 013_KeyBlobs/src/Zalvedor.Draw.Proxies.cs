using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
namespace Zalvedor.Draw
{
    internal sealed class NullableValueReader
    {
        internal static MarkerCategory Get(ref MarkerCategory? value) { return value.Value; }
    }
    internal sealed class NullableHasValueReader
    {
        internal static bool Get(ref MarkerCategory? value) { return value.HasValue; }
    }
    internal sealed class Errors
    {
        internal static NotSupportedException NotSupported() { return new NotSupportedException(); }
    }
    internal sealed class SceneManager
    {
        internal static void Register(SceneHost host, Scene scene) { host.Scene = scene; }
    }
    internal sealed class ListLockFactory
    {
        internal static object Create() { return new object(); }
    }
    internal sealed class HitTestModeSetter
    {
        internal static void Set(HitTestTarget target, HitTestKind mode) { target.HitTestMode = mode; }
    }
    internal sealed class PointLists
    {
        internal static List<Zalvedor.Core.Geo.SPoint> Create() { return new List<Zalvedor.Core.Geo.SPoint>(); }
    }
    internal sealed class PointListWriter
    {
        internal static void Add(List<Zalvedor.Core.Geo.SPoint> list, Zalvedor.Core.Geo.SPoint point) { list.Add(point); }
    }
    internal sealed class FeatureLists
    {
        internal static List<MarkerBase> Create() { return new List<MarkerBase>(); }
    }
    internal sealed class FeatureListWriter
    {
        internal static void Add(List<MarkerBase> list, MarkerBase item) { list.Add(item); }
    }
    internal sealed class StyleWriter
    {
        internal static void Apply(MarkerBase item, string feature) { item.Feature = feature; }
    }
    internal sealed class GeoPoints
    {
        internal static Zalvedor.Core.Geo.GeoPoint Create(double lat, double lon, Zalvedor.Core.Geo.AngleUnits units) { return new Zalvedor.Core.Geo.GeoPoint(lat, lon, units); }
    }
    internal sealed class GeoProjector
    {
        internal static Zalvedor.Core.Geo.GeoPix.PixelPointF ProjectPoint(Zalvedor.Core.Geo.GeoPoint point, Projection projection) { return projection.GeoToPixel(point); }
        internal static ProjectedRing ProjectRing(Polygon polygon, Projection projection) { return polygon.ProjectRing(projection); }
        internal static Container ProjectSource(PolygonSource source, Projection projection) { return source.Project(projection); }
    }
    /// <summary>
    /// The named colours RegionLayer reads. Their values are not in the tree, so each throws;
    /// RegionLayer reads its hidden data before any of these.
    /// </summary>
    internal sealed class StyleDefaults
    {
        internal static MarkerCategory FirstFill { get { throw NotInTree("FirstFill"); } }
        internal static MarkerCategory SecondFill { get { throw NotInTree("SecondFill"); } }
        internal static MarkerCategory ThirdFill { get { throw NotInTree("ThirdFill"); } }
        internal static MarkerCategory LineColor { get { throw NotInTree("LineColor"); } }
        internal static MarkerCategory BoundsColor { get { throw NotInTree("BoundsColor"); } }
        internal static MarkerCategory DefaultColor { get { throw NotInTree("DefaultColor"); } }
        internal static MarkerCategory AreaColor { get { throw NotInTree("AreaColor"); } }
        internal static MarkerCategory TitleColor { get { throw NotInTree("TitleColor"); } }
        internal static MarkerCategory CaptionColor { get { throw NotInTree("CaptionColor"); } }
        internal static MarkerCategory PixelMarkerColor { get { throw NotInTree("PixelMarkerColor"); } }
        internal static MarkerCategory RingColor { get { throw NotInTree("RingColor"); } }
        internal static MarkerCategory PointColor { get { throw NotInTree("PointColor"); } }
        internal static MarkerCategory OutlineColor { get { throw NotInTree("OutlineColor"); } }
        private static NotSupportedException NotInTree(string name) { return new NotSupportedException(string.Concat("The colour StyleDefaults.", name, " is not in the tree.")); }
    }
    internal sealed class AssemblyNameReader
    {
        internal static string GetFullName(Assembly assembly) { return assembly.FullName; }
    }
    internal sealed class StringSearch
    {
        internal static int IndexOf(string text, char value) { return text.IndexOf(value); }
    }
    internal sealed class StringLocator
    {
        internal static int IndexOf(string text, string value) { return text.IndexOf(value, StringComparison.Ordinal); }
    }
    internal sealed class StringSlicer
    {
        internal static string Substring(string text, int start, int length) { return text.Substring(start, length); }
    }
    internal sealed class StringCharReader
    {
        internal static char CharAt(string text, int index) { return text[index]; }
    }
    internal sealed class EmptyByteArrays
    {
        internal static readonly byte[] Value = new byte[0];
    }
    internal sealed class HexParser
    {
        internal static long Parse(string text, NumberStyles style) { return long.Parse(text, style); }
    }
    internal sealed class LongToBytes
    {
        internal static byte[] Convert(long value) { return BitConverter.GetBytes(value); }
    }
    internal sealed class ByteOrderReverser
    {
        internal static void Reverse(byte[] buffer) { Array.Reverse(buffer); }
    }
    internal sealed class LockAcquirer
    {
        internal static void Enter(object lockObject) { Monitor.Enter(lockObject); }
    }
    internal sealed class LockReleaser
    {
        internal static void Exit(object lockObject) { Monitor.Exit(lockObject); }
    }
    internal sealed class SyncRootFactory
    {
        internal static object Create() { return new object(); }
    }
    internal sealed class NoStream
    {
        internal static readonly MemoryStream Value = null;
    }
    internal sealed class MemoryStreamFactory
    {
        internal static MemoryStream Create(int capacity) { return new MemoryStream(capacity); }
    }
    internal sealed class MemoryStreamExporter
    {
        internal static byte[] ToArray(MemoryStream stream) { return stream.ToArray(); }
    }
    internal sealed class StreamByteReader
    {
        internal static int ReadByte(Stream stream) { return stream.ReadByte(); }
    }
    internal sealed class StreamBlockReader
    {
        internal static int Read(Stream stream, byte[] buffer, int offset, int count) { return stream.Read(buffer, offset, count); }
    }
    internal sealed class StreamBlockWriter
    {
        internal static void Write(Stream stream, byte[] buffer, int offset, int count) { stream.Write(buffer, offset, count); }
    }
    internal sealed class StreamLengthReader
    {
        internal static long Get(Stream stream) { return stream.Length; }
    }
    internal sealed class StreamPositionReader
    {
        internal static long Get(Stream stream) { return stream.Position; }
    }
    internal sealed class StreamPositionSetter
    {
        internal static void Set(Stream stream, long position) { stream.Position = position; }
    }
    internal sealed class CapacityAdjuster
    {
        internal static void Set(MemoryStream stream, int capacity) { stream.Capacity = capacity; }
    }
    internal sealed class ByteArrayFactory
    {
        internal static byte[] Create(int length) { return new byte[length]; }
    }
    internal sealed class ArrayLengthReader
    {
        internal static int Get(Array array) { return array.Length; }
    }
    internal sealed class DesProviderFactory
    {
        internal static DESCryptoServiceProvider Create() { return new DESCryptoServiceProvider(); }
    }
    internal sealed class DesKeyAssigner
    {
        internal static void Assign(DESCryptoServiceProvider des, byte[] key) { des.Key = key; }
    }
    internal sealed class DesIvAssigner
    {
        internal static void Assign(DESCryptoServiceProvider des, byte[] iv) { des.IV = iv; }
    }
    internal sealed class DesDecryptorFactory
    {
        internal static ICryptoTransform Create(DESCryptoServiceProvider des) { return des.CreateDecryptor(); }
    }
    internal sealed class InputBlockSizeReader
    {
        internal static int Get(ICryptoTransform transform) { return transform.InputBlockSize; }
    }
    internal sealed class OutputBlockSizeReader
    {
        internal static int Get(ICryptoTransform transform) { return transform.OutputBlockSize; }
    }
    internal sealed class CryptoBlockTransformer
    {
        internal static int TransformBlock(ICryptoTransform transform, byte[] input, int inputOffset, int count, byte[] output, int outputOffset) { return transform.TransformBlock(input, inputOffset, count, output, outputOffset); }
    }
    internal sealed class CryptoFinalBlockTransformer
    {
        internal static byte[] TransformFinalBlock(ICryptoTransform transform, byte[] input, int offset, int count) { return transform.TransformFinalBlock(input, offset, count); }
    }
    internal sealed class CallingAssemblyProvider
    {
        internal static Assembly Get() { return Assembly.GetCallingAssembly(); }
    }
    internal sealed class DeflateStreamFactory
    {
        internal static DeflateStream Create(Stream stream, CompressionMode mode) { return new DeflateStream(stream, mode); }
    }
}
