/*
 * Writes one fixed metadata key and value onto a result writer when an event delivers that writer,
 * and can lock the key afterward. The init handler creates one instance per key the executive
 * reports and registers each for the results-writer setup event, so every instance carries a value
 * captured at registration rather than read when the event fires.
 */
using System.Linq;
using DORVODOR;
using DORVODOR.CoreLib;
using DORVODOR.ResultsService;


namespace DORVODOR.Remoting.EventHandlers
{
    /// <summary>
    /// Adds metadata to a results writer object.  
    /// 
    /// Takes in an arg list that has the results writer as the second element of the enumerable
    /// in IEventHandler::Handle
    /// 
    /// </summary>
    public class AddMetadataEventHandler : IEventHandler
    {
        /// <summary>
        /// Key, value and lock flag are fixed at construction and read on every Handle call.
        /// </summary>
        public string _key;
        public string _value;
        public bool _locked;

        /// <summary>
        /// Constructor for AddMetadataEventHandler takes a key and value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public AddMetadataEventHandler(string key, string value)
        {
            _key = key;
            _value = value;
            _locked = false;
        }

        /// <summary>
        /// Used when the executive says whether the key is locked; the two-argument form always
        /// leaves it unlocked.
        /// </summary>
        public AddMetadataEventHandler(string key, string value, bool locked)
        {
            _key = key;
            _value = value;
            _locked = locked;
        }


        /// <summary>
        /// Handles an event.  Currently, this only supports the result_writer_setup event
        /// </summary>
        /// <param name="args">Args should be the result writer name followed by IResultWriter the IResultWriter in the  event</param>
        public void Handle(IInteropEnumerable args)
        {
            object[] argsArray = args.Cast<object>().ToArray();

            if (argsArray != null)
            {
                // Fewer than two arguments are ignored without error; a second argument that is
                // not an IResultWriter makes the cast below throw.
                if (argsArray.Length >= 2)
                {
                    //if events change this breaks
                    IResultWriter iwriter = (IResultWriter)argsArray[1];

                    iwriter.SetMetadata(_key, _value);

                    // Locking comes after SetMetadata so the value just written is the one that
                    // gets locked.
                    if (_locked)
                    {
                        iwriter.LockMetadata(_key);
                    }
                }
            }



        }
    }
}
