/*
 * Defines the base for handlers that forward a local event to a remote IEventPropagator under a
 * stored event name, plus a synchronous variant. Handler and EventName are set from outside, as
 * the init handler does, but only derived classes can read them.
 */
using System.Linq;
using System.Runtime.Remoting;

using DORVODOR;
using DORVODOR.CoreLib;

namespace DORVODOR.Remoting.EventHandlers
{
    /// <summary>
    /// PropagatingEventHandler handles events by passing them on to a remote event.  
    /// </summary>
    public abstract class PropagatingEventHandler : IEventHandler
    {

        /// <summary>
        /// Must be set before Handle runs; the synchronous Handle dereferences it without a check.
        /// </summary>
        public IEventPropagator Handler
        {
            protected get;
            set;
        }

        /// <summary>
        /// Passed as the event name to RaiseEvent so the remote side raises the matching event.
        /// </summary>
        public string EventName
        {
            protected get;
            set;
        }


        /// <summary>
        /// This method will pass the args onto the remote object which should own some event.  The name of the event and the args will
        /// be passed along.
        /// </summary>
        /// <param name="args"></param>
        public abstract void Handle(IInteropEnumerable args);

    }

    /// <summary>
    /// SynchronousPropagatingEventHandler does the event propagating synchronoously.
    /// </summary>
    public class SynchronousPropagatingEventHandler : PropagatingEventHandler
    {
        /// <summary>
        /// IInterpEnumerable is an enumeration over the object[] that came from the original event.
        /// </summary>
        /// <param name="args"></param>
        public override void Handle(IInteropEnumerable args)
        {
            //flip to an object[] since that is what we need to pass off.
            object[] argsArray = args.Cast<object>().ToArray();

            // The remote call runs on the caller's thread, and any exception it throws is not
            // caught here.
            Handler.RaiseEvent(EventName, argsArray);
        }

    }


    
}
