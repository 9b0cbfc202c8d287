/*
 * Runs packaged stress programs through the host framework and checks what reaches the executive.
 * Results GUIs made by ResultsUIFactory on the host form's thread record columns, rows and
 * metadata, and RecordingHandler logs each event with the thread it arrived on. The tests compare
 * these records with the program's known output: three iterations with values 1, 4 and 9. Other
 * tests cover metadata locking and sessions as seen through the handshake server, an outer loop
 * that prepends margin columns, a program that exits before Run continues, the choice of the
 * 64-bit executable, and a system configuration program that reports values back through an event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DORVODOR.ConfigService;
using DORVODOR.Configuration;
using DORVODOR.CoreData;
using DORVODOR.CoreLib;
using DORVODOR.HostFramework;
using DORVODOR.NetExceptions;
using DORVODOR.Remoting;
using Xunit;

namespace DORVODOR.Tests
{
    /// <summary>
    /// A results GUI that keeps what its stream tells it, and whether it was told off its thread.
    /// </summary>
    public class ResultsGUI : UserControl, IResultsGUI
    {
        /// <summary>
        /// Not readonly, because SetColumns replaces the whole list with the caller's.
        /// </summary>
        public List<string> Columns = new List<string>();
        public readonly List<string> Rows = new List<string>();
        public readonly Dictionary<string, string> Metadata = new Dictionary<string, string>();
        public ResultData Result;
        /// <summary>
        /// Sticky: once any recorded call arrives off the control's thread, it stays true.
        /// </summary>
        public bool CalledOffItsThread;

        /// <summary>
        /// The run test expects only the DORVODORPlotter subclass to receive a ResultData here; a
        /// plain ResultsGUI keeps null.
        /// </summary>
        public void SetResult(ResultData data)
        {
            Result = data;
        }

        public void SetStressControl(StressControl control)
        {
        }

        public void SetMetadata(Dictionary<string, string> metadata)
        {
            // Goes through the single-pair overload so each entry gets the thread check; an empty
            // dictionary changes nothing.
            foreach (KeyValuePair<string, string> m in metadata)
                SetMetadata(m.Key, m.Value);
        }

        public void SetMetadata(string key, string value)
        {
            // InvokeRequired is true when the caller is not on the thread that owns the control's
            // handle.
            CalledOffItsThread |= InvokeRequired;
            Metadata[key] = value;
        }

        public void SetColumns(List<string> columns)
        {
            CalledOffItsThread |= InvokeRequired;
            Columns = columns;
        }

        public void AppendRow(List<string> row)
        {
            CalledOffItsThread |= InvokeRequired;
            // Stored comma-joined, so a row of "2" and "4" is compared as "2,4".
            Rows.Add(string.Join(",", row));
        }
    }

    /// <summary>
    /// An empty subclass; the run test shows that only this type is handed a ResultData.
    /// </summary>
    public class DORVODORPlotter : ResultsGUI
    {
    }

    /// <summary>
    /// A stress package's "results" UI factory: each GUI is made on the host form's thread.
    /// </summary>
    public class ResultsUIFactory : IHostUIFactory
    {
        public readonly List<ResultsGUI> Made = new List<ResultsGUI>();
        private readonly Form _form;
        private readonly bool _plotter;

        public ResultsUIFactory(Form form, bool plotter)
        {
            _form = form;
            _plotter = plotter;
        }

        public string Type
        {
            get { return "results"; }
        }

        /// <summary>
        /// The host's setters are accepted and ignored, since this factory needs only the form.
        /// </summary>
        public string Path { set { } }
        public IHostUIRegistration Host { set { } }
        public Experiment Experiment { set { } }
        public IConfig Config { set { } }

        public UserControl CreateInstance()
        {
            ResultsGUI gui = null;
            // Invoke runs the lambda on the form's thread and blocks until it returns, so gui is
            // set before the next line and its handle belongs to that thread.
            _form.Invoke(new MethodInvoker(() =>
            {
                gui = _plotter ? new DORVODORPlotter() : new ResultsGUI();
                _form.Controls.Add(gui);
            }));
            // Recorded on the caller's thread after creation, for the test to inspect later.
            Made.Add(gui);
            return gui;
        }
    }

    /// <summary>
    /// Records the host's events with the thread they came on.
    /// </summary>
    public class RecordingHandler : IEventHandler
    {
        public readonly List<string> Seen = new List<string>();
        private readonly string _eventName;
        private readonly Thread _expected;

        public RecordingHandler(string eventName, Thread expected)
        {
            _eventName = eventName;
            _expected = expected;
        }

        public void Handle(IInteropEnumerable args)
        {
            // Events can arrive on several threads, so Seen is locked. Arguments are joined with
            // commas and a suffix marks a call made off the expected thread, giving for example
            // "pass_fail_status True,DORVODOR.Remoting.StressControl".
            lock (Seen)
                Seen.Add(string.Format("{0} {1}{2}", _eventName, string.Join(",", args.Cast<object>()), Thread.CurrentThread == _expected ? "" : " (off the form's thread)"));
        }
    }

    public class StressProcessTests : RunningExecutive
    {
        [Fact]
        public void TheExecutivesMetadataAndSessionsFollowTheirRules()
        {
            HostFramework.HostFramework host = HostFramework.HostFramework.Instance;
            Assert.True(host.Initialized);
            // Connects to the handshake server on the port written as HostHandshakePort in the
            // settings, passing a port of 0 and a unique name as its properties.
            IHandshakeServer server = HandshakeServerFactory.GetRemoteHandshakeServer("tcp://localhost:47810/HandshakeServer",
                new System.Collections.Hashtable { { "port", 0 }, { "name", Guid.NewGuid().ToString() } });
            // The name and version given to Init are published as metadata.
            Assert.Equal("Test executive", server.GetMetadata("Executive_Name"));
            Assert.Equal("1.0", server.GetMetadata("Executive_Version"));

            host.SetMetadata("Operator", "ann");
            Assert.Equal("ann", host.GetMetadata("Operator"));
            host.LockMetadata("Operator");
            Assert.True(host.IsMetadataLocked("Operator"));
            Assert.Equal(new List<string> { "Operator" }, host.GetLockedMetadataKeys());
            host.UnlockMetadata("Operator");
            // A lock changed on the host is reported the same way by the server.
            Assert.False(server.IsMetadataLocked("Operator"));
            host.RemoveMetadata("Operator");
            Assert.DoesNotContain("Operator", server.GetMetadataKeys());
            host.SetMetadata("Operator", "bob");
            host.ClearMetadata();
            Assert.DoesNotContain("Operator", server.GetMetadataKeys());
            // The session id key is restricted, so SetMetadata rejects it.
            Assert.Throws<RestrictedMetadataException>(() => host.SetMetadata(HostFramework.HostFramework.SESSION_ID_METADATA_KEY, "x"));
            Assert.Throws<HostMetadataNotFoundException>(() => host.GetMetadata("Unknown"));

            // Sessions must alternate: getting the id or ending a session needs one in progress,
            // and beginning one needs none. BeginSession publishes SessionID as metadata and
            // EndSession removes it.
            Assert.Throws<NoSessionInProgressException>(() => host.GetCurrentSessionID());
            host.BeginSession();
            Assert.Equal(host.GetCurrentSessionID(), server.GetMetadata("SessionID"));
            Assert.Throws<SessionInProgressException>(() => host.BeginSession());
            host.EndSession();
            Assert.DoesNotContain("SessionID", server.GetMetadataKeys());
            Assert.Throws<NoSessionInProgressException>(() => host.EndSession());
        }

        [Fact]
        public void AStressProgramRunsAttachedToTheExecutive()
        {
            HostFramework.HostFramework host = HostFramework.HostFramework.Instance;
            Experiment experiment = StressExperiment();
            ResultsUIFactory guis = new ResultsUIFactory(_form, false);
            ResultsUIFactory plotters = new ResultsUIFactory(_form, true);
            experiment.GUIs.Add(guis);
            experiment.GUIs.Add(plotters);
            experiment.ProgressWindowFactory = new ProgressWindowFactory(_form, experiment);
            Config metadata = new Config();
            metadata.SetValue("Station", "plan");
            metadata.SetValue("Operator", "plan");
            metadata.SetValue("Extra", "plan");
            // The plan and the executive both supply Station and Operator, and only the plan
            // supplies Extra; Operator is then locked on the executive.
            experiment.StressConfig.SetSubConfig("Metadata", metadata);
            host.SetMetadata("Station", "executive");
            host.SetMetadata("Operator", "executive");
            host.LockMetadata("Operator");
            // All four handlers expect the form's UI thread, so a call on any other thread is
            // marked in Seen.
            RecordingHandler[] handlers = new[] { "test_error", "test_warning", "test_public_log", "pass_fail_status" }
                .Select(name => Record(name, _form.UIThread)).ToArray();
            List<string> output = new List<string>();
            host.BeginSession();
            try
            {
                // Output lines are gathered under a lock because they may come from another
                // thread.
                experiment.Run(_form, line => { lock (output) output.Add(line); });
            }
            finally
            {
                // Ending the session and clearing metadata in finally leaves the shared host clean
                // for the next test even if Run throws.
                host.EndSession();
                host.UnlockMetadata("Operator");
                host.ClearMetadata();
            }

            // Output and the pass/fail event can still arrive after Run returns, so the test polls
            // for both before asserting.
            WaitFor(() => { lock (output) return output.Contains("Done"); });
            WaitFor(() => handlers[3].Seen.Count == 1);
            Assert.Equal(new[] { "Running 3 iterations", "Iteration 1 done", "Iteration 2 done", "Iteration 3 done", "Done" }, output);
            Assert.Equal("test_error Example error", handlers[0].Seen.Single());
            Assert.Equal("test_warning Example warning", handlers[1].Seen.Single());
            // Only the public log event is expected off the form's thread.
            Assert.Equal("test_public_log Example public entry (off the form's thread)", handlers[2].Seen.Single());
            Assert.Equal("pass_fail_status True,DORVODOR.Remoting.StressControl", handlers[3].Seen.Single());

            ProgressWindow window = (ProgressWindow)_form.Attached.Single();
            // The progress window attached to the form ends at 100 with its OK image shown.
            Assert.Equal(100, ((ProgressBar)window.Controls["ProgressBar"]).Value);
            Assert.True(window.Controls["imgOk"].Visible);

            ResultsGUI gui = guis.Made.Single();
            ResultsGUI plotter = plotters.Made.Single();
            foreach (ResultsGUI g in new[] { gui, plotter })
            {
                Assert.False(g.CalledOffItsThread);
                Assert.Equal(new List<string> { "Iteration", "Value" }, g.Columns);
                Assert.Equal(new List<string> { "1,1", "2,4", "3,9" }, g.Rows);
                // The merged metadata follows these rules: the plan's Station overrides the
                // executive's, the locked Operator keeps the executive's value, the plan-only
                // Extra is dropped, and the session id is included.
                Assert.Equal("Test executive", g.Metadata["Executive_Name"]);
                Assert.Equal("plan", g.Metadata["Station"]);
                Assert.Equal("executive", g.Metadata["Operator"]);
                Assert.False(g.Metadata.ContainsKey("Extra"));
                Assert.True(g.Metadata.ContainsKey("SessionID"));
            }
            // Only the plotter GUI is handed a ResultData.
            Assert.Null(gui.Result);
            string csv = Path.Combine(Installation.NewFolder(), "plot.csv");
            plotter.Result.Export("csv", csv);
            // The export begins with one line per metadata entry, so skipping that many lines
            // leaves the header and the squared values.
            Assert.Equal(new[] { "Iteration,Value", "1,1", "2,4", "3,9" }, File.ReadAllLines(csv).Skip(plotter.Metadata.Count));
        }

        private class VoltageMarginer : IMarginer
        {
            public bool GetNext() { return true; }
            public void Finish() { }
            /// <summary>
            /// Reports a single Voltage column valued 1.2; any other parameter, such as the
            /// MarginParameters metadata key, reads as "Voltage".
            /// </summary>
            public string GetValue(string parameter) { return parameter == "Voltage" ? "1.2" : "Voltage"; }
            public IInteropEnumerable GetColumns() { return new InteropEnumerable(new[] { "Voltage" }); }
            public IInteropEnumerable GetMetadataKeys() { return new InteropEnumerable(new[] { "MarginParameters" }); }
        }

        [Fact]
        public void ARunCallsBackOnTheFormsThreadAndItsResultsGoThroughTheOuterLoop()
        {
            Experiment experiment = StressExperiment();
            ResultsUIFactory guis = new ResultsUIFactory(_form, false);
            experiment.GUIs.Add(guis);
            RemoteOuterloopStreamFactory outerloop = new RemoteOuterloopStreamFactory(
                new CommitterFactory(Installation.NewFolder(), "Example", new string[0]), new VoltageMarginer(), experiment.FullConfig);
            outerloop.UpdateColumns();
            experiment.OuterloopStreamFactory = outerloop;
            List<Experiment> experiments = new List<Experiment> { experiment };
            ManualResetEvent done = new ManualResetEvent(false);
            Thread calledOn = null;

            // The final argument is called when the run is finished; it records its thread and
            // sets done.
            experiment.Run(_form, null, experiments.GetEnumerator(), e => { calledOn = Thread.CurrentThread; done.Set(); });

            // Waits up to 30 s, and the callback must have come on the form's UI thread.
            Assert.True(done.WaitOne(30000));
            Assert.Same(_form.UIThread, calledOn);
            ResultsGUI gui = guis.Made.Single();
            // The outer loop prepends its Voltage column, so each program row such as "2,4"
            // becomes "1.2,2,4".
            Assert.Equal(new List<string> { "Voltage", "Iteration", "Value" }, gui.Columns);
            Assert.Equal(new List<string> { "1.2,1,1", "1.2,2,4", "1.2,3,9" }, gui.Rows);
        }

        /// <summary>
        /// An experiment whose stress program has ended, and raised Exited, before Run goes on.
        /// </summary>
        private class EndedBeforeRunGoesOn : Experiment
        {
            /// <summary>
            /// A second experiment whose program this one actually starts; it is built when the
            /// instance is made.
            /// </summary>
            private readonly Experiment _started = StressExperiment();

            protected override StressControl StartStressTest(Form parentWin, HandleRedirectedData captureLog)
            {
                StressControl control = HostFramework.HostFramework.Instance.StartStressTest(_started, parentWin, captureLog);
                // Waiting here means the program has ended before Run continues with the returned
                // control.
                control.StressProcess.WaitForExit();
                return control;
            }
        }

        [Fact]
        public void ARunWhoseProgramHasAlreadyEndedStillCallsBack()
        {
            ManualResetEvent done = new ManualResetEvent(false);

            // With an empty experiment list, the callback must still fire even though the program
            // has already ended.
            new EndedBeforeRunGoesOn().Run(_form, null, new List<Experiment>().GetEnumerator(), e => done.Set());

            Assert.True(done.WaitOne(30000));
        }

        [Fact]
        public void WithOnlyA64BitPython2The64BitProgramIsStarted()
        {
            string package = Installation.NewFolder();
            foreach (string file in Directory.GetFiles(Path.Combine(Installation.Build, "StressProgram")))
                File.Copy(file, Path.Combine(package, Path.GetFileName(file)));
            // Copying test.exe as test64.exe gives the package a 64-bit program file as well.
            File.Copy(Path.Combine(package, "test.exe"), Path.Combine(package, "test64.exe"));
            string zip = Path.Combine(Installation.NewFolder(), "StressProgram64.zip");
            System.IO.Compression.ZipFile.CreateFromDirectory(package, zip);
            Experiment experiment = ExperimentLoader.CreateExperimentFromStress(zip, "Example64", Installation.NewFolder());
            List<string> output = new List<string>();

            // Moves the Python 2.7 registration from the 32-bit registry view to the native key,
            // so only a 64-bit install is found.
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Wow6432Node\Python\PythonCore\2.7", false);
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Python\PythonCore\2.7\InstallPath", "", Python27);
            try
            {
                StressControl control = HostFramework.HostFramework.Instance.StartStressTest(experiment, _form, line => { lock (output) output.Add(line); });
                Assert.True(control.StressProcess.WaitForExit(30000));
                // The process that was started is the experiment's 64-bit executable.
                Assert.Equal(experiment.Exp64FilePath, control.StressProcess.StartInfo.FileName);
            }
            finally
            {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Python\PythonCore\2.7", false);
                // Restores the 32-bit registration the constructor made, so Dispose finds and
                // deletes it as usual.
                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Python\PythonCore\2.7\InstallPath", "", Python27);
            }
            // Waits for the program's last line before the test ends and Dispose stops the form.
            WaitFor(() => { lock (output) return output.Contains("Done"); });
        }

        /// <summary>
        /// The delegate signature the event wrapper calls with the received configuration.
        /// </summary>
        private delegate void PassAConfig(IConfig values);

        [Fact]
        public void ATemplatesProgramHandsBackTheSystemConfigurationValues()
        {
            string program = Path.Combine(Installation.Build, "SystemConfigurationProgram", "systemconfiguration.exe");
            List<IConfig> received = new List<IConfig>();
            // Added to _cookies so that Dispose removes the handler.
            _cookies.Add(Events().RegisterHandler("system_configuration_recieved",
                new DORVODOREventToDelegateEvent(new PassAConfig(values => { lock (received) received.Add(values); }))));

            // The synchronous call must have delivered the event by the time it returns, so
            // received holds exactly one config.
            SystemConfiguration.AcquireSystemConfigurationValues(program, null, _form);
            Assert.Equal(Environment.MachineName, received.Single().GetValue("MachineName"));

            // The asynchronous call returns early, so the test polls until a second config
            // arrives.
            SystemConfiguration.AcquireSystemConfigurationValuesAsync(program, StressExperiment(), _form);
            WaitFor(() => { lock (received) return received.Count == 2; });
            Assert.Equal(Environment.MachineName, received[1].GetValue("MachineName"));
        }
    }
}
