/*
 * Runs a test plan from a windowed host and reports its progress on the console. Main takes the
 * template path and the stress package path from its first two arguments. Once the form is shown,
 * OnShown initializes the host framework, loads the plan (creating it on the first run) and wires
 * the runner's events to console output. It then gives each experiment a progress window factory
 * bound to this form and starts the run. FinishTestPlan runs when the runner finishes; it lists
 * the newest results folder and closes the form, which ends Application.Run.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DORVODOR.HostFramework;

namespace DORVODOR.Examples
{
    /// <summary>
    /// The example executive (the host's part only): makes its test plan from a system
    /// configuration template and a stress package when the plan is not there yet, runs it,
    /// prints the runner's events and at the end the results folder. Each attached UI is shown
    /// on a tab.
    /// </summary>
    public class Executive : Form, IHostUIRegistration
    {
        /// <summary>
        /// Names both the plan's folder under the test plans directory and the prefix of its
        /// results folders.
        /// </summary>
        private const string PLAN_NAME = "ExamplePlan";

        private readonly TabControl _tabs = new TabControl();
        private readonly string _template;
        private readonly string _package;
        private TestPlan _plan;

        public Executive(string template, string package)
        {
            _template = template;
            _package = package;
            Text = "Example executive";
            _tabs.Dock = DockStyle.Fill;
            Controls.Add(_tabs);
        }

        [STAThread]
        public static void Main(string[] args)
        {
            // With fewer than two arguments this throws before any form exists.
            Application.Run(new Executive(args[0], args[1]));
        }

        public void AttachUIToHost(UserControl ui, string name, Experiment OriginatingExperiment)
        {
            // The tab title joins the experiment and UI names, e.g. "Exp1" and "Graph" give "Exp1:
            // Graph".
            TabPage page = new TabPage(string.Format("{0}: {1}", OriginatingExperiment.Name, name));
            ui.Dock = DockStyle.Fill;
            page.Controls.Add(ui);
            _tabs.TabPages.Add(page);
            Console.WriteLine("Tab {0}", page.Text);
        }

        /// <summary>
        /// Work starts here rather than in the constructor, so the form's window handle exists,
        /// which the BeginInvoke in FinishTestPlan needs.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                HostFramework.HostFramework.Instance.Init("Example executive", "1.0");
                _plan = LoadPlan();
                TestPlanRunner runner = new TestPlanRunner(_plan, this);
                runner.OnStartTestPlan += () => Console.WriteLine("Test plan {0} started", _plan.Name);
                runner.OnStartExperiment += exp => Console.WriteLine("Experiment {0} started", exp.Name);
                runner.OnFinishExperiment += exp => Console.WriteLine("Experiment {0} finished", exp.Name);
                runner.OnSkipExperiment += exp => Console.WriteLine("Experiment {0} skipped", exp.Name);
                runner.ErrorOccurredInExperimentOutsideOfStress += message => Console.WriteLine("Error: {0}", message);
                runner.CaptureLog += line => Console.WriteLine("  {0}", line);
                runner.OnFinishTestPlan += FinishTestPlan;
                foreach (Experiment experiment in _plan.Experiments)
                {
                    experiment.ProgressWindowFactory = new ProgressWindowFactory(this, experiment);
                    runner.AddExperiment(experiment);
                }
                runner.RunTestPlan();
            }
            catch (Exception error)
            {
                Console.WriteLine("Error: {0}", error.Message);
                Close();
            }
        }

        private TestPlan LoadPlan()
        {
            // An existing plan folder is reused as it is, so later runs ignore the template and
            // package arguments.
            if (!Directory.Exists(Path.Combine(TestPlans.GetTestPlansDirectory(), PLAN_NAME)))
            {
                TestPlan created = TestPlans.CreateTestPlan(PLAN_NAME);
                SystemConfigurationTemplates.ExtractConfigurationToFolder(_template, created.GetPlanDirectory());
                // The experiment is named after the package file, e.g. "Stress.zip" becomes
                // "Stress".
                ExperimentLoader.CreateExperimentFromStress(_package, Path.GetFileNameWithoutExtension(_package), created.GetPlanDirectory());
            }
            TestPlan plan = new TestPlan();
            plan.LoadTestPlan(PLAN_NAME);
            return plan;
        }

        private void FinishTestPlan()
        {
            Console.WriteLine("Test plan {0} finished", _plan.Name);
            string exportDirectory = _plan.TestPlanConfiguration.Config.GetSubConfig("ExportResultsSettings").GetValue("export_directory");
            // Takes the last matching folder in string order; if no folder matches, Last throws.
            string results = Directory.GetDirectories(exportDirectory, PLAN_NAME + "_*_Results").OrderBy(d => d).Last();
            Console.WriteLine("Results: {0}", Path.GetFullPath(results));
            foreach (string file in Directory.GetFiles(results))
            {
                Console.WriteLine("  {0}", Path.GetFileName(file));
            }
            // Close is queued to the form's thread instead of called directly, so it runs after
            // this handler returns.
            BeginInvoke(new MethodInvoker(Close));
        }
    }
}
