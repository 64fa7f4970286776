using System;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// Checks that a cell permit was issued for one hardware id: the CRC-32 of its first 48
    /// characters, encrypted with the permit key, must equal the permit's encrypted checksum.
    /// </summary>
    internal sealed class CellPermitVerifier
    {
        private readonly BlowFish _fish;

        internal CellPermitVerifier(in HardwareId hardwareId) : this(hardwareId.CreateBlowFish()) { }

        internal CellPermitVerifier(BlowFish fish)
        {
            _fish = fish ?? throw new ArgumentNullException(nameof(fish));
        }

        internal bool CheckPermit(CellPermit permit)
        {
            if (permit is null)
                return false;
            Span<byte> checkedPart = stackalloc byte[CellPermit.CheckedLength];
            permit.CopyCheckedPart(checkedPart);
            var expected = _fish.Encrypt(Crc32.Default.Compute(checkedPart));
            return expected == permit.EncryptedChecksum;
        }
    }
}
