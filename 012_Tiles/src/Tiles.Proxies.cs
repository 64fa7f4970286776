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
    internal sealed class EmptyHolder01
    {
        internal static CylRect Invoke() { return CylRect.Coverage; }
    }
    internal sealed class EmptyHolder03
    {
        internal static void Invoke(object value) { Console.WriteLine(value); }
    }
    internal sealed class EmptyHolder05
    {
        internal static SPoint Invoke(ref TileBlock block) { return block.BoundingBox.Center; }
    }
    internal sealed class EmptyHolder10
    {
        internal static int Invoke(ref PathPoint point) { return point.Count; }
    }
    internal sealed class EmptyHolder14
    {
        internal static bool Invoke(ref CylRect outer, ref CylRect inner) { return outer.Contains(inner.Min) && outer.Contains(inner.Max); }
    }
    internal sealed class EmptyHolder15
    {
        internal static int Invoke(int value) { return Math.Abs(value); }
    }
    internal sealed class EmptyHolder21
    {
        internal static int Invoke(AffinePointIndex index) { return index.GeometryByte; }
    }
    internal sealed class EmptyHolder27
    {
        internal static int Invoke(int count) { return Math.Abs(count); }
    }
    internal sealed class Holder006
    {
        internal static NotSupportedException Invoke(string message) { return new NotSupportedException(message); }
    }
    internal sealed class Holder008
    {
        internal static void Call(MemoryMappedFile file) { file.Dispose(); }
    }
    internal sealed class Holder009
    {
        internal static SafeHandle Call(MemoryMappedViewAccessor view) { return view.SafeMemoryMappedViewHandle; }
    }
    internal sealed class Marker
    {
        internal static SafeHandle Call(MemoryMappedFile file) { return file.SafeMemoryMappedFileHandle; }
    }
    internal sealed class SharedHolder23
    {
        internal static void Call(SafeHandle handle) { handle.Dispose(); }
    }
    internal sealed class Monitor
    {
        internal static void Call(MemoryMappedViewAccessor view) { view.Dispose(); }
    }
    internal sealed class Holder041
    {
        internal static string Invoke(string name, char suffix) { return string.Concat(name, suffix.ToString()); }
    }
    internal sealed class Holder046
    {
        internal static string Call(MobileOperator settings) { return settings.Acronym; }
    }
    internal sealed class Holder047
    {
        internal static bool Invoke(ref CylRect inner, ref CylRect outer) { return outer.Contains(inner.Min) && outer.Contains(inner.Max); }
    }
    internal sealed class Holder052
    {
        internal static TileDescriptor Call(TileGeoSource source) { return source.FeatureHeader; }
    }
    internal sealed class Holder058
    {
        internal static FileStream Invoke(string path, FileMode mode, FileAccess access, FileShare share) { return new FileStream(path, mode, access, share); }
    }
    internal sealed class Holder061
    {
        internal static ArgumentOutOfRangeException Invoke() { return new ArgumentOutOfRangeException(); }
    }
    internal sealed class Holder063
    {
        internal static long Invoke(AffinePointIndex index) { return index.PositionBase; }
    }
    internal sealed class Holder079
    {
        internal static void Invoke(string text) { Console.Write(text); }
    }
    internal sealed class Holder088
    {
        internal static MemoryMappedViewAccessor Accessor;
    }
    internal sealed class MappingHolder
    {
        internal static MemoryMappedFile Mapping;
    }
    internal sealed class Holder095
    {
        internal static Catalogue Invoke(CatalogueReader reader) { return reader.Registry; }
    }
    internal sealed class Holder110
    {
        internal static SPoint Invoke(ref PathPoint point) { return point.Bbox.Center; }
    }
    internal sealed class Holder112
    {
        internal static MemoryReader Invoke(AffinePointIndex index) { return index.Accessor; }
    }
    internal sealed class Mapper
    {
        internal static MemoryMappedFile Invoke(FileStream stream, string mapName, long capacity, MemoryMappedFileAccess access, HandleInheritability inheritability, bool leaveOpen) { return MemoryMappedFile.CreateFromFile(stream, mapName, capacity, access, inheritability, leaveOpen); }
    }
    internal sealed class SharedHolder04
    {
        internal static MemoryMappedViewAccessor Call(MemoryMappedFile file, long offset, long size, MemoryMappedFileAccess access) { return file.CreateViewAccessor(offset, size, access); }
    }
    internal sealed class SharedHolder12
    {
        internal static void Call(FileStream stream) { stream.Dispose(); }
    }
    internal sealed class Codec
    {
        internal static Guid Invoke() { return Guid.NewGuid(); }
    }
    internal sealed class Router
    {
        internal static void Invoke<T>(T[] items) { Array.Reverse(items); }
    }
}
