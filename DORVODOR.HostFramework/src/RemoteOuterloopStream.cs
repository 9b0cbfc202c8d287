/*
 * Adapts a ResultWriter to the IResultStream interface: metadata is passed on only when its value
 * changes, new column keys are added as columns, and each row sets column values and then pushes
 * one row. Margin parameters from successive metadata writes are merged into one list.
 */
using System;
using System.Collections.Generic;

using DORVODOR.Configuration;
using DORVODOR.Remoting;
using DORVODOR.ResultsService;
using DORVODOR.NetExceptions;
using DORVODOR.CoreLib;
using DORVODOR.CompressedStorage;

using DORVODOR;

using Utility;


namespace DORVODOR.HostFramework
{
	public class RemoteOuterloopStream : Remotable, IResultStream
	{
        private ResultWriter _resultWriter;
        private IResultStream _final_stream;
        private List<string> _marginparameters = new List<string>();
        private Dictionary<string, string> _metadata = new Dictionary<string, string>();

		public RemoteOuterloopStream(DORVODOR.ResultsService.ResultWriter rw)
		{
			_resultWriter = rw;
		}

		#region IResultStream Members

		public void SetFinalStream(IResultStream streamToSet)
		{
            // Only the first stream is added to the writer; later calls are ignored.
            if (_final_stream == null)
            {
                _resultWriter.AddStream(streamToSet, false);
                _final_stream = streamToSet;
            }
		}

		public void Configure(string cfgstr)
		{
		}

		public override void Dispose()
		{
		}

		public void WriteMetadata(Dictionary<string, string> metadata, List<string> keys)
		{
			foreach (var data in metadata)
			{
                // Keys in _ignoredMetadataKeys are never stored or written.
                if (!_ignoredMetadataKeys.Contains(data.Key))
                {
                    var metadataValue = data.Value;
                    if (data.Key == "MarginParameters")
                    {
                        foreach (string parameter in data.Value.Split(','))
                        {
                            string cleanParameter = parameter.Trim();
                            if (!_marginparameters.Contains(cleanParameter))
                            {
                                // New parameters go to the front and duplicates are skipped.
                                // Example: a first write of "a, b" gives "b,a", and a later "c, a"
                                // adds only c, giving "c,b,a".
                                _marginparameters.Insert(0, cleanParameter);
                            }
                        }
                        metadataValue = string.Join(",", _marginparameters.ToArray());
                    }
                    // Unchanged values are not sent to the writer again.
                    if (!_metadata.ContainsKey(data.Key) || _metadata[data.Key] != metadataValue)
                    {
                        _metadata[data.Key] = metadataValue;
                        _resultWriter.SetMetadata(data.Key, metadataValue);
                    }
                }
            }
			foreach (string key in keys)
			{
				// Columns are only added, never removed, so the writer's column set grows across
				// calls.
				if (!_resultWriter.Columns().ContainsString(key))
				{
					_resultWriter.AddColumn(key);
				}
			}
		}

        static List<string> _ignoredMetadataKeys = new List<string>{"guid", "datetime", "instance_guid", "stress_config_guid"};

        public void WriteRow(Dictionary<string, string> row)
		{
			foreach (string key in row.Keys)
			{
				_resultWriter.SetColumnValue(key, row[key]);
			}
			// One Push per call turns the values set above into a single row.
			_resultWriter.Push();
		}

        public void SetMetadata(string key, string value)
		{
            // Unlike WriteMetadata, this passes the value straight through without the ignore
            // list, change check or margin merge.
            _resultWriter.SetMetadata(key, value);
		}

		#endregion
	}
}
