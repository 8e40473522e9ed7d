using System;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    public static class HashUtils
    {
        /// <summary>
        /// MD5 of the UTF-8 bytes of the text, as lower case hex.
        /// </summary>
        public static string GetMD5Hash(string text)
        {
            if (text == null) text = string.Empty;
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        public static string NewGuid()
        {
            // Default format: 36 characters, hyphenated, lower case.
            return Guid.NewGuid().ToString();
        }
    }
}
