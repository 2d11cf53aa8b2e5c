/*
 * Presents the three known appSettings entries of the config file as typed properties for a
 * property grid and for the set action. Reads and writes go straight into the provider's settings
 * collection, so the caller saves through the provider afterwards. The password is stored
 * encrypted with a factory built from the administrator user name. Changing the user name
 * therefore re-encrypts the stored password, and reading the password may rewrite it in an
 * upgraded form.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Telrivio.Common.Crypto;
using Telrivio.ActivePublisher.Core.Configuration;

namespace Telrivio.ActivePublisher
{
    [TypeConverter(typeof(PropertyGridSorter))]
    [DefaultProperty("RepositoryName")]
    public class ActivePublisherConfigFile
    {
        private const string CONST_INSTANCE = "data source";
        private const string CONST_ADMIN_USERNAME = "admin username";
        private const string CONST_ADMIN_PASSWORD = "admin password";

        private NameValueCollection settings;
        /// <summary>
        /// Holds the three keys above so GetCustomsettings can copy every other entry.
        /// </summary>
        private List<string> defaultKeys;

        [Browsable(false)]
        public NameValueCollection Settings
        { 
            get { return settings; }
        }

        public ActivePublisherConfigFile(SettingsProvider settingsProvider) 
        {
            // Keeps the provider's collection itself; with XmlSettingsProvider this is the same
            // object its Save writes out.
            settings = settingsProvider.Settings;
            defaultKeys = new List<string>(GetDefaultKeys());
        }

        private NameValueCollection GetCustomsettings()
        {
            NameValueCollection customSettings = new NameValueCollection();
            foreach (string key in settings)
            {
                if (!defaultKeys.Contains(key))
                    customSettings.Add(key, settings[key]);
            }
            return customSettings;
        }

        private IEnumerable<string> GetDefaultKeys()
        {
            yield return CONST_INSTANCE;
            yield return CONST_ADMIN_USERNAME;
            yield return CONST_ADMIN_PASSWORD;
        }

        public void ValidateSettings()
        {
            EnsureStringHasContent(RepositoryName, "No repository was specified");
            EnsureStringHasContent(Username, "No administrator user name was specified");
        }

        private void EnsureStringHasContent(string test, string failMessage)
        {
            // Null or empty fails, while a whitespace-only value such as two spaces passes.
            if (test == null || test == string.Empty)
                throw new ActivePublisherConfigFileException(failMessage);
        }

        [Browsable(false)]
        public string RepositoryName
        {
            // NameValueCollection returns null for a missing key, and the setter replaces any
            // existing values.
            get { return settings[CONST_INSTANCE]; }
            set { settings[CONST_INSTANCE] = value; }
        }

        /// <summary>
        /// Visible grid entry for the repository name, offering the names from RepositoryEditor;
        /// RepositoryName itself is hidden from the grid.
        /// </summary>
        [TypeConverter(typeof(RepositoryEditor))]
        [Category("Repository")]
        [DisplayName("Name")]
        [Description("The repository to view; must be the name of a local datasource, which must also be a cached database on the BIE")]
        [PropertyOrder(10)]
        public string RepositoryNameEditor
        {
            get { return RepositoryName; }
            set { RepositoryName = value; }
        }

        [Category("Repository")]
        [DisplayName("Administrator User Name")]
        [Description("The user name used to log in to the repository")]
        [PropertyOrder(20)]
        
        public string Username
        {
            get { return settings[CONST_ADMIN_USERNAME]; }
            set 
            {
                // Must run before the next line: RecalculatePassword decrypts the stored password
                // with the old user name still in settings and re-encrypts it under the new one.
                settings[CONST_ADMIN_PASSWORD] = RecalculatePassword(settings[CONST_ADMIN_PASSWORD], settings[CONST_ADMIN_USERNAME], value);
                settings[CONST_ADMIN_USERNAME] = value; 
            }
        }

        [Category("Repository")]
        [DisplayName("Administrator Password")]
        [Description("The password used to log in to the repository")]
        [PropertyOrder(30)]
        [PasswordPropertyText(true)]
        public string Password
        {
            get {
                // If decoding reports DidUpgrade, the stored value is replaced by the upgraded
                // form, so a mere read can change settings and the next save writes it.
                var pw = new ConfigureActivePublisherEncryptedStringFactory(settings[CONST_ADMIN_USERNAME]);
                var pwResult = pw.CreateGivenEncrypted(settings[CONST_ADMIN_PASSWORD]);
                if (pwResult.DidUpgrade)
                    settings[CONST_ADMIN_PASSWORD] = pwResult.EncryptedData;
                return pw.Decrypt(pwResult);
            }
            set {
                settings[CONST_ADMIN_PASSWORD] =
                    new ConfigureActivePublisherEncryptedStringFactory(settings[CONST_ADMIN_USERNAME])
                    .CreateGivenUnencrypted(value)
                    .EncryptedData;
            }
        }

        /// <summary>
        /// Decrypts the password with a factory for the old user name and returns it encrypted with
        /// a factory for the new user name.
        /// </summary>
        private string RecalculatePassword(string oldEncryptedPassword, string oldUsername, string newUsername)
        {
            var oldPwDecryptor = new ConfigureActivePublisherEncryptedStringFactory(oldUsername);
            var oldPwEncrypted = oldPwDecryptor.CreateGivenEncrypted(oldEncryptedPassword);
            var pw = oldPwDecryptor.Decrypt(oldPwEncrypted);
            return new ConfigureActivePublisherEncryptedStringFactory(newUsername)
                .CreateGivenUnencrypted(pw)
                .EncryptedData;
        }

        private void SetIntValue(string name, int val)
        {
            settings[name] = val.ToString();
        }

        private void SetBoolValue(string name, bool val)
        {
            settings[name] = val.ToString();
        }

        /// <summary>
        /// Any parse failure yields defaultValue, including a missing key whose null value makes
        /// int.Parse throw; for example 12 gives 12, while abc gives the default.
        /// </summary>
        private int GetIntValue(string name, int defaultValue)
        {
            try
            {
                return int.Parse(settings[name]);
            }
            catch
            {
                return defaultValue;
            }
        }

        private bool GetBoolValue(string name, bool defaultValue)
        {
            try
            {
                return bool.Parse(settings[name]);
            }
            catch
            {
                return defaultValue;
            }
        }
    }

    public class ActivePublisherConfigFileException : Exception 
    {
        public ActivePublisherConfigFileException(string message)
            :base(message)
        {
        }
    }
}
