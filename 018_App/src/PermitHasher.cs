/*
 * Hashes a permit string as SHA-256 of its UTF-8 bytes and returns BitConverter hex text with the
 * StringTable.Get(1562) string removed; null or empty input gives null.
 */
namespace App {
    public static class PermitHasher {
        public static string ComputePermitHash(string userPermit) => string.IsNullOrEmpty(userPermit) ? null : System.BitConverter.ToString(System.Security.Cryptography.SHA256.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(userPermit))).Replace(StringTable.Get(1562), "");
    }
}
