// Stand-in for the suite's XML config manager: the root element is the config, its attributes
// are the keys and values, its child elements the sub-configs.
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using DORVODOR.ConfigService;
using DORVODOR.NetExceptions;

namespace DORVODOR.Configuration
{
    public class XmlConfigManager : IConfigManager
    {
        private string _rootPath;

        public void SetRootPath(string path)
        {
            _rootPath = path;
        }

        public IConfig GetConfig(string path)
        {
            if (!File.Exists(_rootPath))
                throw new DORVODORConfigurationManagerConfigNotFoundException(string.Format("Config file {0} not found.", _rootPath));
            XDocument document;
            try
            {
                document = XDocument.Load(_rootPath);
            }
            catch (XmlException e)
            {
                throw new ArgumentException(string.Format("Config file {0} is not a valid config.", _rootPath), e);
            }
            return Read(document.Root).GetSubConfig(path);
        }

        public string GetSingleSetting(string path, string key)
        {
            return GetConfig(path).GetValue(key);
        }

        /// <summary>
        /// Writes the config to the file, or in place of the sub-config at the path.
        /// </summary>
        public void SaveConfig(string path, IConfig pcfg)
        {
            IConfig root = pcfg;
            if (!string.IsNullOrEmpty(path))
            {
                root = File.Exists(_rootPath) ? GetConfig("") : new Config();
                root.SetSubConfig(path, pcfg);
            }
            Write("Config", root).Save(_rootPath);
        }

        private static Config Read(XElement element)
        {
            Config config = new Config();
            foreach (XAttribute attribute in element.Attributes())
                config.SetValue(attribute.Name.LocalName, attribute.Value);
            foreach (XElement child in element.Elements())
                config.SetSubConfig(child.Name.LocalName, Read(child));
            return config;
        }

        private static XElement Write(string name, IConfig config)
        {
            XElement element = new XElement(name);
            foreach (string key in config.GetKeys())
                element.SetAttributeValue(key, config.GetValue(key));
            foreach (string sub in config.GetSubConfigKeys())
                element.Add(Write(sub, config.GetSubConfig(sub)));
            return element;
        }
    }
}
