namespace Licensing
{
    public partial struct CellKey
    {
        public unsafe CellKey(System.ReadOnlySpan<System.Byte> bytes)
        {
            this = default;
            fixed (byte* b = &buffer.Value)
            {
                System.Span<System.Byte> key = CreateSpan(b);
                if (bytes.Length != key.Length)
                {
                    throw new System.ArgumentException("Wrong key length", nameof(bytes));
                }
                bytes.CopyTo(key);
            }
        }

        /// <summary>
        /// The key as hex text, two characters a byte.
        /// </summary>
        public CellKey(System.ReadOnlySpan<System.Char> text)
            : this((System.ReadOnlySpan<System.Byte>)HexConverter.ToBytes(new string(text)))
        {
        }

        /// <summary>
        /// Writes the hex text of the key as ASCII bytes.
        /// </summary>
        internal void WriteTo(System.Span<System.Byte> destination)
        {
            System.Text.Encoding.ASCII.GetBytes(ToString(), destination);
        }

        public override unsafe string ToString()
        {
            fixed (byte* b = &buffer.Value)
            {
                return HexConverter.ToHex(CreateSpan(b).ToArray());
            }
        }
    }
}
