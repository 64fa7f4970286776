/*
 * Represents a user permit string, stored in uppercase and checked for validity on construction.
 * Create encrypts a hardware ID and appends a CRC-32 of the 16 encrypted bytes followed by the
 * manufacturer ID. DecryptHardwareId reverses the encryption using the first 16 characters.
 */
using System;
using System.Xml.Serialization;

namespace Zalvedor.Core.S63
{
    public partial class UserPermit
    {
        internal UserPermit(string permit)
        {
            if (permit is null)
                throw new ArgumentNullException(nameof(permit));
            permit = permit.ToUpperInvariant(); // always checksum with uppercase
            if (!CheckValidity(permit))
                throw new ArgumentException("Invalid S63 user permit");
            Permit = permit;
        }

        private string Permit { get; }

        public override string ToString() => Permit;

        internal static UserPermit Create(BlowFish fish, in HardwareId hardwareId, string manufacturerId)
        {
            return BuildPermit(fish.Encrypt(hardwareId), manufacturerId);
        }

        internal static HardwareId DecryptHardwareId(string userPermit, BlowFish fish)
        {
            return HardwareId.Decrypt((userPermit.AsSpan(0, 16)).C16(), fish);
        }

        private static UserPermit BuildPermit(EncryptedCellKey permit, string manufacturerId)
        {
            // 128 bits, or 16 bytes, sized to hold the encrypted hardware ID for checksumming.
            Span<byte> permitBytes = stackalloc byte[128 / 8];
            permit.CopyTo(permitBytes);
            var checksum = Crc32.Default.Compute(permitBytes);
            return new UserPermit($"{permit}{checksum.ToString()}{manufacturerId}");
        }
    }
}
