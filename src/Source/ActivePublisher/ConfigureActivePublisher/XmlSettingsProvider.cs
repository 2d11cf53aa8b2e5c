/*
 * Reads the key and value attributes of every add element under the config file's appSettings into
 * a NameValueCollection and keeps the loaded document. Save copies current values back into the
 * add elements whose key already exists and rewrites the file, so keys with no element are not
 * written. AddKey creates a new element, and it saves at once.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;

namespace Telrivio.ActivePublisher
{
    public class XmlSettingsProvider : SettingsProvider
    {
        NameValueCollection settings;
        private XmlElement appSettings;
        private string activePublisherConfigPath;
        public XmlSettingsProvider(string activePublisherConfigPath)
        {
            settings = new NameValueCollection();
            this.activePublisherConfigPath = activePublisherConfigPath;
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading fetches no external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(activePublisherConfigPath);
            // If the file has no appSettings element, the SelectNodes call below throws
            // NullReferenceException.
            appSettings = (XmlElement)doc.SelectSingleNode("//appSettings");
            foreach (XmlElement node in ToElements(appSettings.SelectNodes("add")))
            {
                string key = node.GetAttribute("key");
                string value = node.GetAttribute("value");
                // A repeated key is appended rather than replaced, so the indexer returns its
                // values joined with commas.
                settings.Add(key, value);
            }
        }

        public void Save()
        {
            XmlDocument doc = appSettings.OwnerDocument;
            foreach (var key in settings.AllKeys)
            {
                XmlNode node = appSettings.SelectSingleNode("add[@key='" + key + "']");
                if (node != null)
                    node.Attributes["value"].Value = settings[key];
            }
            doc.Save(activePublisherConfigPath);
        }

        public void AddKey(string key, string value)
        {
            XmlDocument doc = appSettings.OwnerDocument;
            XmlNode node = appSettings.SelectSingleNode("add[@key='" + key + "']");
            // Both an empty key and a key already present throw ApplicationException; the file is
            // saved only when a new element is added.
            if (string.IsNullOrEmpty(key))
                throw new System.ApplicationException("No key name provided");
            if (node == null)
            {
                XmlElement newNode = doc.CreateElement("add");
                newNode.SetAttribute("key", key);
                newNode.SetAttribute("value", value);
                appSettings.AppendChild(newNode);
                doc.Save(activePublisherConfigPath);
            }
            else
                throw new System.ApplicationException("Key already exists");
        }

        static private List<XmlElement> ToElements(XmlNodeList nodeList)
        {
            var result = new List<XmlElement>();
            foreach (XmlNode node in nodeList)
            {
                result.Add((XmlElement)node);
            }
            return result;
        }

        public NameValueCollection Settings
        {
            get { return settings; }
            set { settings = value; }
        }        
    }
}
