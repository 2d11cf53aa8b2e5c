/*
 * Base for one command-line method. The manager builds it and calls ParseArguments, which fills
 * fields through the option set's callbacks, then calls Do only if parsing returned true.
 * WriteHelp prints Summary, the option descriptions and Examples, which a subclass sets in its
 * constructor.
 */
using System.Collections.Generic;
using System.IO;

namespace Telrivio.Common.CLI
{
    public abstract class AbstractCLIMethodHandler
    {
        protected IOutputManager outputManager;

        protected AbstractCLIMethodHandler(IOutputManager outputManager)
        {
            this.outputManager = outputManager;
        }

        public string Summary { get; protected set; }

        public string[] Examples { get; protected set; }

        protected abstract ICLIManager CliManager { get; }

        protected abstract OptionSet CustomOptionSet { get; }

        public abstract bool ParseArguments(IEnumerable<string> args);

        public abstract bool Do();

        public void WriteHelp()
        {
            outputManager.WriteLine(Summary);
            outputManager.WriteLine("");
            outputManager.WriteLine("Options:");
            // The descriptions go to a StringWriter first because OptionSet writes to a
            // TextWriter, not to the output manager.
            var options = new StringWriter();
            CustomOptionSet.WriteOptionDescriptions(options);
            outputManager.WriteLine(options.ToString());
            outputManager.WriteLine("Examples:");
            foreach (var example in Examples)
            {
                outputManager.WriteLine("   " + example);
            }
        }
    }
}
