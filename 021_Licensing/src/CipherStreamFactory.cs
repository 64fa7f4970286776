using System;
using System.Buffers.Binary;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace Licensing
{
    internal static class KeyDecoder
    {
        /// <summary>
        /// The payload as hex text, or else as Base64 text.
        /// </summary>
        internal static byte[] Decode(string payload, bool hex)
        {
            return hex ? HexConverter.ToBytes(payload) : Convert.FromBase64String(payload);
        }
    }

    /// <summary>
    /// Opens a request payload with a cell's key pair: Blowfish with PKCS#7 padding, tried with
    /// the first key, then the second.
    /// </summary>
    internal sealed class CipherStreamFactory
    {
        private readonly ulong firstKey;
        private readonly ulong secondKey;
        private readonly byte[] data;

        public CipherStreamFactory(ulong firstKey, ulong secondKey, byte[] data)
        {
            this.firstKey = firstKey;
            this.secondKey = secondKey;
            this.data = data;
        }

        /// <summary>
        /// Returns the opened payload, which must be the hardware ID itself; a payload that
        /// opens with neither key, or that holds anything else, throws CryptographicException.
        /// </summary>
        public byte[] Process(string hardwareId)
        {
            byte[] expected = Encoding.ASCII.GetBytes(hardwareId);
            foreach (ulong key in new[] { firstKey, secondKey })
            {
                byte[] plain = TryDecrypt(key);
                if (plain != null && plain.AsSpan().SequenceEqual(expected))
                {
                    return plain;
                }
            }
            throw new CryptographicException("The request does not open with the cell's keys for this hardware ID");
        }

        private byte[] TryDecrypt(ulong key)
        {
            byte[] keyBytes = new byte[8];
            BinaryPrimitives.WriteUInt64BigEndian(keyBytes, key);
            PaddedBufferedBlockCipher cipher = new PaddedBufferedBlockCipher(new BlowfishEngine(), new Pkcs7Padding());
            cipher.Init(false, new KeyParameter(keyBytes));
            try
            {
                return cipher.DoFinal(data);
            }
            catch (InvalidCipherTextException)
            {
                return null;
            }
            catch (DataLengthException)
            {
                return null;
            }
        }
    }
}
