/*
 * Serves read-only lookups from one config loaded from a local stressconfig file; calls that save
 * or set a root path are accepted and ignored.
 */
using System;
using DORVODOR.ConfigService;



namespace DORVODOR.Remoting.EventHandlers
{
    class StressConfigManager : IConfigManager
    {

        #region IConfigManager Members

        IConfig itsConfig;
        public StressConfigManager(IConfig innerConfig)
        {
            itsConfig = innerConfig;
        }

        public IConfig GetConfig(string path)
        {
            // Only the empty string returns the whole config; null goes on to GetSubConfig.
            if (path == String.Empty)
            {
                return itsConfig;
            }
            else
            {
                return itsConfig.GetSubConfig(path);
            }
        }

        public string GetSingleSetting(string path, string key)
        {
            // Example: GetSingleSetting("", "X") reads key X from the root config.
            IConfig cfg = GetConfig(path);
            return cfg.GetValue(key);
        }

        public void SaveConfig(string path, IConfig pcfg)
        {
            return;
        }

        public void SetRootPath(string path)
        {
            return;
        }

        #endregion
    }
}
