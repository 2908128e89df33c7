using System;
using Midafen.Crypto;
using Midafen.Framework.Common;
using Xunit;

namespace Melmeno.Tests.Framework
{
    /// <summary>
    /// The Login row keeps the local database key encrypted under login name plus password:
    /// MFramework.UpdateUser stores it and GetUser decrypts it with the same constructor. The
    /// sign-in then checks the user's permission for the application.
    /// </summary>
    public class SignInKeyTests
    {
        [Fact]
        public void DatabaseKeyStoredUnderNameAndPasswordOpensOnlyWithThatPassword()
        {
            var stored = new Rijndael("anna" + "secret12", null).Encrypt("local database key");

            Assert.Equal("local database key", new Rijndael("anna" + "secret12", null).Decrypt(stored));
            Assert.NotEqual("local database key", new Rijndael("anna" + "secret13", null).Decrypt(stored));
        }

        [Fact]
        public void NameAndPasswordShorterThanTheLoginFormAllowsCannotMakeAKey()
        {
            // The login form asks for at least 8 characters of name and password together.
            Assert.Throws<ArgumentNullException>(() => new Rijndael("bob" + "pw12", null));
            Assert.NotNull(new Rijndael("bob" + "pw123", null));
        }

        [Fact]
        public void CopiedPermissionKeepsTheDeveloperRight()
        {
            var copy = new CPermission(new CPermission { Developer = true });

            Assert.True(copy.Developer);
        }
    }
}
