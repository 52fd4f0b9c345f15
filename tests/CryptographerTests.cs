using Lanvoza.Assistant.Common;
using Xunit;

namespace Lanvoza.Assistant.Tests
{
    public class CryptographerTests
    {
        [Fact]
        public void EncryptNeedsAKeyAndIvItCanUse()
        {
            using (Cryptographer crypto = new Cryptographer(false, true, "0123456789abcdef", "fedcba9876543210"))
            {
                string first = crypto.Encrypt("secret");
                Assert.NotEqual("secret", first);
                Assert.Equal(first, crypto.Encrypt("secret"));
            }
            Assert.ThrowsAny<System.Exception>(() => new Cryptographer(false, true, "short", "fedcba9876543210"));
        }
    }
}
