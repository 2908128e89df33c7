/*
 * Checks the Rijndael wrapper from the outside. It covers string round trips between two instances
 * built from the same password and salt, and a key exported by GetKey that opens its owner's
 * ciphertext. It also covers DataTable values of several column types surviving an in-place
 * encrypt and decrypt, a row that does not decrypt keeping its stored value, and Hash giving
 * repeatable, text-dependent output.
 */
using System;
using System.Data;
using Midafen.Crypto;
using Xunit;

namespace Melmeno.Tests.Crypto
{
    public class CryptoTests
    {
        [Fact]
        public void TextEncryptedWithPasswordDecryptsWithAnotherInstanceOfTheSamePassword()
        {
            // A separate instance does the decryption below, so the result shows that the key
            // comes from password and salt alone and not from state held by one object.
            var encrypted = new Rijndael("correct horse battery", "salt").Encrypt("meter key 42");

            Assert.NotEqual("meter key 42", encrypted);
            Assert.Equal("meter key 42", new Rijndael("correct horse battery", "salt").Decrypt(encrypted));
        }

        [Fact]
        public void KeyFromGetKeyDecryptsWhatItsOwnerEncryptedAndAMalformedKeyIsRefused()
        {
            var owner = new Rijndael();
            var encrypted = owner.Encrypt("meter key 42");

            // The parameterless constructor makes its own key, and GetKey exports it in a form the
            // one-string constructor accepts; an arbitrary string passed to that constructor is
            // refused with ArgumentException.
            Assert.Equal("meter key 42", new Rijndael(owner.GetKey()).Decrypt(encrypted));
            Assert.Throws<ArgumentException>(() => new Rijndael("not a key"));
        }

        [Fact]
        public void TableWithTextNumberAndDateColumnsComesBackAfterEncryptAndDecrypt()
        {
            var when = new DateTime(2024, 5, 17, 8, 30, 0);
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Count", typeof(int));
            table.Columns.Add("When", typeof(DateTime));
            table.Rows.Add("meter A", 42, when);
            var crypto = new Rijndael("correct horse battery", "salt");

            // Encrypt and Decrypt change the table in place. The ItemArray comparison checks that
            // the int and DateTime columns come back with their original types as well as their
            // values.
            crypto.Encrypt(table);
            Assert.NotEqual("meter A", table.Rows[0]["Name"]);
            crypto.Decrypt(table);

            Assert.Equal(new object[] { "meter A", 42, when }, table.Rows[0].ItemArray);
        }

        [Fact]
        public void RowValueThatDoesNotDecryptIsKeptAsStored()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            var row = table.Rows.Add("stored in plain text");

            // The row was never encrypted, so its value does not decrypt; the call must leave that
            // value as stored, neither throwing nor replacing it.
            new Rijndael("correct horse battery", "salt").Decrypt(row);

            Assert.Equal("stored in plain text", row["Name"]);
        }

        [Fact]
        public void HashIsStableForTheSameTextAndDiffersForOtherText()
        {
            Assert.Equal(Hash.ComputeHash("password1"), Hash.ComputeHash("password1"));
            Assert.NotEqual(Hash.ComputeHash("password1"), Hash.ComputeHash("password2"));
        }
    }
}
