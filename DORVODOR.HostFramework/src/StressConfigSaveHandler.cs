/*
 * Prepares a stress config file to be saved with new contents. The constructor reads the file at
 * the given path through the config service and replaces its StressConfig/Configs sub-config with
 * the supplied one. SaveConfig writes the whole modified file config back to the same path, and
 * nothing reaches the file until it is called.
 */
#region

using DORVODOR.ConfigService;

#endregion

namespace DORVODOR.HostFramework
{
    internal class StressConfigSaveHandler
    {
        private IConfig _stressConfig;
        private string _stressConfigPath;
        private IConfigurationService _configService;

        public StressConfigSaveHandler(IConfig stressConfig, string stressConfigPath)
        {
            _stressConfigPath = stressConfigPath;
            var factory = new ServiceFactoryClass();
            _configService = (IConfigurationService)factory.GetService("config");
            _stressConfig = _configService.GetConfig(_stressConfigPath);
            _stressConfig.GetSubConfig("StressConfig").DeleteSubConfig("Configs");
            _stressConfig.GetSubConfig("StressConfig").SetSubConfig("Configs", stressConfig);
        }

        public void SaveConfig()
        {
            _configService.SaveConfig(_stressConfigPath,_stressConfig);
        }
    }
}
