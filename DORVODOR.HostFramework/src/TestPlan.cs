using System;
using System.IO;
using System.Collections.Generic;

namespace DORVODOR.HostFramework
{
    /// <summary>
    /// A named test plan backed by a directory of the same name under the test plans directory. It
    /// holds the system configuration, the plan config and the experiments found there.
    /// </summary>
    public class TestPlan
    {
        #region private variables
        private SystemConfiguration _systemConfiguration = new SystemConfiguration();
        private TestPlanConfiguration _testPlanConfiguration = new TestPlanConfiguration();
        private List<Experiment> _experiments = new List<Experiment>();
        private List<CapturedResult> _results = new List<CapturedResult>();
        private string _name;
        #endregion

        #region public members
        public static string ExportedResultsQuery = "HostAutomation/ExportedResults";

        public delegate void TestPlanChangedDelegate(object sender, System.EventArgs args);

        public event TestPlanChangedDelegate TestPlanChanged;

        public object Tag { get; set; }

        public void Copy(TestPlan source)
        {
            // Both paths come from plan names, so this plan must already have its name set before
            // Copy is called.
            string destination = GetPlanDirectory();

            string source_directory = source.GetPlanDirectory();

            //copy all the files and subdirectories of the source plan into this plan
            RecursiveDirCopy(source_directory, destination);

            // Reloading replaces the experiments with the ones now in this plan's directory.
            LoadTestPlan(_name);
        }

        /// <summary>
        /// Method to recursively copy a source directory to a target directory.
        /// Recursion occurs at every directory step.
        /// </summary>
        /// <param name="rootSource"></param>
        /// <param name="rootTarget"></param>
        private void RecursiveDirCopy(string rootSource, string rootTarget)
        {
            string[] files;
            files = Directory.GetFiles(rootSource);

            foreach (string file in files)
            {
                // Files with the same name in the target are overwritten; directories that exist
                // only in the target are left alone.
                File.Copy(Path.Combine(rootSource, Path.GetFileName(file)), Path.Combine(rootTarget, Path.GetFileName(file)), true);
            }

            //Get directories
            string[] directories;
            directories = Directory.GetDirectories(rootSource);

            foreach (string directory in directories)
            {
                string directoryPath = Path.Combine(rootTarget, Path.GetFileName(directory));

                Directory.CreateDirectory(directoryPath);

                RecursiveDirCopy(directory, directoryPath);
            }
        }

        /// <summary>
        /// gets the path of the test plan directory
        /// </summary>
        /// <returns></returns>
        public string GetPlanDirectory()
        {
            return GetDirectoryFromName(_name);
        }

        /// <summary>
        /// retrieves a path based on the test plan name
        /// </summary>
        /// <returns></returns>
        private string GetDirectoryFromName(string name)
        {
            //create the directory
            return System.IO.Path.Combine(TestPlans.GetTestPlansDirectory(), name);
        }

        /// <summary>
        /// get the captured results
        /// </summary>
        public List<CapturedResult> Results
        {
            get
            {
                return _results;
            }
        }

        /// <summary>
        /// get the name of the test plan
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// accesses the test experiments
        /// </summary>
        public Experiment[] Experiments
        {
            get
            {
                return _experiments.ToArray();
            }
        }

        /// <summary>
        /// accesses the system configuration
        /// </summary>
        public SystemConfiguration Configuration
        {
            get
            {
                return _systemConfiguration;
            }
        }

        /// <summary>
        /// accesses the test plan configuration
        /// </summary>
        public TestPlanConfiguration TestPlanConfiguration
        {
            get
            {
                return _testPlanConfiguration;
            }
        }

        #endregion

        #region public operations

        /// <summary>
        /// renames a test plan
        /// </summary>
        /// <param name="newName"></param>
        public void RenamePlan(string newName)
        {
            // Only raises TestPlanChanged; newName is not used, so the name and the directory stay
            // the same.
            if (TestPlanChanged != null) TestPlanChanged(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// adds the experiment to the test plan
        /// </summary>
        /// <param name="experiment"></param>
        public void AppendExperimentToPlan(Experiment experiment)
        {
            if (Path.GetDirectoryName(Path.GetDirectoryName(experiment.ExpFilePath)) == GetPlanDirectory())
            {
                _experiments.Add(experiment);
                if (TestPlanChanged != null) TestPlanChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// loads the test plan from the specified directory
        /// </summary>
        /// <param name="name"></param>
        public void LoadTestPlan(string name)
        {
            try
            {
                // The name is set before loading, so it stays changed even if the load fails part
                // way through.
                _name = name;

                //get the path
                string test_plan_path = GetDirectoryFromName(name);

                //load the system configuration
                string sc_dir = Path.Combine(
                    test_plan_path, SystemConfigurationTemplates.SubdirectoryName);
                _systemConfiguration.Load(Path.Combine(sc_dir, SystemConfigurationTemplates.TemplateName),
                    Path.Combine(sc_dir, SystemConfigurationTemplates.ExecutableName));

                //load the test plan config
                _testPlanConfiguration.Load(test_plan_path);

                string[] directories = System.IO.Directory.GetDirectories(test_plan_path);
                _experiments.Clear();

                //load the experiments
                foreach (string directory in directories)
                {
                    // Takes the last slash-separated segment, which is the folder name.
                    string[] segments = directory.Split('/');

                    //make sure that we are not loading the system configuration
                    //directory stored under the test plan directory
                    if (segments[segments.Length - 1] != SystemConfigurationTemplates.SubdirectoryName &&
                        segments[segments.Length - 1] != TestPlanConfiguration._subdirectoryName)
                    {
                        // create an experiment object and add it to the collection
                        _experiments.Add(ExperimentLoader.LoadExperimentFromDisk(directory));
                    }
                }

                //raise this event
                if (TestPlanChanged != null)
                    TestPlanChanged(this, System.EventArgs.Empty);
            }
            catch (System.Exception e)
            {
                // Any failure is turned into an ApplicationException that keeps only the message;
                // the inner exception and its stack trace are lost.
                throw new System.ApplicationException(String.Format(
                    "Failed to load test plan: {0} due to error: {1}\r\n" +
                    "You may need to remove this test plan from the TestPlans directory.",
                    name, e.Message));
            }
        }

        /// <summary>
        /// sets up the test plan's directory structures
        /// </summary>
        /// <param name="name"></param>
        public void InitializeTestPlan(string name)
        {
            // Only the plan config is loaded; the system configuration and the experiments stay
            // empty until LoadTestPlan is called.
            _name = name;

            //load the test plan config
            _testPlanConfiguration.Load(GetDirectoryFromName(name));
        }
        #endregion
    }
}
