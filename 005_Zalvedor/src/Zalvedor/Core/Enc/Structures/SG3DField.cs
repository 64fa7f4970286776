/*
 * Lays out a 3D coordinate subfield as three packed int values in 12 bytes.
 */
using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// Struct for reading Spatial-Field 3D-Coordinate subfield
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 12)]
    [Support.InteropMarker]
    public readonly struct SG3DField
    {
        [FieldOffset(0)]
        public readonly int YCOO;

        [FieldOffset(4)]
        public readonly int XCOO;

        /// <summary>
        /// Y and X keep SG2DField's offsets, so Elevation is appended at byte 8.
        /// </summary>
        [FieldOffset(8)]
        public readonly int Elevation;
    }
}
