/*
 * Swaps the committers of a ResultWriter when an event fires. It takes the writer from the second
 * event argument, removes all of its committers, then adds the ones fixed at construction. Events
 * with fewer than two arguments do nothing.
 */
namespace DORVODOR.HostFramework
{
   using System;
   using DORVODOR.Remoting;
   using System.Linq;
   using DORVODOR.ResultsService;
   using System.Collections.Generic;
   using DORVODOR.CoreLib;


   public class ResultWriterSwapCommittersEventHandler:IEventHandler
   {
      private IList<ICommitter> _newCommitters;

      public ResultWriterSwapCommittersEventHandler(IList<ICommitter> newCommitters)
      {
         // Copies the list, so later changes to the caller's list do not change which committers
         // are applied.
         _newCommitters = new List<ICommitter>(newCommitters);
      }

      public ResultWriterSwapCommittersEventHandler(ICommitter newCommitter)
      {
         _newCommitters = new List<ICommitter>();
         _newCommitters.Add(newCommitter);
      }

      public void Handle(IInteropEnumerable args)
      {
         object[] argAry = args.Cast<object>().ToArray();
         if ((argAry != null) && (argAry.Count() >= 2))
         {
            ResultWriter rw = argAry[1] as ResultWriter;
            // Removal comes first, so the writer ends with exactly the stored committers, in
            // stored order.
            rw.RemoveAllCommitters();
            foreach(ICommitter c in _newCommitters)
            {
               rw.AddCommitter(c);
            }
         }
      }
   }
}
