using System;
using System.IO;

namespace Archive
{
    /// <summary>
    /// Splits a zip archive holding one entry into the bytes before the entry's compressed data
    /// (local header, name, extra field), the compressed data itself, and everything after it.
    /// </summary>
    internal static class SectionParser
    {
        private const int LocalHeaderSignature = 0x04034b50;
        private const int LocalHeaderLength = 30;

        internal static Tuple<byte[], byte[], byte[]> ParseSections(byte[] data)
        {
            if (data.Length < LocalHeaderLength || BitConverter.ToInt32(data, 0) != LocalHeaderSignature)
            {
                throw new InvalidDataException("The data does not start with a zip local file header.");
            }

            int compressedSize = BitConverter.ToInt32(data, 18);
            int nameLength = BitConverter.ToUInt16(data, 26);
            int extraLength = BitConverter.ToUInt16(data, 28);
            int start = LocalHeaderLength + nameLength + extraLength;
            if (compressedSize < 0 || start + (long)compressedSize > data.Length)
            {
                throw new InvalidDataException("The zip entry runs past the end of the data.");
            }

            byte[] head = new byte[start];
            byte[] body = new byte[compressedSize];
            byte[] tail = new byte[data.Length - start - compressedSize];
            Array.Copy(data, 0, head, 0, head.Length);
            Array.Copy(data, start, body, 0, body.Length);
            Array.Copy(data, start + compressedSize, tail, 0, tail.Length);
            return Tuple.Create(head, body, tail);
        }

        /// <summary>
        /// A stored entry needs no compression method; for any other entry the method that made it
        /// is not known from the header, so None is returned and every method is tried.
        /// </summary>
        internal static PriorityLevel DetectKind(byte[] data)
        {
            if (data.Length >= LocalHeaderLength && BitConverter.ToInt32(data, 0) == LocalHeaderSignature && BitConverter.ToUInt16(data, 8) == 0)
            {
                return PriorityLevel.Unset;
            }
            return PriorityLevel.None;
        }
    }
}
