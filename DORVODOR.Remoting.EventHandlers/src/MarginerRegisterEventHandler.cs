/*
 * Appends the marginer carried by an event to a list supplied by the caller, so registrations land
 * in that shared list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORVODOR;
using DORVODOR.NetExceptions;
using DORVODOR.CoreLib;

namespace DORVODOR.Remoting.EventHandlers
{
    public class MarginerRegisterEventHandler : IEventHandler
    {
        IList<IMarginer> _MarginerRegistry;
        public MarginerRegisterEventHandler(IList<IMarginer> MarginerRegistry)
        {
            _MarginerRegistry = MarginerRegistry;
        }

        /// <summary>
        /// Throws when there are no arguments or when the first is not an IMarginer; later
        /// arguments are ignored.
        /// </summary>
        public void Handle(IInteropEnumerable args)
        {
            //we expect the first arg to be an IMarginer.  Anything else throws an exception

            if (args.Count() < 1)
            {
                throw new DORVODORNullPointerException("Received a marginer register event without a marginer to register!");
            }

            // Count() above walks the sequence, so it is rewound before Next reads the first
            // argument.
            args.Reset();
            IMarginer registerMe = args.Next() as IMarginer;

            if (registerMe == null)
            {
                throw new DORVODORNullPointerException("Received a marginer register event with a non-marginer type to register!");
            }

            _MarginerRegistry.Add(registerMe);

        }
    }
}
