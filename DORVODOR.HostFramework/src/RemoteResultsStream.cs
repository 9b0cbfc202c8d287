/*
 * Takes the result metadata and rows written by the stress program and forwards each call to every
 * registered results GUI. Each call runs on that GUI's own thread, and the stream waits until it
 * finishes. When a plotter GUI is registered, a ResultData is also kept and filled with the same
 * columns, metadata and rows. The owning factory sets the StressControl before registering GUIs
 * and supplies the OnDispose delegate that runs when the stream is disposed.
 */
namespace DORVODOR.HostFramework
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Remoting.Messaging;
    using System.Windows.Forms;
    using DORVODOR.CoreData;
    using DORVODOR.CoreLib;
    using DORVODOR.NetExceptions;
    using DORVODOR.Remoting;
    using IResultsGUI = DORVODOR.Remoting.IResultsGUI;
    using DORVODOR.ResultsService;

    /** Provides an remote results stream capable of operating in the stress environment */
    public class RemoteResultsStream : Remotable, IResultStream
    {
        public delegate void ResultStreamDisposed();
        private IList<IResultsGUI> results = new List<IResultsGUI>();
        /// <summary>
        /// Runs at the start of Dispose; the results stream factory sets it to the delegate that
        /// marks the StressControl's results as committed.
        /// </summary>
        public ResultStreamDisposed OnDispose { private get; set; }
        private Dictionary<string, string> _metadata = new Dictionary<string,string>();
        private StressControl _control = null;
        private ResultData _rd = null;

        /// <summary>
        /// A GUI whose runtime type name is exactly DORVODORPlotter first gets the ResultData,
        /// which is created here. Every GUI gets the current StressControl, so SetStressControl
        /// must run before registration. Every registered GUI must also be a Control, because the
        /// write methods cast it to one.
        /// </summary>
        public void RegisterGUI(IResultsGUI rg)
        {
            // plotter wants a ResultData
            if (rg.GetType().Name == "DORVODORPlotter")
            {
                MakeResultData();
                rg.SetResult(_rd);
            }
            rg.SetStressControl(_control);
            this.results.Add(rg);
        }

        public void Configure(string cfgstr)
        {
            throw new NotSupportedException();
        }

        public override void Dispose()
        {
            // The dispose callback runs before any state is cleared.
            OnDispose?.Invoke();
            _control = null;
            _metadata = null;
            this.results = new List<IResultsGUI>();

            if (_rd != null)
            {
                _rd.Dispose();
            }

            _rd = null;
        }

        public void SetStressControl(StressControl control)
        {
            _control = control;
        }

        /// <summary>
        /// Column names go to the ResultData and the GUIs in list order, followed by the metadata.
        /// The caller's dictionary is stored by reference, so later SetMetadata calls write into
        /// it.
        /// </summary>
        public void WriteMetadata(Dictionary<string, string> metadata, List<string> keys)
        {
            if (_rd != null)
            {
                foreach (string key in keys)
                {
                    _rd.AddColumn(key);
                }
                foreach (string key in metadata.Keys)
                {
                    _rd.SetMetadata(key, metadata[key]);
                }
            }
            this._metadata = metadata;

            // Execute these synchronously on each GUI's thread.
            foreach (var gui in results)
            {
                SetMetadataDelegate setmetadata = new SetMetadataDelegate(gui.SetMetadata);
                SetColumnsDelegate setcolumns = new SetColumnsDelegate(gui.SetColumns);
                Control c = (Control)gui;
                // BeginInvoke queues the call on the control's UI thread and EndInvoke waits for
                // it. This method therefore returns only after every GUI has applied the metadata
                // and then the columns.
                c.EndInvoke(c.BeginInvoke(setmetadata, new object[]{ metadata }));
                c.EndInvoke(c.BeginInvoke(setcolumns, new object[]{ keys }));
            }
        }

        public void WriteRow(Dictionary<string, string> row)
        {
            IResultRow r;
            if (_rd != null)
            {
                r = _rd.CreateEmptyRow();

                foreach (string col in row.Keys)
                {
                    r.SetValue(col, row[col]);
                }
                _rd.AddRow(r);
            }
            // GUIs receive only the values, in the dictionary's enumeration order, while the
            // ResultData matches each value to its column by name.
            List<string> values = new List<string>(row.Values);
            foreach (var gui in results)
            {
                AppendRowDelegate appendrow = new AppendRowDelegate(gui.AppendRow);
                Control c = (Control)gui;
                c.EndInvoke(c.BeginInvoke(appendrow, new object[]{ values }));
            }
        }

        /// <summary>
        /// Updates one key in the ResultData, the stored dictionary and every GUI, adding the key
        /// if it is new.
        /// </summary>
        public void SetMetadata(string key, string value)
        {
            if (_rd != null)
            {
                _rd.SetMetadata(key, value);
            }
            _metadata[key] = value;

            foreach (var gui in results)
            {
                SetSingleMetadataDelegate set = new SetSingleMetadataDelegate(gui.SetMetadata);
                Control c = (Control)gui;
                c.EndInvoke(c.BeginInvoke(set, new object[] { key, value }));
            }
        }

        private void MakeResultData()
        {
            _rd = new ResultDataFactory().GetResultData();
            _rd.SwitchToDiskMode(false);
        }
    }
}
