/*
 * Defines the delegate that builds a handler for a method name, and the manager view that handlers
 * use.
 */
using System.Collections.Generic;

namespace Telrivio.Common.CLI
{
    public delegate AbstractCLIMethodHandler LaunchMethod(IOutputManager outputManager, ICLIManager cliManager);

    public interface ICLIManager
    {
        string SoftwareArea { get; }

        Dictionary<string, LaunchMethod> SupportedMethods { get; }

        void WriteUnrecognisedArguments(IOutputManager outputManager, List<string> arguments);
    }
}
