using System;

namespace Zalvedor.Core.S63
{
    public static partial class PermitFactory
    {
        private static int PERMIT_LENGTH;

        /**
         * Create a chart permit
         * 
         * @param cellName the cell name
         * @param ck1 the chart key
         * @param ck2 key number 2, should you provide it
         * @param expiryDate The expiry date of this permit
         * 
         * @return The permit in text form
         */
        public static string Make(string cellName, ChartKey ck1, ChartKey ck2, DateTime expiryDate, HardwareId hwId)
        {
            // Derives the permit encryption key from the hardware id, so the permit can only be
            // decoded by the installation holding that id.
            return Make(cellName, ck1, ck2, expiryDate, hwId.CreateBlowFish());
        }

        private static void WriteEncryptedHash(BlowFish fish, ReadOnlySpan<byte> hashPart, Span<byte> encryptedHashPart)
        {
            // The checksum covers the plain bytes, then is encrypted with the same key as the
            // chart keys.
            var h = Crc32.Default.Compute(hashPart);
            fish.Encrypt(h).CopyTo(encryptedHashPart);
        }

        private static void WriteEncryptedCk(in ChartKey ck, BlowFish fish, Span<byte> dest)
        {
            fish.Encrypt(ck).CopyTo(dest);
        }
    }
}
