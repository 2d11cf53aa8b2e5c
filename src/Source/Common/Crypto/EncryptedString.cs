using System;

namespace Telrivio.Common.Crypto
{
    /// <summary>
    /// Holds the data as stored; nothing here decrypts it.
    /// </summary>
    public class EncryptedString
    {
        // Marks data encrypted in the current form
        public const string CurrentPrefix = "[x01¬";

        private string encryptedData;
        private bool didUpgrade;

        /// <summary>
        /// No check is made that the data carries the prefix.
        /// </summary>
        public EncryptedString(string encryptedData, bool didUpgrade)
        {
            this.encryptedData = encryptedData;
            this.didUpgrade = didUpgrade;
        }

        public string EncryptedData
        {
            get { return encryptedData; }
        }

        // True where the data was given in the older form and has been encrypted again in the current one
        public bool DidUpgrade
        {
            get { return didUpgrade; }
        }

        public static bool IsCurrentEncryption(string data)
        {
            // Ordinal, so the prefix matches exactly whatever the culture. Null is never current.
            return data != null && data.StartsWith(CurrentPrefix, StringComparison.Ordinal);
        }
    }
}
