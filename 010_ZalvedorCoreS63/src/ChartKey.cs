using System;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// A cell key (CK): five bytes, given as ten hex characters. The cell is encrypted with it.
    /// </summary>
    public readonly struct ChartKey : ICryptable
    {
        internal const int KeyLength = 5;

        private readonly byte[] _key;

        public ChartKey(ReadOnlySpan<byte> key)
        {
            if (key.Length != KeyLength)
                throw new ArgumentException("Expected a 5-byte cell key", nameof(key));
            _key = key.ToArray();
        }

        public ChartKey(string hex) : this(Convert.FromHexString(hex)) { }

        public int Length => KeyLength;

        public void CopyTo(Span<byte> span) => _key.CopyTo(span);

        public override string ToString() => Convert.ToHexString(_key);

        /// <summary>
        /// Recovers the cell key from its encrypted form with the permit key, and returns the
        /// cipher keyed with it.
        /// </summary>
        internal static BlowFish ObtainDecryptor(in EncryptedCellKey eck, BlowFish fish)
        {
            Span<byte> key = stackalloc byte[KeyLength];
            fish.Decrypt(in eck, KeyLength, key);
            return new BlowFish(key);
        }
    }
}
