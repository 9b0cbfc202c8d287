/*
 * Commits result data by running each configured summarizer over it and exporting each summary
 * produced as a CSV file in the output directory. Summarizers the results service does not know
 * are skipped; those that throw DORVODORResultsException are collected, the rest still run, and
 * one DORVODORResultsException naming all of them is thrown at the end. It exposes no settings:
 * the name list is empty and each get or set throws.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using DORVODOR.NetExceptions;
using DORVODOR.CoreLib;
using DORVODOR.CompressedStorage;
using DORVODOR.Configuration;

using System.IO;
using DORVODOR;
using DORVODOR.ResultsService;

using Utility;


namespace DORVODOR.HostFramework
{
	class SummarizingCommitter : ICommitter, IConfigurable
	{
		private List<string> _summarizerNames;
		private string _experimentName;
		private string _outputDir;
		/// <summary>
		/// Empty, so GetSettingNames reports no settings.
		/// </summary>
		private string[] SettingsList = new string[] { };

		private ILogger __logger;
		private ILogger _Logger
		{
			get
			{
				// The logger is created lazily on first access, with warning level and no log type
				// as defaults.
				if (__logger == null)
				{
					IServiceFactory tmpServiceFactory = new ServiceFactoryClass();
					ILoggingService loggerFactory = (ILoggingService)(tmpServiceFactory.GetService("log"));
					__logger = (ILogger)(loggerFactory.GetLogger("DORVODOR.HostFramework.CommitterFactory"));

					__logger.DefaultLogLevel = Utility.LogLevel.Warning;
					__logger.DefaultLogType = Utility.LogType.None;
				}
				return __logger;
			}
		}

		#region Constructor

		public SummarizingCommitter(string outputDir, string experimentName, IEnumerable<string> summarizerNames)
		{
			_outputDir = outputDir;
			_experimentName = experimentName;
			_summarizerNames = new List<string>(summarizerNames);
		}

		#endregion Constructor

		#region IConfigurable Members

		public void Configure(string cfgstr)
		{
		}

		public void Dispose()
		{
		}

		#endregion

		#region ICommitter Members

		public void WriteData(IResultData data)
		{
			Dictionary<string, string> failedSummarizers = new Dictionary<string, string>();
			foreach (string summarizerName in _summarizerNames)
			{
				// A new summarizer is fetched per name on every WriteData call.
				ISummarizer summarizer = MakeSummarizer(summarizerName);
				if (summarizer != null)
				{
					IResultData summarized_data = null;
					try
					{
						summarized_data = summarizer.SummarizeData(data);
					}
					catch (DORVODORResultsException exc)
					{
						// Only DORVODORResultsException is collected here; any other exception from a
						// summarizer stops the whole loop.
						failedSummarizers[summarizerName] = exc.Message;
					}

					// A failed summarizer leaves this null, so nothing is exported for it.
					if (summarized_data != null)
					{
						summarized_data.Export("dorvodor", GetOutputFilename(summarizerName));
					}
				}
			}

			if (failedSummarizers.Count > 0)
			{
				// Only the names go into the message; the exception texts collected in the
				// dictionary are not included.
				string message = "Failed to produce summaries:\n";
				foreach (string summarizerName in failedSummarizers.Keys)
				{
					message += String.Format("{0}\n", summarizerName);
				}
				message += "It is possible that the stress package you are running does not produce data that can be parsed by these summarizers.";
				// Thrown after all other summaries are exported, so their files are already
				// written.
				throw new DORVODORResultsException(message);
			}
		}

		private string GetOutputFilename(string summarizerName)
		{
			// Example: output dir "out", experiment "Load_0" and summarizer "Avg" give
			// out\Load_0_Avg.csv.
			return Path.Combine(_outputDir, String.Format("{0}_{1}.csv", _experimentName, summarizerName));
		}

		private ISummarizer MakeSummarizer(string summarizerName)
		{
			// The results service is looked up again on each call.
			IServiceFactory tmpServiceFactory = new ServiceFactoryClass();
			IResultsService results_service = (IResultsService)(tmpServiceFactory.GetService("results"));
			try
			{
				ISummarizer s = results_service.GetSummarizer(summarizerName);
				return s;
			}
			catch (DORVODORConfigKeyNotFoundException)
			{
				return null;
			}
		}
		#endregion

		#region IProbedConfigurable Members


		public string GetSetting(string setting)
		{
			throw new ArgumentException(String.Format("Setting \"{0}\" is not recognized.  (note: settings are case sensitive)", setting));
		}

		public string GetSettingHelp(string name)
		{
			throw new ArgumentException(String.Format("Setting \"{0}\" is not recognized.  (note: settings are case sensitive)", name));
		}

		public CoreLib.IInteropEnumerable GetSettingNames()
		{
			return new InteropEnumerable(SettingsList);
		}

		public void SetSetting(string setting, string value)
		{
			throw new ArgumentException(String.Format("Setting \"{0}\" is not recognized.  (note: settings are case sensitive)", setting));
		}

		#endregion
	}
}
