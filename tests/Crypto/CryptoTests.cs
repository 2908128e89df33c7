using Midafen.Crypto;
using Xunit;

namespace Melmeno.Tests.Crypto
{
    public class CryptoTests
    {
        [Fact]
        public void TextEncryptedWithPasswordDecryptsWithAnotherInstanceOfTheSamePassword()
        {
            var encrypted = new Rijndael("correct horse battery", "salt").Encrypt("meter key 42");

            Assert.NotEqual("meter key 42", encrypted);
            Assert.Equal("meter key 42", new Rijndael("correct horse battery", "salt").Decrypt(encrypted));
        }

        [Fact]
        public void HashIsStableForTheSameTextAndDiffersForOtherText()
        {
            Assert.Equal(Hash.ComputeHash("password1"), Hash.ComputeHash("password1"));
            Assert.NotEqual(Hash.ComputeHash("password1"), Hash.ComputeHash("password2"));
        }
    }
}
