using System;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace Licensing
{
    /// <summary>
    /// Blowfish in ECB mode over whole 8-byte blocks, without padding (BouncyCastle).
    /// </summary>
    internal sealed class KeyCipher
    {
        private const int BlockSize = 8;

        private readonly byte[] key;

        public KeyCipher(byte[] key)
        {
            this.key = (byte[])key.Clone();
        }

        /// <summary>
        /// The key is the text's ASCII bytes.
        /// </summary>
        public KeyCipher(string key)
            : this(Encoding.ASCII.GetBytes(key))
        {
        }

        public byte[] Decrypt(byte[] data) => DecryptData(data);

        public byte[] DecryptData(byte[] data)
        {
            if (data.Length % BlockSize != 0)
            {
                throw new ArgumentException("Data is not a whole number of blocks", nameof(data));
            }
            BlowfishEngine engine = new BlowfishEngine();
            engine.Init(false, new KeyParameter(key));
            byte[] result = new byte[data.Length];
            for (int offset = 0; offset < data.Length; offset += BlockSize)
            {
                engine.ProcessBlock(data, offset, result, offset);
            }
            return result;
        }
    }
}
