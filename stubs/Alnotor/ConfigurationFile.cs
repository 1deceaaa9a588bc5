// Stand-in for the maker's Special.Configuration.ConfigurationFile: reads <appSettings> of a .config file;
// a missing file or key reads as "".
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Special.Configuration
{
    public class ConfigurationFile
    {
        public ConfigurationFile(string path)
        {
            AppSettings = new AppSettingsCollection();
            if (!File.Exists(path))
                return;
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(path);
            foreach (XmlElement add in document.SelectNodes("/configuration/appSettings/add"))
                AppSettings.Values[add.GetAttribute("key")] = add.GetAttribute("value");
        }

        public AppSettingsCollection AppSettings { get; private set; }
    }

    public class AppSettingsCollection
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public string this[string key]
        {
            get
            {
                string value;
                return Values.TryGetValue(key, out value) ? value : "";
            }
        }
    }
}
