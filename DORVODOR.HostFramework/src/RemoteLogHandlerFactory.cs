/*
 * Hands out a new RemoteLogHandler for each CreateObject call, ignoring the arguments; it holds
 * nothing to dispose.
 */
using System;
using DORVODOR.Remoting;

namespace DORVODOR.HostFramework
{
    public class RemoteLogHandlerFactory : IRemotableFactory, IDisposable
    {
        #region IRemotableFactory Members

        public Remotable CreateObject(object[] args)
        {
            return new RemoteLogHandler();
        }

        #endregion

        public void Dispose()
        {
        }
    }
}
