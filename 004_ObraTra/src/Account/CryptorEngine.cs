// Stand-in for the licence-key cipher that LicenseClass calls. The cipher and its secret are not
// part of this repository, and writing one would make keys that pass the licence check: so
// Encrypt and Decrypt refuse every key (the callers' error paths run and no key is accepted or
// made), while GetMd5Hash, an ordinary MD5 digest, works as its callers need for the product key.
using System;
using System.Security.Cryptography;
using System.Text;

namespace ObraTra.Account
{
    public static class CryptorEngine
    {
        public static string Encrypt(string toEncrypt, bool useHashing)
        {
            throw new CryptographicException("The licence-key cipher is not available here.");
        }

        public static string Decrypt(string cipherString, bool useHashing)
        {
            throw new CryptographicException("The licence-key cipher is not available here: the key is refused.");
        }

        /// <summary>The MD5 digest of the input as lower-case hex.</summary>
        public static string GetMd5Hash(MD5 md5Hash, string input)
        {
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in data)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
