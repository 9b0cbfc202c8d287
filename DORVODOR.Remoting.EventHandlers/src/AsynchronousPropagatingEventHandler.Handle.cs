using System.Linq;

using DORVODOR.CoreLib;

namespace DORVODOR.Remoting.EventHandlers
{
    /// <summary>
    /// Raises the event on the remote Handler without waiting for it.
    /// </summary>
    partial class AsynchronousPropagatingEventHandler
    {
        public override void Handle(IInteropEnumerable args)
        {
            object[] argsArray = args.Cast<object>().ToArray();

            RaiseEventDelegate raise = new RaiseEventDelegate(Handler.RaiseEvent);
            raise.BeginInvoke(EventName, argsArray, raise.EndInvoke, null);
        }
    }
}
