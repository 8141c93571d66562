using System;
using System.Security.Cryptography;
using System.Text;

namespace Encryption
{
    /// <summary>
    /// Derives a call file's key from its owner's name.
    /// </summary>
    public static class MetaData
    {
        /// <summary>
        /// The owner name's SHA-256 as Base64: 44 characters, different for each owner.
        /// </summary>
        public static string WrapMeta(string ownerName)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(ownerName ?? string.Empty)));
            }
        }
    }
}
