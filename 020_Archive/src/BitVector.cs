/*
 * Stores a growable sequence of bits packed into bytes, most significant bit first, with a bit
 * count so the last byte may be partly used. Append sets bits in place, while enumeration and
 * ToString read them back in the same order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Archive
{
    public sealed class BitVector : IEnumerable<bool>
    {
        private List<byte> m_content;
        private int m_numberOfBits;

        public BitVector()
        {
            m_content = new List<byte>();
            NumberOfBits = 0;
        }

        public BitVector(IEnumerable<byte> newContent, int newNumberOfBits)
        {
            m_content = newContent.ToList();
            NumberOfBits = newNumberOfBits;
        }

        public override string ToString()
        {
            return new string(this.Select(x => x ? '1' : '0').ToArray());
        }

        public BitVector Clone()
        {
            return new BitVector(m_content.ToArray(), NumberOfBits);
        }

        public void Append(bool newValue)
        {
            // A new byte is added only when the count is a multiple of eight, such as 0 or 8,
            // because then every existing byte is full.
            if (m_content.Count < (NumberOfBits / 8) + 1)
            {
                m_content.Add(0);
            }

            int numberOfNewBits = NumberOfBits + 1;
            NumberOfBits = numberOfNewBits;

            int index = (numberOfNewBits - 1) / 8;
            // For the first bit n is 1, giving offset 7, the top bit. The eighth bit gives offset
            // 8, which the modulo below turns into bit 0.
            int offset = 8 - (numberOfNewBits % 8);

            m_content[index] = (byte)(m_content[index] | ((newValue ? 1 : 0) << (offset % 8)));
        }

        public int BitsInLastByte
        {
            get
            {
                return NumberOfBits % 8;
            }
        }

        public int NumberOfBits
        {
            get => m_numberOfBits;
            private set => m_numberOfBits = value;
        }

        public IReadOnlyList<byte> ToByteList()
        {
            return m_content.AsReadOnly();
        }
        
        public IEnumerator<bool> GetEnumerator()
        {
            for (int i = 0; i < NumberOfBits / 8; i++)
            {
                for (int j = 7; j >= 0; j--)
                {
                    yield return (m_content[i] & (1 << j)) > 0;
                }
            }

            // Reads the partly filled last byte from its top bit down. When the count is a
            // multiple of eight, this loop does not run.
            for (int i = 0; i < BitsInLastByte; i++)
            {
                yield return (m_content[NumberOfBits / 8] & (1 << (7 - i))) > 0;
            }
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
