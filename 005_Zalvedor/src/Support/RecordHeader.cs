/*
 * Read-only 24-byte header whose fields sit at fixed, packed byte offsets, so the struct can be
 * laid directly over raw record bytes.
 */
using Zalvedor.Core.Enc.Structures;
using System.Runtime.InteropServices;

namespace Support
{
    /// <summary>
    /// Size pins the struct at 24 bytes, and checksum at offset 20 fills the last four.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 24)]
    internal readonly struct RecordHeader
    {
        [FieldOffset(0)]
        public readonly Name name;
        /// <summary>
        /// formatCode at offset 5 leaves bytes 0 to 4 for name, so a Name wider than five bytes
        /// would overlap the fields after it.
        /// </summary>
        [FieldOffset(5)]
        public readonly byte formatCode;
        [FieldOffset(6)]
        public readonly byte channel;
        [FieldOffset(7)]
        public readonly byte sequence;
        [FieldOffset(8)]
        public readonly uint dataOffset;
        [FieldOffset(12)]
        public readonly byte level;
        [FieldOffset(13)]
        public readonly byte ordinal;
        [FieldOffset(14)]
        public readonly byte group;
        [FieldOffset(15)]
        public readonly byte flags;
        [FieldOffset(16)]
        public readonly uint recordCount;
        [FieldOffset(20)]
        public readonly uint checksum;
    }
}
