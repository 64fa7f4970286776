using System.IO;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// Intended usage (INTU, navigational purpose) of a cell, 1 (overview) to 6 (berthing).
    /// </summary>
    public readonly struct IntendedUsage
    {
        private readonly byte code;

        public IntendedUsage(byte code) => this.code = code;

        public byte Code => code;

        public bool IsValid => code > 0;

        /// <summary>
        /// ENC cell names carry the usage band as their third character, e.g. "GB100001" is 1.
        /// </summary>
        public static IntendedUsage FromCellName(string cellName)
        {
            var name = Path.GetFileName(cellName ?? string.Empty);
            if (name.Length > 2 && name[2] >= '0' && name[2] <= '9')
                return new IntendedUsage((byte)(name[2] - '0'));
            return default;
        }

        public override string ToString() => code.ToString();
    }
}
