using System.IO;
using DORVODOR.ConfigService;


namespace DORVODOR.HostFramework
{
    /// <summary>
    /// Wraps testplanconfiguration.xml, which lives in the plan's systemconfiguration subfolder.
    /// </summary>
    public class TestPlanConfiguration
    {
        //points to the configuration
        IConfig _configuration;

        //points to the loader service
        ILoaderService _loader;

        //points to the configuration service
        IConfigurationService _configservice;

        //points to the event service to handle event handler errors
        IEventService _events;

        //keeps track of the directory where we store this file
        private string _configFileDirectory = "";
       
        //where configuration file is located
        public static readonly string _subdirectoryName = "systemconfiguration";
        public static readonly string _fileName = "testplanconfiguration.xml";

        /// <summary>
        /// The default constructor.
        /// </summary>
        public TestPlanConfiguration()
        {
        }

        /// <summary>
        /// loads a test plan's configuration from the file system
        /// </summary>
        /// <param name="testPlanRootPath"></param>
        public void Load(string testPlanRootPath)
        {
            // The directory is recorded even if the file turns out to be missing.
            _configFileDirectory = Path.Combine(testPlanRootPath, _subdirectoryName);

            //store the path
            string config_path = Path.Combine(_configFileDirectory, _fileName);

            //reload the loader if we need to
            if (_loader == null)
            {
                // Each service is fetched once per instance and reused on later calls to Load.
                _loader = (ILoaderService)(new ServiceFactoryClass()).
                    GetService("loader");
            }

            //reload the configuration service if we need to
            if (_configservice == null)
            {
                _configservice = (IConfigurationService)(new ServiceFactoryClass()).
                    GetService("config");
            }

            if (_events == null)
            {
                _events = (IEventService)(new ServiceFactoryClass()).
                    GetService("event");
            }

            //now create a new xml config manager
            Configuration.XmlConfigManager configMgr = new Configuration.XmlConfigManager();

            configMgr.SetRootPath(config_path);

            //try to use the config manager to load it
            //If it fails, then just use the new config
            try
            {
                // A missing or unreadable file is not an error here; the catch swaps in an empty
                // config. So callers cannot tell a new plan from a corrupt one.
                _configuration = configMgr.GetConfig("");
            }
            catch (System.Exception)
            {
                _configuration = _configservice.NewConfig();
            }
        }


        /// <summary>
        /// accesses the configuration
        /// </summary>
        public IConfig Config
        {
            get
            {
                return _configuration;
            }
        }

        public string configFileDirectory
        {
            get
            {
                return _configFileDirectory;
            }
        }

        /// <summary>
        /// points to the configuration file
        /// </summary>
        public string ConfigFilePath
        {
            get
            {
                return Path.Combine(_configFileDirectory, _fileName);
            }
        }

        /// <summary>
        /// points to the config 
        /// </summary>
        public string ConfigPath
        {
            get
            {
                return string.Format("xml://{0}", ConfigFilePath);
            }
        }
    }
}
