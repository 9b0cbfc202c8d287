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
	public class HostFrameworkException : Exception
	{
		public HostFrameworkException(string message)
			: base(message)
		{
		}

		public HostFrameworkException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}

    /// <summary>
    /// Thrown when a metadata key the host framework is expected to set has not been set.
    /// </summary>
    public class HostMetadataNotFoundException : HostFrameworkException
    {
        public HostMetadataNotFoundException(string metadata)
            : base(String.Format("Metadata key '{0}' was not set by the host framework.", metadata))
        {
        }
    }

    /// <summary>
    /// Thrown when an action needs a running session; the action text fills "Can not {0}
    /// unless...".
    /// </summary>
    public class NoSessionInProgressException : HostFrameworkException
    {
        public NoSessionInProgressException(string action)
            : base(String.Format("Can not {0} unless a session is in progress", action))
        {
        }
    }

    /// <summary>
    /// Thrown when an experiment is created under a name that a folder of the test plan already
    /// has.
    /// </summary>
    public class HAFExperimentLoaderExperimentExistsException : HostFrameworkException
    {
        public HAFExperimentLoaderExperimentExistsException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when a stress package's beta availability period has ended.
    /// </summary>
    public class HAFBetaExpirationException : HostFrameworkException
    {
        public HAFBetaExpirationException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when a stress program's signature check fails.
    /// </summary>
    public class HAFTestUnsignedException : HostFrameworkException
    {
        public HAFTestUnsignedException(string message)
            : base(message)
        {
        }
    }
}
