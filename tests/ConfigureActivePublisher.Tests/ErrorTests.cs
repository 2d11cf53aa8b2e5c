/*
 * Runs the command-line program in a fresh service folder. Checks that bad config files, unknown
 * methods and bad 'set' arguments end with exit code 1 and a readable message.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace ConfigureActivePublisher.Tests
{
    public class ErrorTests
    {
        private ServiceFolder folder = new ServiceFolder();

        [Fact]
        public void MissingOrReadOnlyConfigFileIsReported()
        {
            // The attribute is cleared before deleting, so the second run sees a missing file
            // rather than a read-only one.
            File.SetAttributes(folder.ConfigFile, FileAttributes.ReadOnly);
            var readOnly = folder.Run("help");
            File.SetAttributes(folder.ConfigFile, FileAttributes.Normal);
            File.Delete(folder.ConfigFile);
            var missing = folder.Run("help");

            Assert.Equal(1, readOnly.Item1);
            Assert.Contains("') is read-only.", readOnly.Item2);
            Assert.Equal(1, missing.Item1);
            Assert.Contains("') does not exist.", missing.Item2);
        }

        [Fact]
        public void UnknownMethodPointsToHelp()
        {
            var result = folder.Run("get");

            Assert.Equal(1, result.Item1);
            Assert.Contains("'get' is not a method. Use 'ConfigureActivePublisher.exe help'", result.Item2);
        }

        [Theory]
        [InlineData("No repository inputs have been specified", "-u", "admin\\secret")]
        [InlineData("could not be parsed to a user name and password", "-u", "admin", "-r", "Rep")]
        [InlineData("Unable to parse arguments", "-r")]
        [InlineData("No repository was specified", "-u", "admin\\secret", "-r", "")]
        [InlineData("No administrator user name was specified", "-u", "\\secret", "-r", "Rep")]
        [InlineData("Action: Set", "-r", "Rep")]
        public void SetRefusesWhatItCannotWrite(string message, params string[] args)
        {
            // The file text is kept so each case can confirm that a refused 'set' left the config
            // file unchanged.
            var before = File.ReadAllText(folder.ConfigFile);
            var result = folder.Run(new[] { "set" }.Concat(args).ToArray());

            Assert.Equal(1, result.Item1);
            Assert.Contains(message, result.Item2);
            // The absence of 'Exception' in the output means the error was reported as a message,
            // not as an unhandled exception.
            Assert.DoesNotContain("Exception", result.Item2);
            Assert.Equal(before, File.ReadAllText(folder.ConfigFile));
        }
    }
}
