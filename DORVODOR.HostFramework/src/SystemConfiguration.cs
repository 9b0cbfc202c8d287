/*
 * Loads a system configuration, runs the populator plugins it names to fill values in its Metadata
 * section, and records which keys those plugins changed. Load reads an XML file and creates any
 * missing services, while the three-argument constructor takes a config and services directly and
 * loads at once. The static Acquire methods run an executable through HostFramework with a blank
 * remote config manager as its rem_config hook. Once the program has exited, they raise
 * system_configuration_recieved carrying the SystemConfigurationValues config from that manager,
 * which populators subscribed to that event receive.
 */
namespace DORVODOR.HostFramework
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Configuration;
    using DORVODOR.ConfigService;
    using DORVODOR.CoreLib;
    using DORVODOR.NetExceptions;
    using DORVODOR.Remoting;
    using System.Windows.Forms;
    using Utility;

    public class SystemConfiguration : IEventHandler
    {
        public SystemConfiguration()
        {
        }

        /// <summary>
        /// Needs both services, since DoLoad reads the globals config and loads populators
        /// immediately; the event service is not set on this path.
        /// </summary>
        public SystemConfiguration(IConfig config, ILoaderService loader, IConfigurationService cs)
        {
            _loader = loader;
            _configservice = cs;
            DoLoad(config);
        }

        /// <summary>
        /// Services are created only when missing, so any passed to the constructor are kept. The
        /// file is read with the XML config manager rooted at fileName, and the executable name is
        /// stored for callers.
        /// </summary>
        public void Load(string fileName, string executableFileName)
        {
            if (_loader == null)
            {
                _loader = (ILoaderService)new ServiceFactoryClass().GetService("loader");
            }

            if (_configservice == null)
            {
                _configservice = (IConfigurationService)new ServiceFactoryClass().GetService("config");
            }

            if (_events == null)
            {
                _events = (IEventService)new ServiceFactoryClass().GetService("event");
            }

            XmlConfigManager manager = new XmlConfigManager();
            manager.SetRootPath(fileName);
            _fileName = fileName;
            _exeFile = executableFileName;
            DoLoad(manager.GetConfig(""));
        }

        /// <summary>
        /// Rebuilds all derived state from the config. The Metadata sub-config, populator list and
        /// populated keys start fresh on every call, so a reload drops the earlier populator
        /// objects and creates new ones.
        /// </summary>
        private void DoLoad(IConfig config)
        {
            this._configuration = config;
            this._metadataconfig = config.GetSubConfig("Metadata");
            string assemblydir = _configservice.GetConfig("DORVODORGlobals").GetValue("AssemblyPath");
            _populatedvalues = new List<string>();
            _populators = new List<IConfigValuePopulator>();
            IConfig popcfg = null;
            try
            {
                popcfg = config.GetSubConfig("Populators");
            }
            catch (DORVODORConfigKeyNotFoundException)
            {
                //populators probably just not specified. Not a problem as they are optional.
            }
            if (popcfg != null)
            {
                IConfig specpopcfg = null;
                string filename = "";
                foreach (string key in popcfg.GetSubConfigKeys())
                {
                    // Any sub-config whose key contains "loader" is loaded as a populator. In its
                    // assembly path, ${assembly_dir} is replaced by the globals AssemblyPath and
                    // written back, so ${assembly_dir}\Pop.dll with AssemblyPath C:\bin becomes
                    // C:\bin\Pop.dll. A later reload then finds the already resolved path.
                    if (key.Contains("loader"))
                    {
                        specpopcfg = popcfg.GetSubConfig(key);
                        filename = specpopcfg.GetValue("assembly");
                        filename = filename.Replace(ASSEMBLY_DIR_IDENTIFIER, assemblydir);
                        specpopcfg.SetValue("assembly", filename);
                        _populators.Add((IConfigValuePopulator)_loader.Load(specpopcfg, "IConfigValuePopulator"));
                    }
                }
            }
            // Set before RunPopulators, which refuses to run until loading is done; populators run
            // only when a Populators section exists.
            _loaded = true;
            if (popcfg != null)
            {
                RunPopulators();
            }
        }

        /// <summary>
        /// Each populator writes into the Metadata sub-config in list order, so a later populator
        /// overwrites an earlier one's value for the same key. The keys they report are merged into
        /// PopulatedValues without duplicates.
        /// </summary>
        public void RunPopulators()
        {
            if (!_loaded)
            {
                throw new InvalidOperationException("The configuration has not yet been loaded. Unable to run populators");
            }

            foreach (IConfigValuePopulator populator in _populators)
            {
                populator.PopulateConfig(_metadataconfig);
                foreach (string key in populator.GetModifiedValues())
                {
                    if (!_populatedvalues.Contains(key))
                    {
                        _populatedvalues.Add(key);
                    }
                }
            }

        }

        /// <summary>
        /// Static and shared by the async acquire method and its completion handler; each async
        /// call replaces it.
        /// </summary>
        private static BlankRemoteConfigManager _systemConfigurationManager;

        #region IEventHandler Members

        /// <summary>
        /// Events that arrive before the first load are ignored. After that, the stored config is
        /// loaded again, which re-creates and re-runs the populators.
        /// </summary>
        public void Handle(IInteropEnumerable args)
        {
            if (!_loaded)
            {
                Console.WriteLine("Has not been loaded yet, cannot respond to events");
                return;
            }
            DoLoad(this._configuration);
        }

        #endregion

        string _fileName = "";
        private const string ASSEMBLY_DIR_IDENTIFIER = "${assembly_dir}";

        private IConfig _configuration;
        private List<string> _populatedvalues;
        private bool _loaded;
        private string _exeFile;
        private List<IConfigValuePopulator> _populators;
        private IConfig _metadataconfig;

        private ILoaderService _loader;
        private IConfigurationService _configservice;
        private IEventService _events;

        public string ExecutableFileName
        {
            get { return _exeFile; }
        }

        public IConfig Config
        {
            get { return _configuration; }
        }

        public string FileName
        {
            get { return _fileName; }
        }

        public List<string> PopulatedValues
        {
            get { return _populatedvalues; }
        }

        /// <summary>
        /// Blocks the caller until the launched program exits, pumping Windows messages meanwhile
        /// so the parent form keeps responding. A null experiment gives the manager a null full
        /// config. The manager is registered as rem_config, and once the program has exited its
        /// SystemConfigurationValues sub-config is raised with the event.
        /// </summary>
        public static void AcquireSystemConfigurationValues(string executableFileName, Experiment experiment,
                                                            Form parentForm)
        {
            IConfig fullconfig = null;
            if (experiment != null)
            {
                fullconfig = experiment.FullConfig;
            }

            BlankRemoteConfigManager manager = new BlankRemoteConfigManager(fullconfig);
            HookFactory factories = new HookFactory();
            factories.Register("rem_config", new RemoteConfigManagerFactory(manager));
            factories.Register("rem_testerror", new RemoteTestErrorManagerFactory(experiment, parentForm));

            // No log capture delegate is passed, and HostFramework must already be initialized.
            StressControl control = HostFramework.Instance.StartStressTest(executableFileName, factories, parentForm, null);
            while (!control.StressProcess.HasExited)
            {
                Application.DoEvents();
            }
            ServiceFactory sf = new ServiceFactoryClass();
            IEventService es = (IEventService)sf.GetService("event");
            es.Raise("system_configuration_recieved", new InteropEnumerable(new[] { manager.GetConfig("SystemConfigurationValues") }));
        }

        /// <summary>
        /// Returns as soon as the program is launched. The event is raised later, when the
        /// program's exit is observed, either by the Exited handler or by a queued thread-pool work
        /// item, and it uses the manager held in the static field.
        /// </summary>
        public static void AcquireSystemConfigurationValuesAsync(string executableFileName, Experiment experiment,
                                                            Form parentForm)
        {
            IConfig fullconfig = null;
            if (experiment != null)
            {
                fullconfig = experiment.FullConfig;
            }

            _systemConfigurationManager = new BlankRemoteConfigManager(fullconfig);
            HookFactory factories = new HookFactory();
            factories.Register("rem_config", new RemoteConfigManagerFactory(_systemConfigurationManager));
            factories.Register("rem_testerror", new RemoteTestErrorManagerFactory(experiment, parentForm));

            StressControl control = HostFramework.Instance.StartStressTest(executableFileName, factories, parentForm, null);
            // EnableRaisingEvents must be set for the Process to raise Exited at all.
            control.StressProcess.EnableRaisingEvents = true;
            // A program that exited before the handler was attached has raised Exited already, so
            // the values are then handed on from here, once either way.
            int received = 0;
            // Interlocked.Exchange lets only the first caller through, so if Exited fires and the
            // HasExited check also succeeds, the values are still raised only once.
            EventHandler done = (sender, e) => { if (Interlocked.Exchange(ref received, 1) == 0) AcquireSystemConfigurationValuesAsyncDone(sender, e); };
            control.StressProcess.Exited += done;
            if (control.StressProcess.HasExited)
                ThreadPool.QueueUserWorkItem(state => done(control.StressProcess, EventArgs.Empty));
        }

        static void AcquireSystemConfigurationValuesAsyncDone(object sender, EventArgs e)
        {
           ServiceFactory sf = new ServiceFactoryClass();
           IEventService es = (IEventService)sf.GetService("event");
           es.Raise("system_configuration_recieved", new InteropEnumerable(new[] { _systemConfigurationManager.GetConfig("SystemConfigurationValues") }));
        }


        private static ILogger __logger;
        /// <summary>
        /// Created on first use, with Error as the default level and Debug as the default type.
        /// </summary>
        private static ILogger _Logger
        {
            get
            {
                if(__logger == null)
                {

                    __logger = (new ServiceFactoryClass().GetService("log") as ILoggingService).GetLogger("HostAutomationFramework.SystemConfiguration");
                    __logger.DefaultLogLevel = LogLevel.Error;
                    __logger.DefaultLogType = LogType.Debug;
                }
                return __logger;
            }
        }
    }
}
