// Stand-in for the suite's config object: ordered keys and values, and named sub-configs.
using System;
using System.Collections.Generic;
using System.Linq;
using DORVODOR.ConfigService;
using DORVODOR.CoreLib;
using DORVODOR.NetExceptions;

namespace DORVODOR.Configuration
{
    [Serializable]
    public class Config : IConfig
    {
        private readonly List<string> _keys = new List<string>();
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly List<string> _subKeys = new List<string>();
        private readonly Dictionary<string, IConfig> _subConfigs = new Dictionary<string, IConfig>();

        public string GetValue(string key)
        {
            if (!_values.ContainsKey(key))
                throw new DORVODORConfigKeyNotFoundException(string.Format("Key {0} not found.", key));
            return _values[key];
        }

        public void SetValue(string key, string value)
        {
            if (!_values.ContainsKey(key))
                _keys.Add(key);
            _values[key] = value;
        }

        public bool HasKey(string key)
        {
            return _values.ContainsKey(key);
        }

        public bool HasSubConfig(string path)
        {
            return Find(path, false) != null;
        }

        /// <summary>
        /// The live child at the '/'-separated path; the empty path is this config.
        /// </summary>
        public IConfig GetSubConfig(string path)
        {
            IConfig found = Find(path, false);
            if (found == null)
                throw new DORVODORConfigKeyNotFoundException(string.Format("Sub-config {0} not found.", path));
            return found;
        }

        /// <summary>
        /// Stores the given object at the path, making the configs on the way when missing.
        /// </summary>
        public void SetSubConfig(string path, IConfig config)
        {
            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            Config parent = (Config)Find(string.Join("/", parts.Take(parts.Length - 1)), true);
            string name = parts[parts.Length - 1];
            if (!parent._subConfigs.ContainsKey(name))
                parent._subKeys.Add(name);
            parent._subConfigs[name] = config;
        }

        public void DeleteSubConfig(string path)
        {
            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            Config parent = (Config)GetSubConfig(string.Join("/", parts.Take(parts.Length - 1)));
            string name = parts[parts.Length - 1];
            parent._subKeys.Remove(name);
            parent._subConfigs.Remove(name);
        }

        public IInteropEnumerable GetKeys()
        {
            return new InteropEnumerable(_keys);
        }

        public IInteropEnumerable GetSubConfigKeys()
        {
            return new InteropEnumerable(_subKeys);
        }

        /// <summary>
        /// A deep copy: values and every sub-config are copied.
        /// </summary>
        public Config Clone()
        {
            Config copy = new Config();
            foreach (string key in _keys)
                copy.SetValue(key, _values[key]);
            foreach (string name in _subKeys)
            {
                IConfig sub = _subConfigs[name];
                copy.SetSubConfig(name, sub is Config ? ((Config)sub).Clone() : sub);
            }
            return copy;
        }

        private IConfig Find(string path, bool create)
        {
            IConfig current = this;
            foreach (string name in (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Config config = current as Config;
                if (config != null && config._subConfigs.ContainsKey(name))
                {
                    current = config._subConfigs[name];
                }
                else if (config == null && current.HasSubConfig(name))
                {
                    current = current.GetSubConfig(name);
                }
                else if (create)
                {
                    Config made = new Config();
                    current.SetSubConfig(name, made);
                    current = made;
                }
                else
                {
                    return null;
                }
            }
            return current;
        }
    }
}
