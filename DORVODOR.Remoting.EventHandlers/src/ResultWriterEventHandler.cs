/*
 * Joins two result streams supplied by the executive's hook factory onto a result writer across
 * several setup events. Each call looks up the hook factory objects named by the first argument,
 * and records in fields either an outerloop stream (or its absence under "rem_aggregate_stream")
 * or a plain result stream. Once both have been seen, the plain stream goes straight onto the
 * writer or becomes the outerloop stream's final stream.
 */
using System;
using System.Linq;


using DORVODOR.ResultsService;
using DORVODOR.HostFramework;
using DORVODOR;
using DORVODOR.ConfigService;
using DORVODOR.CoreLib;

namespace DORVODOR.Remoting.EventHandlers
{
    public class ResultWriterEventHandler : IEventHandler
    {
        private HookFactory hookFactory;
        RemoteOuterloopStream _OuterloopStream;
        IResultStream _guiStream;
        /// <summary>
        /// These flags persist between calls, which lets a later event complete the link.
        /// </summary>
        bool _receivedOuterloopStream;
        bool _receivedGuiStream;

        public ResultWriterEventHandler(HookFactory hf)
        {
            hookFactory = hf;
        }

        public void Handle(IInteropEnumerable args)
        {

            object[] argsArray = args.Cast<object>().ToArray();

            if (argsArray != null && argsArray.Count() >= 2)
            {

                // The arguments are the writer name, then the writer; a second argument that is
                // not a ResultWriter becomes null.
                string writerName = argsArray[0] as string;
                ResultWriter resultWriter = argsArray[1] as ResultWriter;
                
                object[] objects = hookFactory.GetObjects(writerName);

                // An empty lookup under "rem_aggregate_stream" counts as receiving the outerloop
                // stream, with null meaning there is none.
                if (objects.Count() == 0 && writerName == "rem_aggregate_stream")
                {
                    //Handling a null result stream
                    _receivedOuterloopStream = true;
                    _OuterloopStream = null;
                }
                //First type of RS we expect to see is a RemoteResultStream that will get propagated over
                //      via the remote object framework.  Also note that this event is fired once per run.
                else if (objects.Count() > 0 && objects[0] is RemoteOuterloopStream)
                {
                    // The outerloop type is checked before IResultStream, so such an object never
                    // reaches the plain-stream branch.
                    _receivedOuterloopStream = true;
                    _OuterloopStream = (RemoteOuterloopStream)objects[0];
                    HandleRemoteOuterloopStream(resultWriter);
                }
                //from the gui stresserver we expect to attach a results stream that isn't remote
                else if (objects.Count() > 0 && objects[0] is IResultStream)
                {
                    _receivedGuiStream = true;
                    _guiStream = (IResultStream)objects[0];

                    //attach the config as well.
                    resultWriter.AttachConfig("stress", GetFullStressConfig());
                }

                // Checked on every call once both flags are set. Example: call one yields an
                // outerloop stream and call two a plain stream, so call two ends with
                // SetFinalStream on the outerloop stream.
                if ((_receivedGuiStream) && (_receivedOuterloopStream))
                {
                    if (_OuterloopStream == null)
                    {
                        resultWriter.AddStream(_guiStream);
                    }
                    else
                    {
                        _OuterloopStream.SetFinalStream(_guiStream);
                    }
                }
            }
        }

        private IConfig GetFullStressConfig()
        {
            object[] objects = hookFactory.GetObjects("rem_config");
            // Takes the first "rem_config" object, which must be a RemoteConfigManager.
            RemoteConfigManager manager = (RemoteConfigManager)objects[0];
            return manager.GetFullConfig();

            }


        private void HandleRemoteOuterloopStream(ResultWriter rw)
        {
            // Committers are removed before the outerloop stream is added, so the writer outputs
            // through that stream.
            rw.RemoveAllCommitters();
            rw.AddStream(_OuterloopStream);
        }

        




    }
}
