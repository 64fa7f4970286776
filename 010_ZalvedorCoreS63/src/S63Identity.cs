/*
 * Holds a BlowFish cipher keyed by a hardware ID, together with the user permit for the same
 * installation. It is built either from a hardware ID, from which the manufacturer derives the
 * user permit, or from a user permit, which is decrypted with the manufacturer key to recover the
 * hardware ID. The cipher then decrypts cell keys and verifies cell permits.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Zalvedor.Core.S63
{
    public partial class S63Identity
    {
        private readonly BlowFish _fish;
        private readonly UserPermit _up;

        private S63Identity(HardwareId hwid, Manufacturer manufacturer) : this(hwid.CreateBlowFish(), manufacturer.CreateUserPermit(hwid)) { }

        private S63Identity(BlowFish blowFish, UserPermit userPermit)
        {
            _fish = blowFish;
            _up = userPermit;
        }

        public static S63Identity FromUserPermit(string userPermit, Manufacturer manufacturer)
        {
            // The first 16 characters hold the encrypted hardware ID and the last 4 the
            // manufacturer code. The code is compared case-sensitively here, before the UserPermit
            // constructor uppercases and checksums the string.
            if (userPermit.Length != 28)
                throw new ArgumentException("Expected 28-character user permit");
            var maker = userPermit.AsSpan(userPermit.Length - 4, 4);
            if (!maker.SequenceEqual(manufacturer.Code.AsSpan()))
                throw new InvalidOperationException($"Manufacturer code {maker.ToString()} is not supported");
            return new S63Identity(Zalvedor.Core.S63.UserPermit.DecryptHardwareId(userPermit, manufacturer.Key).CreateBlowFish(), new UserPermit(userPermit));
        }

        public static S63Identity FromHardwareId(HardwareId hwId, Manufacturer manufacturer) => new S63Identity(hwId, manufacturer);

        public string UserPermit => _up.ToString();

        internal BlowFish ObtainDecryptor(in EncryptedCellKey eck)
        {
            return Zalvedor.Core.S63.ChartKey.ObtainDecryptor(in eck, _fish);
        }

        internal CellPermitVerifier GetPermitVerifier() => new CellPermitVerifier(_fish);

        public static S63Identity Read(Stream s)
        {
            // Disposing the BinaryReader also closes s.
            using var br = new BinaryReader(s);
            return Read(br);
        }
    }
}
