/*
 * Drives the remoting event handlers directly with handmade argument lists. A propagator double
 * records the event it is handed and signals a wait handle; a committer double keeps every data
 * set committed to it. The tests cover argument checks in the marginer register handler, committer
 * swapping on a result writer, and synchronous and background propagation. They also cover the
 * init handler falling back to a stressconfig.xml in the current folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DORVODOR.ConfigService;
using DORVODOR.CoreData;
using DORVODOR.CoreLib;
using DORVODOR.HostFramework;
using DORVODOR.NetExceptions;
using DORVODOR.Remoting;
using DORVODOR.Remoting.EventHandlers;
using DORVODOR.ResultsService;
using Xunit;

namespace DORVODOR.Tests
{
    public class EventHandlersTests
    {
        private class RecordingPropagator : IEventPropagator
        {
            /// <summary>
            /// Set once RaiseEvent has run, so a test can wait for a handler that passes events on
            /// from another thread.
            /// </summary>
            public readonly ManualResetEvent Raised = new ManualResetEvent(false);
            public string EventName;
            public object[] Args;

            public void RaiseEvent(string eventName, IEnumerable<object> args)
            {
                EventName = eventName;
                // Read into an array at once, so the test can compare the arguments after the call
                // has returned.
                Args = args.ToArray();
                Raised.Set();
            }
        }

        private class RecordingCommitter : ICommitter
        {
            public readonly List<IResultData> Data = new List<IResultData>();

            public void WriteData(IResultData data)
            {
                Data.Add(data);
            }
        }

        private static InteropEnumerable Args(params object[] args)
        {
            return new InteropEnumerable(args);
        }

        [Fact]
        public void TheMarginerRegisterHandlerTakesOnlyAMarginer()
        {
            List<IMarginer> registry = new List<IMarginer>();
            MarginerRegisterEventHandler handler = new MarginerRegisterEventHandler(registry);

            // Neither an empty argument list nor a string is a marginer. Both must throw and leave
            // the registry empty.
            Assert.Throws<DORVODORNullPointerException>(() => handler.Handle(Args()));
            Assert.Throws<DORVODORNullPointerException>(() => handler.Handle(Args("not a marginer")));
            Assert.Empty(registry);
        }

        [Fact]
        public void TheSwapCommittersHandlerReplacesTheWritersCommitters()
        {
            ResultWriter writer = new ResultWriter();
            RecordingCommitter old = new RecordingCommitter();
            RecordingCommitter swapped = new RecordingCommitter();
            writer.AddCommitter(old);

            // The arguments match what ResultsService.MakeWriter raises with rw_setup: the stream
            // name, then the writer.
            new ResultWriterSwapCommittersEventHandler(swapped).Handle(Args("rem_stream", writer));
            writer.AddColumn("value");
            writer.SetColumnValue("value", "1");
            writer.Push();
            // Commit should reach only the swapped-in committer. The stub ResultData writes no
            // metadata lines here, so the CSV is just the header and the one row.
            writer.Commit();

            Assert.Empty(old.Data);
            string csv = Path.Combine(Installation.NewFolder(), "data.csv");
            swapped.Data.Single().Export("dorvodor", csv);
            Assert.Equal(new[] { "value", "1" }, File.ReadAllLines(csv));
        }

        [Fact]
        public void PropagatingHandlersPassTheEventOnSynchronouslyOrNot()
        {
            RecordingPropagator propagator = new RecordingPropagator();
            PropagatingEventHandler synchronous = new SynchronousPropagatingEventHandler { Handler = propagator, EventName = "test_error" };
            synchronous.Handle(Args("broken"));
            Assert.Equal("test_error", propagator.EventName);
            Assert.Equal(new object[] { "broken" }, propagator.Args);

            RecordingPropagator later = new RecordingPropagator();
            // The asynchronous handler is built by reflection with nonPublic set to true, which
            // also lets Activator use a non-public constructor.
            PropagatingEventHandler asynchronous = (PropagatingEventHandler)Activator.CreateInstance(
                typeof(PropagatingEventHandler).Assembly.GetType("DORVODOR.Remoting.EventHandlers.AsynchronousPropagatingEventHandler"), true);
            asynchronous.Handler = later;
            asynchronous.EventName = "progress_window_set_percent";
            asynchronous.Handle(Args(40));
            // Delivery may happen on another thread, so the test waits up to ten seconds for the
            // propagator's signal before reading its arguments.
            Assert.True(later.Raised.WaitOne(10000));
            Assert.Equal(new object[] { 40 }, later.Args);
        }

        [Fact]
        public void InitWithoutAnExecutiveFallsBackToTheLocalStressConfig()
        {
            string folder = Installation.NewFolder();
            File.WriteAllText(Path.Combine(folder, "stressconfig.xml"), @"<Root><StressConfig><Configs Iterations=""3""><Metadata Station=""7"" /></Configs></StressConfig></Root>");
            string before = Environment.CurrentDirectory;
            // The current directory is process-wide, so it is restored in finally even if Handle
            // throws. The handler is expected to read stressconfig.xml from here when no executive
            // answers.
            Environment.CurrentDirectory = folder;
            try
            {
                new DORVODORInitEventHandler().Handle(Args());
            }
            finally
            {
                Environment.CurrentDirectory = before;
            }

            IConfigurationService cs = (IConfigurationService)new ServiceFactoryClass().GetService("config");
            // "stress:" is expected to name the StressConfig/Configs element of that file and
            // "stress:Metadata" its Metadata child, so Iterations reads 3 and Station reads 7.
            Assert.Equal("3", cs.GetConfig("stress:").GetValue("Iterations"));
            Assert.Equal("7", cs.GetConfig("stress:Metadata").GetValue("Station"));
        }
    }
}
