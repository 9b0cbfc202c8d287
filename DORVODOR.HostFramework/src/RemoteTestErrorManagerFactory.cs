using System;
using System.Windows.Forms;

using DORVODOR.Remoting;

namespace DORVODOR.HostFramework
{
    /// <summary>
    /// A class that produces instances of a remote test error manager
    /// </summary>
    public class RemoteTestErrorManagerFactory : IRemotableFactory, IDisposable
    {
        //store the experiment that this manager belongs to
        private Experiment _experiment;

        //store the parent user interface
        private Form _parentWindow;

        /// <summary>
        /// A constructor that stores the experiment that this manager belongs to, and
        /// the parent user interface.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="parentWindow"></param>
        public RemoteTestErrorManagerFactory(Experiment ex, Form parentWindow)
        {
            _experiment = ex;
            _parentWindow = parentWindow;
        }

        /// <summary>
        /// A method that creates instances of the error manager alternates
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public Remotable CreateObject(object[] args)
        {
            // The args passed in are ignored, and every call returns a new manager tied to the
            // parent window.
            return new DefaultTestErrorManager(_parentWindow);
        }

        /// <summary>
        /// A method that destroys the factory
        /// </summary>
        public void Dispose()
        {
            // Dispose only drops the references. Calling CreateObject after this passes a null
            // parent window.
            _experiment = null;
            _parentWindow = null;
        }
    }
}
