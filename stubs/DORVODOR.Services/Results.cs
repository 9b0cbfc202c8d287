// Stand-in for the suite's "results" service: result writers that keep columns, metadata,
// attached configs and rows, tell their streams of every change and hand their data to their
// committers; summarizers are loaded from Summarizers/<name> in the settings.
using System;
using System.Collections.Generic;
using System.Linq;
using DORVODOR.ConfigService;
using DORVODOR.CoreData;
using DORVODOR.CoreLib;
using DORVODOR.NetExceptions;

namespace DORVODOR
{
    public interface IMarginer
    {
        bool GetNext();
        void Finish();
        string GetValue(string parameter);
        IInteropEnumerable GetColumns();
        IInteropEnumerable GetMetadataKeys();
    }
}

namespace DORVODOR.ResultsService
{
    public interface IConfigurable
    {
        void Configure(string cfgstr);
    }

    public interface IResultStream : IConfigurable
    {
        void WriteMetadata(Dictionary<string, string> metadata, List<string> keys);
        void WriteRow(Dictionary<string, string> row);
        void SetMetadata(string key, string value);
    }

    public interface IResultData
    {
        void Export(string format, string fileName);
    }

    public interface ICommitter
    {
        void WriteData(IResultData data);
    }

    public interface ISummarizer
    {
        IResultData SummarizeData(IResultData data);
    }

    public interface IResultWriter
    {
        void SetMetadata(string key, string value);
        void LockMetadata(string key);
        IInteropEnumerable MetadataKeys();
    }

    public interface IResultWriterModifier
    {
        void Modify(IResultWriter rw);
    }

    public interface IResultsService
    {
        IResultWriter MakeWriter();
        ISummarizer GetSummarizer(string name);
    }

    public class ResultWriter : IResultWriter
    {
        private readonly List<string> _columns = new List<string>();
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly List<string> _metadataKeys = new List<string>();
        private readonly Dictionary<string, string> _metadata = new Dictionary<string, string>();
        private readonly List<string> _locked = new List<string>();
        private readonly Dictionary<string, IConfig> _configs = new Dictionary<string, IConfig>();
        private readonly List<Dictionary<string, string>> _rows = new List<Dictionary<string, string>>();
        private readonly List<IResultStream> _streams = new List<IResultStream>();
        private readonly List<ICommitter> _committers = new List<ICommitter>();

        public void AddColumn(string name)
        {
            if (_columns.Contains(name))
                return;
            _columns.Add(name);
            _values[name] = "";
            foreach (IResultStream stream in _streams)
                SendMetadata(stream);
        }

        public IInteropEnumerable Columns()
        {
            return new InteropEnumerable(_columns);
        }

        public void SetColumnValue(string column, string value)
        {
            if (!_columns.Contains(column))
                throw new DORVODORResultWriterColumnNotFoundException(string.Format("Column {0} not found.", column));
            _values[column] = value;
        }

        public void Push()
        {
            Dictionary<string, string> row = _columns.ToDictionary(c => c, c => _values[c]);
            _rows.Add(row);
            foreach (IResultStream stream in _streams)
                stream.WriteRow(new Dictionary<string, string>(row));
        }

        /// <summary>
        /// A locked key keeps its value.
        /// </summary>
        public void SetMetadata(string key, string value)
        {
            if (_locked.Contains(key))
                return;
            if (!_metadata.ContainsKey(key))
                _metadataKeys.Add(key);
            _metadata[key] = value;
            foreach (IResultStream stream in _streams)
                stream.SetMetadata(key, value);
        }

        public void LockMetadata(string key)
        {
            if (!_locked.Contains(key))
                _locked.Add(key);
        }

        public IInteropEnumerable MetadataKeys()
        {
            return new InteropEnumerable(_metadataKeys);
        }

        public void AttachConfig(string name, IConfig config)
        {
            _configs[name] = config;
        }

        public void AddStream(IResultStream stream)
        {
            AddStream(stream, true);
        }

        public void AddStream(IResultStream stream, bool sendMetadata)
        {
            _streams.Add(stream);
            if (sendMetadata)
                SendMetadata(stream);
        }

        public void AddCommitter(ICommitter committer)
        {
            _committers.Add(committer);
        }

        public void RemoveAllCommitters()
        {
            _committers.Clear();
        }

        /// <summary>
        /// Hands the columns, metadata and rows pushed so far to each committer.
        /// </summary>
        public void Commit()
        {
            ResultData data = new ResultData();
            foreach (string column in _columns)
                data.AddColumn(column);
            foreach (string key in _metadataKeys)
                data.SetMetadata(key, _metadata[key]);
            foreach (Dictionary<string, string> values in _rows)
            {
                IResultRow row = data.CreateEmptyRow();
                foreach (KeyValuePair<string, string> value in values)
                    row.SetValue(value.Key, value.Value);
                data.AddRow(row);
            }
            foreach (ICommitter committer in _committers)
                committer.WriteData(data);
        }

        private void SendMetadata(IResultStream stream)
        {
            stream.WriteMetadata(_metadataKeys.ToDictionary(k => k, k => _metadata[k]), new List<string>(_columns));
        }
    }

    public class ResultsService : IResultsService
    {
        /// <summary>
        /// Raises rw_setup for the writer's results stream and rw_post_setup for its aggregate
        /// stream.
        /// </summary>
        public IResultWriter MakeWriter()
        {
            ResultWriter writer = new ResultWriter();
            IEventService events = (IEventService)new ServiceFactoryClass().GetService("event");
            events.Raise("rw_setup", new InteropEnumerable(new object[] { "rem_stream", writer }));
            events.Raise("rw_post_setup", new InteropEnumerable(new object[] { "rem_aggregate_stream", writer }));
            return writer;
        }

        public ISummarizer GetSummarizer(string name)
        {
            IServiceFactory sf = new ServiceFactoryClass();
            IConfig summarizer = ((IConfigurationService)sf.GetService("config")).GetConfig("Summarizers/" + name);
            return (ISummarizer)((ILoaderService)sf.GetService("loader")).Load(summarizer, "ISummarizer");
        }
    }
}
