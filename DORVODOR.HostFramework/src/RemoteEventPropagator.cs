/*
 * Remote callers enter through RaiseEvent, which uses the parent window's Invoke to run DoRaise on
 * the UI thread. DoRaise then raises the event through the event service looked up once in the
 * constructor. Dispose clears every field, so any later RaiseEvent call falls through to the trace
 * log instead of raising.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DORVODOR.Remoting;
using DORVODOR.CoreLib;
using Utility;

namespace DORVODOR.HostFramework
{
    /// <summary>
    /// Lets remote processes raise events in the host, marshalled onto the UI thread.
    /// </summary>
    public class RemoteEventPropagator : Remotable, IEventPropagator
    {
        Form _parentWindow;
        RaiseEventDelegate _raiseDelegate;
        IEventService _EventService;
        StressControl _control;

        public RemoteEventPropagator(Form parentWindow, StressControl control)
        {
            _control = control;
            _parentWindow = parentWindow;
            // The delegate is built once and reused by every RaiseEvent call; Dispose sets it to
            // null.
            _raiseDelegate = new RaiseEventDelegate(DoRaise);
            IServiceFactory tmpServiceFactory = new ServiceFactoryClass();
            // If this lookup yields null, DoRaise only logs each event instead of raising it.
            _EventService = (IEventService)(tmpServiceFactory.GetService("event"));
        }

        public void RaiseEvent(string eventName, IEnumerable<object> args)
        {
            // After Dispose both fields are null, so the event is only logged.
            if (_parentWindow != null && _raiseDelegate != null)
            {
                // Invoke blocks the remote caller until the event has been raised on the UI
                // thread.
                _parentWindow.Invoke(_raiseDelegate, eventName, args);
            }
            else
            {
                EventLogger log = new EventLogger();
                log.LogEvent("RaiseEvent called, but couldn't be handled.", String.Format("Original event: {0}", eventName), LogType.Trace);
            }
        }

        private void DoRaise(string eventName, IEnumerable<object> args)
        {
            // The event is raised with the arguments and the stress control appended.
            List<object> arglist = new List<object>(args);
            // Two incoming arguments become three, with the control always last.
            arglist.Add(_control);
            if (_EventService != null)
            {
                _EventService.Raise(eventName, new InteropEnumerable(arglist));
            }
            else
            {
                EventLogger log = new EventLogger();
                log.LogEvent("DoRaise called, but couldn't be handled.", String.Format("Original event: {0}", eventName), LogType.Trace);
            }
        }

        public override void Dispose()
        {
            _parentWindow = null;
            _raiseDelegate = null;
            _EventService = null;
            _control = null;
        }
    }
}
