/*
 * Simulates a stress run against the host's services, all taken from one ServiceFactoryClass. It
 * raises init first and then reads Iterations from the "stress:" config. Each iteration pushes a
 * row holding the iteration number and its square, then reports the progress percent and the
 * iterations left. At the end it raises a warning and an error, writes an entry to the Public
 * logger, marks the progress window done and reports a passing verdict.
 */
using System;
using DORVODOR;
using DORVODOR.ConfigService;
using DORVODOR.CoreLib;
using DORVODOR.ResultsService;
using Utility;

namespace DORVODOR.Examples
{
    /// <summary>
    /// The host's part of a stress program: attach with init, read the settings, report progress,
    /// a warning, an error and a public log entry, push a row per iteration and the verdict.
    /// </summary>
    public static class StressProgram
    {
        public static void Main()
        {
            IServiceFactory sf = new ServiceFactoryClass();
            IEventService events = (IEventService)sf.GetService("event");
            events.Raise("init", new InteropEnumerable(new object[0]));

            IConfig settings = ((IConfigurationService)sf.GetService("config")).GetConfig("stress:");
            // A non-numeric setting throws here; zero iterations skip the loop, so the percent
            // division never runs.
            int iterations = Convert.ToInt32(settings.GetValue("Iterations"));
            Console.WriteLine("Running {0} iterations", iterations);

            events.Raise("show_progress_window", new InteropEnumerable(new object[0]));
            ILogger log = ((ILoggingService)sf.GetService("log")).GetLogger("Public");
            ResultWriter writer = (ResultWriter)((IResultsService)sf.GetService("results")).MakeWriter();
            writer.AddColumn("Iteration");
            writer.AddColumn("Value");

            for (int i = 1; i <= iterations; i++)
            {
                writer.SetColumnValue("Iteration", i.ToString());
                writer.SetColumnValue("Value", (i * i).ToString());
                writer.Push();
                // The percent is an integer, e.g. iteration 3 of 8 gives 300 / 8 = 37; time
                // remaining is the number of iterations left.
                events.Raise("progress_window_set_percent", new InteropEnumerable(new object[] { i * 100 / iterations }));
                events.Raise("progress_window_set_time_remaining", new InteropEnumerable(new object[] { iterations - i }));
                Console.WriteLine("Iteration {0} done", i);
            }

            events.Raise("test_warning", new InteropEnumerable(new object[] { "Example warning" }));
            events.Raise("test_error", new InteropEnumerable(new object[] { "Example error" }));
            log.Log("Example public entry", LogLevel.Exception, LogType.Normal);
            events.Raise("progress_window_set_done", new InteropEnumerable(new object[] { true }));
            events.Raise("pass_fail_status", new InteropEnumerable(new object[] { true }));
            Console.WriteLine("Done");
        }
    }
}
