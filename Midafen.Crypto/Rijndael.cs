/*
 * Encrypts and decrypts text with Rijndael in CBC mode using a 256-bit key, and returns the
 * ciphertext as Base64. The key and IV come from one of three constructors: generated at random,
 * derived from a password, or restored from the string that GetKey produces. The string methods do
 * the actual work. The DataRow, DataTable and DataSet overloads walk down to each row and replace
 * its string cells in place. A failed Encrypt or Decrypt gives an empty string rather than an
 * exception.
 */
namespace Midafen.Crypto
{
    using System;
    using System.Data;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public class Rijndael
    {
        /// <summary>
        /// The password constructor derives 256 / 8 = 32 key bytes from this size.
        /// </summary>
        private const int KEYSIZE = 256;
        private const int NROFITERATIONS = 5;
        /// <summary>
        /// Used when the password constructor gets a null or empty salt.
        /// </summary>
        private const string SALT = "MidaFenSaLt";

        private readonly RijndaelManaged mCrypto;

        public Rijndael()
        {
            // The block size stays at the 128-bit default, so the IV is 16 bytes. Key and IV are
            // generated at random on first use unless a constructor below sets them.
            this.mCrypto = new RijndaelManaged { KeySize = KEYSIZE, Mode = CipherMode.CBC };
        }

        public Rijndael(string password, string salt)
            : this()
        {
            // Each UTF-16 character is two bytes, so half the IV length is counted in characters:
            // 16 / 2 = 8, and the password needs at least 8 characters.
            var valueSize = (mCrypto.IV.Length / 2);
            if (string.IsNullOrEmpty(password) || (password.Length < valueSize))
            {
                throw new ArgumentNullException("password", string.Format("Password argument cannot be null or empty and must contain at least {0} characters", valueSize));
            }

            var saltValue = SALT;
            if (!string.IsNullOrEmpty(salt))
            {
                saltValue = string.Copy(salt);
            }

            // The IV is the password's last 8 characters. For the password "abcdefghij" that is
            // "cdefghij", which encodes to the 16 IV bytes.
            var ivhelper = password.Substring(password.Length - valueSize, valueSize);

            var rfc2898 = new Rfc2898DeriveBytes(password, Encoding.Unicode.GetBytes(saltValue), NROFITERATIONS);

            this.mCrypto.Key = rfc2898.GetBytes(mCrypto.KeySize / 8);
            this.mCrypto.IV = Encoding.Unicode.GetBytes(ivhelper);
        }

        public Rijndael(string key)
            : this()
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key", "Key argument cannot be null or empty");
            }

            byte[] fullkey;

            try
            {
                fullkey = Convert.FromBase64String(key);
            }
            catch (Exception ex)
            {
                throw new ArgumentException("Key argument must be a key given by GetKey", "key", ex);
            }

            // The decoded bytes hold the 32-byte key followed by the 16-byte IV, as GetKey writes
            // them. Fewer than 48 bytes makes Array.Copy throw.
            var realkey = new byte[this.mCrypto.Key.Length];
            Array.Copy(fullkey, 0, realkey, 0, realkey.Length);

            var iv = new byte[this.mCrypto.IV.Length];
            Array.Copy(fullkey, realkey.Length, iv, 0, iv.Length);

            this.mCrypto.Key = realkey;
            this.mCrypto.IV = iv;
        }

        public string GetKey()
        {
            // This makes 48 bytes, key then IV, which encode to a 64-character Base64 string that
            // the single-string constructor accepts.
            var key = new byte[this.mCrypto.Key.Length + this.mCrypto.IV.Length];
            Array.Copy(this.mCrypto.Key, 0, key, 0, this.mCrypto.Key.Length);
            Array.Copy(this.mCrypto.IV, 0, key, this.mCrypto.Key.Length, this.mCrypto.IV.Length);
            return Convert.ToBase64String(key);
        }

        public string Encrypt(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            string result;

            try
            {
                // UTF-16 plaintext is padded to whole 16-byte blocks, so "abc" (6 bytes) becomes
                // one 16-byte block and 24 Base64 characters.
                var value = Encoding.Unicode.GetBytes(data);

                var encryptor = this.mCrypto.CreateEncryptor();
                var stream = new MemoryStream();
                var cryptostream = new CryptoStream(stream, encryptor, CryptoStreamMode.Write);
                cryptostream.Write(value, 0, value.Length);
                // Writes the final padded block; without this call the last block would be missing
                // from the stream.
                cryptostream.FlushFinalBlock();

                var encrypted = stream.ToArray();

                stream.Close();
                cryptostream.Close();

                result = Convert.ToBase64String(encrypted);
            }
            catch (Exception)
            {
                result = string.Empty;
            }

            return result;
        }

        public void Encrypt(DataRow row)
        {
            for (var i = 0; i < row.ItemArray.Length; i++)
            {
                // Only text columns can hold the encrypted text; other columns stay as they are.
                if (row.Table.Columns[i].DataType != typeof(string))
                {
                    continue;
                }

                // Convert.ToString turns DBNull into an empty string, which Encrypt returns
                // unchanged, so null cells end up as empty strings.
                row[i] = this.Encrypt(Convert.ToString(row[i]));
            }
        }

        public void Encrypt(DataTable table)
        {
            for (var i = 0; i < table.Rows.Count; i++)
            {
                this.Encrypt(table.Rows[i]);
            }
        }

        public void Encrypt(DataSet set)
        {
            for (var i = 0; i < set.Tables.Count; i++)
            {
                this.Encrypt(set.Tables[i]);
            }
        }

        public string Decrypt(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            string result;

            try
            {
                var value = Convert.FromBase64String(data);

                var decryptor = this.mCrypto.CreateDecryptor();

                var stream = new MemoryStream(value);
                var cryptostream = new CryptoStream(stream, decryptor, CryptoStreamMode.Read);
                // Padding makes the ciphertext at least as long as the plaintext, so a buffer of
                // the ciphertext's length fits the result. The count returned by Read gives the
                // real plaintext length.
                var decrypted = new byte[value.Length];
                var count = cryptostream.Read(decrypted, 0, decrypted.Length);

                stream.Close();
                cryptostream.Close();

                result = Encoding.Unicode.GetString(decrypted, 0, count);
            }
            catch (Exception)
            {
                // Bad Base64, a wrong key or broken padding all end up here.
                result = string.Empty;
            }

            return result;
        }

        public void Decrypt(DataRow row)
        {
            for (var i = 0; i < row.ItemArray.Length; i++)
            {
                // Only text columns hold encrypted text.
                if (row.Table.Columns[i].DataType != typeof(string))
                {
                    continue;
                }

                // A value that does not decrypt (wrong key or corrupt data) gives an empty string
                // and is kept as stored.
                var decrypted = this.Decrypt(Convert.ToString(row[i]));
                if (decrypted.Length > 0)
                {
                    row[i] = decrypted;
                }
            }
        }

        public void Decrypt(DataTable table)
        {
            for (var i = 0; i < table.Rows.Count; i++)
            {
                // Each row is changed in place through the row overload.
                this.Decrypt(table.Rows[i]);
            }
        }

        public void Decrypt(DataSet set)
        {
            for (var i = 0; i < set.Tables.Count; i++)
            {
                this.Decrypt(set.Tables[i]);
            }
        }
    }
}
