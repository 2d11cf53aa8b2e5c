/*
 * Checks rules of ActivePublisherConfigFile and XmlSettingsProvider directly, in a fresh service
 * folder. Covers how the admin password is keyed and upgraded, the order of grid properties, the
 * repository list and adding keys.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Telrivio.ActivePublisher;
using Telrivio.ActivePublisher.Core.Configuration;
using Telrivio.Common.Crypto;
using Xunit;

namespace ConfigureActivePublisher.Tests
{
    public class RuleTests
    {
        private ServiceFolder folder = new ServiceFolder();

        // Writes in the older form: the Base64 alone under the upgrade key
        private class OlderFormFactory : ConfigureActivePublisherEncryptedStringFactory
        {
            /// <summary>
            /// The user name is null because CurrentKey is overridden here and never reads it.
            /// </summary>
            public OlderFormFactory() : base(null)
            {
            }

            protected override string CurrentKey
            {
                // Returning UpgradeKey makes CreateGivenUnencrypted write under the older key, and
                // removing the prefix then leaves the older form.
                get { return UpgradeKey; }
            }
        }

        [Fact]
        public void ChangedUsernameKeepsThePasswordReadable()
        {
            var config = folder.Read();
            config.Username = "first";
            config.Password = "secret";
            var underFirst = config.Settings["admin password"];
            // The key includes the user name, so changing the name must re-encrypt the stored
            // password for it to stay readable.
            config.Username = "second";

            Assert.NotEqual(underFirst, config.Settings["admin password"]);
            Assert.Equal("secret", config.Password);
        }

        [Fact]
        public void OlderFormIsReadAndUpgraded()
        {
            var config = folder.Read();
            config.Username = "admin";
            config.Settings["admin password"] = new OlderFormFactory().CreateGivenUnencrypted("secret").EncryptedData.Substring("[x01¬".Length);

            // The first read upgrades the stored value to the current form, and the second read
            // checks that the upgraded value still decrypts.
            Assert.Equal("secret", config.Password);
            Assert.True(EncryptedString.IsCurrentEncryption(config.Settings["admin password"]));
            Assert.Equal("secret", config.Password);
        }

        [Fact]
        public void PropertiesComeInTheirPropertyOrder()
        {
            var config = folder.Read();
            // Properties are read through the object's TypeConverter, as a PropertyGrid does, to
            // check their order.
            var properties = TypeDescriptor.GetConverter(config).GetProperties(null, config, null);

            Assert.Equal(new[] { "RepositoryName", "Settings", "RepositoryNameEditor", "Username", "Password" }, properties.Cast<PropertyDescriptor>().Select(p => p.Name));
        }

        [Fact]
        public void RepositoryNamesComeSortedFromTheMooDApi()
        {
            // The adapter's Repositories reads names from this variable, and the editor is
            // expected to return them sorted.
            Environment.SetEnvironmentVariable("MOOD_REPOSITORIES", "Zeta;Alpha;Rep 2");

            Assert.Equal(new[] { "Alpha", "Rep 2", "Zeta" }, new RepositoryEditor().GetStandardValues(null).Cast<string>());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AddKeyAddsANewKeyAndRefusesAnExistingOne(bool nested)
        {
            if (nested)
                folder.NestConfigFile();
            var provider = new XmlSettingsProvider(folder.ConfigFile);
            provider.AddKey("log level", "2");

            Assert.Equal("2", new XmlSettingsProvider(folder.ConfigFile).Settings["log level"]);
            // 'data source' is already in the file, so adding it again must throw.
            Assert.Equal("Key already exists", Assert.Throws<ApplicationException>(() => provider.AddKey("data source", "x")).Message);
        }
    }
}
