using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace Archive
{
    /// <summary>
    /// Blowfish over whole 8-byte blocks, each block on its own (ECB); padding is left to
    /// ByteArrayPadding.
    /// </summary>
    internal sealed class Cipher
    {
        private readonly byte[] key;

        public Cipher(string key)
        {
            this.key = key.FromASCII();
        }

        /// <summary>
        /// A numeric cell key, cut to the key length KeyMaterial uses.
        /// </summary>
        public Cipher(ulong key)
        {
            this.key = new KeyMaterial(key).Key;
        }

        public byte[] Decrypt(byte[] data)
        {
            return Process(false, data);
        }

        public byte[] Encrypt(byte[] data)
        {
            return Process(true, data);
        }

        private byte[] Process(bool encrypt, byte[] data)
        {
            BlowfishEngine engine = new BlowfishEngine();
            int blockSize = engine.GetBlockSize();
            if (data.Length % blockSize != 0)
            {
                throw new CryptographicException("The data is not a whole number of cipher blocks.");
            }
            engine.Init(encrypt, new KeyParameter(key));
            byte[] result = new byte[data.Length];
            for (int offset = 0; offset < data.Length; offset += blockSize)
            {
                engine.ProcessBlock(data, offset, result, offset);
            }
            return result;
        }
    }
}
