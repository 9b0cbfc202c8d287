/*
 * Declares a delegate for raising a named event with an argument sequence, inside the propagating
 * handler type that the init handler uses for most forwarded events.
 */
using System.Collections.Generic;
using System.Runtime.Remoting;


using DORVODOR;

namespace DORVODOR.Remoting.EventHandlers
{
    /// <summary>
    /// PropagatingEventHandler handles events by passing them on to a remote event.  
    /// </summary>
    partial class AsynchronousPropagatingEventHandler : PropagatingEventHandler
    {
        internal delegate void RaiseEventDelegate(string eventName, IEnumerable<object> args);

    }

}
