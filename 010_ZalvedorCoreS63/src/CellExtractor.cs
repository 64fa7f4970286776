using System;
using System.IO;
using System.IO.Compression;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// Turns an encrypted S-63 cell back into its plain bytes: Blowfish-decrypt with the cell
    /// key, drop the block padding, and unzip the one file the archive holds.
    /// </summary>
    internal static class CellExtractor
    {
        internal static MemoryStream Extract(Stream encrypted, BlowFish cellKey)
        {
            var buffer = new MemoryStream();
            encrypted.CopyTo(buffer);
            var data = buffer.GetBuffer().AsSpan(0, (int)buffer.Length);
            cellKey.DecryptBlocks(data);
            var length = data.Length - PaddingLength(data);
            using var zip = new ZipArchive(new MemoryStream(buffer.GetBuffer(), 0, length, false), ZipArchiveMode.Read);
            if (zip.Entries.Count == 0)
                throw new InvalidDataException("Encrypted cell archive is empty");
            var result = new MemoryStream();
            using (var entry = zip.Entries[0].Open())
                entry.CopyTo(result);
            result.Position = 0;
            return result;
        }

        /// <summary>
        /// Trailing bytes that each hold the padding length (1 to 8); none when the data does
        /// not end that way.
        /// </summary>
        private static int PaddingLength(ReadOnlySpan<byte> data)
        {
            if (data.Length == 0)
                return 0;
            int pad = data[data.Length - 1];
            if (pad < 1 || pad > BlowFish.BlockSize || pad > data.Length)
                return 0;
            for (var i = data.Length - pad; i < data.Length; i++)
            {
                if (data[i] != pad)
                    return 0;
            }
            return pad;
        }
    }
}
