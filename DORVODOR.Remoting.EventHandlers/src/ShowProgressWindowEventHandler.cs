/*
 * Holds the hook factory from the init handler and, on each show_progress_window event, asks it
 * for the "rem_progresswindow" objects; the event arguments are not read.
 */
using DORVODOR.CoreLib;

namespace DORVODOR.Remoting.EventHandlers
{
    public class ShowProgressWindowEventHandler : IEventHandler
    {

        private HookFactory _hookFactory;

        public ShowProgressWindowEventHandler(HookFactory hookFactory)
        {
            _hookFactory = hookFactory;
        }

        public void Handle(IInteropEnumerable args)
        {
            object[] objects = _hookFactory.GetObjects("rem_progresswindow");
        }

    }
}
