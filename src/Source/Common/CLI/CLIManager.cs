/*
 * Dispatches a command line to one of a table of named methods. The second argument selects a
 * LaunchMethod, which builds a fresh handler from the output manager and this manager, and the
 * remaining arguments go to that handler.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telrivio.Common.CLI
{
    public class CLIManager : ICLIManager
    {
        private IOutputManager outputManager;
        private string softwareArea;
        private Dictionary<string, LaunchMethod> supportedMethods;

        public CLIManager(IOutputManager outputManager, string softwareArea, Dictionary<string, LaunchMethod> supportedMethods)
        {
            this.outputManager = outputManager;
            this.softwareArea = softwareArea;
            this.supportedMethods = supportedMethods;
        }

        public string SoftwareArea
        {
            get { return softwareArea; }
        }

        public Dictionary<string, LaunchMethod> SupportedMethods
        {
            get { return supportedMethods; }
        }

        // args[0] is the executable, args[1] the method; the rest are the method's
        public int RunCLI(string[] args)
        {
            // With no method argument the name is empty, so the lookup fails and the not-a-method
            // message is printed with exit code 1.
            var methodName = args.Length > 1 ? args[1] : string.Empty;
            if (!supportedMethods.ContainsKey(methodName))
            {
                outputManager.WriteLine("'" + methodName + "' is not a method. Use '" + CliProcessName.ProcessName + " help' to list the methods.");
                return 1;
            }
            var handler = supportedMethods[methodName](outputManager, this);
            // Do runs only when parsing succeeds, and a failure in either gives exit code 1. For
            // "exe set -r R" the handler parses ["-r", "R"].
            return handler.ParseArguments(args.Skip(2)) && handler.Do() ? 0 : 1;
        }

        public void WriteUnrecognisedArguments(IOutputManager outputManager, List<string> arguments)
        {
            foreach (var argument in arguments)
            {
                outputManager.WriteLine("Unrecognised argument: " + argument);
            }
        }
    }
}
