// Stand-in for the suite's "config" service. URLs: xml://, scg:// and exe:// name a file (an
// executable's settings are read from X.exe.config) with an optional sub-config path after it,
// "<schema>:<path>" goes to a registered handler, anything else is a path into the settings.
using System;
using System.Collections.Generic;
using System.IO;
using DORVODOR.Configuration;

namespace DORVODOR.ConfigService
{
    public class ConfigurationService : IConfigurationService
    {
        private readonly Dictionary<string, IConfigManager> _handlers = new Dictionary<string, IConfigManager>();

        public IConfig GetConfig(string url)
        {
            string path;
            IConfigManager manager = ManagerFor(url, out path);
            if (manager != null)
                return manager.GetConfig(path);
            return Settings().GetSubConfig(url);
        }

        public IConfig NewConfig()
        {
            return new Config();
        }

        public void SaveConfig(string url, IConfig config)
        {
            string path;
            IConfigManager manager = ManagerFor(url, out path);
            if (manager == null)
                throw new NotSupportedException("The installation's settings are not saved through the config service.");
            manager.SaveConfig(path, config);
        }

        public void RegisterSchemaHandler(string schema, IConfigManager handler)
        {
            _handlers[schema] = handler;
        }

        /// <summary>
        /// The settings file: the one named by DORVODOR_CONFIG, else the one beside this assembly.
        /// </summary>
        public static string SettingsFile
        {
            get
            {
                return Environment.GetEnvironmentVariable("DORVODOR_CONFIG")
                    ?? Path.Combine(Path.GetDirectoryName(typeof(ConfigurationService).Assembly.Location), "DORVODOR.config.xml");
            }
        }

        private static IConfig Settings()
        {
            string file = Path.GetFullPath(SettingsFile);
            XmlConfigManager manager = new XmlConfigManager();
            manager.SetRootPath(file);
            IConfig settings = manager.GetConfig("");
            ResolvePaths(settings, Path.GetDirectoryName(file));
            return settings;
        }

        private static void ResolvePaths(IConfig config, string folder)
        {
            foreach (string key in config.GetKeys())
            {
                string value = config.GetValue(key);
                if (value == "." || value.StartsWith("./") || value.StartsWith("../"))
                    config.SetValue(key, Path.GetFullPath(Path.Combine(folder, value)));
            }
            foreach (string sub in config.GetSubConfigKeys())
                ResolvePaths(config.GetSubConfig(sub), folder);
        }

        /// <summary>
        /// The manager that serves the URL and the path within it, or null for the settings.
        /// </summary>
        private IConfigManager ManagerFor(string url, out string path)
        {
            int separator = url.IndexOf("://", StringComparison.Ordinal);
            if (separator > 0)
            {
                string schema = url.Substring(0, separator);
                string file = SplitFile(url.Substring(separator + 3), "." + schema, out path);
                XmlConfigManager manager = new XmlConfigManager();
                manager.SetRootPath(schema == "exe" ? file + ".config" : file);
                return manager;
            }
            separator = url.IndexOf(':');
            if (separator > 0 && _handlers.ContainsKey(url.Substring(0, separator)))
            {
                path = url.Substring(separator + 1);
                return _handlers[url.Substring(0, separator)];
            }
            path = url;
            return null;
        }

        /// <summary>
        /// The longest leading part that names an existing file (for an executable, one with its
        /// .config file), else the first that ends in the schema's extension.
        /// </summary>
        private static string SplitFile(string rest, string extension, out string path)
        {
            string[] parts = rest.Split('/');
            for (int count = parts.Length; count > 0; count--)
            {
                string file = string.Join("/", parts, 0, count);
                if (File.Exists(extension == ".exe" ? file + ".config" : file))
                {
                    path = string.Join("/", parts, count, parts.Length - count);
                    return file;
                }
            }
            for (int count = 1; count <= parts.Length; count++)
            {
                if (parts[count - 1].EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                {
                    path = string.Join("/", parts, count, parts.Length - count);
                    return string.Join("/", parts, 0, count);
                }
            }
            path = "";
            return rest;
        }
    }
}
