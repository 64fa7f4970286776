using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// Update control field (SGCC, VRPC, FSPC or FFPC): instruction (one byte), 1-based index and
    /// count of the items it applies to (two bytes each).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 5)]
    [Support.InteropMarker]
    public readonly struct UpdateInstruction
    {
        private readonly UpdateInstructionType type;
        private readonly ushort index;
        private readonly ushort count;

        public UpdateInstruction(UpdateInstructionType type, ushort index, ushort count)
        {
            this.type = type;
            this.index = index;
            this.count = count;
        }

        public UpdateInstructionType Type => type;

        public ushort Index => index;

        /// <summary>
        /// The number of items the instruction applies to.
        /// </summary>
        public ushort TopIndex => count;

        /// <summary>
        /// True for the default value, when no control field was read.
        /// </summary>
        public bool IsEmpty => type == 0;

        public override string ToString() => $"{type} {index}+{count}";
    }
}
