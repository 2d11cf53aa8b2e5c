/*
 * Gives the entry executable's file name for use in help and error messages.
 */
using System.IO;
using System.Reflection;

namespace Telrivio.Common.CLI
{
    public static class CliProcessName
    {
        public static string ProcessName
        {
            get { return Path.GetFileName(Assembly.GetEntryAssembly().Location); }
        }
    }
}
