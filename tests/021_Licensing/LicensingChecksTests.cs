using System;
using System.Security.Cryptography;
using System.Text;
using Licensing;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Xunit;

namespace Tests
{
    public class LicensingChecksTests
    {
        private static byte[] Encrypt(ulong key, string text)
        {
            var keyBytes = BitConverter.GetBytes(key);
            if (BitConverter.IsLittleEndian) Array.Reverse(keyBytes);
            var cipher = new PaddedBufferedBlockCipher(new BlowfishEngine(), new Pkcs7Padding());
            cipher.Init(true, new KeyParameter(keyBytes));
            return cipher.DoFinal(Encoding.ASCII.GetBytes(text));
        }

        [Fact]
        public void CipherStreamFactory_OpensOnlyARequestForTheSameHardwareIdWithTheCellKeys()
        {
            var request = Encrypt(0x1122334455667788UL, "12348");

            Assert.Equal("12348", Encoding.ASCII.GetString(new CipherStreamFactory(1UL, 0x1122334455667788UL, request).Process("12348")));
            Assert.Throws<CryptographicException>(() => new CipherStreamFactory(1UL, 0x1122334455667788UL, request).Process("12349"));
            Assert.Throws<CryptographicException>(() => new CipherStreamFactory(1UL, 2UL, request).Process("12348"));
        }
    }
}
