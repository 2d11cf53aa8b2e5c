/*
 * Implements the 'producepwd' method. Parsing takes the password from -p or --password, and Do
 * writes the manager's encrypted form of it as one output line. The 'set' method accepts that form
 * in place of the plain text.
 */
using System.Collections.Generic;
using Telrivio.Common.Crypto;

namespace Telrivio.Common.CLI
{
    public class ProducePasswordMethodHandler : AbstractCLIMethodHandler
    {
        private ICliEncryptionManager cliManager;
        private string password;

        protected override ICLIManager CliManager
        {
            get { return cliManager; }
        }

        public ProducePasswordMethodHandler(IOutputManager outputManager, ICliEncryptionManager cliManager)
            : base(outputManager)
        {
            this.cliManager = cliManager;
            Summary = "Encrypts a password, for use in place of the plain text password in the 'set' method.";
            Examples = new string[] {
            CliProcessName.ProcessName + " producepwd -p Password1",
            CliProcessName.ProcessName + " producepwd -password=\"Pass word\"",
            };
        }

        public override bool ParseArguments(IEnumerable<string> args)
        {
            try
            {
                List<string> unrecognisedArguments = CustomOptionSet.Parse(args);
                cliManager.WriteUnrecognisedArguments(outputManager, unrecognisedArguments);
                // Unrecognised arguments are only reported; a missing password is the one case
                // that fails here.
                if (password == null)
                {
                    outputManager.WriteLine("Argument Error: No password has been specified.");
                    return false;
                }
                return true;
            }
            catch
            {
                outputManager.WriteLine("Unable to parse arguments");
                return false;
            }
        }

        public override bool Do()
        {
            outputManager.WriteLine(cliManager.EncryptInputPassword(password));
            return true;
        }

        protected override OptionSet CustomOptionSet
        {
            get
            {
                // A new set is built on each access, and its callback writes into this handler's
                // password field. When the option is repeated, the last value is kept.
                var optionSet = new OptionSet();
                optionSet.Add(
                    "p|password=",
                    "The plain text password to encrypt",
                    (p) => { password = p; });
                return optionSet;
            }
        }
    }
}
