/*
 * Runs the program's 'set', 'producepwd' and 'help' methods, and the settings window, against a
 * fresh service folder. Then reads the config file back to check what was written.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telrivio.ActivePublisher;
using Xunit;

namespace ConfigureActivePublisher.Tests
{
    public class JobTests
    {
        private ServiceFolder folder = new ServiceFolder();

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SetWritesRepositoryUserAndEncryptedPassword(bool nested)
        {
            if (nested)
                folder.NestConfigFile();
            var result = folder.Run("set", "-u", "admin\\secret", "-r", "Rep 1");

            Assert.Equal(0, result.Item1);
            Assert.Contains("Success", result.Item2);
            // The raw file must not hold the plain password, while reading through
            // ActivePublisherConfigFile must give it back.
            Assert.DoesNotContain("secret", File.ReadAllText(folder.ConfigFile));
            var config = folder.Read();
            Assert.Equal("Rep 1", config.RepositoryName);
            Assert.Equal("admin", config.Username);
            Assert.Equal("secret", config.Password);
        }

        [Fact]
        public void ProducePasswordGivesTheFormThatSetAccepts()
        {
            var result = folder.Run("producepwd", "-p", "pass word");
            // Trim drops the line ending so the output can be passed on as the password.
            var encrypted = result.Item2.Trim();

            Assert.Equal(0, result.Item1);
            Assert.StartsWith("[x01¬", encrypted);
            // The encrypted form takes the place of the password after the backslash, and reading
            // back gives the original text.
            Assert.Equal(0, folder.Run("set", "-u=admin\\" + encrypted, "-r=Rep").Item1);
            Assert.Equal("pass word", folder.Read().Password);
        }

        [Fact]
        public void HelpListsTheMethodsAndDescribesOne()
        {
            var list = folder.Run("help");
            var set = folder.Run("help", "set");

            Assert.Equal(0, list.Item1);
            Assert.Contains("Active Publisher", list.Item2);
            // The spacing checks the twelve-character name column of the method list.
            Assert.Contains("producepwd  Encrypts a password", list.Item2);
            Assert.Contains("set         Sets the parameters", list.Item2);
            Assert.Equal(0, set.Item1);
            Assert.Contains("-u, --user=VALUE", set.Item2);
            Assert.Contains("-r, --rep=VALUE", set.Item2);
            Assert.Contains("ConfigureActivePublisher.exe set -user Admin\\Password1 -rep Rep1", set.Item2);
        }

        [Fact]
        public void WindowSavesTheChangedValues()
        {
            using (var window = new FConfigureActivePublisher(folder.ConfigFile))
            {
                window.Show();
                // The config object is reached through the grid's SelectedObject, which is the
                // same instance the Save handler writes.
                var config = (ActivePublisherConfigFile)window.Controls.OfType<PropertyGrid>().Single().SelectedObject;
                config.RepositoryNameEditor = "Rep 2";
                config.Username = "admin";
                config.Password = "secret";
                // Clicking AcceptButton runs the Save handler. The window is hidden only if
                // validation and saving succeeded and Close ran.
                window.AcceptButton.PerformClick();

                Assert.False(window.Visible);
            }
            var saved = folder.Read();
            Assert.Equal("Rep 2", saved.RepositoryName);
            Assert.Equal("secret", saved.Password);
        }
    }
}
