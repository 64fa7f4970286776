/*
 * Lays out an FSPT subfield as 8 packed bytes: 5 bytes for Name at offset 0, then one byte each
 * for ORNT, USAG and MASK.
 */
using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// Read from Subfield FSPT.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    [Support.InteropMarker]
    public readonly struct FSPTField
    {
        [FieldOffset(0)]
        public readonly Name Name;

        [FieldOffset(5)]
        public readonly Orientation ORNT;

        [FieldOffset(6)]
        public readonly Usage USAG;

        [FieldOffset(7)]
        public readonly Mask MASK;
    }
}
