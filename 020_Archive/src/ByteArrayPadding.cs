/*
 * Extends byte arrays with two complementary operations: PadToBlock appends padding bytes that
 * each hold the padding count, and RemovePadding reads that count back from the final byte and
 * truncates, so the second undoes the first.
 */
using System;
using System.IO.Compression;

namespace Archive
{
    public static class ByteArrayPadding
    {
        public static byte[] PadToBlock(this byte[] fileData)
        {
            // The padding length is what is left before the next block boundary after
            // fileData.Length, and it is always written into each padding byte so RemovePadding
            // can recover it.
            int padding = IntConstantResolver.Resolve(1256) - (fileData.Length % IntConstantResolver.Resolve(1260));
            var result = new byte[fileData.Length + padding];
            Array.Copy(fileData, IntConstantResolver.Resolve(1264), result, IntConstantResolver.Resolve(1268), fileData.Length);

            for (int i = IntConstantResolver.Resolve(1272); i < padding; i += IntConstantResolver.Resolve(1276))
            {
                result[fileData.Length + i] = (byte)padding;
            }
            return result;
        }

        public static byte[] RemovePadding(this byte[] data)
        {
            int length = data.Length;
            // The last byte is taken as the padding count, so the input must be non-empty and end
            // with bytes produced by PadToBlock.
            int paddingBytes = data[length - IntConstantResolver.Resolve(1280)];
            var result = new byte[length - paddingBytes];
            Array.Copy(data, IntConstantResolver.Resolve(1284), result, IntConstantResolver.Resolve(1288), length - paddingBytes);
            return result;
        }
    }
}
