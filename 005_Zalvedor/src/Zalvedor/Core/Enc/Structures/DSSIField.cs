/*
 * Gives a DSSI subfield a fixed 35-byte layout: Pack = 1 with explicit offsets puts every field at
 * a set byte position, with no padding.
 */
using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// Read from Subfield DSSI.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 35)]
    [Support.InteropMarker]
    public readonly struct DSSIField
    {
        [FieldOffset(0)]
        public readonly DataStructure Structure;

        [FieldOffset(1)]
        public readonly byte AALL;

        [FieldOffset(2)]
        public readonly byte NALL;

        /// <summary>
        /// The eight uint fields sit 4 bytes apart from offset 3 and are unaligned; the last, at
        /// 31, ends at byte 35, which matches Size.
        /// </summary>
        [FieldOffset(3)]
        public readonly uint NOMR;

        [FieldOffset(7)]
        public readonly uint NOCR;

        [FieldOffset(11)]
        public readonly uint NOGR;

        [FieldOffset(15)]
        public readonly uint NOLR;

        [FieldOffset(19)]
        public readonly uint NOIN;

        [FieldOffset(23)]
        public readonly uint ConnectedNodeCount;

        [FieldOffset(27)]
        public readonly uint NOED;

        [FieldOffset(31)]
        public readonly uint NOFA;
    }
}
