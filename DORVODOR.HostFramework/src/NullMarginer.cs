/*
 * A marginer with no parameters: it yields exactly one iteration, has no columns or metadata keys,
 * and rejects value lookups.
 */
using System;

using System.Windows.Forms;
using DORVODOR.Remoting;

using DORVODOR.NetExceptions;
using DORVODOR.CoreLib;
using DORVODOR.CompressedStorage;
using DORVODOR.Configuration;

using DORVODOR;
using DORVODOR.ResultsService;

using Utility;

namespace DORVODOR.HostFramework
{
	class NullMarginer : IMarginer
	{
		private bool _has_next = true;
		public NullMarginer() { }
		#region IMarginer Members

		public void Finish()
		{
		}

		public bool GetNext()
		{
			// The first call returns true and every later call false, so a loop driven by GetNext
			// runs once.
			bool temp = _has_next;
			_has_next = false;
			return temp;
		}

		public string GetValue(string parameter)
		{
			throw new NotSupportedException();
		}

		public CoreLib.IInteropEnumerable GetColumns()
		{
			return new InteropEnumerable(new string[] { });
		}

		public CoreLib.IInteropEnumerable GetMetadataKeys()
		{
			return new InteropEnumerable(new string[] { });
		}

		#endregion
	}
}
