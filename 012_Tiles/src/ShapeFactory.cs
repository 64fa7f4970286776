/*
 * Builds a lookup catalogue with seven entries. Each entry pairs a 16-bit key, read as a 32-bit
 * integer from the resource buffer, with two strings from the length-prefixed string reader. The
 * builder collects the entries in the order of the calls below, and Build turns them into the
 * returned catalogue.
 */
using Zalvedor.Core.Geo;
namespace Tiles
{
public sealed class ShapeFactory
{
/// <summary>
/// Each call creates a new builder, so every call returns a separate catalogue.
/// </summary>
public static Catalogue BuildShape()
{
CatalogBuilder builder = new CatalogBuilder();
// The integer offsets step by four (1364, 1368, up to 1388), one 32-bit value per entry. In the
// default unchecked context the ushort cast keeps only the low 16 bits, so 65536 would become 0.
builder.Add((ushort)ResourceBuffer.ReadInt32(1364), PrefixedStringReader.ReadString(2629), PrefixedStringReader.ReadString(2642));
builder.Add((ushort)ResourceBuffer.ReadInt32(1368), PrefixedStringReader.ReadString(1915), PrefixedStringReader.ReadString(2655));
builder.Add((ushort)ResourceBuffer.ReadInt32(1372), PrefixedStringReader.ReadString(1902), PrefixedStringReader.ReadString(2664));
builder.Add((ushort)ResourceBuffer.ReadInt32(1376), PrefixedStringReader.ReadString(1876), PrefixedStringReader.ReadString(2683));
builder.Add((ushort)ResourceBuffer.ReadInt32(1380), PrefixedStringReader.ReadString(2694), PrefixedStringReader.ReadString(2707));
builder.Add((ushort)ResourceBuffer.ReadInt32(1384), PrefixedStringReader.ReadString(1889), PrefixedStringReader.ReadString(2746));
builder.Add((ushort)ResourceBuffer.ReadInt32(1388), PrefixedStringReader.ReadString(1928), PrefixedStringReader.ReadString(2783));
return builder.Build();
}
}
}
