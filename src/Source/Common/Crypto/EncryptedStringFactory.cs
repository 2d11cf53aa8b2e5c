/*
 * Turns text into EncryptedString values and back, with subclasses supplying the two key strings.
 * CreateGivenUnencrypted writes the current form, CreateGivenEncrypted keeps current data and
 * re-encrypts older data, and Decrypt reads only the current form.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Telrivio.Common.Crypto
{
    // Encrypts with AES under a key derived from the key string; the random IV is kept before the cipher text.
    // The current form is EncryptedString.CurrentPrefix and the Base64 of both under CurrentKey;
    // the older form is the Base64 alone under UpgradeKey. Null or empty data stands for an empty string.
    public abstract class EncryptedStringFactory
    {
        protected abstract string CurrentKey { get; }

        protected abstract string UpgradeKey { get; }

        public EncryptedString CreateGivenUnencrypted(string plainText)
        {
            // The prefix is added here, outside Encrypt, so Decrypt(string) strips exactly its
            // length before decoding the Base64.
            return new EncryptedString(EncryptedString.CurrentPrefix + Encrypt(plainText, CurrentKey), false);
        }

        public EncryptedString CreateGivenEncrypted(string encryptedData)
        {
            // Empty input and prefixed data are kept as given, without being decrypted, and
            // DidUpgrade is false.
            if (string.IsNullOrEmpty(encryptedData) || EncryptedString.IsCurrentEncryption(encryptedData))
                return new EncryptedString(encryptedData, false);
            // Anything else is taken as the older form: it is decrypted under UpgradeKey and
            // encrypted again under CurrentKey. Input that isn't Base64 makes FromBase64String
            // throw.
            var plainText = Decrypt(encryptedData, UpgradeKey);
            return new EncryptedString(CreateGivenUnencrypted(plainText).EncryptedData, true);
        }

        public string Decrypt(EncryptedString encryptedString)
        {
            return Decrypt(encryptedString.EncryptedData);
        }

        public string Decrypt(string encryptedData)
        {
            if (string.IsNullOrEmpty(encryptedData))
                return string.Empty;
            return Decrypt(encryptedData.Substring(EncryptedString.CurrentPrefix.Length), CurrentKey);
        }

        private static string Encrypt(string plainText, string key)
        {
            using (var aes = CreateAes(key))
            {
                var plainBytes = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
                var cipherBytes = aes.CreateEncryptor().TransformFinalBlock(plainBytes, 0, plainBytes.Length);
                // Aes.Create makes a random IV, so the same text encrypts differently on each
                // call. The IV goes in front so that Decrypt can read it back.
                return Convert.ToBase64String(aes.IV.Concat(cipherBytes).ToArray());
            }
        }

        private static string Decrypt(string base64Data, string key)
        {
            var data = Convert.FromBase64String(base64Data);
            using (var aes = CreateAes(key))
            {
                // With AES's 128-bit block, the IV is the first 16 bytes and the rest is cipher
                // text.
                var ivLength = aes.BlockSize / 8;
                aes.IV = data.Take(ivLength).ToArray();
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, ivLength, data.Length - ivLength));
            }
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            }
            return aes;
        }
    }
}
