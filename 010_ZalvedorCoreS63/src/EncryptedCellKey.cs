using System;
using System.Buffers.Binary;
using System.Globalization;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// One Blowfish block as written in permits: 8 bytes, shown as 16 upper-case hex characters.
    /// </summary>
    public readonly struct EncryptedCellKey : IEquatable<EncryptedCellKey>
    {
        internal const int TextLength = 16;

        private readonly ulong _value;

        internal EncryptedCellKey(ReadOnlySpan<byte> block)
        {
            _value = BinaryPrimitives.ReadUInt64BigEndian(block);
        }

        internal static EncryptedCellKey Parse(ReadOnlySpan<char> text)
        {
            if (text.Length != TextLength || !ulong.TryParse(text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var value))
                throw new FormatException("Expected 16 hex characters");
            Span<byte> block = stackalloc byte[8];
            BinaryPrimitives.WriteUInt64BigEndian(block, value);
            return new EncryptedCellKey(block);
        }

        internal void CopyBytesTo(Span<byte> block) => BinaryPrimitives.WriteUInt64BigEndian(block, _value);

        /// <summary>
        /// Writes the 16 hex characters as ASCII bytes, the form permits and checksums use.
        /// </summary>
        public void CopyTo(Span<byte> destination)
        {
            var text = ToString();
            for (var i = 0; i < TextLength; i++)
                destination[i] = (byte)text[i];
        }

        public override string ToString() => _value.ToString("X16", CultureInfo.InvariantCulture);

        public bool Equals(EncryptedCellKey other) => _value == other._value;

        public override bool Equals(object obj) => obj is EncryptedCellKey other && Equals(other);

        public override int GetHashCode() => _value.GetHashCode();

        public static bool operator ==(EncryptedCellKey left, EncryptedCellKey right) => left.Equals(right);

        public static bool operator !=(EncryptedCellKey left, EncryptedCellKey right) => !left.Equals(right);
    }

    internal static class EncryptedCellKeyText
    {
        /// <summary>
        /// Reads 16 hex characters as one encrypted block.
        /// </summary>
        internal static EncryptedCellKey C16(this ReadOnlySpan<char> text) => EncryptedCellKey.Parse(text);
    }
}
