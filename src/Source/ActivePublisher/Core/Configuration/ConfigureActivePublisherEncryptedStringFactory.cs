using Telrivio.Common.Crypto;

namespace Telrivio.ActivePublisher.Core.Configuration
{
    // Encrypts the administrator password under a key that depends on the administrator user name
    public class ConfigureActivePublisherEncryptedStringFactory : EncryptedStringFactory
    {
        private string username;

        /// <summary>
        /// A null user name is joined in as an empty string.
        /// </summary>
        public ConfigureActivePublisherEncryptedStringFactory(string username)
        {
            this.username = username;
        }

        /// <summary>
        /// The key changes with the user name, so data written under one name won't decrypt
        /// correctly under another name's key.
        /// </summary>
        protected override string CurrentKey
        {
            get { return "ActivePublisher administrator password of " + username; }
        }

        // The fixed key under which the older form was written
        protected override string UpgradeKey
        {
            get { return "ActivePublisher administrator password"; }
        }
    }
}
