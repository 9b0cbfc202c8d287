using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using DORVODOR.NetExceptions;
using DORVODOR.CoreLib;
using DORVODOR.Remoting;
using DORVODOR.ConfigService;

namespace DORVODOR.HostFramework
{
    /// <summary>
    /// Runs the experiments of a plan one at a time, in order. A run is started by the experiment's
    /// completion callback, not by a loop. The marginer decides how many outer passes run.
    /// </summary>
    public class TestPlanRunner
    {
        #region delegates and events
        public delegate void TestPlanEventCallback();
        public delegate void ExperimentEventCallback(Experiment exp);
        public delegate void ErrorCallback(String message);

        //These fire when the testplan or experiment begin
        public event TestPlanEventCallback OnStartTestPlan;
        public event TestPlanEventCallback OnFinishTestPlan;
        public event ExperimentEventCallback OnStartExperiment;

        //These fire when experiments "finish". Skipped and normal completions
        public event ExperimentEventCallback OnSkipExperiment;
        public event ExperimentEventCallback OnFinishExperiment;

        //This fires when an error occurs inside an experiment, but outside of a stress
        public event ErrorCallback ErrorOccurredInExperimentOutsideOfStress;

        /// <summary>
        /// This event handler allows us to capture log messages being sent to experiments.
        /// </summary>
        public event HandleRedirectedData CaptureLog;
        #endregion

        private List<Experiment> _experiments = new List<Experiment>();

        /// <summary>
        /// A constructor that takes a test plan and a parent window
        /// </summary>
        /// <param name="testPlan"></param>
        /// <param name="parentWin"></param>
        public TestPlanRunner(TestPlan testPlan, Form parentWin)
        {
            //store variables for later use
            _testplanconfig = testPlan.TestPlanConfiguration.Config;
            _systemconfig = testPlan.Configuration.Config;
            _testPlan = testPlan;
            _parentWin = parentWin;
            _testPlanRunning = false;
        }

        /// <summary>
        /// Add a experiment.
        /// </summary>
        /// <param name="exp"></param>
        public void AddExperiment(Experiment exp)
        {
            _experiments.Add(exp);
        }

        /// <summary>
        /// Immediately abort the test plan.
        /// </summary>
        public void AbortTestPlan()
        {
            _abortTestPlan = true;
        }

        /// <summary>
        /// Run the test plan.
        /// </summary>
        public void RunTestPlan()
        {
            if (_testPlanRunning)
            {
                // Calling this while a run is in progress throws; the flag is cleared only by
                // RunAllExperimentsCleanup.
                throw new DORVODORException("Please contact support: Cannot run a test plan while another is running");
            }

            // The order matters: the metadata is read first, then the marginer is built, and
            // OuterloopStreams needs that marginer. The committer factory has to be in place
            // before the streams are attached. A run counts as running once all that is done.
            LoadMetadataConfig();

            LoadMarginer();
            _OuterloopStreams = new OuterloopStreams(_marginer);
            AttachCommitterFactoryFactory();
            _OuterloopStreams.AttachStreams(_experiments);

            _testPlanRunning = true;

            //Reset any remote streams so we don't read one of the old streams when restarting.
            RemoteResultsStreamFactory.ClearStreamCache();

            // A failure inside the catch blocks below cleans up the run state and then rethrows,
            // so a later run can start.
            try
            {
                //start the marginer, if it fails, the marginer returns false and we skip
                //the testplan
                if (_marginer.GetNext())
                {
                    //raise this event
                    if (OnStartTestPlan != null)
                        OnStartTestPlan();

                    _OuterloopStreams.UpdateOuterColumns();
                    RunAllExperiments();
                }
                else
                {
                    RunAllExperimentsCleanup();
                }
            }
            catch(DORVODORException e)
            {
                RunAllExperimentsCleanup();
                throw new DORVODORException("Please contact support: An error occured while running the test plan (DORVODORException): "  + Helpers.DORVODORExceptionToString(e));
            }
            catch (COMException e)
            {
                RunAllExperimentsCleanup();
                throw new DORVODORException("Please contact support: An error occured while running the test plan (COMException): " + Helpers.DORVODORExceptionToString(e));
            }
            catch (Exception e)
            {
                RunAllExperimentsCleanup();
                throw new DORVODORException("Please contact support: An error occured while running the test plan (Exception): " + e.ToString());
            }
        }

        private void RunAllExperimentsCleanup()
        {
            _marginer.Finish();
            _testPlanRunning = false;
            _abortTestPlan = false;
        }

        /// <summary>
        /// Called when all experiments in a test plan have completed.
        /// </summary>
        private void RunAllExperimentsDone()
        {
            bool passStarted = false;
            try
            {
                // Each true result from GetNext starts another full pass over all the experiments;
                // an abort stops at the end of the current pass.
                if (_marginer.GetNext() && _abortTestPlan == false)
                {
                    _OuterloopStreams.UpdateOuterColumns();
                    RunAllExperiments();
                    passStarted = true;
                }
                else
                {
                    RunAllExperimentsCleanup();

                    // The timestamp differs from the one taken for the results folder, so the
                    // config and results folder names can differ by a few seconds.
                    string date_string = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                    try
                    {
                        ExportConfigFiles(date_string);
                    }
                    finally
                    {
                        //Outerloop has completed finalize the outer loop streams
                        _OuterloopStreams.FinalizeOuterloopStreams();
                    }
                }
            }
            catch (DORVODORException e)
            {
                throw new DORVODORException("An error occured while running the test plan (DORVODORException): \n" + Helpers.DORVODORExceptionToString(e));
            }
            catch (COMException e)
            {
                throw new DORVODORException("Please contact support: An error occured while running the test plan (COMException): \n" + Helpers.DORVODORExceptionToString(e));
            }
            catch (Exception e)
            {
                throw new DORVODORException("Please contact support: An error occured while running the test plan (Exception): \n" + e.ToString());
            }
            finally
            {
                // Cleanup runs again here, after the else branch already ran it, but not while a
                // pass just started is running. Calling Finish twice on the marginer must
                // therefore be harmless.
                if (!passStarted)
                {
                    RunAllExperimentsCleanup();

                    //raise this event
                    if (OnFinishTestPlan != null)
                        OnFinishTestPlan();
                }
            }
        }

        private void ExportConfigFiles(string date_string)
        {
            string export_dir = GetExportDir();

            string config_export_dir = CreateConfigExportDir(date_string, export_dir);

            ExportTestPlanConfig(config_export_dir);
            ExportActiveExperimentStressConfigs(config_export_dir);
        }

        private string GetExportDir()
        {
            IConfig export_config = _testplanconfig.GetSubConfig("ExportResultsSettings");
            string export_dir = export_config.GetValue("export_directory");
            return export_dir;
        }

        private string CreateConfigExportDir(string date_string, string export_dir)
        {
            // The folder is named "<plan>_<yyyyMMdd_HHmmss>_Configs". Two exports in the same
            // second share one folder.
            string dir_path = Path.Combine(export_dir, String.Format("{0}_{1}_Configs", _testPlan.Name, date_string));        
            Directory.CreateDirectory(dir_path);

            return dir_path;
        }

        private void ExportActiveExperimentStressConfigs(string cfgdirpath)
        {
            foreach (Experiment experiment in _experiments)
            {
                if (experiment.Active)
                {
                    ExportExperimentStressConfig(cfgdirpath, experiment);
                }
            }
        }

        private static void ExportExperimentStressConfig(string config_export_dir, Experiment ex)
        {
            // The experiment name is put in front so that experiments using config files with the
            // same name do not overwrite each other.
            string config_export_path = Path.Combine(config_export_dir, String.Format("{0}_{1}", ex.Name, Path.GetFileName(ex.ConfigFilename)));

            // Without the overwrite flag, a file that already exists at the target makes this
            // throw.
            File.Copy(ex.ConfigFilename, config_export_path);
        }

        private void ExportTestPlanConfig(string cfgdirpath)
        {
            string config_export_path = Path.Combine(cfgdirpath, "test_plan_config.xml");
            File.Copy(_testPlan.TestPlanConfiguration.ConfigFilePath, config_export_path);
        }

        /// <summary>
        /// Run all outerloops in the test plan.
        /// </summary>
        private void RunAllExperiments()
        {
            //start the experiments
            RunNextExperiment(_experiments.GetEnumerator());
        }

        /// <summary>
        /// Configure the result stream providers.
        /// </summary>
        private void AttachCommitterFactoryFactory()
        {
            IConfig export_config = _testplanconfig.GetSubConfig("ExportResultsSettings");

            string export_dir = export_config.GetValue("export_directory");
            IConfig summarizers = export_config.GetSubConfig("SelectedSummarizers");

            string date_string = DateTime.Now.ToString("yyyyMMdd_HHmmss");

            // This check runs before anything is created, so a bad export setting stops the run
            // early.
            if (!Directory.Exists(export_dir))
            {
                throw new Exception(String.Format("Export Directory \"{0}\" does not exists. Modify the export settings to select an existing location.", export_dir));
            }

            // Each run gets its own "<plan>_<timestamp>_Results" folder. The keys of
            // SelectedSummarizers choose which summarizers run.
            string dir_path = Path.Combine(export_dir, String.Format("{0}_{1}_Results", _testPlan.Name, date_string));
            Directory.CreateDirectory(dir_path);

            CommitterFactoryFactory cf_factory = new CommitterFactoryFactory(dir_path, summarizers.GetKeys().Cast<string>());
            _OuterloopStreams.CommitterFactoryFactory = cf_factory;
        }

        /// <summary>
        /// Retrieve the metadata configuration.
        /// </summary>
        protected virtual void LoadMetadataConfig()
        {
            //retrieve the metadata config from the system configuration
            _metadata = _systemconfig.GetSubConfig("Metadata");
        }

        /// <summary>
        /// Do what it takes to load the marginer.
        /// </summary>
        protected virtual void LoadMarginer()
        {
            string marginerName = "";
            try
            {
                ILoaderService loader = GetLoaderService();
                IConfig marginer_config = _testplanconfig.GetSubConfig("Marginer");
                //the name of the marginer should be in the parameters/marginer node
                //if it retrieves a string with length zero, then it couldn't find the marginer configurations

                marginerName = marginer_config.GetSubConfig("Parameters/Marginer").GetValue("marginer");

                _marginer = (IMarginer)(loader.Load(marginer_config, "IMarginer"));

                // When the loader finds nothing it returns null, and NullMarginer takes its place
                // so the calls that follow are always safe.
                if (_marginer == null)
                {
                    _marginer = new NullMarginer();
                }
            }            
            catch (DORVODORException e)
            {
                if (marginerName == string.Empty)
                    marginerName = "(Unable to retrieve marginer name from config)";
                throw new DORVODORException(String.Format("Please contact support: An error occured (DORVODORException) while loading the marginer {0}: {1}", marginerName, Helpers.DORVODORExceptionToString(e)));
            }
            catch (COMException e)
            {
                if (marginerName == string.Empty)
                    marginerName = "(Unable to retrieve marginer name from config)";
                throw new DORVODORException(String.Format("Please contact support: An error occured (COMException) while loading the marginer {0}: {1}", marginerName, Helpers.DORVODORExceptionToString(e)));
            }
            catch (Exception e)
            {
                if (marginerName == string.Empty)
                    marginerName = "(Unable to retrieve marginer name from config)";
                throw new DORVODORException(String.Format("Please contact support: An error occured (Exception) while loading the marginer {0}: {1}", marginerName, e.ToString()));
            }
        }

        /// <summary>
        /// This is virtual so that subclasses can supply a different loader.
        /// </summary>
        protected virtual ILoaderService GetLoaderService()
        {
            IServiceFactory sf = new ServiceFactoryClass();
            ILoaderService loader = (ILoaderService)sf.GetService("loader");
            return loader;
        }

        /// <summary>
        /// Do what it takes to skip an experiment.
        /// </summary>
        /// <param name="exp"></param>
        private void SkipTheExperiment(Experiment exp)
        {
            if (OnSkipExperiment != null)
                OnSkipExperiment(exp);
        }

        /// <summary>
        /// Do what it takes to run an experiment.
        /// </summary>
        /// <param name="exp"></param>
        private void RunTheExperiment(Experiment exp)
        {
            //apply the metadata
            ApplyMetadataConfig(exp);

            if (OnStartExperiment != null)
                OnStartExperiment(exp);

            try
            {
                exp.Run(_parentWin, CaptureLog);
            }
            finally
            {
                //ALWAYS raise this event if it was raised previously
                if (OnFinishExperiment != null)
                    OnFinishExperiment(exp);
            }
        }

        private void RunNextExperiment(IEnumerator<Experiment> exp_enumerator)
        {
            // The abort flag is checked only between experiments. An experiment that is already
            // running is not stopped.
            if (exp_enumerator.MoveNext() && _abortTestPlan == false)
            {
                Experiment exp = exp_enumerator.Current;

                if (exp.Active)
                {
                    //apply the metadata
                    ApplyMetadataConfig(exp);

                    if (OnStartExperiment != null)
                        OnStartExperiment(exp);

                    // The stream factory is reset before every run so output from an earlier pass
                    // is not carried over.
                    exp.OuterloopStreamFactory.Reset();
                    // This call does not block. The experiment gets the enumerator and
                    // ExperimentFinished, and calls it back when it is done.
                    exp.Run(_parentWin, CaptureLog, exp_enumerator, ExperimentFinished);
                }
                else
                {
                    //Not active, just call SkipTheExperiment
                    SkipTheExperiment(exp);

                    // Inactive experiments are skipped by recursing, so a long run of them grows
                    // the call stack.
                    RunNextExperiment(exp_enumerator);
                }
            }
            else
            {
                try
                {
                    // Errors at the end of the run are reported through an event rather than
                    // thrown, because the caller here is a completion callback.
                    RunAllExperimentsDone();
                }
                catch (DORVODORException e)
                {
                    if (ErrorOccurredInExperimentOutsideOfStress != null)
                        ErrorOccurredInExperimentOutsideOfStress(e.Message);
                }
            }
        }

        private void ExperimentFinished(IEnumerator<Experiment> exp_enumerator)
        {
            Experiment exp = exp_enumerator.Current;

            if (OnFinishExperiment != null)
                OnFinishExperiment(exp);

            // The recursion goes on through the experiment's completion callback until the
            // enumerator runs out.
            RunNextExperiment(exp_enumerator);
        }

        #region marginer management

        //the marginer that determines when tests are re run.
        protected IMarginer _marginer = null;

        #endregion

        #region private variables

        IConfig _testplanconfig;

        bool _abortTestPlan;
        IConfig _systemconfig;
        Form _parentWin;
        IConfig _metadata;
        TestPlan _testPlan;
        bool _testPlanRunning;

        private OuterloopStreams _OuterloopStreams;

        #endregion

        /// <summary>
        /// Called by subclasses to inject user defined metadata. This method retrieves all key value pairs under the
        /// 'Metadata' node and adds them into the metadata collection used by streams.
        /// 
        /// To save time searching streams for the metadata keys we add them to each stress configuration individually.
        /// It would be a lot more expensive to search the global config for the metadata keys for each message.
        /// </summary>
        /// <param name="exp"></param>
        protected virtual void ApplyMetadataConfig(Experiment exp)
        {
            //attach the metadata
            exp.StressConfig.SetSubConfig("Metadata", _metadata);
        }
    }
}
