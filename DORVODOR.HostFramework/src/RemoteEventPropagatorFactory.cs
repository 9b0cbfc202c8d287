/*
 * Builds one RemoteEventPropagator up front and hands that same instance to every CreateObject
 * call, ignoring the arguments, until Dispose drops it and later calls return null.
 */
using System;
using DORVODOR.Remoting;
using System.Windows.Forms;

namespace DORVODOR.HostFramework
{
    public class RemoteEventPropagatorFactory : IRemotableFactory, IDisposable
    {
        RemoteEventPropagator _obj;

        public RemoteEventPropagatorFactory(Form parentWindow, StressControl control)
        {
            _obj = new RemoteEventPropagator(parentWindow, control);
        }

        #region IRemotableFactory Members

        public Remotable CreateObject(object[] args)
        {
            return _obj;
        }

        #endregion

        public void Dispose()
        {
            _obj = null;
        }
    }
}
