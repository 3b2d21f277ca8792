/*
 * Hashes text to a 64-character string: SHA-256 over its UTF-8 bytes gives 32 digest bytes, and
 * each becomes two hex digits.
 */
using System.Security.Cryptography;
using System.Text;

namespace zendator {
    public static class PasswordsAndHashing {
        /// <summary>
        /// Lower-case hex SHA-256 of the UTF-8 text.
        /// </summary>
        public static string sha256_hash(string value) {
            StringBuilder hex = new StringBuilder();
            using (SHA256 sha = SHA256.Create()) {
                // A null value throws ArgumentNullException from GetBytes.
                foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(value))) {
                    // x2 pads, so byte 0x0A gives "0a", keeping every byte two characters.
                    hex.Append(b.ToString("x2"));
                }
            }
            return hex.ToString();
        }
    }
}
