/*
 * Serves configuration from one IConfig held for the object's lifetime: a read with an empty path
 * returns the whole root, other paths go through the root's sub-config, and saves write back under
 * a path. Changing the root path is not supported, and Dispose drops the held config.
 */
using System;
using DORVODOR.Remoting;
using DORVODOR.Configuration;
using DORVODOR.NetExceptions;
using DORVODOR.ConfigService;

namespace DORVODOR.HostFramework
{
    public class BlankRemoteConfigManager : Remotable, IConfigManager
    {
        IConfig _config;
        public BlankRemoteConfigManager() : this(new DORVODOR.Configuration.Config()) { }

        public BlankRemoteConfigManager(IConfig config)
        {
            // A null argument is replaced by a new Config, so _config is non-null until Dispose.
            _config = config ?? new DORVODOR.Configuration.Config();
        }

        #region IConfigManager Members

        public IConfig GetConfig(string path)
        {
            // A null path is not treated as empty; it falls through to GetSubConfig.
            if (path == string.Empty)
            {
                return _config;
            }
            else
            {
                return _config.GetSubConfig(path);
            }
        }

        public string GetSingleSetting(string path, string key)
        {
            return GetConfig(path).GetValue(key);
        }

        public void SaveConfig(string path, IConfig pcfg)
        {
            _config.SetSubConfig(path, pcfg);
        }

        public void SetRootPath(string path)
        {
            throw new NotSupportedException();
        }
        #endregion
        public override void Dispose()
        {
            _config = null;
        }
    }
}
