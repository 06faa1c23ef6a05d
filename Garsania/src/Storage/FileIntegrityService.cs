/*
 * Checks a file against a companion ".key" file that holds the uppercase hex SHA-256 of the file's
 * bytes. CreateKeyFile writes that text next to the file. VerifyFile recomputes the hash and
 * compares it with the stored text.
 */
using System.IO;
using System.Security.Cryptography;

namespace Garsania.Storage
{
    public sealed class FileIntegrityService
    {
        private readonly SHA256 _hashAlgorithm = new SHA256Managed();

        public void CreateKeyFile(string path)
        {            
            using (var sw = new StreamWriter(GetKeyFilePath(path), false))
            {
                sw.Write(HashToHex(HashFromFile(path)));
            }
        }

        /// <summary>
        /// Returns false without hashing when no key file exists. The string comparison is exact
        /// and case-sensitive, so a key in lowercase hex or with a trailing newline fails.
        /// </summary>
        public bool VerifyFile(string path)
        {
            var keyFilePath = GetKeyFilePath(path);

            if (!File.Exists(keyFilePath))
            {
                return false;
            }

            var hash = HashToHex(HashFromFile(path));
            var hashFromFile = File.ReadAllText(keyFilePath);

            return hash == hashFromFile;
        }

        private string GetKeyFilePath(string path)
        {
            // For example, "defs\a.xml" becomes "defs\a.key".
            return path.Replace(Path.GetExtension(path), ".key");
        }

        private byte[] HashFromFile(string path)
        {
            var file = File.ReadAllBytes(path);
            return _hashAlgorithm.ComputeHash(file, 0, file.Length);
        }

        private static readonly char[] HexDigits = {
            '0', '1', '2', '3', '4', '5', '6', '7',
            '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'
        };
        /// <summary>
        /// Each byte gives two characters, high nibble first: 0x3F gives "3F". A 32-byte SHA-256
        /// hash therefore becomes 64 characters, and null gives "".
        /// </summary>
        private string HashToHex(byte[] hash)
        {
            hash = hash ?? new byte[0];
            var chars = new char[hash.Length * 2];

            for (var i = 0; i < hash.Length; i++)
            {
                var b = hash[i];
                chars[i * 2] = HexDigits[b >> 4];
                chars[i * 2 + 1] = HexDigits[b & 0xF];
            }
            return new string(chars);
        }
    }
}
