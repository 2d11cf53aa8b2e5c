/*
 * Starts the configuration tool against ActivePublisher.config in the parent of the executable's
 * folder. With no command-line arguments it opens the settings form; otherwise it runs the
 * command-line actions set, producepwd and help. In both modes the file must exist and be
 * writable. If it is not, the error is shown in a message box, or printed with exit code 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Telrivio.ActivePublisher;
using Telrivio.ActivePublisher.CLI;
using Telrivio.Common;
using Telrivio.Common.CLI;
using ConfigureActivePublisher.CLI;

namespace ConfigureActivePublisher
{
    public static class Program
    {
        public static void Main()
        {
            AssemblyUtils.EnsureCurrentDomainAssemblyResolveAttached();
            var configFile = Path.GetDirectoryName(Application.ExecutablePath) + @"\..\ActivePublisher.config";
            var fileInfo = new FileInfo(configFile);
            // The first element is the executable path, so a length of 1 means the user passed no
            // arguments.
            var arguments = Environment.GetCommandLineArgs();
            var errorMessage = EvaluateConfigFile(fileInfo);
            if (arguments.Length == 1)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                if (errorMessage == string.Empty)
                {
                    Application.Run(new FConfigureActivePublisher(configFile));
                }
                else
                {
                    MessageBox.Show(errorMessage);
                }
            }
            else
            {
                var outputManager = new ConsoleOutputManager();
                if (errorMessage == string.Empty)
                {
                    // Each action name maps to a factory that receives the output manager and this
                    // CLI manager; set and producepwd cast it back to ActivePublisherCliManager to
                    // reach the file path and password encryption.
                    var manager = new ActivePublisherCliManager(
                        configFile,
                        outputManager,
                        "Active Publisher",
                        new Dictionary<string, LaunchMethod>
                        {
                            {
                                "set",
                                (o, m) => new SetMethodHandler(o, m as ActivePublisherCliManager)
                            },
                            {
                                "producepwd",
                                (o, m) => new ProducePasswordMethodHandler(o, m as ActivePublisherCliManager)
                            },
                            {
                                "help",
                                (o, m) => new HelpMethodHandler(o, m)
                            }
                        });
                    Environment.ExitCode = manager.RunCLI(arguments);
                    return;
                }
                Environment.ExitCode = 1;
                outputManager.WriteLine(errorMessage);
            }
        }

        /// <summary>
        /// Returns an empty string when the file can be used, otherwise a message naming the full
        /// path.
        /// </summary>
        private static string EvaluateConfigFile(FileInfo fi)
        {
            if (!fi.Exists)
            {
                return "The config file ('" + fi.FullName + "') does not exist.";
            }
            if (fi.IsReadOnly)
            {
                return "The config file ('" + fi.FullName + "') is read-only.";
            }
            return string.Empty;
        }
    }
}
