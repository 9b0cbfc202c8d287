namespace DORVODOR.HostFramework
{
   /// <summary>
   /// The exception that is thrown when an attempt to start a session fails because a session is already in progress.
   /// </summary>
   public class SessionInProgressException:HostFrameworkException
   {
      /// <summary>
      /// Has no parameters, so the message is always the same.
      /// </summary>
      public SessionInProgressException()
         :base("A Session can not be started when a session is already in progress.")
      { }
   }
}
