using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using Zalvedor.Core.Geo;
namespace Tiles
{
    internal sealed class StreamDecoder
    {
        /// <summary>
        /// No decoder is held by this assembly or those it references, so the resource is read as it stands.
        /// </summary>
        internal static byte[] Decode(long keyId, Stream input)
        {
            MemoryStream copy = new MemoryStream();
            input.CopyTo(copy);
            return copy.ToArray();
        }
    }
    internal sealed class CoverageRect
    {
        internal static CylRect Get() { return CylRect.Coverage; }
    }
    internal sealed class ConsoleLineWriter
    {
        internal static void WriteLine(object value) { Console.WriteLine(value); }
    }
    internal sealed class BlockCenter
    {
        internal static SPoint Get(ref TileBlock block) { return block.BoundingBox.Center; }
    }
    internal sealed class PathPointCount
    {
        internal static int Get(ref PathPoint point) { return point.Count; }
    }
    internal sealed class RectContainsRect
    {
        internal static bool Test(ref CylRect outer, ref CylRect inner) { return outer.Contains(inner.Min) && outer.Contains(inner.Max); }
    }
    internal sealed class AbsValue
    {
        internal static int Of(int value) { return Math.Abs(value); }
    }
    internal sealed class IndexGeometryByte
    {
        internal static int Get(AffinePointIndex index) { return index.GeometryByte; }
    }
    internal sealed class Magnitude
    {
        internal static int Of(int count) { return Math.Abs(count); }
    }
    internal sealed class NotSupportedError
    {
        internal static NotSupportedException Create(string message) { return new NotSupportedException(message); }
    }
    internal sealed class MappingDisposal
    {
        internal static void Dispose(MemoryMappedFile file) { file.Dispose(); }
    }
    internal sealed class ViewHandle
    {
        internal static SafeHandle Get(MemoryMappedViewAccessor view) { return view.SafeMemoryMappedViewHandle; }
    }
    internal sealed class MappingHandle
    {
        internal static SafeHandle Get(MemoryMappedFile file) { return file.SafeMemoryMappedFileHandle; }
    }
    internal sealed class HandleDisposal
    {
        internal static void Dispose(SafeHandle handle) { handle.Dispose(); }
    }
    internal sealed class ViewDisposal
    {
        internal static void Dispose(MemoryMappedViewAccessor view) { view.Dispose(); }
    }
    internal sealed class SuffixAppender
    {
        internal static string Append(string name, char suffix) { return string.Concat(name, suffix.ToString()); }
    }
    internal sealed class OperatorAcronym
    {
        internal static string Get(MobileOperator settings) { return settings.Acronym; }
    }
    internal sealed class RectWithinRect
    {
        internal static bool Test(ref CylRect inner, ref CylRect outer) { return outer.Contains(inner.Min) && outer.Contains(inner.Max); }
    }
    internal sealed class SourceFeatureHeader
    {
        internal static TileDescriptor Get(TileGeoSource source) { return source.FeatureHeader; }
    }
    internal sealed class FileStreamOpener
    {
        internal static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share) { return new FileStream(path, mode, access, share); }
    }
    internal sealed class OutOfRangeError
    {
        internal static ArgumentOutOfRangeException Create() { return new ArgumentOutOfRangeException(); }
    }
    internal sealed class IndexPositionBase
    {
        internal static long Get(AffinePointIndex index) { return index.PositionBase; }
    }
    internal sealed class ConsoleTextWriter
    {
        internal static void Write(string text) { Console.Write(text); }
    }
    internal sealed class ViewAccessorHolder
    {
        internal static MemoryMappedViewAccessor Accessor;
    }
    internal sealed class MappingHolder
    {
        internal static MemoryMappedFile Mapping;
    }
    internal sealed class ReaderRegistry
    {
        internal static Catalogue Get(CatalogueReader reader) { return reader.Registry; }
    }
    internal sealed class PathPointCenter
    {
        internal static SPoint Get(ref PathPoint point) { return point.Bbox.Center; }
    }
    internal sealed class IndexAccessor
    {
        internal static MemoryReader Get(AffinePointIndex index) { return index.Accessor; }
    }
    internal sealed class MappingFactory
    {
        internal static MemoryMappedFile CreateFromFile(FileStream stream, string mapName, long capacity, MemoryMappedFileAccess access, HandleInheritability inheritability, bool leaveOpen) { return MemoryMappedFile.CreateFromFile(stream, mapName, capacity, access, inheritability, leaveOpen); }
    }
    internal sealed class ViewAccessorFactory
    {
        internal static MemoryMappedViewAccessor Create(MemoryMappedFile file, long offset, long size, MemoryMappedFileAccess access) { return file.CreateViewAccessor(offset, size, access); }
    }
    internal sealed class StreamDisposal
    {
        internal static void Dispose(FileStream stream) { stream.Dispose(); }
    }
    internal sealed class GuidFactory
    {
        internal static Guid NewGuid() { return Guid.NewGuid(); }
    }
    internal sealed class ArrayReversal
    {
        internal static void Reverse<T>(T[] items) { Array.Reverse(items); }
    }
}
