/*
 * Maps a FRID subfield onto 12 packed bytes, with each member at a fixed byte offset.
 */
using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// Read from Subfield FRID.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 12)]
    [Support.InteropMarker]
    public readonly struct FRIDField
    {
        /// <summary>
        /// The offsets leave 5 bytes for Name and one byte each for PRIM and GRUP before the
        /// unaligned ushort at 7.
        /// </summary>
        [FieldOffset(0)]
        public readonly Name Name;

        [FieldOffset(5)]
        public readonly Primitive PRIM;

        [FieldOffset(6)]
        public readonly Group GRUP;

        [FieldOffset(7)]
        public readonly ushort ObjectLabel;

        [FieldOffset(9)]
        public readonly ushort RVER;

        [FieldOffset(11)]
        public readonly UpdateInstructionType RUIN;
    }
}
