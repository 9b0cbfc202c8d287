/*
 * On logger_setup, adds every "rem_loghandler" object from the hook factory to the log handler
 * manager passed as the event's first argument.
 */
using System.Linq;
using DORVODOR;
using DORVODOR.CoreLib;


namespace DORVODOR.Remoting.EventHandlers
{
    class LogHandlerEventHandler : IEventHandler
    {
        private const string remoteObjectName = "rem_loghandler";

        private HookFactory _hookFactory;

        public LogHandlerEventHandler(HookFactory hookFactory)
        {
            _hookFactory = hookFactory;
        }

        /// <summary>
        /// Every argument must be an ILogHandlerManager or the Cast throws; with no arguments,
        /// indexing the empty array throws IndexOutOfRangeException.
        /// </summary>
        public void Handle(IInteropEnumerable args)
        {
            //We don't pull off the writer name here.
            ILogHandlerManager lhm = args.Cast<ILogHandlerManager>().ToArray()[0];

            //We should only receive one log manager on a run
            object[] logHandlers = _hookFactory.GetObjects(remoteObjectName);

            foreach (ILogHandler lh in logHandlers)
            {
                lhm.Add(lh);
            }
        }




    }


}
