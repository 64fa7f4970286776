/*
 * Maps a VRPT subfield onto 9 packed bytes, with Name in the first 5 and one byte for each
 * remaining member.
 */
using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// Read from Subfield VRPT.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 9)]
    [Support.InteropMarker]
    public readonly struct VRPTField
    {
        [FieldOffset(0)]
        public readonly Name Name;

        [FieldOffset(5)]
        public readonly Orientation ORNT;

        [FieldOffset(6)]
        public readonly Usage USAG;

        /// <summary>
        /// TOPI sits between USAG and MASK, so MASK moves from FSPTField's offset 7 to offset 8.
        /// </summary>
        [FieldOffset(7)]
        public readonly Topology TOPI;

        [FieldOffset(8)]
        public readonly Mask MASK;
    }
}
