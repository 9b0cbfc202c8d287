/*
 * Base class for tests that need a live executive. xUnit builds a new instance for each test, so
 * the constructor registers Python 2.7 in the registry, initializes the host framework and starts
 * a host form, and Dispose undoes all three. Tests register event handlers through Record, whose
 * cookies Dispose removes, and they use WaitFor to poll for work that finishes on other threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DORVODOR.CoreLib;
using DORVODOR.HostFramework;
using Xunit;

namespace DORVODOR.Tests
{
    /// <summary>
    /// The tests' executive: initialized, with the stand-in Python 2 registered and a host form on
    /// its own thread; the handlers a test registers are removed after it.
    /// </summary>
    public abstract class RunningExecutive : IDisposable
    {
        protected readonly HostForm _form;
        protected readonly List<long> _cookies = new List<long>();
        protected static readonly string Python27 = Path.Combine(Installation.Build, "..", "stubs", "Python27");

        protected RunningExecutive()
        {
            // Reading Root runs Installation's static constructor, so DORVODOR_CONFIG is set
            // before Init reads the settings.
            Assert.NotNull(Installation.Root);
            // Registers Python27 as the 2.7 install in the 32-bit registry view; Dispose deletes
            // it again.
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Python\PythonCore\2.7\InstallPath", "", Python27);
            HostFramework.HostFramework.Instance.Init("Test executive", "1.0");
            _form = HostForm.Start();
        }

        public void Dispose()
        {
            foreach (long cookie in _cookies)
                Events().RemoveHandler(cookie);
            _form.Stop();
            // Passing false avoids an exception when a test has already removed the key.
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Wow6432Node\Python\PythonCore\2.7", false);
        }

        protected static IEventService Events()
        {
            return (IEventService)new ServiceFactoryClass().GetService("event");
        }

        protected RecordingHandler Record(string eventName, Thread expected)
        {
            RecordingHandler handler = new RecordingHandler(eventName, expected);
            _cookies.Add(Events().RegisterHandler(eventName, handler));
            return handler;
        }

        protected static string StressPackage
        {
            get { return Path.Combine(Installation.Build, "StressProgram.zip"); }
        }

        protected static Experiment StressExperiment()
        {
            return ExperimentLoader.CreateExperimentFromStress(StressPackage, "Example", Installation.NewFolder());
        }

        protected static void WaitFor(Func<bool> condition)
        {
            // Checks up to 200 times, 50 ms apart (about 10 s), then asserts once more, so a
            // condition met late still passes and a timeout fails the test.
            for (int n = 0; n < 200 && !condition(); n++)
                Thread.Sleep(50);
            Assert.True(condition());
        }
    }
}
