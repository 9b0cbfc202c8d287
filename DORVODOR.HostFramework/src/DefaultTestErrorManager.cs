/*
 * Turns test errors and warnings into "test_error" and "test_warning" events on the event service.
 * When a parent window is given, the event is raised on that window's UI thread and the caller
 * blocks until it has run. Without a window the message is only logged through EventLogger as a
 * trace entry. Dispose drops the window reference, so later calls take the logging path.
 */
using System;
using DORVODOR.Remoting;
using System.Windows.Forms;
using DORVODOR.CoreLib;
using Utility;

namespace DORVODOR.HostFramework
{
    public class DefaultTestErrorManager : Remotable, ITestErrorHandler
    {
        private Form _parentWindow;

        public DefaultTestErrorManager(Form parentWindow)
        {
            _parentWindow = parentWindow;
        }

        public void HandleTestError(string errorMessage)
        {
            ShowMsg handlerDelegate = new ShowMsg(RaiseErrorEvent);

            if (_parentWindow != null)
            {
                // BeginInvoke marshals the raise onto the window's thread and EndInvoke waits for
                // it to finish and rethrows any exception it threw, so the call is synchronous.
                _parentWindow.EndInvoke(
                    _parentWindow.BeginInvoke(handlerDelegate, errorMessage));
            }
            else
            {
                EventLogger log = new EventLogger();
                log.LogEvent("Test Error Event called, but couldn't be handled.", String.Format("Original Error: {0}", errorMessage), LogType.Trace);
            }
        }

        public void HandleTestWarning(string warningMessage)
        {
            ShowMsg handlerDelegate = new ShowMsg(RaiseWarningEvent);

            if (_parentWindow != null)
            {
                _parentWindow.EndInvoke(
                    _parentWindow.BeginInvoke(handlerDelegate, warningMessage));
            }
            else
            {
                EventLogger log = new EventLogger();
                log.LogEvent("Test Warning Event called, but couldn't be handled.", String.Format("Original Warning: {0}", warningMessage), LogType.Trace);
            }
        }

        public void RaiseErrorEvent(string errorMessage)
        {
            IServiceFactory tmpServiceFactory = new ServiceFactoryClass();
            // A new service factory is created on every call; the cast throws InvalidCastException
            // if the "event" service is not an IEventService.
            IEventService eventService = (IEventService)(tmpServiceFactory.GetService("event"));

            eventService.Raise("test_error", new InteropEnumerable(new string[] { errorMessage }));
        }

        public void RaiseWarningEvent(string warningMessage)
        {
            IServiceFactory tmpServiceFactory = new ServiceFactoryClass();
            IEventService eventService = (IEventService)(tmpServiceFactory.GetService("event"));

            eventService.Raise("test_warning", new InteropEnumerable(new string[] { warningMessage }));
        }

        public override void Dispose()
        {
            _parentWindow = null;
        }
    }
}
