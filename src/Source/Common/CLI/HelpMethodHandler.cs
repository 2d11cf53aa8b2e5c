/*
 * Implements the 'help' method. With no name it lists every method with its summary, and with a
 * known name it prints that method's help. Handlers are built through the manager's LaunchMethod
 * delegates only to read their Summary or to call WriteHelp.
 */
using System.Collections.Generic;

namespace Telrivio.Common.CLI
{
    public class HelpMethodHandler : AbstractCLIMethodHandler
    {
        private ICLIManager cliManager;
        private string methodName;

        protected override ICLIManager CliManager
        {
            get { return cliManager; }
        }

        public HelpMethodHandler(IOutputManager outputManager, ICLIManager cliManager)
            : base(outputManager)
        {
            this.cliManager = cliManager;
            Summary = "Lists the methods, or shows one method's options and examples.";
            Examples = new string[] {
            CliProcessName.ProcessName + " help",
            CliProcessName.ProcessName + " help set",
            };
        }

        public override bool ParseArguments(IEnumerable<string> args)
        {
            // The option set is empty, so every argument comes back unrecognised. The first is
            // taken as the method to describe and any others are reported.
            List<string> unrecognisedArguments = CustomOptionSet.Parse(args);
            if (unrecognisedArguments.Count > 0)
            {
                methodName = unrecognisedArguments[0];
                unrecognisedArguments.RemoveAt(0);
            }
            cliManager.WriteUnrecognisedArguments(outputManager, unrecognisedArguments);
            // Parsing never fails, so Do always runs.
            return true;
        }

        public override bool Do()
        {
            outputManager.WriteLine(cliManager.SoftwareArea + " command line");
            outputManager.WriteLine("");
            LaunchMethod launchMethod;
            if (methodName != null && cliManager.SupportedMethods.TryGetValue(methodName, out launchMethod))
            {
                outputManager.WriteLine("Method: " + methodName);
                launchMethod(outputManager, cliManager).WriteHelp();
                return true;
            }
            // An unknown name gets a note, followed by the same method list as a plain 'help'.
            if (methodName != null)
                outputManager.WriteLine("'" + methodName + "' is not a method.");
            outputManager.WriteLine("Usage: " + CliProcessName.ProcessName + " <method> [options]");
            outputManager.WriteLine("");
            outputManager.WriteLine("Methods:");
            foreach (var method in cliManager.SupportedMethods)
            {
                // {0,-12} pads the name to twelve characters: 'set' gets nine spaces and
                // 'producepwd' gets two.
                outputManager.WriteLine(string.Format("   {0,-12}{1}", method.Key, method.Value(outputManager, cliManager).Summary));
            }
            outputManager.WriteLine("");
            outputManager.WriteLine("Use '" + CliProcessName.ProcessName + " help <method>' for a method's options and examples.");
            // A plain 'help' exits 0, while 'help' with an unknown name exits 1 after the listing.
            return methodName == null;
        }

        protected override OptionSet CustomOptionSet
        {
            get { return new OptionSet(); }
        }
    }
}
