using System.Security.Cryptography;
using Licensing;
using Xunit;

namespace Tests
{
    public class LicensingChecksTests
    {
        [Fact]
        public void CipherStreamFactory_RefusesARequestThatDoesNotOpenWithTheCellKeys()
        {
            Assert.Throws<CryptographicException>(() => new CipherStreamFactory(1UL, 2UL, new byte[16]).Process("12348"));
            Assert.Throws<CryptographicException>(() => new CipherStreamFactory(1UL, 2UL, new byte[5]).Process("12348"));
        }
    }
}
