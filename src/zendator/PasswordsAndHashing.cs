using System;
using System.Security.Cryptography;
using System.Text;

namespace zendator {
    public static class PasswordsAndHashing {
        /// <summary>
        /// Lower-case hex SHA-256 of the UTF-8 text.
        /// </summary>
        public static string sha256_hash(string value) {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(value))).ToLowerInvariant();
        }
    }
}
