using System;
using System.Buffers.Binary;
using System.Globalization;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// CRC-32 (System.IO.Hashing) as S-63 uses it for user and cell permits.
    /// </summary>
    internal sealed class Crc32
    {
        internal static readonly Crc32 Default = new Crc32();

        internal Crc32Checksum Compute(ReadOnlySpan<byte> data) => new Crc32Checksum(System.IO.Hashing.Crc32.HashToUInt32(data));
    }

    /// <summary>
    /// A checksum: four bytes, most significant first, shown as eight upper-case hex characters.
    /// </summary>
    internal readonly struct Crc32Checksum : ICryptable
    {
        private readonly uint _value;

        internal Crc32Checksum(uint value)
        {
            _value = value;
        }

        public int Length => 4;

        public void CopyTo(Span<byte> span) => BinaryPrimitives.WriteUInt32BigEndian(span, _value);

        public override string ToString() => _value.ToString("X8", CultureInfo.InvariantCulture);
    }
}
