/*
 * Carries the config file path for the command-line actions and converts passwords to and from the
 * command-line encrypted form, creating a fresh CliEncryptedStringFactory for each call so no
 * crypto state is kept between calls.
 */
using Telrivio.Common.CLI;
using Telrivio.Common.Crypto;
using System.Collections.Generic;

namespace Telrivio.ActivePublisher.CLI
{
    public class ActivePublisherCliManager : CLIManager, ICliEncryptionManager
    {
        private string apConfigFile;

        public ActivePublisherCliManager(string apConfigFile,
            IOutputManager consoleOutput, 
            string moodSoftwareArea, 
            Dictionary<string, LaunchMethod> supportedMethods) 
                : base(consoleOutput, moodSoftwareArea, supportedMethods)
        {
            this.apConfigFile = apConfigFile;            
        }

        public string AppConfigFile
        {
            get { return apConfigFile; }
        }

        public string EncryptInputPassword(string password)
        {
            var encString = new CliEncryptedStringFactory().CreateGivenUnencrypted(password);
            return encString.EncryptedData;
        }

        /// <summary>
        /// Called by the set action when the -u password is already in current encrypted form,
        /// turning it back into plain text before the config file re-encrypts it.
        /// </summary>
        public string DecryptInputPassword(string encryptedPassword)
        {
            return new CliEncryptedStringFactory().Decrypt(encryptedPassword);
        }
    }

    internal sealed class CliEncryptedStringFactory : EncryptedStringFactory
    {
        protected override string CurrentKey
        {
            get { return "YOUR_CLI_ENCRYPTION_KEY"; }
        }

        protected override string UpgradeKey
        {
            get { return "upgrade not supported"; }
        }
    }
}
