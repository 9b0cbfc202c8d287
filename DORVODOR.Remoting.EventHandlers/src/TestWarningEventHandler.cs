/*
 * Forwards a test warning message to the same "rem_testerror" remote handler the error handler
 * uses, calling its warning method instead.
 */
using System;
using System.Linq;
using DORVODOR.CoreLib;


namespace DORVODOR.Remoting.EventHandlers
{
    public class TestWarningEventHandler : IEventHandler
    {
        private HookFactory _hookFactory;

        public TestWarningEventHandler(HookFactory hookFactory)
        {
            _hookFactory = hookFactory;
        }

        public void Handle(IInteropEnumerable args)
        {

            object[] argsArray = args.Cast<object>().ToArray();

            if (argsArray != null && argsArray.Count() >= 1)
            {


                // Looked up on every event, as in the error handler; an empty array throws here.
                object[] objects = _hookFactory.GetObjects("rem_testerror");

                //note: we should only receive one TestErrorHandlerRemote per RemoteDomain
                ITestErrorHandler testError = objects[0] as ITestErrorHandler;

                // A first argument that is not a string is passed as null; with no arguments,
                // nothing is sent.
                testError.HandleTestWarning(argsArray[0] as string);

            }




        }





    }
}
