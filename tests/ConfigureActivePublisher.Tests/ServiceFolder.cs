using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Telrivio.ActivePublisher;

namespace ConfigureActivePublisher.Tests
{
    // A service folder with a config file of empty values and a copy of the built exe in the folder below it
    public class ServiceFolder
    {
        public readonly string ConfigFile;
        private readonly string exe;

        public ServiceFolder()
        {
            // A new random folder for each instance, so tests never share a config file.
            var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The exe runs from bin, one folder below the config file.
            var bin = Directory.CreateDirectory(Path.Combine(root, "bin")).FullName;
            foreach (var file in new[] { "ConfigureActivePublisher.exe", "Mono.Options.dll", "MooDAPI.dll" })
            {
                // Taken from the test output folder, where the build must have put these files.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(bin, file));
            }
            exe = Path.Combine(bin, "ConfigureActivePublisher.exe");
            ConfigFile = Path.Combine(root, "ActivePublisher.config");
            // Every value is empty. Tests rely on these three keys being present.
            File.WriteAllText(ConfigFile, "<appSettings><add key=\"data source\" value=\"\" /><add key=\"admin username\" value=\"\" /><add key=\"admin password\" value=\"\" /></appSettings>");
        }

        // Puts the appSettings of the config file inside a root configuration element
        public void NestConfigFile()
        {
            File.WriteAllText(ConfigFile, "<configuration>" + File.ReadAllText(ConfigFile) + "</configuration>");
        }

        public ActivePublisherConfigFile Read()
        {
            return new ActivePublisherConfigFile(new XmlSettingsProvider(ConfigFile));
        }

        // Starts the exe under mono and returns its exit code and output, errors last
        public Tuple<int, string> Run(params string[] args)
        {
            // Each argument is quoted, so values with spaces stay one argument and an empty one is
            // still passed.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + string.Join("\" \"", args) + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.StandardOutputEncoding = Encoding.UTF8;
            // Makes mono ignore path case and separators, as Windows does.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // UTF-8, so the "¬" of the prefix reaches the output intact.
            start.EnvironmentVariables["LANG"] = "C.UTF-8";
            using (var process = Process.Start(start))
            {
                // Output is read to the end before waiting. Waiting first can deadlock once the
                // pipe fills.
                var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return Tuple.Create(process.ExitCode, output);
            }
        }
    }
}
