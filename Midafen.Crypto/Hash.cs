/*
 * Turns text into a Base64 SHA-512 digest of its UTF-16 bytes. Null or empty text gives an empty
 * string instead of a digest.
 */
namespace Midafen.Crypto
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    public static class Hash
    {
        public static string ComputeHash(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            var hasher = new SHA512Managed();
            hasher.ComputeHash(Encoding.Unicode.GetBytes(data));
            return Convert.ToBase64String(hasher.Hash);
        }
    }
}
