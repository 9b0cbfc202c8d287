/*
 * Builds Experiment objects either from a compressed stress package or from an already-extracted
 * experiment folder. CreateExperimentFromStress first previews the package in a temporary folder,
 * then extracts it again into the test plan folder. It then loads stressconfig through
 * RemoteConfigManager. LoadExperimentFromDisk does the same loading for an existing folder.
 * LoadExperimentIntoUI then creates the UI factories listed in the UI config, wires auto-save
 * handlers and ends with the beta-expiration and signature checks, either of which throws to stop
 * loading. All methods share one lazily created configuration service.
 */
namespace DORVODOR.HostFramework
{
   using System;
   using System.IO;
   using System.Reflection;
   using System.Windows.Forms;

   using DORVODOR.Remoting;
   using DORVODOR.ResultsService;
   using DORVODOR.NetExceptions;
   using DORVODOR.TestVerification;
   using DORVODOR.CoreLib;
   using Utility;
   using DORVODOR.ConfigService;

   /// <summary>
   /// Contains methods for loading an Experiment from a StressPackage, or from
   /// a folder on the disk
   /// </summary>
   public static class ExperimentLoader
   {
      public static string StressPackagesQuery = "HostAutomation/StressPackages";

      private const string EXE_FILENAME = "test.exe";
      private const string EXE64_FILENAME = "test64.exe";

      private static IConfigurationService _configService;
      /// <summary>
      /// Created on first access and cached in a static field for every later call in this class.
      /// </summary>
      private static IConfigurationService ConfigService
      {
         get
         {
            if (_configService == null)
            {
               ServiceFactoryClass serviceFactory = new ServiceFactoryClass();
               _configService = (IConfigurationService)serviceFactory.GetService("config");
            }
            return _configService;
         }
      }

      public static ExperimentData PreviewStressPackage(string StressPackagePath)
      {
         // A fresh GUID names the temporary folder, so each preview extracts into its own
         // directory.
         Guid g = Guid.NewGuid();
         string tempDir = Path.Combine(Path.GetTempPath(), g.ToString());
         DORVODOR.CompressedStorage.Packager.ExtractFiles(StressPackagePath, tempDir);

         string stressConfigPath = ExperimentLoader.GetStressConfigFilePath(tempDir);

         string configURL = Helpers.GetConfigURLFromFileName(stressConfigPath);
         IConfig stressConfigFile = ConfigService.GetConfig(configURL);

         // If the sub-config lookup throws, stressDetails stays null. GetExperimentDataFromConfig
         // then fails inside its catch-all block, and every metadata field keeps its default.
         IConfig stressDetails = null;
         try
         {
            stressDetails = stressConfigFile.GetSubConfig("StressConfig/StressDetails");
         }
         catch
         {
         }

         // Must run before the temporary folder is deleted, because it reads test.exe's config
         // from there. The package path is the key file, so a package "MyStress.pkg" gives Name
         // "MyStress".
         ExperimentData ed = GetExperimentDataFromConfig(stressDetails, StressPackagePath, tempDir);
         // A failed delete is only logged to the event log; the preview data is still returned.
         try
         {
            Directory.Delete(tempDir, true);
         }
         catch (Exception e)
         {
            EventLogger el = new EventLogger();
            el.LogEvent("Exception in PreviewStressPackage(): " + e.Message,
               "",
               LogType.Error);
         }

         return ed;
      }

      /// <summary>
      /// Keys are read in order Version, Description, Bus, configview, Date, inside one catch-all
      /// block. The first exception skips the rest, and an unparsable Date leaves DateCreated at
      /// construction time.
      /// </summary>
      private static ExperimentData GetExperimentDataFromConfig(IConfig config, string keyFile, string expDir)
      {
         ExperimentData ed = new ExperimentData();
         string configview = "";
         try
         {
            if (config.HasKey("Version"))
            {
               ed.Version = config.GetValue("Version");
            }
            if (config.HasKey("Description"))
            {
               ed.Description = config.GetValue("Description");
            }
            if (config.HasKey("Bus"))
            {
               ed.BusInterface = config.GetValue("Bus");
            }
            if (config.HasKey("configview"))
            {
               configview = config.GetValue("configview");
            }
            if (config.HasKey("Date"))
            {
               ed.DateCreated = DateTime.Parse(config.GetValue("Date"));
            }
         }
         catch
         {
         }

         // Empty string when the folder has neither stressconfig.xml nor stressconfig.scg.
         ed.StressConfigFilePath = GetStressConfigFilePath(expDir);

         if(!string.IsNullOrEmpty(configview))
         { ed.StressConfigViewPath = Path.Combine(expDir, configview); }

         // keyFile only names the result. From LoadExperimentFromDisk it is the test.exe path, so
         // this Name is "test".
         ed.Name = Path.GetFileNameWithoutExtension(keyFile);

         string exePath = Path.Combine(expDir, EXE_FILENAME);
         // Only DORVODORConfigurationManagerException is swallowed here, leaving
         // IdentificationConfig null; any other exception reaches the caller.
         try
         {
            string exeURL = Helpers.GetConfigURLFromFileName(exePath);
            IConfig exeCfg = ConfigService.GetConfig(exeURL);
            if ( exeCfg.HasSubConfig("stressid") )
            {
               ed.IdentificationConfig = exeCfg.GetSubConfig("stressid");
            }
         }
         catch(DORVODORConfigurationManagerException)  { }
         return ed;
      }

      /// <summary>
      /// Recursive copy. targetParent must already exist, and each subfolder is created before the
      /// call that fills it. File.Copy does not overwrite, so a file already present in the target
      /// throws.
      /// </summary>
      private static void CopySubDirectory(string sourceParent, string targetParent)
      {
         string[] files = Directory.GetFiles(sourceParent);
         string[] subdirs = Directory.GetDirectories(sourceParent);

         foreach(string f in files)
         {
            File.Copy(Path.Combine(sourceParent, Path.GetFileName(f)),
               Path.Combine(targetParent, Path.GetFileName(f)));
         }

         foreach(string s in subdirs)
         {
            Directory.CreateDirectory(Path.Combine(targetParent, Path.GetFileName(s)));
            CopySubDirectory(s, Path.Combine(targetParent, Path.GetFileName(s)));
         }

      }

      /// <summary>
      /// Copies an experiment to a directory.  Does not check to see if
      /// the experiment can actually be run, so be sure to load it before
      /// executing this method.
      /// </summary>
      public static Experiment CopyExperiment(
         string baseDirectory,
         string sourceExperiment,
         string targetExperiment)
      {
         string targetDirectory = Path.Combine(baseDirectory, targetExperiment);
         string sourceDirectory = Path.Combine(baseDirectory, sourceExperiment);

         // Refuses an existing target with ArgumentException, so nothing already on disk is merged
         // into or overwritten.
         if (Directory.Exists(targetDirectory))
         {
            throw new System.ArgumentException();
         }

         Directory.CreateDirectory(targetDirectory);
         CopySubDirectory(sourceDirectory, targetDirectory);

         // Reloads from the new folder, so the returned experiment's Name is targetExperiment.
         return LoadExperimentFromDisk(targetDirectory);
      }

      public static Experiment CreateExperimentFromStress(string StressPackagePath,
                                                          string experimentName,
                                                          string testPlanDirectory)
      {
         Experiment result = new Experiment();
         RemoteConfigManager rcm = new RemoteConfigManager();
         // The package is extracted twice: once to a temporary folder by this preview, which
         // deletes it, and again into the experiment folder below.
         ExperimentData ed = ExperimentLoader.PreviewStressPackage(StressPackagePath);
         result.Data = ed;

         // determine if an experiment of this name already exists
         string experimentDirectory = Path.Combine(testPlanDirectory, experimentName);
         // Checked after the preview, so a name clash still costs one extraction. The throw leaves
         // the existing folder untouched.
         if (Directory.Exists(experimentDirectory))
         {
            throw new HAFExperimentLoaderExperimentExistsException(string.Format("Experiment {0} already exists.", experimentName));
         }
         Directory.CreateDirectory(experimentDirectory);
         DORVODOR.CompressedStorage.Packager.ExtractFiles(StressPackagePath, experimentDirectory);

         // Set whether or not test.exe exists; nothing here checks for it.
         result.ExpFilePath = Path.Combine(experimentDirectory, EXE_FILENAME);

         string exe64 = Path.Combine(experimentDirectory, EXE64_FILENAME);
         if (File.Exists(exe64))
         {
            result.Exp64FilePath = exe64;
            result.Is64BitCompatible = true;
         }

         string configFilePath = ExperimentLoader.GetStressConfigFilePath(experimentDirectory);
         string configurl = Helpers.GetConfigURLFromFileName(configFilePath);
         result.ConfigFilename = configFilePath;

         rcm.LoadFromFile(configurl);
         result.StressConfig = rcm.StressConfig;

         // Name comes from the package file name, not from experimentName, so the two can differ
         // from the folder on disk.
         result.Name = ed.Name;
         result.RemoteCfgMgr = rcm;
         result.FullConfig = rcm.GetFullConfig();

         return result;
      }

      public static Experiment LoadExperimentFromDisk(string experimentDirectory)
      {
         Experiment result = new Experiment();
         RemoteConfigManager rcm = new RemoteConfigManager();

         result.ExpFilePath = Path.Combine(experimentDirectory, EXE_FILENAME);
         string exe64 = Path.Combine(experimentDirectory, EXE64_FILENAME);
         if (File.Exists(exe64))
         {
            result.Exp64FilePath = exe64;
            result.Is64BitCompatible = true;
         }

         string configFilePath = ExperimentLoader.GetStressConfigFilePath(experimentDirectory);
         string configurl = Helpers.GetConfigURLFromFileName(configFilePath);
         rcm.LoadFromFile(configurl);
         result.ConfigFilename = configFilePath;

         // Metadata comes from the manager's StressDetailsConfig rather than from a second
         // config-service read.
         ExperimentData ed = GetExperimentDataFromConfig(rcm.StressDetailsConfig, result.ExpFilePath, experimentDirectory);
         result.Data = ed;

         result.StressConfig = rcm.StressConfig;
         result.RemoteCfgMgr = rcm;
         result.FullConfig = rcm.GetFullConfig();

         // Overrides Data's name: the experiment is named after its folder.
         result.Name = Path.GetFileName(experimentDirectory);

         return result;
      }

      private static string GetStressConfigFilePath(string experimentDirectory)
      {
         // Checked in this order, so stressconfig.xml wins when both files exist.
         string[] possibility  = new string[] { "stressconfig.xml",
                                                "stressconfig.scg", };

         foreach (string s in possibility )
         {
            string p = Path.Combine(experimentDirectory, s);
            if ( File.Exists(p) )
               return p;
         }

         return "";
      }

      /// <remarks>
      /// Kept for backwards compatibility.
      /// </remarks>
      [Obsolete]
      public static void LoadExperimentIntoUI(Experiment experiment, IHostUIRegistration hostUI)
      {
         // Calls the three-argument overload with automatic saving of the stress config turned on.
         LoadExperimentIntoUI(experiment, hostUI, true);
      }

      /// <summary>
      /// Sets up the dynamic UI's for an experiment.
      /// </summary>
      /// <param name="experiment">The experiment whose UI we're loading.</param>
      /// <param name="hostUI">The parent host UI.</param>
      public static void LoadExperimentIntoUI(Experiment experiment, IHostUIRegistration hostUI, bool automaticallySaveStressConfig)
      {
         // A non-empty GUIs list means the UI was already loaded. This returns without creating
         // factories again or repeating the checks; ChangeHostUIForLoadedExperiment rebinds the
         // host instead.
         if ( experiment.GUIs.Count > 0 )
         {
            return;
         }
         IConfig uiConfig = experiment.RemoteCfgMgr.UIConfig;

         // The folder holding test.exe is both the assembly search path for UI classes and the
         // Path handed to every factory.
         string lastTestPlanDir = Path.GetDirectoryName(experiment.ExpFilePath);

         // This instantiates the necessary handlers for both the single GUI page case, as well as the multiple
         // configuration GUI pages
         ConfigDefinitionLoader loader = new ConfigDefinitionLoader();
         loader.AssemblySearchPaths.Add( lastTestPlanDir );

         string configURL = Helpers.GetConfigURLFromFileName(experiment.ConfigFilename);
         IConfig stressConfig = ConfigService.GetConfig(configURL + "/StressConfig");

         // The experiment's own LoaderDefinitions, when present, are added ahead of the global
         // definitions.
         if (stressConfig.GetSubConfigKeys().ContainsString("LoaderDefinitions"))
         {
            loader.Configs.Add(stressConfig.GetSubConfig("LoaderDefinitions"));
         }
         loader.Configs.Add(ConfigDefinitionLoader.GlobalLoaderDefinitionsConfig);

         IHostUIFactory newUi;
         IConfig tabConfig;
         // Each sub-config of the UI config yields one factory, created from its "classname" value
         // and given this host, folder, sub-config and experiment.
         foreach ( string uikey in uiConfig.GetSubConfigKeys() )
         {
            tabConfig = uiConfig.GetSubConfig( uikey );
            string classname = tabConfig.GetValue( "classname" );
            newUi = loader.Load<IHostUIFactory>(classname);
            newUi.Host = hostUI;
            newUi.Path = lastTestPlanDir;
            newUi.Config = tabConfig;
            newUi.Experiment = experiment;

            // keeps the stress config file updated automatically

            if (automaticallySaveStressConfig && newUi is IConfigHostUIFactory)
            {
               // Each config UI gets its own handler built on the experiment's StressConfig and
               // this file's config URL, added to the UI's InitialConfigChangedEventHandlers.
               StressConfigSaveHandler saveConfigHandler = new StressConfigSaveHandler(experiment.StressConfig, configURL);
               ((IConfigHostUIFactory)newUi).InitialConfigChangedEventHandlers.Add(saveConfigHandler.SaveConfig);
            }

            experiment.GUIs.Add( newUi );
         }
         experiment.ProgressWindowFactory = new ProgressWindowFactory(hostUI, experiment);

         // Runs after GUIs is filled, so an exception from the checks reaches the caller with the
         // UIs already attached.
         CheckExperiment(experiment);
      }

      /// <summary>
      /// Only repoints existing factories and rebuilds the progress window factory; nothing is
      /// reloaded or rechecked.
      /// </summary>
      public static void ChangeHostUIForLoadedExperiment(Experiment experiment, IHostUIRegistration hostUI)
      {
         foreach (IHostUIFactory g in experiment.GUIs)
         {
            g.Host = hostUI;
         }
         experiment.ProgressWindowFactory = new ProgressWindowFactory(hostUI, experiment);
      }

      private static void CheckExperiment(Experiment experiment)
      {
         // Expiration is checked before the signature of test.exe; either failure throws.
         CheckBetaExpiration(experiment);

         if (!VerificationRoutines.VerifyStressTest(experiment.ExpFilePath))
         {
            SignatureFail();
         }
      }

      private static void CheckBetaExpiration(Experiment experiment)
      {
         try
         {
            // A null IdentificationConfig, a missing key or an unparsable date all land in the
            // general catch, and the check is skipped. Only HAFBetaExpirationException escapes.
            string expirationDateString = experiment.Data.IdentificationConfig.GetValue("betaexpiration");
            string guid = experiment.Data.IdentificationConfig.GetValue("guid");

            if (!string.IsNullOrEmpty(expirationDateString))
            {
               DateTime expirationDateTime = DateTime.Parse(expirationDateString);
               
               // An existing CLSID\{guid} key under HKEY_CLASSES_ROOT counts as expired whatever
               // the date. Creating it on the first expiry keeps later checks failing even when
               // the clock reads earlier.
               if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(string.Format(@"CLSID\{0}", guid)) != null || DateTime.Now >= expirationDateTime)
               {
                  Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(string.Format(@"CLSID\{0}", guid));
                  throw new HAFBetaExpirationException("The beta availability period for this stress package has ended.  Please contact your support representative for the next steps.");
               }
            }
         }
         catch (HAFBetaExpirationException)
         {
            throw;
         }
         catch (Exception)
         { }
      }

      /// <summary>
      /// Logs the failure under the "EVAPI Signature Check" logger, then throws
      /// HAFTestUnsignedException.
      /// </summary>
      private static void SignatureFail()
      {
         ServiceFactory sf = new ServiceFactoryClass();

         ILoggingService logSvc = (ILoggingService)sf.GetService("log");
         ILogger l = logSvc.GetLogger("EVAPI Signature Check");
         l.Log("Signature Check Failed", LogLevel.Error, LogType.Error);
         throw new HAFTestUnsignedException("Signature Check Failed");
      }

      /// <summary>
      /// Matches the simple type name exactly, ignoring namespace, and returns the first match from
      /// GetTypes or null if none matches.
      /// </summary>
      private static Type FindType(Assembly asm, string typeName)
      {
         Type result = null;
         foreach (Type t in asm.GetTypes())
         {
            if (t.Name == typeName)
            {
               result = t;
               break;
            }
         }
         return result;
      }

      /// <summary>
      /// experimentName is used as the experiment folder path and passed to LoadExperimentFromDisk.
      /// </summary>
      public static void LoadExperimentIntoUI(string experimentName, IHostUIRegistration HostUI, bool automaticallySaveStressConfig)
      {
         Experiment exp = ExperimentLoader.LoadExperimentFromDisk(experimentName);

         ExperimentLoader.LoadExperimentIntoUI(exp, HostUI, automaticallySaveStressConfig);
      }
   }
}
