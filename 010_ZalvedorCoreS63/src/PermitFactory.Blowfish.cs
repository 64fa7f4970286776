using System;
using System.Globalization;
using System.Text;

namespace Zalvedor.Core.S63
{
    public static partial class PermitFactory
    {
        static PermitFactory()
        {
            PERMIT_LENGTH = CellPermit.Length;
        }

        internal static string Make(string cellName, ChartKey ck1, ChartKey ck2, DateTime expiryDate, BlowFish fish)
        {
            if (cellName is null || cellName.Length != 8)
                throw new ArgumentException("Expected an 8-character cell name", nameof(cellName));
            Span<byte> permit = stackalloc byte[PERMIT_LENGTH];
            Encoding.ASCII.GetBytes(cellName, permit.Slice(0, 8));
            Encoding.ASCII.GetBytes(expiryDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture), permit.Slice(8, 8));
            WriteEncryptedCk(in ck1, fish, permit.Slice(16, 16));
            WriteEncryptedCk(in ck2, fish, permit.Slice(32, 16));
            WriteEncryptedHash(fish, permit.Slice(0, CellPermit.CheckedLength), permit.Slice(48, 16));
            return Encoding.ASCII.GetString(permit);
        }
    }
}
