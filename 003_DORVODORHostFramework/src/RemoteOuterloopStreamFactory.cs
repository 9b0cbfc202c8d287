using System;
using System.Collections.Generic;
using System.Windows.Forms;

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
	/// <summary>
	/// Per-experiment factory whose streams all share one lazily created result writer and
	/// committer.
	/// </summary>
	class RemoteOuterloopStreamFactory : IRemotableFactory
	{
		#region Private Members

		private ResultWriter _resultWriter;
		private List<string> _metadataKeys;
		private List<string> _metadataValues;
		private Dictionary<int, object> _activeStreams;
		private CommitterFactory _committerFactory;
		private Dictionary<string, string> _rawMetadata;
		private IConfig _stressConfig;

		IMarginer _marginer;

		#endregion Private Members

		#region Constructors
		public RemoteOuterloopStreamFactory(CommitterFactory committerFactory, IMarginer marginer, IConfig stressConfig)
		{
			_committerFactory = committerFactory;
			_marginer = marginer;
			_activeStreams = new Dictionary<int, object>();
			_rawMetadata = new Dictionary<string, string>();
			_stressConfig = stressConfig;
		}
		#endregion Constructors

		#region IRemotableFactory Members

        public DORVODOR.Remoting.Remotable CreateObject(object[] args)
		{
			/* Lock, so we don't have to deal with concurrency */
			lock (this)
			{
				// The first request creates the writer, so the committer's timestamp is the time
				// of that first stream.
				if (_resultWriter == null)
				{
					InitValues();
				}
				RemoteOuterloopStream st = new RemoteOuterloopStream(_resultWriter);
				// args[0] must be an int key and args[1] the remote stream; a repeated key
				// replaces the earlier stream.
				_activeStreams[(int)args[0]] = args[1];
				return st;
			}
		}

		#endregion

		#region Helper functions

		private void InitValues()
		{
			ICommitter committer = _committerFactory.MakeCommitter(DateTimeString());
			_resultWriter = new ResultWriter(committer);
			InitColumns();
			InitMetadata();
		}

		private void InitColumns()
		{
            foreach (string columnname in _marginer.GetColumns())
            {
                _resultWriter.AddColumn(columnname);
            }
        }

        private void InitMetadata()
		{
            foreach (string metadataKey in _marginer.GetMetadataKeys())
            {
                SetMetadata(metadataKey, _marginer.GetValue(metadataKey));
            }

			// The "guid" and "datetime" keys set here are the same ones the streams ignore, so
			// these values stay in place.
			SetMetadata("guid", Guid.NewGuid().ToString());
			SetMetadata("datetime", DateTimeString());
			SetMetadata("host_type", "single");
			_DoMetadataKeys();
		}

        public void SetMetadata(string key, string value)
		{
			_rawMetadata[key] = value;
			_resultWriter.SetMetadata(key, value);
		}

		private string DateTimeString()
		{
			// For example, 2:05:09 PM on 3 Jan 2024 gives "20240103_140509".
			return DateTime.Now.ToString("yyyyMMdd_HHmmss");
		}
		#endregion

		public void UpdateColumns()
		{
			// Creates the columns which don't map onto a single experiment's metadata.
			lock (this)
			{
				_resultWriter.Push();
				_DoMetadataKeys();
			}
		}

		#region OuterloopResultStreams Members

		private void _DoMetadataKeys()
		{
			foreach (string key in _rawMetadata.Keys)
			{
				// Every metadata key also becomes a column if it is not already one.
				_metadataKeys = new List<string>();
				if (!_resultWriter.Columns().ContainsString(key))
				{
					_resultWriter.AddColumn(key);
				}

				if (_metadataKeys.Contains("MarginParameters") && !(key.Substring(0, 5) == "meta:"))
				{
					if (_metadataKeys.Contains(key))
						continue;
					else
						_metadataKeys.Add(key);
				}
				else
				{
					continue;
				}
			}
		}

		#endregion
		public void FinalizeStreams()
		{
			lock (this)
			{
				// The pending row is pushed before the collected metadata is written back to every
				// active stream.
				_resultWriter.Push();
				foreach (IResultStream risr in _activeStreams.Values)
				{
					risr.WriteMetadata(_rawMetadata, new List<string>());
				}
			}
		}
	}

}
