/*
 * A pointer to a spatial record, giving its target name, usage, mask and orientation. Each enum
 * reserves 255 as Null and leaves 0 unnamed, so a default value matches no member.
 */
using System;

namespace Zalvedor.Core.Enc
{
    public interface ISpatialPointer
    {
        Structures.Name TargetName { get; }
        Usage Usage { get; }
        Mask Mask { get; }
        Orientation Orientation { get; }
    }
    public enum Usage : byte
    {
        Exterior = 1,
        Interior = 2,
        ExteriorBoundary = 3,
        Null = Byte.MaxValue
    }
    public enum Mask : byte
    {
        Mask = 1, Show = 2, Null = Byte.MaxValue
    }
    public enum Orientation : byte
    {
        Forward = 1, Reverse = 2, Null = byte.MaxValue
    }
}
