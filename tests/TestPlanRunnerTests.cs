/*
 * Tests drive a TestPlanRunner over plans written to disk, checking the order of the events it
 * raises, the errors it reports and the files it exports. Plan writes a fresh plan's
 * configuration, adds experiments from the stress package and reloads the plan by name. Runner
 * logs every runner event into the shared _runnerEvents list and _error field, and signals
 * _finished when the plan ends. Most tests start the run on the form's thread through Invoke, then
 * block on _finished before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DORVODOR.ConfigService;
using DORVODOR.CoreLib;
using DORVODOR.HostFramework;
using DORVODOR.NetExceptions;
using Xunit;

namespace DORVODOR.Tests
{
    /// <summary>
    /// A marginer config whose dispatcher gives no marginer.
    /// </summary>
    public class NoMarginer : IDispatcher
    {
        /// <summary>
        /// Returns null for any config, so a plan naming this class has no marginer to run.
        /// </summary>
        public object DispatchFromConfig(IConfig cfg, string expected_interface)
        {
            return null;
        }
    }

    /// <summary>
    /// A marginer that gives no pass.
    /// </summary>
    public class NoPassMarginer : IMarginer, IDispatcher
    {
        public object DispatchFromConfig(IConfig cfg, string expected_interface) { return this; }
        /// <summary>
        /// Returns false on the first call, so no pass ever starts.
        /// </summary>
        public bool GetNext() { return false; }
        public void Finish() { }
        public string GetValue(string parameter) { return ""; }
        public IInteropEnumerable GetColumns() { return new InteropEnumerable(new string[0]); }
        public IInteropEnumerable GetMetadataKeys() { return new InteropEnumerable(new string[0]); }
    }

    public class TestPlanRunnerTests : RunningExecutive
    {
        /// <summary>
        /// {0} takes an example class name; the two Voltage values give two marginer passes, which
        /// the first test's event sequence and CSV rows depend on.
        /// </summary>
        private const string ListMarginer = @"<Marginer type=""dotnet"" assembly=""Executive.exe"" class=""DORVODOR.Examples.{0}""><Parameters><Marginer marginer=""Voltage"" values=""1.0,1.2"" /></Parameters></Marginer>";

        /// <summary>
        /// Tests compare the whole list, so both the order and the count of events matter.
        /// </summary>
        private readonly List<string> _runnerEvents = new List<string>();
        /// <summary>
        /// Set only by the OnFinishTestPlan handler; tests wait on it for at most 60000 ms.
        /// </summary>
        private readonly ManualResetEvent _finished = new ManualResetEvent(false);
        /// <summary>
        /// Keeps the latest message reported outside of stress; null means none arrived.
        /// </summary>
        private string _error;

        private static TestPlan Plan(string marginer, string summarizers, string exportDirectory, params string[] experiments)
        {
            // Format "N" gives 32 hex digits with no hyphens, so every test gets its own plan name
            // and the export folder searches match only this plan.
            TestPlan created = TestPlans.CreateTestPlan("plan" + Guid.NewGuid().ToString("N"));
            // The marginer XML, export directory and summarizer attributes are placed in the
            // config as given; an empty summarizers string leaves SelectedSummarizers with no
            // attributes.
            Installation.Write(created.GetPlanDirectory(), new Dictionary<string, string>
            {
                { "systemconfiguration/systemconfiguration.xml", @"<Config><Metadata Station=""plan"" /></Config>" },
                { "systemconfiguration/testplanconfiguration.xml", string.Format(@"<Config>{0}<ExportResultsSettings export_directory=""{1}""><SelectedSummarizers {2} /></ExportResultsSettings></Config>", marginer, exportDirectory, summarizers) },
            });
            foreach (string experiment in experiments)
                ExperimentLoader.CreateExperimentFromStress(StressPackage, experiment, created.GetPlanDirectory());
            TestPlan plan = new TestPlan();
            // Loading by name makes the runner see the configuration just written to disk.
            plan.LoadTestPlan(created.Name);
            return plan;
        }

        private TestPlanRunner Runner(TestPlan plan)
        {
            TestPlanRunner runner = new TestPlanRunner(plan, _form);
            runner.OnStartTestPlan += () => _runnerEvents.Add("start plan");
            runner.OnStartExperiment += exp => _runnerEvents.Add("start " + exp.Name);
            runner.OnFinishExperiment += exp => _runnerEvents.Add("finish " + exp.Name);
            runner.OnSkipExperiment += exp => _runnerEvents.Add("skip " + exp.Name);
            runner.OnFinishTestPlan += () => _runnerEvents.Add("finish plan");
            runner.ErrorOccurredInExperimentOutsideOfStress += message => _error = message;
            // Delegates run in the order they were added, so "finish plan" is already logged when
            // the waiting test wakes.
            runner.OnFinishTestPlan += () => _finished.Set();
            // Experiments are added in name order, so the expected sequences can list Example
            // before Other and A before B.
            foreach (Experiment experiment in plan.Experiments.OrderBy(e => e.Name))
                runner.AddExperiment(experiment);
            return runner;
        }

        [Fact]
        public void EachPassOfTheMarginerRunsTheActiveExperimentsAndTheResultsAreSummarized()
        {
            string export = Installation.NewFolder();
            TestPlan plan = Plan(string.Format(ListMarginer, "ListMarginer"), @"Mean=""""", export, "Example", "Other");
            // The inactive experiment still appears in every pass, as a skip event.
            plan.Experiments.Single(e => e.Name == "Other").Active = false;
            TestPlanRunner runner = Runner(plan);

            _form.Invoke(new MethodInvoker(runner.RunTestPlan));

            Assert.True(_finished.WaitOne(60000));
            Assert.Equal(new[] { "start plan", "start Example", "finish Example", "skip Other", "start Example", "finish Example", "skip Other", "finish plan" }, _runnerEvents);
            Assert.Null(_error);
            Assert.Equal("plan", plan.Experiments.Single(e => e.Name == "Example").StressConfig.GetSubConfig("Metadata").GetValue("Station"));
            string results = Directory.GetDirectories(export, plan.Name + "_*_Results").Single();
            // One row per Voltage value, under a header naming the marginer and the summary.
            Assert.Equal(new[] { "Voltage,Mean Value", "1.0,4.66666666666667", "1.2,4.66666666666667" }, File.ReadAllLines(Path.Combine(results, "Example_0_Mean.csv")));
            string configs = Directory.GetDirectories(export, plan.Name + "_*_Configs").Single();
            Assert.Equal(new[] { "Example_stressconfig.xml", "test_plan_config.xml" }, Directory.GetFiles(configs).Select(Path.GetFileName).OrderBy(f => f));
        }

        [Fact]
        public void ARunThatCannotStartSaysWhy()
        {
            // This export directory is never created; a second call fails the same way, so a
            // failed start can be repeated.
            TestPlanRunner missingExport = Runner(Plan(string.Format(ListMarginer, "ListMarginer"), "", Path.Combine(Installation.Root, "missing"), "Example"));
            Exception error = Assert.ThrowsAny<Exception>(() => missingExport.RunTestPlan());
            Assert.Contains("does not exists", error.Message);
            Assert.Contains("does not exists", Assert.ThrowsAny<Exception>(() => missingExport.RunTestPlan()).Message);

            // The named class does not exist, so loading the Voltage marginer throws.
            TestPlanRunner unknownMarginer = Runner(Plan(string.Format(ListMarginer, "NoSuchMarginer"), "", Installation.NewFolder(), "Example"));
            error = Assert.Throws<DORVODORException>(() => unknownMarginer.RunTestPlan());
            Assert.Contains("while loading the marginer Voltage", error.Message);

            TestPlanRunner noPass = Runner(Plan(@"<Marginer type=""dotnet"" assembly=""DORVODOR.Tests.dll"" class=""DORVODOR.Tests.NoPassMarginer""><Parameters><Marginer marginer=""none"" /></Parameters></Marginer>", "", Installation.NewFolder(), "Example"));
            // Neither call raises any event, not even "start plan".
            noPass.RunTestPlan();
            noPass.RunTestPlan();
            Assert.Empty(_runnerEvents);
        }

        [Fact]
        public void AnAbortedRunWithoutAMarginerStillSummarizesAndNamesTheSummarizerThatFailed()
        {
            string export = Installation.NewFolder();
            // Two summarizers are selected; only Broken is expected to fail.
            TestPlan plan = Plan(@"<Marginer type=""dotnet"" assembly=""DORVODOR.Tests.dll"" class=""DORVODOR.Tests.NoMarginer""><Parameters><Marginer marginer=""none"" /></Parameters></Marginer>",
                @"Broken="""" Mean=""""", export, "A", "B");
            TestPlanRunner runner = Runner(plan);

            _form.Invoke(new MethodInvoker(() =>
            {
                runner.RunTestPlan();
                // Calling RunTestPlan again while the run is under way throws.
                Assert.Throws<DORVODORException>(() => runner.RunTestPlan());
                // Aborting right after the start stops the run after A, so B never starts.
                runner.AbortTestPlan();
            }));

            Assert.True(_finished.WaitOne(60000));
            // The summary error may be reported after the finish signal, so the test polls for it.
            WaitFor(() => _error != null);
            Assert.Equal(new[] { "start plan", "start A", "finish A", "finish plan" }, _runnerEvents);
            Assert.Contains("Failed to produce summaries:\nBroken\n", _error);
            string results = Directory.GetDirectories(export, plan.Name + "_*_Results").Single();
            // Only Mean wrote a file, because Broken produced nothing.
            Assert.Equal(new[] { "A_0_Mean.csv" }, Directory.GetFiles(results).Select(Path.GetFileName));
        }
    }
}
