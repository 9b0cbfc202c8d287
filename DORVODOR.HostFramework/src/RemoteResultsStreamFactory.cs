/*
 * Hands out results streams to the stress program and caches them per experiment in a static
 * dictionary shared by every factory instance. Each factory counts its own CreateObject calls. A
 * call whose index equals the experiment's cached count creates a new stream, with a GUI from each
 * results-type UI factory; any other call returns the cached stream at that index. Every call also
 * runs OnCreate, which must be set before the first call, and attaches the delegate it returns as
 * the stream's dispose callback.
 */
namespace DORVODOR.HostFramework
{
    using System;
    using System.Collections.Generic;
    using DORVODOR.Remoting;
    using DORVODOR.ResultsService;
    using IResultsGUI = DORVODOR.Remoting.IResultsGUI;

    /** Provides a results stream factory capable of operating in the stress environment */
    public class RemoteResultsStreamFactory : IRemotableFactory, IDisposable
    {
        public delegate RemoteResultsStream.ResultStreamDisposed ResultsStreamCreated();
        /// <summary>
        /// Outlives factory instances, so a later run of the same experiment reuses its streams and
        /// their GUIs until Dispose or ClearStreamCache removes them.
        /// </summary>
        private static Dictionary<Experiment, List<RemoteResultsStream>> resultStreams = new Dictionary<Experiment, List<RemoteResultsStream>>();
        private List<IHostUIFactory> resultGUIFactories = new List<IHostUIFactory>();
        private StressControl _control;
        private Experiment _experiment;
        private int _current_index;

        public ResultsStreamCreated OnCreate { private get; set; }

        public RemoteResultsStreamFactory(Experiment exp, StressControl control)
        {
            this._control = control;
            this._experiment = exp;
            this._current_index = 0;

            if (!resultStreams.ContainsKey(exp))
            {
                resultStreams.Add(exp, new List<RemoteResultsStream>());
            }

            foreach (IHostUIFactory uiFactory in exp.GUIs)
            {
                if (uiFactory.Type == "results")
                {
                    resultGUIFactories.Add(uiFactory);
                }
            }
        }

        public static void ClearStreamCache()
        {
            resultStreams.Clear();
        }

        public Remotable CreateObject(object[] args)
        {
            RemoteResultsStream stream;

            // Example: with two streams already cached for this experiment, a new factory's first
            // two calls return streams 0 and 1, and its third call creates stream 2.
            if (this._current_index == resultStreams[this._experiment].Count)
            {
                stream = new RemoteResultsStream();
                stream.SetStressControl(this._control);
                resultStreams[this._experiment].Add(stream);

                foreach (IHostUIFactory uiFactory in resultGUIFactories)
                {
                    IResultsGUI gui = (IResultsGUI)uiFactory.CreateInstance();
                    // ResultsGUIFactory.CreateInstance returns null in script-less mode, so it has to be checked here
                    if (gui != null)
                    {
                        stream.RegisterGUI(gui);
                    }
                }
            }
            else
            {
                stream = resultStreams[this._experiment][this._current_index];
            }

            this._current_index++;

            // Invoked on every call, whether the stream is cached or new, so a reused stream's
            // dispose callback is replaced by one for the current run. A null result leaves the
            // earlier callback in place.
            var disposer = OnCreate.Invoke();

            if (disposer != null)
            {
                stream.OnDispose = disposer;
            }
            return stream;
        }

        /// <summary>
        /// Removes this experiment's cached streams for all factories, not just this one, so the
        /// next run of the experiment creates fresh streams and GUIs.
        /// </summary>
        public void Dispose()
        {
            this._control = null;
            resultStreams.Remove(this._experiment);
            this._experiment = null;
            this._current_index = 0;
            resultGUIFactories = new List<IHostUIFactory>();
        }
    }
}
