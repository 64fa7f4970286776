using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// Struct for reading Spatial-Field 2D-Coordinate subfield
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    [Support.InteropMarker]
    public readonly struct SG2DField
    {
        /// <summary>
        /// Y is stored before X, so reading the first int as X swaps the axes.
        /// </summary>
        [FieldOffset(0)]
        public readonly int YCOO;

        [FieldOffset(4)]
        public readonly int XCOO;
    }
}
