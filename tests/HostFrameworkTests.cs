/*
 * Exercises the host framework on disk: test plans, experiments unpacked from zipped stress
 * packages, and system configurations with their populators. It also covers cached templates,
 * results stream factories, loading an experiment's UI, the 64-bit Python check and the progress
 * window. Packages are built on the fly from the StressConfig text. Its loader definition points
 * back at TestUIFactory in this assembly, so loading a UI creates an object the test can inspect.
 * Forms are plain HostForm objects, or a HostForm run by its own STA message loop and driven
 * through Invoke where events must reach controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DORVODOR.ConfigService;
using DORVODOR.Configuration;
using DORVODOR.CoreLib;
using DORVODOR.HostFramework;
using DORVODOR.Remoting;
using Xunit;

namespace DORVODOR.Tests
{
    /// <summary>
    /// A stress package's UI factory, as a package would supply one.
    /// </summary>
    public class TestUIFactory : IConfigHostUIFactory
    {
        /// <summary>
        /// Starts empty. After an experiment is loaded into a UI, the test expects exactly one
        /// handler here and calls it.
        /// </summary>
        private readonly List<ConfigChanged> _handlers = new List<ConfigChanged>();

        public string Type
        {
            get { return "config"; }
        }

        public string Path { get; set; }
        public IHostUIRegistration Host { get; set; }
        public Experiment Experiment { get; set; }
        public IConfig Config { get; set; }

        public List<ConfigChanged> InitialConfigChangedEventHandlers
        {
            get { return _handlers; }
        }

        public UserControl CreateInstance()
        {
            return new UserControl();
        }
    }

    public class HostForm : Form, IHostUIRegistration
    {
        public readonly List<UserControl> Attached = new List<UserControl>();

        /// <summary>
        /// Records each attached control and also adds it to the form, so a test can pick a
        /// progress window out of Attached.
        /// </summary>
        public void AttachUIToHost(UserControl ui, string name, Experiment OriginatingExperiment)
        {
            Attached.Add(ui);
            Controls.Add(ui);
        }

        public Thread UIThread { get; private set; }

        /// <summary>
        /// A host form shown by its own message loop on an STA thread.
        /// </summary>
        public static HostForm Start()
        {
            // The UI thread assigns form before Shown can fire, so form is set once the wait
            // returns.
            HostForm form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                form = new HostForm();
                form.Shown += (sender, args) => shown.Set();
                Application.Run(form);
            });
            // Windows Forms needs a single-threaded apartment on the thread that runs the message
            // loop.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Gives the form up to 20 seconds to appear, so a timeout fails the test instead of
            // hanging it.
            Assert.True(shown.WaitOne(20000));
            form.UIThread = ui;
            return form;
        }

        public void Stop()
        {
            // Close must run on the form's own thread. It ends Application.Run, which lets the
            // Join return.
            Invoke(new MethodInvoker(Close));
            UIThread.Join();
        }
    }

    public class HostFrameworkTests
    {
        static HostFrameworkTests()
        {
            // Runs before the first test of the class, so every test here fails early if
            // Installation.Root is missing.
            Assert.NotNull(Installation.Root);
        }

        private static IConfigurationService ConfigService()
        {
            return (IConfigurationService)new ServiceFactoryClass().GetService("config");
        }

        private static IEventService Events()
        {
            return (IEventService)new ServiceFactoryClass().GetService("event");
        }

        /// <summary>
        /// The stress description shared by packages and plans. StressDetails feeds the package
        /// preview, Configs gives Iterations 3, and the UIs and LoaderDefinitions entries make the
        /// Main UI a TestUIFactory from this test assembly.
        /// </summary>
        private const string StressConfig = @"<Root><StressConfig>
  <StressDetails Version=""1.2"" Description=""A stress"" Bus=""PCIe"" configview=""view.xml"" Date=""2026-01-02"" />
  <Configs Iterations=""3"" />
  <UIs><Main classname=""TestUIFactory"" /></UIs>
  <LoaderDefinitions><TestUIFactory assembly=""DORVODOR.Tests.dll"" class=""DORVODOR.Tests.TestUIFactory"" /></LoaderDefinitions>
</StressConfig></Root>";

        /// <summary>
        /// Zips a minimal stress package named Stress.zip into a new folder. It holds the stress
        /// config, a test.exe that is only text and so carries no signature, and a .config with a
        /// random guid and the given beta expiration. The doubled braces in the format string put
        /// literal braces around the guid.
        /// </summary>
        private static string Package(string betaExpiration, bool with64Bit)
        {
            Dictionary<string, string> files = new Dictionary<string, string>
            {
                { "stressconfig.xml", StressConfig },
                { "test.exe", "an unsigned program" },
                { "test.exe.config", string.Format(@"<configuration><stressid guid=""{{{0}}}"" betaexpiration=""{1}"" /></configuration>", Guid.NewGuid(), betaExpiration) },
            };
            // The preview test expects a package with test64.exe to give a 64-bit compatible
            // experiment.
            if (with64Bit)
                files["test64.exe"] = "an unsigned program";
            return Installation.Zip(Path.Combine(Installation.NewFolder(), "Stress.zip"), files);
        }

        [Fact]
        public void TestPlansAreMadeLoadedCopiedAndExtended()
        {
            // A random name keeps the plan apart from plans left in the shared Plans folder.
            string name = "plan" + Guid.NewGuid().ToString("N");
            TestPlan plan = TestPlans.CreateTestPlan(name);
            Assert.True(Directory.Exists(Path.Combine(Installation.Plans, name)));
            // A second plan with the same name must be refused.
            Assert.Throws<ArgumentException>(() => TestPlans.CreateTestPlan(name));

            // These files go straight into the plan folder for GetTestPlans to read back: a system
            // configuration, a test plan configuration and one experiment folder.
            Installation.Write(plan.GetPlanDirectory(), new Dictionary<string, string>
            {
                { "systemconfiguration/systemconfiguration.xml", @"<Config><Metadata Station=""7"" /></Config>" },
                { "systemconfiguration/testplanconfiguration.xml", @"<Config><Marginer type=""dotnet"" /></Config>" },
                { "exp1/stressconfig.xml", StressConfig },
            });
            TestPlan loaded = TestPlans.GetTestPlans().Single(p => p.Name == name);
            Assert.Equal(new[] { "exp1" }, loaded.Experiments.Select(e => e.Name));
            Assert.Equal("7", loaded.Configuration.Config.GetSubConfig("Metadata").GetValue("Station"));
            Assert.True(loaded.TestPlanConfiguration.Config.HasSubConfig("Marginer"));

            TestPlan copy = TestPlans.CreateTestPlan(name + "copy");
            int changes = 0;
            // Counts TestPlanChanged over the copy and the two appends; two raises are expected in
            // all.
            copy.TestPlanChanged += (sender, args) => changes++;
            copy.Copy(loaded);
            Assert.Equal(new[] { "exp1" }, copy.Experiments.Select(e => e.Name));

            // Appending an experiment whose name the plan already has is expected to change
            // nothing.
            copy.AppendExperimentToPlan(loaded.Experiments[0]);
            Assert.Single(copy.Experiments);
            copy.AppendExperimentToPlan(ExperimentLoader.CopyExperiment(copy.GetPlanDirectory(), "exp1", "exp2"));
            Assert.Equal(new[] { "exp1", "exp2" }, copy.Experiments.Select(e => e.Name));
            Assert.Equal(2, changes);

            // After reloading, the names are compared sorted, so the test does not rest on the
            // order in which the folders come back.
            copy.LoadTestPlan(copy.Name);
            Assert.Equal(new[] { "exp1", "exp2" }, copy.Experiments.Select(e => e.Name).OrderBy(n => n));
        }

        [Fact]
        public void StressPackagesArePreviewedAndUnpackedIntoExperiments()
        {
            string package = Package("", true);
            // The preview reads the StressDetails attributes and the .config's identification
            // settings out of the zip. The guid starts with a brace because Package writes it in
            // braces.
            ExperimentData data = ExperimentLoader.PreviewStressPackage(package);
            Assert.Equal("1.2", data.Version);
            Assert.Equal("A stress", data.Description);
            Assert.Equal("PCIe", data.BusInterface);
            Assert.Equal(new DateTime(2026, 1, 2), data.DateCreated);
            Assert.Equal("view.xml", Path.GetFileName(data.StressConfigViewPath));
            Assert.StartsWith("{", data.IdentificationConfig.GetValue("guid"));

            string planDirectory = Installation.NewFolder();
            // The returned experiment is expected to be named after the package file, Stress. The
            // copy loaded from disk below is expected to take its folder name, exp.
            Experiment experiment = ExperimentLoader.CreateExperimentFromStress(package, "exp", planDirectory);
            Assert.Equal("Stress", experiment.Name);
            Assert.True(experiment.Is64BitCompatible);
            Assert.Equal("3", experiment.StressConfig.GetValue("Iterations"));
            // Unpacking into an experiment folder that already exists must throw.
            Assert.Throws<HAFExperimentLoaderExperimentExistsException>(() => ExperimentLoader.CreateExperimentFromStress(package, "exp", planDirectory));

            Experiment loaded = ExperimentLoader.LoadExperimentFromDisk(Path.Combine(planDirectory, "exp"));
            Assert.Equal("exp", loaded.Name);
            Assert.Equal("1.2", loaded.Data.Version);
            Assert.Equal("exp2", ExperimentLoader.CopyExperiment(planDirectory, "exp", "exp2").Name);
            // Copying onto an existing experiment name must throw as well.
            Assert.Throws<ArgumentException>(() => ExperimentLoader.CopyExperiment(planDirectory, "exp", "exp2"));
        }

        [Fact]
        public void SystemConfigurationRunsItsPopulators()
        {
            string folder = Installation.NewFolder();
            // There are two populators from the host framework assembly, with an ${assembly_dir}
            // placeholder in their paths. One sets Station to 7 over the file's 0. The other takes
            // Firmware from a stress config that has not arrived yet.
            Installation.Write(folder, new Dictionary<string, string>
            {
                { "systemconfiguration.xml", @"<Config><Metadata Station=""0"" /><Populators>
  <loader1 type=""dotnet"" assembly=""${assembly_dir}/DORVODOR.HostFramework.dll"" class=""DORVODOR.HostFramework.SingleValueConfigValuePopulator""><Parameters key=""Station"" value=""7"" /></loader1>
  <loader2 type=""dotnet"" assembly=""${assembly_dir}/DORVODOR.HostFramework.dll"" class=""DORVODOR.HostFramework.StressConfigReadingConfigValuePopulator""><Parameters key1=""Firmware"" /></loader2>
</Populators></Config>" },
            });
            SystemConfiguration configuration = new SystemConfiguration();
            configuration.Load(Path.Combine(folder, "systemconfiguration.xml"), Path.Combine(folder, "systemconfiguration.exe"));

            IConfig metadata = configuration.Config.GetSubConfig("Metadata");
            // PopulatedValues is expected in populator order, and Firmware is expected to hold
            // placeholder text until a configuration arrives.
            Assert.Equal(new[] { "Station", "Firmware" }, configuration.PopulatedValues);
            Assert.Equal("7", metadata.GetValue("Station"));
            Assert.Equal("Stress config not yet available", metadata.GetValue("Firmware"));

            Config values = new Config();
            values.SetValue("Firmware", "1.2");
            // Raising system_configuration_recieved with a Config holding Firmware 1.2 gives the
            // second populator its source. After RunPopulators, the Metadata object fetched above
            // is expected to show that value.
            Events().Raise("system_configuration_recieved", new InteropEnumerable(new object[] { values }));
            configuration.RunPopulators();
            Assert.Equal("1.2", metadata.GetValue("Firmware"));
        }

        [Fact]
        public void TemplatesAreListedCachedAndExtracted()
        {
            Installation.Zip(Path.Combine(Installation.Templates, "t1.syc"), new Dictionary<string, string>
            {
                { "systemconfiguration.xml", @"<Config><Metadata Station=""1"" /></Config>" },
            });
            // Only the .syc zip is expected in the list; the empty t1.sycx and notes.txt must add
            // no names.
            File.WriteAllText(Path.Combine(Installation.Templates, "t1.sycx"), "");
            File.WriteAllText(Path.Combine(Installation.Templates, "notes.txt"), "");
            Assert.Equal(new[] { "t1" }, SystemConfigurationTemplates.GetSystemConfigurationTemplateNames());

            SystemConfigurationTemplatePreviewInformation preview = SystemConfigurationTemplates.PeekAtSystemConfigurationTemplate("t1");
            Assert.Equal("1", preview.Config.GetSubConfig("Metadata").GetValue("Station"));

            // Peeking is expected to leave a cache folder for t1. The test drops a marker file
            // into it to tell a copy from the cache apart from a fresh unpacking.
            string cache = Path.Combine(SystemConfigurationTemplates.CacheDirectory, "t1");
            File.WriteAllText(Path.Combine(cache, "marker"), "");
            // A cache folder dated later than the package is expected to be used as it is, so the
            // marker turns up under systemconfiguration.
            Directory.SetLastWriteTimeUtc(cache, DateTime.UtcNow.AddDays(1));
            string fromCache = Installation.NewFolder();
            SystemConfigurationTemplates.ExtractConfigurationToFolder("t1", fromCache);
            Assert.True(File.Exists(Path.Combine(fromCache, "systemconfiguration", "marker")));

            // Dated a day back, the cache is older than the package, so the template is expected
            // to be unpacked again without the marker.
            Directory.SetLastWriteTimeUtc(cache, DateTime.UtcNow.AddDays(-1));
            string fromPackage = Installation.NewFolder();
            SystemConfigurationTemplates.ExtractConfigurationToFolder("t1", fromPackage);
            Assert.False(File.Exists(Path.Combine(fromPackage, "systemconfiguration", "marker")));

            // A cache that looks fresh but holds a broken systemconfiguration.xml must still give
            // Station 1, so extraction is expected to fall back to the package.
            File.WriteAllText(Path.Combine(cache, "systemconfiguration.xml"), "not a config");
            Directory.SetLastWriteTimeUtc(cache, DateTime.UtcNow.AddDays(1));
            SystemConfiguration recovered = SystemConfigurationTemplates.ExtractConfigurationToFolder("t1", Installation.NewFolder());
            Assert.Equal("1", recovered.Config.GetSubConfig("Metadata").GetValue("Station"));

            // The package is rebuilt with Station 2 and dated a day ahead. Even though the cache's
            // access time is set later still, extraction is expected to give the new content.
            string package = Path.Combine(Installation.Templates, "t1.syc");
            File.Delete(package);
            Installation.Zip(package, new Dictionary<string, string> { { "systemconfiguration.xml", @"<Config><Metadata Station=""2"" /></Config>" } });
            File.SetLastWriteTimeUtc(package, DateTime.UtcNow.AddDays(1));
            Directory.SetLastAccessTimeUtc(cache, DateTime.UtcNow.AddDays(2));
            SystemConfiguration replaced = SystemConfigurationTemplates.ExtractConfigurationToFolder("t1", Installation.NewFolder());
            Assert.Equal("2", replaced.Config.GetSubConfig("Metadata").GetValue("Station"));
        }

        [Fact]
        public void DisposingOneResultsStreamFactoryLeavesAnotherExperimentsStreams()
        {
            // OnCreate returning null keeps the factories from building real streams. The test
            // passes if disposing the first factory does not break creating and disposing a stream
            // from the second.
            RemoteResultsStreamFactory first = new RemoteResultsStreamFactory(new Experiment(), new StressControl()) { OnCreate = () => null };
            RemoteResultsStreamFactory second = new RemoteResultsStreamFactory(new Experiment(), new StressControl()) { OnCreate = () => null };

            first.Dispose();
            Remotable stream = second.CreateObject(new object[0]);
            stream.Dispose();
        }

        [Fact]
        public void LoadingAnExperimentIntoTheUIMakesItsFactoriesBehindTheChecks()
        {
            string planDirectory = Installation.NewFolder();
            // This package's beta expiration has already passed.
            Experiment expired = ExperimentLoader.CreateExperimentFromStress(Package("2020-01-01", false), "expired", planDirectory);
            // The form is never shown and runs no message loop; this test only checks what the UI
            // factory was given.
            HostForm host = new HostForm();

            // The load must fail on the expiration, yet the UI factory and the progress window
            // factory are expected to be made and wired before that check.
            Assert.Throws<HAFBetaExpirationException>(() => ExperimentLoader.LoadExperimentIntoUI(expired, host, true));
            TestUIFactory ui = (TestUIFactory)expired.GUIs.Single();
            Assert.Same(host, ui.Host);
            Assert.Same(expired, ui.Experiment);
            Assert.Equal(Path.Combine(planDirectory, "expired"), ui.Path);
            Assert.Equal("TestUIFactory", ui.Config.GetValue("classname"));
            Assert.NotNull(expired.ProgressWindowFactory);

            expired.StressConfig.SetValue("Iterations", "9");
            ui.InitialConfigChangedEventHandlers.Single()();
            Assert.Equal("9", ConfigService().GetConfig("xml://" + expired.ConfigFilename + "/StressConfig/Configs").GetValue("Iterations"));

            HostForm other = new HostForm();
            // Moving a loaded experiment to another host is expected to re-point its UI factory.
            ExperimentLoader.ChangeHostUIForLoadedExperiment(expired, other);
            Assert.Same(other, ui.Host);

            // With no expiration set, the text-only test.exe must fail the signature check
            // instead.
            Experiment unsigned = ExperimentLoader.CreateExperimentFromStress(Package("", false), "unsigned", planDirectory);
            Assert.Throws<HAFTestUnsignedException>(() => ExperimentLoader.LoadExperimentIntoUI(unsigned, host, true));
        }

        [Fact]
        public void WithoutAPython2AnExperimentIsRefusedOnA64BitOS()
        {
            Experiment experiment = ExperimentLoader.CreateExperimentFromStress(Package("", false), "exp", Installation.NewFolder());

            // The check applies on a 64-bit OS. Deleting the Python 2.7 key under the 32-bit
            // registry view, with no error if it is absent, leaves no Python 2 to find, so Run is
            // expected to throw.
            Assert.True(Environment.Is64BitOperatingSystem);
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Wow6432Node\Python\PythonCore\2.7", false);
            Assert.Throws<HostFrameworkException>(() => experiment.Run(null, null));
        }

        [Fact]
        public void TheProgressWindowShowsWhatTheEventsSay()
        {
            HostForm form = HostForm.Start();
            // Each event is raised on the form's thread through Invoke, which waits, so the
            // controls are updated before the next assertion.
            Action<string, object[]> raise = (name, args) => form.Invoke(new MethodInvoker(() => Events().Raise(name, new InteropEnumerable(args))));
            Func<Control, string, Control> control = (window, name) => window.Controls[name];
            try
            {
                ProgressWindowFactory factory = new ProgressWindowFactory(form, new Experiment());
                // CreateObject returns null; the window is expected to be attached to the host
                // form instead, so it is taken from Attached.
                Assert.Null(factory.CreateObject(new object[0]));
                ProgressWindow failed = (ProgressWindow)form.Attached.Single();

                ProgressBar progress = (ProgressBar)control(failed, "ProgressBar");
                raise("progress_window_set_percent", new object[] { 40 });
                Assert.Equal(40, progress.Value);
                // 5400 seconds is 90 minutes, shown as 01:30:00.
                raise("progress_window_set_time_remaining", new object[] { 5400 });
                Assert.Equal("Time Remaining: 01:30:00", control(failed, "lblTimeRemaining").Text);
                // An error raised before TestComplete is expected to make the window report
                // failure.
                raise("test_error", new object[] { "broken" });
                raise("TestComplete", new object[] { new StressControl() });
                Assert.Equal("Test Failed", control(failed, "lblTestDone").Text);

                // The window is disposed on its own thread. The next window from the same factory
                // is then the last one attached.
                form.Invoke(new MethodInvoker(failed.Dispose));
                factory.CreateObject(new object[0]);
                ProgressWindow passed = (ProgressWindow)form.Attached.Last();
                raise("progress_window_set_percent", new object[] { 90 });
                raise("pass_fail_status", new object[] { true });
                // The disposed window's bar still reads 40 after 90 is raised, so it no longer
                // follows the events. The new window is expected to report a pass from
                // pass_fail_status alone.
                Assert.Equal(40, progress.Value);
                Assert.True(control(passed, "imgOk").Visible);
                Assert.Equal("Test Completed", control(passed, "lblTestDone").Text);
            }
            finally
            {
                // Stopped in finally so the UI thread ends even when an assertion fails.
                form.Stop();
            }
        }
    }
}
