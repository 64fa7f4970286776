using System.Collections.Generic;
using System.IO;

namespace Archive
{
    /// <summary>
    /// Reads back what BitWriter writes: bits leave each byte most significant first, and
    /// multi-bit values come high part first.
    /// </summary>
    internal sealed class BitReader
    {
        private readonly Stream stream;

        /// <summary>
        /// The byte being read and how many of its bits are still unread.
        /// </summary>
        private int current;
        private int bitsLeft;

        /// <summary>
        /// A byte fetched by HasMoreBits to look ahead, or -1.
        /// </summary>
        private int lookahead = -1;

        public BitReader(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// False once every bit of the stream has been read.
        /// </summary>
        public bool HasMoreBits
        {
            get
            {
                if (bitsLeft > 0 || lookahead >= 0)
                {
                    return true;
                }
                lookahead = stream.ReadByte();
                return lookahead >= 0;
            }
        }

        private int NextByte()
        {
            int value = lookahead >= 0 ? lookahead : stream.ReadByte();
            lookahead = -1;
            if (value < 0)
            {
                throw new EndOfStreamException();
            }
            return value;
        }

        public bool ReadBit()
        {
            if (bitsLeft == 0)
            {
                current = NextByte();
                bitsLeft = 8;
            }
            bitsLeft--;
            return ((current >> bitsLeft) & 1) != 0;
        }

        /// <summary>
        /// Reads one bit; a set bit means the right branch of a code tree.
        /// </summary>
        public bool NextIsSet()
        {
            return ReadBit();
        }

        /// <summary>
        /// Reads count bits as an unsigned value, high bit first.
        /// </summary>
        public int ReadBits(int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
            {
                value = (value << 1) | (ReadBit() ? 1 : 0);
            }
            return value;
        }

        /// <summary>
        /// Reads a sign bit (set for negative) and a magnitude of count - 1 bits, as written by
        /// WriteSignedInt and WriteSignedLong.
        /// </summary>
        public long ReadSigned(int count)
        {
            bool negative = ReadBit();
            long magnitude = 0;
            for (int i = 0; i < count - 1; i++)
            {
                magnitude = (magnitude << 1) | (ReadBit() ? 1L : 0L);
            }
            return negative ? -magnitude : magnitude;
        }

        /// <summary>
        /// Drops the unread bits of the current byte, so reading goes on at a byte boundary, where
        /// BitWriter.Flush leaves the writer.
        /// </summary>
        public void AlignToByte()
        {
            bitsLeft = 0;
        }

        /// <summary>
        /// Reads count whole bytes from the next byte boundary.
        /// </summary>
        public byte[] ReadBytes(int count)
        {
            AlignToByte();
            byte[] data = new byte[count];
            for (int i = 0; i < count; i++)
            {
                data[i] = (byte)NextByte();
            }
            return data;
        }

        /// <summary>
        /// Reads the bytes RawCodec writes: from the next byte boundary up to a zero byte, which is
        /// consumed and left out.
        /// </summary>
        public byte[] ReadByteArray()
        {
            AlignToByte();
            List<byte> data = new List<byte>();
            int value;
            while ((value = NextByte()) != 0)
            {
                data.Add((byte)value);
            }
            return data.ToArray();
        }
    }
}
