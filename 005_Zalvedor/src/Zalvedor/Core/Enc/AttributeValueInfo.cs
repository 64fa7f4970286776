/*
 * Pairs an attribute value code with its display name.
 */
using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc
{
    [StructLayout(LayoutKind.Auto)]
    public readonly struct AttributeValueInfo
    {
        private readonly string name;
        private readonly ushort code;

        public AttributeValueInfo(ushort code, string name)
        {
            this.code = code;
            this.name = name;
        }

        public ushort Code => code;
        /// <summary>
        /// A null name, as in default(AttributeValueInfo), falls back to text like "UNKNOWN VALUE:
        /// 0".
        /// </summary>
        public string Name => name ?? $"UNKNOWN VALUE: {Code}";
    }
}
