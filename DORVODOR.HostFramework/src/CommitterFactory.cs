/*
 * Builds summarizing committers for experiments. CommitterFactoryFactory holds an output directory
 * and summarizer names and makes one CommitterFactory per experiment name. That factory then makes
 * one SummarizingCommitter per unique id, named experimentName_id, so each stream of an experiment
 * writes its own summary files.
 */
using System.Collections.Generic;

using DORVODOR.NetExceptions;
using DORVODOR.CoreLib;
using DORVODOR.CompressedStorage;
using DORVODOR.Configuration;
using Utility;
using DORVODOR.ResultsService;

namespace DORVODOR.HostFramework
{
	public class CommitterFactory
	{
		#region Private Members

		private string _outputDir;
		private List<string> _summarizerNames;
		private string _experimentName;
		#endregion Private Members

		public CommitterFactory(string outputDir, string experimentName, IEnumerable<string> summarizerNames)
		{
			_outputDir = outputDir;
			_experimentName = experimentName;
			// The names are copied into a new list, so later changes to the caller's sequence do
			// not reach the committers.
			_summarizerNames = new List<string>(summarizerNames);
		}

		#region IProbedConfigurable Members

		public ICommitter MakeCommitter(string unique_id)
		{
			// Example: experiment "Load" with id "0" gives the committer name "Load_0".
			return new SummarizingCommitter(_outputDir, _experimentName + "_" + unique_id, _summarizerNames);
		}

		#endregion
	}

	class CommitterFactoryFactory
	{
		private string _outputDir;
		private List<string> _summarizerNames;

		public CommitterFactoryFactory(string outputDir, IEnumerable<string> summarizerNames)
		{
			_outputDir = outputDir;
			_summarizerNames = new List<string>(summarizerNames);
		}

		public CommitterFactory MakeCommitterFactory(string experimentName)
		{
			return new CommitterFactory(_outputDir, experimentName, _summarizerNames);
		}
	}

}
