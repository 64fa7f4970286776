using System;
using System.Globalization;

namespace Zalvedor.Core.S63
{
    public partial class UserPermit
    {
        /// <summary>
        /// 28 characters: 16 hex of the encrypted hardware id, 8 hex of the CRC-32 of those 16
        /// characters, and the 4-character manufacturer id.
        /// </summary>
        internal static bool CheckValidity(string permit)
        {
            if (permit is null || permit.Length != 28)
                return false;
            var text = permit.AsSpan();
            for (var i = 0; i < 24; i++)
            {
                if (!Uri.IsHexDigit(text[i]))
                    return false;
            }
            Span<byte> encrypted = stackalloc byte[16];
            for (var i = 0; i < 16; i++)
                encrypted[i] = (byte)text[i];
            var checksum = Crc32.Default.Compute(encrypted).ToString();
            return text.Slice(16, 8).SequenceEqual(checksum.AsSpan());
        }
    }
}
