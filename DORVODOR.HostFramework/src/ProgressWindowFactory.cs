/*
 * Creates a ProgressWindow on the host window's UI thread and attaches it to the host under the
 * title "Test Progress" for one experiment. CreateObject blocks until creation finishes and
 * returns null, so callers get no remotable object back.
 */
using System;
using DORVODOR.Remoting;
using System.Windows;
using System.Windows.Forms;
using DORVODOR.CoreLib;

namespace DORVODOR.HostFramework
{
    public class ProgressWindowFactory : IRemotableFactory, IDisposable
    {
        Experiment _experiment;
        IHostUIRegistration _hostUIRegistration;
        delegate void PassNothing();

        public ProgressWindowFactory(IHostUIRegistration hostUIRegistration, Experiment experiment)
        {
            _hostUIRegistration = hostUIRegistration;
            _experiment = experiment;
        }

        public Remotable CreateObject(object[] args)
        {
            PassNothing createInstance = new PassNothing(DoCreateInstance);
            // The registration object must also be a Control; otherwise the cast throws
            // InvalidCastException.
            Control hostWindow = (Control)_hostUIRegistration;
            hostWindow.EndInvoke(hostWindow.BeginInvoke(createInstance));

			return null;
        }

        private void DoCreateInstance()
        {
            ProgressWindow pw = new ProgressWindow();
            _hostUIRegistration.AttachUIToHost(pw, "Test Progress", _experiment);
        }

        public void Dispose()
        {
            _experiment = null;
            _hostUIRegistration = null;
        }
    }
}
