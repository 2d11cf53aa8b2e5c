/*
 * Carries out the set action, which writes a repository name and administrator credentials into
 * ActivePublisher.config. ParseArguments must run first, because its option callbacks fill
 * userString and repositoryName, which Do later reads. Do splits the credentials at the backslash
 * and turns an encrypted password back into plain text. It then loads the file through
 * XmlSettingsProvider, edits it through ActivePublisherConfigFile, validates and saves. Any
 * failure while loading, editing or saving is printed and reported as false, and the file is not
 * written.
 */
using Telrivio.ActivePublisher;
using Telrivio.ActivePublisher.CLI;
using Telrivio.Common.CLI;
using Telrivio.Common.Crypto;
using System;
using System.Collections.Generic;

namespace ConfigureActivePublisher.CLI
{
    class SetMethodHandler : AbstractCLIMethodHandler
    {
        private ActivePublisherCliManager cliManager;
        private ActivePublisherConfigFile config;
        private XmlSettingsProvider settingsProvider;
        /// <summary>
        /// Raw -u value in the form name\password; null until the option is seen.
        /// </summary>
        private string userString;
        protected string repositoryName;

        protected override ICLIManager CliManager
        {
            get { return cliManager; }
        }

        public SetMethodHandler(IOutputManager outputManager, ActivePublisherCliManager cliManager)
            : base(outputManager)
        {            
            this.cliManager = cliManager;
            Summary = "Sets the parameters for a repository in the ActivePublisher.config file.";
            Examples = new string[] {
            CliProcessName.ProcessName + " set -user Admin\\Password1 -rep Rep1",
            CliProcessName.ProcessName + " set -u=Admin\\Password1 -r=\"Rep 2\"",
            CliProcessName.ProcessName + " set -u Admin\\[x01¬7f7ikcmMLQmrpslmKD0HdWtfKavG1VEtcnKNuhb+Lw3Y2Xq+10ucdnebF7YerbzY4asdq+3FbPQ= -r \"Rep 2\"",
            };
        }

        public override bool Do()
        {
            WriteHeadingInformation();
            // A null userString becomes a single empty element, so Do returns false without a
            // message when -u was never given; Admin\Password1 gives the two parts Admin and
            // Password1.
            var userStrings = (userString ?? string.Empty).Split('\\');
            if (userStrings.Length == 2)
            {
                var userName = userStrings[0];
                var password = userStrings[1];
                var pwString = string.Empty;
                // The config file stores the password in its own encryption tied to the user name,
                // so a password given in CLI-encrypted form is first decrypted to plain text.
                if (EncryptedString.IsCurrentEncryption(password))
                    pwString = cliManager.DecryptInputPassword(password);
                else
                    pwString = password;
                try
                {
                    settingsProvider = new XmlSettingsProvider(cliManager.AppConfigFile);
                    config = new ActivePublisherConfigFile(settingsProvider);
                    // Username is assigned before Password so the Password setter encrypts with a
                    // factory built from the new user name.
                    config.RepositoryName = repositoryName;
                    config.Username = userName;
                    config.Password = pwString;
                    // Throws ActivePublisherConfigFileException for an empty repository or user
                    // name, which the catch below prints, so nothing is saved.
                    config.ValidateSettings();
                    // config.Settings is the collection this provider handed over, so Save writes
                    // back the values edited above.
                    settingsProvider.Settings = config.Settings;
                    settingsProvider.Save();
                    WriteFooterInformation();
                    return true;
                }
                catch (Exception x)
                {
                    outputManager.WriteLine("Error:");
                    outputManager.WriteLine("   " + x.Message);
                }
            }
            return false;
        }
   
        /// <summary>
        /// Fails when -r is missing, or when -u is given but is not exactly one backslash-separated
        /// pair; -u itself is optional here. Unrecognised arguments are still reported, and any
        /// exception from the option parser gives a generic message.
        /// </summary>
        public override bool ParseArguments(IEnumerable<string> args)
        {
            OptionSet optionSet = CustomOptionSet;

            try
            {                
                List<string> unrecognisedArguments = optionSet.Parse(args);
                bool parseSucceded = true;
                if (repositoryName == null)
                {
                    outputManager.WriteLine("Argument Error: No repository inputs have been specified. Please specify an input file, a list or rep names or all reps.");
                    parseSucceded = false;                    
                }
                if (!string.IsNullOrWhiteSpace(userString))
                {
                    if (!TryParseUserstring(userString))
                    {
                        outputManager.WriteLine("Argument Error: Given user credentials could not be parsed to a user name and password");
                        parseSucceded = false;                        
                    }
                }
                
                cliManager.WriteUnrecognisedArguments(outputManager, unrecognisedArguments);
                return parseSucceded;
            }            
            catch
            {
                outputManager.WriteLine("Unable to parse arguments");
                return false;
            }
        }

        /// <summary>
        /// True only when the string splits into exactly two parts at backslashes: Admin\Pw passes,
        /// while Admin\P\w (three parts) or a string with no backslash fails.
        /// </summary>
        private bool TryParseUserstring(string userstring)
        {
            if (!string.IsNullOrEmpty(userstring))
            {
                if (userstring.Split('\\').Length == 2)
                {
                    return true;
                }
            }
            return false;
        }

        protected override OptionSet CustomOptionSet
        {
            get
            {
                // A new OptionSet is built on each read, and its callbacks store the values in
                // this handler's fields. The trailing = makes each option require a value, and u
                // and user are aliases.
                var optionSet = new OptionSet();
                optionSet.Add(
                    "u|user=",
                    "The MooD user name\\password for the account under which to open the repository. " + Environment.NewLine +
                    "The password can be given in encrypted or unencrypted form. " + Environment.NewLine +
                    "Please use the 'producepwd' action to encrypt a plain text password",
                    (u) => { userString = u; });
                optionSet.Add(
                    "r|rep=",
                    "The name of the repository to add to the config file. " + Environment.NewLine +
                    "NOTE: If your repository name includes spaces, you must enclose the input in double quotations (i.e. -r \"Repository Name\")",
                    (u) => { repositoryName = u; });
                return optionSet;
            }
        }

        #region Private Methods

        private void WriteHeadingInformation()
        {
            outputManager.WriteLine(string.Format("Action: {0} ActivePublisher.config at {1}", "Set", DateTime.Now));
            outputManager.WriteLine("");
        }

        private void WriteFooterInformation()
        {
            outputManager.WriteLine("Success");
            outputManager.WriteLine("");
        }
        #endregion
    }
}
