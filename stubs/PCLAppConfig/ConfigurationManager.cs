// Stand-in for PCLAppConfig, which no registry here serves: reads the appSettings of an App.config.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml.Linq;

namespace PCLAppConfig
{
    public static class ConfigurationManager
    {
        /// <summary>
        /// Null until Initialise has read a configuration; a missing key reads as null.
        /// </summary>
        public static NameValueCollection AppSettings { get; private set; }

        public static void Initialise(Stream stream)
        {
            var settings = new NameValueCollection();
            using (stream)
            {
                foreach (var add in XDocument.Load(stream).Root.Element("appSettings").Elements("add"))
                {
                    settings[(string)add.Attribute("key")] = (string)add.Attribute("value");
                }
            }
            AppSettings = settings;
        }
    }
}

namespace PCLAppConfig.FileSystemStream
{
    public static class PortableStream
    {
        /// <summary>
        /// The App.config beside the running program.
        /// </summary>
        public static Stream Current => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "App.config"));
    }
}
