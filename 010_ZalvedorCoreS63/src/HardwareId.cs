using System;
using System.Text;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// The S-63 hardware id (HW_ID): five characters. Its permit key (HW_ID6) is the id followed
    /// by its own first character.
    /// </summary>
    public readonly struct HardwareId : ICryptable, IEquatable<HardwareId>
    {
        internal const int IdLength = 5;

        private readonly string _id;

        public HardwareId(string id)
        {
            if (id is null)
                throw new ArgumentNullException(nameof(id));
            if (id.Length != IdLength)
                throw new ArgumentException("Expected a 5-character hardware id", nameof(id));
            foreach (var c in id)
            {
                if (c > 0x7F)
                    throw new ArgumentException("Hardware id must be ASCII", nameof(id));
            }
            _id = id;
        }

        public int Length => IdLength;

        public void CopyTo(Span<byte> span) => Encoding.ASCII.GetBytes(_id, span);

        internal BlowFish CreateBlowFish()
        {
            Span<byte> key = stackalloc byte[IdLength + 1];
            CopyTo(key);
            key[IdLength] = key[0];
            return new BlowFish(key);
        }

        internal static HardwareId Decrypt(in EncryptedCellKey encrypted, BlowFish fish)
        {
            Span<byte> plain = stackalloc byte[IdLength];
            fish.Decrypt(in encrypted, IdLength, plain);
            return new HardwareId(Encoding.ASCII.GetString(plain));
        }

        public override string ToString() => _id;

        public bool Equals(HardwareId other) => string.Equals(_id, other._id, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is HardwareId other && Equals(other);

        public override int GetHashCode() => _id is null ? 0 : _id.GetHashCode();
    }
}
