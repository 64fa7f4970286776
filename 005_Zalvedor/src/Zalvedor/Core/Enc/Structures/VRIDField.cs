/*
 * Maps a VRID subfield onto 8 packed bytes: Name fills offsets 0 to 4, then an unaligned ushort at
 * 5 and one byte at 7.
 */
using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// Read from Subfield VRID.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    [Support.InteropMarker]
    public readonly struct VRIDField
    {
        [FieldOffset(0)]
        public readonly Name Name;

        [FieldOffset(5)]
        public readonly ushort RVER;

        [FieldOffset(7)]
        public readonly UpdateInstructionType RUIN;
    }
}
