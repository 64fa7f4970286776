/*
 * Holds one-line static helpers that create typed arrays, return array lengths as UIntPtr, cast
 * objects to reflection or attribute types, and supply runtime type handles. It also declares a
 * spatial query interface, two byte-packed structs whose intended sizes are given by
 * StructSizeAttribute, and static fields holding a memory-mapped file and a region index.
 */
using System;
using Zalvedor.Core.Geo;
namespace Tiles
{
internal sealed class SizeAttributeHandle
{
internal static RuntimeTypeHandle GetTypeHandle() => typeof(StructSizeAttribute).TypeHandle;
}
internal sealed class CylRectConverter
{
internal static Zalvedor.Core.Geo.CylRect ToCylRect(Coordinate coordinate) => Coordinate.ToCylRect(coordinate);
}
internal sealed class TypeArrayFactory
{
internal static Type[] Create(int length) => new Type[length];
}
internal sealed class MethodInfoCast
{
/// <summary>
/// A direct cast throws InvalidCastException when the object is not a MethodInfo, and returns null
/// for null input.
/// </summary>
internal static System.Reflection.MethodInfo AsMethodInfo(object value) => (System.Reflection.MethodInfo)value;
}
internal sealed class ObjectTypeHandle
{
internal static RuntimeTypeHandle GetTypeHandle() => typeof(object).TypeHandle;
}
internal sealed class TypeArrayLength
{
/// <summary>
/// Array lengths are never negative, so converting to UIntPtr keeps the value unchanged; a length
/// of 3 gives 3.
/// </summary>
internal static UIntPtr GetLength(Type[] array) => (UIntPtr)array.Length;
}
internal sealed class UShortArrayFactory
{
internal static UInt16[] Create(int length) => new UInt16[length];
}
internal sealed class LongArrayLength
{
internal static UIntPtr GetLength(Int64[] array) => (UIntPtr)array.Length;
}
internal sealed class DisposableCast
{
/// <summary>
/// The "as" operator gives null instead of throwing when the object does not implement IDisposable,
/// so callers must check the result.
/// </summary>
internal static System.IDisposable AsDisposable(object value) => value as IDisposable;
}
internal sealed class StringArrayLength
{
internal static UIntPtr GetLength(string[] array) => (UIntPtr)array.Length;
}
internal sealed class ConstructorInfoCast
{
internal static System.Reflection.ConstructorInfo AsConstructorInfo(object value) => (System.Reflection.ConstructorInfo)value;
}
internal sealed class StructResetter
{
/// <summary>
/// Assigning default writes zero to both Low and High through the ref, changing the caller's
/// variable.
/// </summary>
internal static void Reset(ref UShortPair pair) => pair = default(UShortPair);
}
internal sealed class FieldInfoArrayLength
{
internal static UIntPtr GetLength(System.Reflection.FieldInfo[] array) => (UIntPtr)array.Length;
}
internal sealed class StringArrayFactory
{
internal static string[] Create(int length) => new string[length];
}
internal sealed class LevelArrayFactory
{
internal static Level[] Create(int length) => new Level[length];
}
internal sealed class SizeAttributeCast
{
internal static StructSizeAttribute AsSizeAttribute(object value) => (StructSizeAttribute)value;
}
internal sealed class TileArrayFactory
{
internal static TileBlock[] Create(int length) => new TileBlock[length];
}
internal sealed class UShortCast
{
/// <summary>
/// Unboxing succeeds only for a boxed UInt16: a boxed int such as 5 throws InvalidCastException,
/// and null throws NullReferenceException.
/// </summary>
internal static UInt16 AsUShort(object value) => (UInt16)value;
}
internal sealed class LongArrayFactory
{
internal static Int64[] Create(int length) => new Int64[length];
}
internal sealed class ObjectArrayFactory
{
internal static object[] Create(int length) => new object[length];
}
internal sealed class UIntArrayLength
{
internal static UIntPtr GetLength(UInt32[] array) => (UIntPtr)array.Length;
}
internal sealed class PointArrayLength
{
internal static UIntPtr GetLength(Zalvedor.Core.Geo.SPoint[] array) => (UIntPtr)array.Length;
}
internal sealed class ByteArrayFactory
{
internal static byte[] Create(int length) => new byte[length];
}
internal sealed class ParameterInfoArrayLength
{
internal static UIntPtr GetLength(System.Reflection.ParameterInfo[] array) => (UIntPtr)array.Length;
}
internal sealed class UIntArrayFactory
{
internal static UInt32[] Create(int length) => new UInt32[length];
}
internal sealed class CharArrayFactory
{
internal static Char[] Create(int length) => new Char[length];
}
internal sealed class MulticastDelegateHandle
{
internal static RuntimeTypeHandle GetTypeHandle() => typeof(MulticastDelegate).TypeHandle;
}
internal sealed class CellItemArrayLength
{
internal static UIntPtr GetLength(CellItem[] array) => (UIntPtr)array.Length;
}
internal sealed class LevelArrayLength
{
internal static UIntPtr GetLength(Level[] array) => (UIntPtr)array.Length;
}
internal sealed class EdgeArrayLength
{
internal static UIntPtr GetLength(Edge[] array) => (UIntPtr)array.Length;
}
internal sealed class ByteArrayLength
{
internal static UIntPtr GetLength(byte[] array) => (UIntPtr)array.Length;
}
internal sealed class MappedData
{
/// <summary>
/// The static field is shared by all code in the process and stays null until something assigns it.
/// </summary>
internal static System.IO.MemoryMappedFiles.MemoryMappedFile Mapping;
}
public interface ISpatialQuery<T> : IDataSource
{
void Reset();
/// <summary>
/// Takes a selector and a target layer and queries the given tile sources; Reset is declared
/// separately from Query.
/// </summary>
void Query(FeatureSelector<T> selector, MapLayer layer, System.Collections.Generic.IEnumerable<ITileSource<T>> sources);
}
/// <summary>
/// Sequential layout with Pack = 1 keeps the fields in declaration order with no padding, so Low
/// and High fill exactly the 4 bytes declared.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
[StructSizeAttribute(4)]
internal struct UShortPair
{
public UInt16 Low;
public UInt16 High;
}
internal sealed class RegionIndex
{
internal static RegionInfo Index;
}
/// <summary>
/// Apart from the three Coordinate fields, the fields take 52 bytes, so the declared size of 100
/// holds only if each Coordinate is 16 bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
[StructSizeAttribute(100)]
internal struct FileHeader
{
public UInt32 Magic, Version;
public UInt64 Timestamp;
public Coordinate MinCorner;
public Coordinate MaxCorner;
public Coordinate Origin;
public UInt32 RecordCount;
public UInt32 IndexOffset;
public UInt32 DataOffset;
public UInt32 DataLength;
/// <summary>
/// The single Flags byte and the three reserved bytes together fill 4 bytes, so Checksum follows
/// directly after them with no gap.
/// </summary>
public Byte Flags;
public Byte Reserved1;
public Byte Reserved2;
public Byte Reserved3;
public UInt32 Checksum;
public UInt32 Crc;
public UInt32 Revision;
public UInt32 Padding;
}
}
