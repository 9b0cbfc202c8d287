/*
 * Lets remote clients of the hook factory obtain one shared config manager. CreateObject ignores
 * its arguments and returns the same object every time, until Dispose drops the reference; after
 * that it returns null.
 */
namespace DORVODOR.HostFramework
{
    using System;
    using DORVODOR.Remoting;
    using Configuration;

    /** Provides a remote config manager factory capable of operating in the stress environment */
    public class RemoteConfigManagerFactory : IRemotableFactory, IDisposable
    {
        private Remotable config;

        public RemoteConfigManagerFactory(Remotable cfg)
        {
            config = cfg;
        }

        public Remotable CreateObject(object[] args)
        {
            return config;
        }

        public void Dispose()
        {
            config = null;
        }
    }
}
