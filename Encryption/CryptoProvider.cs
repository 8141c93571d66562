/*
 * Encrypts and decrypts byte arrays with AES, taking the key and IV from the leading UTF-8 bytes
 * of a password string. Each call creates a fresh AesManaged, configures it through SetKey and
 * transforms the whole input in one TransformFinalBlock.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Encryption
{
    public class CryptoProvider 
    {
        /// <summary>
        /// AesManaged pads with PKCS7 by default, which adds a full block to input that is already
        /// block-aligned: 16384 bytes encrypt to 16400.
        /// </summary>
        public static int Overflow { get { return 16; } } //This makes the byte-size of the encrypted parameter a multiple of 16

        public static byte[] EncryptData(byte[] data, string password)
        {
            using (var aes = new AesManaged())
            {
                SetKey(aes, password);
                var cryptTransform = aes.CreateEncryptor();

                var resultArray = data;
                // Input shorter than one block is zero-padded to 16 bytes; longer input is used as
                // given.
                if (data.Length < Overflow)
                {
                    resultArray = new byte[Overflow];
                    data.CopyTo(resultArray, 0);
                }

                resultArray = cryptTransform.TransformFinalBlock(resultArray, 0, resultArray.Length);

                return resultArray;
            }
        }

        public static byte[] DecryptData(byte[] cryptoData, string password)
        {
            using (var aes = new AesManaged())
            {
                SetKey(aes, password);
                var cryptTransform = aes.CreateDecryptor();

                var resultArray = cryptoData;
                if (cryptoData.Length < Overflow)
                {
                    resultArray = new byte[Overflow];
                    cryptoData.CopyTo(resultArray, 0);
                }

                resultArray = cryptTransform.TransformFinalBlock(resultArray, 0, resultArray.Length);

                return resultArray;
            }
        }

        static void SetKey(SymmetricAlgorithm algorithm, string password)
        {
            var bytes = Encoding.UTF8.GetBytes(password);
            var keySize = algorithm.LegalKeySizes.Min(keySizes => keySizes.MinSize);

            // The smallest legal AES key is 128 bits, so a password of fewer than 16 UTF-8 bytes
            // throws here.
            if (bytes.Length * 8 < keySize)
            {
                throw new Exception("Password too short for the Key");
            }

            if (bytes.Length < algorithm.BlockSize / 8)
            {
                throw new Exception("Password too short for the IV");
            }

            // The check above makes this always 128 bits. A 20-byte password gives Min(160, 128) =
            // 128 and a key made of its first 16 bytes, and the IV takes those same leading 16
            // bytes.
            algorithm.KeySize = Math.Min(bytes.Length * 8, keySize);
            algorithm.Key = bytes.Take(algorithm.KeySize / 8).ToArray();
        
            algorithm.IV = bytes.Take(algorithm.BlockSize / 8).ToArray();
        }
    }
}
