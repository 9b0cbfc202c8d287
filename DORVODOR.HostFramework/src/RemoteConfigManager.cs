/*
 * Serves the stress configuration of a loaded config file to code in the stress environment
 * through IConfigManager. LoadFromFile must be called first. It reads the whole file through the
 * config service and splits out the StressConfig/Configs, UIs and StressDetails sub-configs that
 * the other members read and write.
 */
namespace DORVODOR.HostFramework
{
    using System;
    using System.CodeDom;
    using Configuration;
    using DORVODOR.ConfigService;
    using DORVODOR.NetExceptions;
    using DORVODOR.Remoting;

    /** Provides a IConfigManager implementation capable of operating in the stress environment
     */
    public class RemoteConfigManager : Remotable, IConfigManager
    {
        private IConfig innerBaseConfig;

        /** Marshals a StressConfig
         */
        public IConfig StressConfig { get; set; }

        /** Marshals a UIConfig
         */
        public Config UIConfig { get; set; }

        /** Marshals a StressDetailsConfig
         */
        public Config StressDetailsConfig { get; set; }

        /** Loads the configuration from a file
         */
        public void LoadFromFile(string path)
        {
            innerBaseConfig = ConfigService.GetConfig(path);
            InitializeSpecificConfigs();
        }

        /** Initializes the Ui,StressDetails,and Stress configs
         */
        private void InitializeSpecificConfigs()
        {
            StressConfig = innerBaseConfig.GetSubConfig("StressConfig/Configs");
            // UIConfig is null when the UIs sub-config is not a Config instance, because of the as
            // cast.
            UIConfig = innerBaseConfig.GetSubConfig("StressConfig/UIs") as Config;
            
            // StressDetails is optional: any exception while reading it is swallowed, and the
            // property keeps its earlier value, which is null on a first load.
            try
            {
                StressDetailsConfig = innerBaseConfig.GetSubConfig("StressConfig/StressDetails") as Config;
            }
            catch{}
        }

        /** Retrieves the config located at the path

            @param path The path to retrieve config from.
            @returns the configuration retrieved

         */
        public IConfig GetConfig(string path)
        {
            // An empty or null path selects the whole stress config, which must be a Config for
            // the cast to succeed; any other path is looked up beneath it.
            Config config;
            if (string.IsNullOrEmpty(path))
            {
                config = (Config)StressConfig;
            }
            else
            {
                config = StressConfig.GetSubConfig(path) as Config;
            }

            //return a copy
            return config.Clone();
        }

        public string GetSingleSetting(string path, string key)
        {
            return StressConfig.GetSubConfig(path).GetValue(key);
        }

        /// <summary>
        /// Replaces the sub-config at the path inside the in-memory StressConfig; nothing in this
        /// class writes it to a file.
        /// </summary>
        public void SaveConfig(string path, IConfig config)
        {
            StressConfig.SetSubConfig(path, config);
        }

        public void SetRootPath(string path)
        {
            throw new NotSupportedException();
        }

        public override void Dispose()
        {
        }

        private IConfigurationService _configService;
        /// <summary>
        /// Created on first use and reused afterwards.
        /// </summary>
        private IConfigurationService ConfigService
        {
            get
            {
                if (_configService == null)
                {
                    IServiceFactory factory = new ServiceFactoryClass();
                    _configService = (IConfigurationService)factory.GetService("config");
                }
                return _configService;
            }
        }

        /// <summary>
        /// Returns the root loaded by LoadFromFile itself rather than a clone, and null before any
        /// load.
        /// </summary>
        public virtual IConfig GetFullConfig()
        {
            return innerBaseConfig;
        }
    }
}
