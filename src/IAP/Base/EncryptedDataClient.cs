/*
 * Stores string values in PlayerPrefs under prefixed keys, each encrypted with AES under a key
 * that the constructor hashes once from the application identifier and this class's full name.
 * Encrypt puts a fresh random IV in front of the ciphertext and Base64-encodes both together;
 * Decrypt splits the first 16 bytes back off as the IV. GetString returns defaultValue both when
 * the key is absent and when decoding or decryption throws, logging only the second case.
 * SetString and DeleteKey call PlayerPrefs.Save right away.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// IEncryptedDataClient kept in PlayerPrefs: each value is encrypted with AES under a key
    /// derived from the application's identifier, and stored as Base64 with its random IV in
    /// front.
    /// </summary>
    public class EncryptedDataClient : IEncryptedDataClient
    {
        private const string KeyPrefix = "DPIAP.";
        private const int IVLength = 16;

        private readonly byte[] _key;

        public EncryptedDataClient()
        {
            using (var sha = SHA256.Create())
            {
                // SHA-256 yields 32 bytes, so AES runs with a 256-bit key; the same identifier
                // gives the same key on every run, which is what lets values saved earlier be
                // decrypted.
                _key = sha.ComputeHash(Encoding.UTF8.GetBytes(Application.identifier + "/" + typeof(EncryptedDataClient).FullName));
            }
        }

        public void SetString(string key, string value)
        {
            // A null value is stored as an encrypted empty string, so HasKey becomes true and
            // GetString then returns "" rather than defaultValue.
            PlayerPrefs.SetString(KeyPrefix + key, Encrypt(value ?? string.Empty));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// A missing key, or a value that cannot be decrypted, returns defaultValue.
        /// </summary>
        public string GetString(string key, string defaultValue = "")
        {
            if (!HasKey(key))
            {
                return defaultValue;
            }

            try
            {
                // Bad Base64, a stored value shorter than the 16-byte IV, or wrong padding all
                // throw inside Decrypt and end in the catch below.
                return Decrypt(PlayerPrefs.GetString(KeyPrefix + key));
            }
            catch (Exception e)
            {
                IAPBaseLogger.Log("Could not read the stored value of " + key + ": " + e.Message);
                return defaultValue;
            }
        }

        public bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(KeyPrefix + key);
        }

        public void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(KeyPrefix + key);
            PlayerPrefs.Save();
        }

        private string Encrypt(string plainText)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                // A new IV on each call means saving the same value twice stores different text.
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    // Disposing the CryptoStream writes the final padded block; ToArray still
                    // works on the MemoryStream it closes.
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var bytes = Encoding.UTF8.GetBytes(plainText);
                        crypto.Write(bytes, 0, bytes.Length);
                    }

                    // Example: a 5-byte UTF-8 value pads to one 16-byte block, so 16 IV bytes plus
                    // 16 cipher bytes give 32 bytes, or 44 Base64 characters.
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        private string Decrypt(string storedText)
        {
            var stored = Convert.FromBase64String(storedText);
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                var iv = new byte[IVLength];
                Array.Copy(stored, iv, IVLength);
                aes.IV = iv;
                // Reads only the ciphertext after the IV, in place, without copying the array.
                using (var input = new MemoryStream(stored, IVLength, stored.Length - IVLength))
                using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
