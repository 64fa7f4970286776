/*
 * Shares one byte array pool: arrays up to 8388608 bytes, eight per bucket.
 */
using System.Buffers;

namespace Support
{
    internal static class BufferPools
    {
        public static ArrayPool<byte> Buffers = ArrayPool<byte>.Create(8388608, 8);
    }
}
